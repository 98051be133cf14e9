/*
 * Points an on-screen marker at this object and, when the player's car model enters its trigger,
 * stops the car and opens a panel. Start takes the B pointer from the LevelTwo or LevelSix
 * Secondary group, shows it, and fits its travel and scale to the canvas. Update repeats marker
 * A's mapping from angle to edge position on every frame. Entering the trigger hides the joystick
 * and both pointers and shows Main2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class B_Point : MonoBehaviour
{
    private GameObject b_arrow;//指示箭头
    private GameObject b_Player;
    /// <summary>
    /// These are inspector defaults; Start overwrites a and b from the canvas size before the first
    /// Update.
    /// </summary>
    public float a = 300;
    public float b = 200;
    private float direction;
    private float direction_new;
    // Start is called before the first frame update
    void Start()
    {
        b_Player = GameObject.FindWithTag("Player");
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            b_arrow = GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Secondary").Find("B").gameObject;
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            b_arrow = GameObject.Find("Canvas").transform.Find("LevelSix").Find("Secondary").Find("B").gameObject;
        }
        b_arrow.SetActive(true);
        a = ((GameObject.Find("Canvas").transform as RectTransform).sizeDelta.x - 150) / 2;
        // Uses the same width-based scale as marker A, canvas width over 1280 on both axes.
        b_arrow.transform.localScale = new Vector2((GameObject.Find("Canvas").transform as RectTransform).sizeDelta.x / 1280, (GameObject.Find("Canvas").transform as RectTransform).sizeDelta.x / 1280);
        b = ((GameObject.Find("Canvas").transform as RectTransform).sizeDelta.y - 150) / 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.FindWithTag("Player") == null)
        {
            return;
        }
        //箭头指示
        b_Player = GameObject.FindWithTag("Player").transform.Find("Dir").gameObject;
        // Dir's rotation is reset so that its forward is world +Z, and angles are measured from
        // that fixed axis.
        b_Player.transform.rotation = Quaternion.identity;
        Vector3 b_Dir = transform.position - b_Player.transform.position;
        b_Dir.y = 0;
        b_Dir = b_Dir.normalized;
        direction = Vector3.Dot(b_Dir, b_Player.transform.forward);//求两个向量的夹角余弦值
        Vector3 b_cross = Vector3.Cross(b_Dir, b_Player.transform.forward);//求两向量叉乘
        if (direction > 1)//防止三角函数出问题
        {
            direction = 1;
        }
        if (direction < -1)
        {
            direction = -1;
        }
        direction = Mathf.Acos(direction) * Mathf.Rad2Deg;//转化为角度
        // The signed angle plus 240 degrees; a positive cross y, meaning a target toward world -X,
        // makes the angle positive.
        b_arrow.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, direction * ((b_cross.y > 0) ? 1 : -1) + 240));
        Vector3 b_Vec = Vector3.zero;
        if (direction == 0)
        {
            b_Vec = new Vector3(0, b, 0);
        }
        else if (direction == 180)
        {
            b_Vec = new Vector3(0, -b, 0);
        }
        else
        {
            direction_new = 90 - direction;
            float b_Tan = Mathf.Tan(Mathf.Deg2Rad * direction_new);
            // x = b * tan(angle) is where the ray meets the top or bottom edge. If |x| exceeds a,
            // the side-edge branch uses y = a * cot(angle) instead.
            b_Vec.x = b / b_Tan;
            if (b_Vec.x > -a && b_Vec.x < a)
            {
                b_Vec.y = b;
                if (direction > 90)
                {
                    b_Vec.y = -b;
                    b_Vec.x = -b_Vec.x;
                }
            }
            else
            {
                b_Vec.y = a * b_Tan;
                if (b_Vec.y > -b && b_Vec.y < b)
                {
                    b_Vec.x = b_Vec.y / b_Tan;
                }
            }
            if (b_cross.y > 0)
            {
                b_Vec.x = -b_Vec.x;
            }
        }
        b_arrow.GetComponent<RectTransform>().localPosition = b_Vec;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "PlayerModel")
        {
            // The joystick is hidden before the scene check, so this happens on any scene where
            // the trigger fires.
            GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
            UIManager.ui.joystickStatus = false;
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
            {
                GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Secondary").Find("B").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Secondary").Find("A").gameObject.SetActive(false);
                GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed = 0f;
                // Opens Main2 at this stop, where marker A opens Main1.
                GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Main2").gameObject.SetActive(true);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
            {
                GameObject.Find("Canvas").transform.Find("LevelSix").Find("Secondary").Find("B").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelSix").Find("Secondary").Find("A").gameObject.SetActive(false);
                // Like marker A on this map, this sets speed once rather than holding it at zero.
                GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed = 0f;
                GameObject.Find("Canvas").transform.Find("LevelSix").Find("Main2").gameObject.SetActive(true);
            }
        }
    }
}
