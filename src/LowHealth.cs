/*
 * Pulses an Image's alpha in a repeating coroutine that runs while isPlay stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LowHealth : MonoBehaviour
{
    bool isPlay = true;
    // Start is called before the first frame update
    void Start()
    {

    }

    IEnumerator LowHealthA()
    {


        Color low = GetComponent<Image>().color;
        low.a = 1;
        GetComponent<Image>().color = low;
        // timer drops 0.05 per 0.05 s step: above half, alpha fades from 1 toward about 0.5; below
        // half, it brightens back; then timer resets to 1, giving roughly one-second pulses.
        float timer = 1f;
        while (isPlay)
        {


            Color a = GetComponent<Image>().color;
            if (timer >= 0.5f)
            {
                a.a -= 0.05f;

            }
            else
            {
                a.a += 0.05f;
            }
            GetComponent<Image>().color = a;
            timer -= 0.05f;
            yield return new WaitForSeconds(0.05f);
            if (timer <= 0)
            {
                timer = 1f;
            }
        }

    }
}
