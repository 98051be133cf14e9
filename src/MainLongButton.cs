/*
 * Animates two Flashlight images in turn: the one under Shaoguan steps through every bg sprite,
 * then the one under Challenge does, each sprite held for time seconds, repeating until Stop is
 * called or the object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MainLongButton : MonoBehaviour
{
    public Sprite[] bg;
    public float time;

    void OnEnable()
    {
        StartCoroutine("ChangeBG");
    }

    IEnumerator ChangeBG()
    {

        while (true)
        {
            for (int i = 0; i < bg.Length; i++)
            {
                transform.Find("Shaoguan").Find("Flashlight").GetComponent<Image>().sprite = bg[i];
                yield return new WaitForSeconds(time);
            }

            // The first image keeps its last sprite while the second one plays.
            for (int i = 0; i < bg.Length; i++)
            {
                transform.Find("Challenge").Find("Flashlight").GetComponent<Image>().sprite = bg[i];
                yield return new WaitForSeconds(time);
            }
        }
    }





    public void Stop()
    {

        StopAllCoroutines();
    }

}
