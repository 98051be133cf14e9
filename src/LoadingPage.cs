/*
 * Runs the end of loading: StartLoad slides this element from x = -150 to 1500, then hides
 * LoadingBG and plays the main panel animation. In GarageScene it also plays the garage animation,
 * and in MainScene it may open the Bag panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadingPage : MonoBehaviour
{

    public void StartLoad()
    {
        StartCoroutine("Load");
    }


    IEnumerator Load()
    {
        Vector3 carIMG = transform.GetComponent<RectTransform>().transform.position;
        carIMG.x = -150;
        transform.GetComponent<RectTransform>().transform.position = carIMG;
        // Moves 30 units per step, so 55 steps take x from -150 to 1500; each wait lasts at least
        // one frame.
        while (transform.GetComponent<RectTransform>().transform.position.x < 1500)
        {
            carIMG.x += 30;
            transform.GetComponent<RectTransform>().transform.position = carIMG;
            yield return new WaitForSeconds(0.001f);
        }

        GameObject.Find("Canvas").transform.Find("LoadingBG").gameObject.SetActive(false);

        GameObject.Find("Canvas").transform.Find("Main").Find("MainPart").GetComponent<Animator>().Play("Mainpart");
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("GarageScene"))
        {
            GameObject.Find("Garage").gameObject.GetComponent<Animator>().Play("Garage");
        }

        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
        {
            // The bag opens only if the flag was already set, and setting it afterwards makes
            // later loads in MainScene open it.
            if (ButtonAd.isTimer1)
            {
                GameObject.Find("Canvas").transform.Find("Bag").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Animator>().Play("Bag");
            }

            ButtonAd.isTimer1 = true;
        }
    }
}
