/*
 * Button handlers that each hide one Canvas child, either Aui or Bui, and set the tagged player's
 * speed to 10. The player is cached in Start, so each handler needs Start to have run first.
 */
using UnityEngine;

public class Level2_button : MonoBehaviour
{
    /// <summary>
    /// This stays null if a handler is called before Start, or if no active object had the Player
    /// tag when Start ran.
    /// </summary>
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 乘客上车
    public void Passenger()
    {
        GameObject.Find("Canvas").transform.Find("Aui").gameObject.SetActive(false);
        player.GetComponent<Player>().playeSpeed = 10;
    }

    // 乘客下车
    public void ALeave()
    {
        GameObject.Find("Canvas").transform.Find("Aui").gameObject.SetActive(false);
        player.GetComponent<Player>().playeSpeed = 10;
    }

    // 乘客下车
    public void BLeave()
    {
        GameObject.Find("Canvas").transform.Find("Bui").gameObject.SetActive(false);
        player.GetComponent<Player>().playeSpeed = 10;
    }

    public void Watch()
    {
        GameObject.Find("Canvas").transform.Find("Aui").gameObject.SetActive(false);
        player.GetComponent<Player>().playeSpeed = 10;
    }

    // 乘客卸货
    public void Unloading_passengers()
    {
        GameObject.Find("Canvas").transform.Find("Bui").gameObject.SetActive(false);
        player.GetComponent<Player>().playeSpeed = 10;        
    }
}
