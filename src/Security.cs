/*
 * Records this object's position as the shared safe point that Track steers away from.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Security : MonoBehaviour
{
    public void Awake(){
        Track.securityPostion = transform.position;
    }
    public void OnTriggerEnter(Collider other){
        Track.securityPostion = transform.position;
    }
}
