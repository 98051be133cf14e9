/*
 * Moves a joystick knob toward the mouse, clamped to a radius of 58 units, and turns the tagged
 * player toward the matching ground direction.
 */
using UnityEngine;
using UnityEngine.UI;
public class Joystick : MonoBehaviour
{
    public GameObject joystickCircle;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 dir = pos - transform.position;
        if (dir.magnitude > 58)
        {
            dir = 58 * dir.normalized;
        }
        joystickCircle.transform.position = transform.position + dir;
        // Screen up maps to world +Z, and the player turns at most 6.5 degrees per frame toward
        // it.
        Vector3 dir_tmp = new Vector3(dir.x, 0, dir.y);
        Quaternion dir_Quaternion = Quaternion.LookRotation(dir_tmp.normalized);
        if (GameObject.FindWithTag("Player") == null)
        {
            return;
        }
        GameObject.FindWithTag("Player").transform.rotation = Quaternion.RotateTowards(GameObject.FindWithTag("Player").transform.rotation, dir_Quaternion, 6.5f);
    }
}
