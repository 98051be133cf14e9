/*
 * Holds the game's audio clips, assigned in the Inspector, and plays the click clip through the
 * Canvas object's AudioSource.
 */
using UnityEngine;

public class AudioHolder : MonoBehaviour
{
    public AudioClip challengeClip;
    public AudioClip lobbyClip;
    public AudioClip clickClip;
    public AudioClip buyClip;
    public AudioClip collisionClip;
    public AudioClip boomClip;
    public AudioClip missionCompleteClip;
    public AudioClip missionFailedClip;
    public AudioClip levelClip;
    public AudioClip recordClip;
    public AudioClip upgradeClip;
    public AudioClip countdownClip;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ClickSound()
    {
        // Swapping the clip and calling Play restarts that shared source, cutting off whatever it
        // was playing.
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = clickClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
    }
}
