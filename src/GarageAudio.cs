/*
 * Plays the click clip from the Canvas's AudioHolder through the Canvas's own AudioSource.
 */
using UnityEngine;

public class GarageAudio : MonoBehaviour
{
    public void ClickSound()
    {
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().clickClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
    }

}
