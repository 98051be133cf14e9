/*
 * Shakes the camera for a quarter second whenever isshakeCamera is set. Each frame it sits over
 * the Player-tagged object at height 11.5 with a random x and z offset that shrinks as currentTime
 * runs down. It then clears the flag and resets both timers.
 */
using UnityEngine;

public class CameraShack : MonoBehaviour
{
    //摄像机抖动相关参数
    private Vector3 playerPosition;
    public bool isshakeCamera { get; set; }
    private float currentTime = 0.25f;
    private float totalTime = 0.25f;

    private bool isGameover = true;


    // Update is called once per frame
    void Update()
    {
        if (isshakeCamera)
        {
            // With no player, the shake waits without reducing currentTime.
            if (GameObject.FindWithTag("Player") == null)
            { return; }

            playerPosition = GameObject.FindWithTag("Player").transform.position;


      
            if (currentTime > 0 && totalTime > 0)
            {
                // power falls linearly from 1 to 0; halfway, 0.125 / 0.25 = 0.5, so offsets stay
                // within ±0.125.
                float power = currentTime / totalTime;
                Vector3 offset = Vector3.zero;
                offset.x = Random.Range(-0.25f * power, 0.25f*power);
                offset.z = Random.Range(-0.25f * power, 0.25f*power);
                gameObject.transform.position =
                            new Vector3(playerPosition.x + offset.x, 11.5f, playerPosition.z + offset.z);
                currentTime -= Time.deltaTime;
                // Pulls the camera back 14 on z from the point over the player.
                gameObject.GetComponent<Camera>().transform.position = new Vector3(gameObject.GetComponent<Camera>().transform.position.x, 11.5f, gameObject.GetComponent<Camera>().transform.position.z - 14f);

            }
            else
            {
                isshakeCamera = false;
                currentTime = 0.25f;
                totalTime = 0.25f;
            }
        }
    }
}
