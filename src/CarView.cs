/*
 * Each physics step, turns the object tagged Model one degree further about its vertical axis.
 */
using UnityEngine;

public class CarView : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {

        GameObject.FindWithTag("Model").transform.localRotation = Quaternion.Euler(0, (GameObject.FindWithTag("Model").transform.localRotation.eulerAngles.y + 1), 0);
    }
}
