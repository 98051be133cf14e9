using UnityEngine;

/// <summary>
/// Logs the names of colliders that touch this trigger. Both callbacks need a trigger collider on
/// one of the two objects.
/// </summary>
public class ObjectCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    ///  碰撞检测
    /// </summary>
    /// <param name="other">碰撞到的对象</param>
    private void OnTriggerEnter(Collider other)//Trigger进入
    {
        switch(this.gameObject.name)
        {
            case "TopBorder":
            break;
        }

        print(other.name);
    }

    /// <summary>
    /// Runs on every physics step while the overlap lasts, so it logs once per step.
    /// </summary>
    private void OnTriggerStay(Collider other)//Trigger停留
    {       
        print(other.name);
    }
}
