/*
 * Cycles an Image through the bg sprites, holding each for time seconds, in reverse order when
 * clockwise is set. Without pause, a coroutine started on enable runs the cycle on scaled time;
 * with pause, Update steps it on unscaled time, so it keeps going while the time scale is zero.
 * Stop ends the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FrameAniamtion : MonoBehaviour
{
    public Sprite[] bg;
    public float time;
    [Header("逆时针")]
    public bool clockwise;
    [Header("游戏暂停时播放")]
    public bool pause;
    int i;
    float timeCache;
    void OnEnable()
    {
        if (!pause)
        {


            StartCoroutine("ChangeBG");
        }
    }

    void Update()
    {
        if (pause)
        {
            if (clockwise)
            {
                // Wraps to the last sprite after the first one.
                if (i < 0)
                {
                    i = bg.Length - 1;
                }
                GetComponent<Image>().sprite = bg[i];
                timeCache += Time.unscaledDeltaTime;
                // Before the period elapses, this increment cancels the decrement below, so the
                // index drops by one only once timeCache reaches time; any leftover time is lost
                // on reset.
                if (timeCache < time)
                {
                    i++;
                }

                else
                {
                    timeCache = 0;

                }
                i--;
            }
            else
            {
                if (i == bg.Length)
                {
                    i = 0;
                }
                GetComponent<Image>().sprite = bg[i];
                timeCache += Time.unscaledDeltaTime;
                // Mirrors the reverse branch: a net step of +1 per elapsed period, with bg.Length
                // wrapped to 0 on the next frame.
                if (timeCache < time)
                {
                    i--;
                }

                else
                {
                    timeCache = 0;

                }
                i++;
            }
        }
    }
    IEnumerator ChangeBG()
    {

        if (clockwise)
        {
            // This loop never exits, so the forward loop below runs only when clockwise is false.
            while (true)
            {
                for (int i = bg.Length - 1; i >= 0; i--)
                {
                    GetComponent<Image>().sprite = bg[i];
                    yield return new WaitForSeconds(time);
                }
            }
        }

        while (true)
        {
            for (int i = 0; i < bg.Length; i++)
            {
                GetComponent<Image>().sprite = bg[i];
                yield return new WaitForSeconds(time);
            }
        }
    }

    public void Stop()
    {

        StopAllCoroutines();
    }

}
