/*
 * Drives an on-screen pointer toward this object's world position and reacts when the player's car
 * model enters its trigger. Start picks the pointer image under the Canvas for the active scene
 * and sizes it. Update then measures the horizontal angle from the player's "Dir" child to this
 * object, and turns and moves the pointer to the matching point on a rectangle inset from the
 * canvas edges. On levels 3 to 5 the trigger ends the run through a success handler on the camera
 * and hides the level UI. On levels 2 and 6 it either reports success, when enough passengers are
 * counted, or stops the car and opens a panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class A_Point : MonoBehaviour
{
    private GameObject a_arrow;//指示箭头
    /// <summary>
    /// Start sets this to the tagged player, but Update replaces it each frame with that player's
    /// Dir child, which is the origin for the angle.
    /// </summary>
    private GameObject a_Player;
    /// <summary>
    /// Half the horizontal travel of the pointer, set in Start to (canvas width - 150) / 2, so a
    /// 1280-wide canvas gives 565.
    /// </summary>
    public float a;
    /// <summary>
    /// Half the vertical travel, (canvas height - 150) / 2, so a 720-high canvas gives 285.
    /// </summary>
    public float b;
    /// <summary>
    /// Reused each frame: first the cosine, then the unsigned angle in degrees (0 to 180) between
    /// the target direction and Dir's forward.
    /// </summary>
    private float direction;
    /// <summary>
    /// 90 minus that angle, whose tangent converts the angle into a position on an edge.
    /// </summary>
    private float direction_new;
    /// <summary>
    /// Once set by the trigger on maps 3 to 5, the vehicle's speed is held at zero on every later
    /// frame.
    /// </summary>
    private bool isspeed;
    // Start is called before the first frame update
    void Start()
    {
        isspeed = false;
        a_Player = GameObject.FindWithTag("Player");
        // Levels 2 and 6 show the pointer here; on levels 3 to 5 it is only looked up, and its
        // visibility is left as the scene has it.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            a_arrow = GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Secondary").Find("A").gameObject;
            a_arrow.SetActive(true);
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            a_arrow = GameObject.Find("Canvas").transform.Find("LevelSix").Find("Secondary").Find("A").gameObject;
            a_arrow.SetActive(true);
        }else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
        {
            a_arrow = GameObject.Find("Canvas").transform.Find("LevelThree").Find("A").gameObject;
            
        }else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
        {
            a_arrow = GameObject.Find("Canvas").transform.Find("LevelFour").Find("A").gameObject;
        }else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_5"))
        {
            a_arrow = GameObject.Find("Canvas").transform.Find("LevelFives").Find("A").gameObject;
        }
        a = ((GameObject.Find("Canvas").transform as RectTransform).sizeDelta.x - 150) / 2;
        b = ((GameObject.Find("Canvas").transform as RectTransform).sizeDelta.y - 150) / 2;
        // Both axes are scaled by canvas width against 1280, so a 1920-wide canvas gives 1.5 and
        // the pointer keeps its shape.
        a_arrow.transform.localScale = new Vector2((GameObject.Find("Canvas").transform as RectTransform).sizeDelta.x / 1280, (GameObject.Find("Canvas").transform as RectTransform).sizeDelta.x / 1280);
    }

    // Update is called once per frame
    void Update()
    {
        if (isspeed && GameObject.Find("Player") != null)
        {
            // Looked up by the name "Player", unlike the tag lookup used elsewhere; a player
            // deactivated after the level ends is not found.
            GameObject.Find("Player").gameObject.GetComponent<Player>().playeSpeed = 0f;
        }
            // Without a tagged player, the pointer is left where it was this frame.
            if (GameObject.FindWithTag("Player") == null)
        {
            return;
        }
        //箭头指示
        a_Player = GameObject.FindWithTag("Player").transform.Find("Dir").gameObject;
        // Resetting Dir's world rotation makes its forward the world +Z axis, so the angle is
        // measured against a fixed world direction and not the car's heading.
        a_Player.transform.rotation = Quaternion.identity;
        Vector3 b_Dir = transform.position - a_Player.transform.position;
        // Dropping the height keeps the angle on the ground plane.
        b_Dir.y = 0;
        b_Dir = b_Dir.normalized;
        direction = Vector3.Dot(b_Dir, a_Player.transform.forward);//求两个向量的夹角余弦值
        // With forward fixed at +Z, the cross product's y equals minus the x of the direction, so
        // a positive value means the target lies toward world -X; this picks the sign of the
        // angle.
        Vector3 b_cross = Vector3.Cross(b_Dir, a_Player.transform.forward);//求两向量叉乘
        if (direction > 1)//防止三角函数出问题
        {
            direction = 1;
        }
        if (direction < -1)
        {
            direction = -1;
        }
        direction = Mathf.Acos(direction) * Mathf.Rad2Deg;//转化为角度
        // The screen rotation is the signed angle plus a fixed offset of 240 degrees.
        a_arrow.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, direction * ((b_cross.y > 0) ? 1 : -1) + 240));
        Vector3 b_Vec = Vector3.zero;
        // Targets straight ahead or straight behind are placed directly at the top or bottom
        // centre.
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
            // tan(90 - angle) is the cotangent, so x = b * tan(angle), the point where the ray
            // from the centre meets the top edge; for example, with b = 285 and an angle of 30,
            // tan 60 is about 1.732 and x is about 164.5.
            direction_new = 90 - direction;
            float b_Tan = Mathf.Tan(Mathf.Deg2Rad * direction_new);
            b_Vec.x = b / b_Tan;
            // If that x fits within ±a, the pointer sits on the top edge. Past 90 degrees the
            // tangent is negative, so flipping both signs puts it on the bottom edge; an angle of
            // 150 gives (164.5, -285).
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
                // Otherwise the ray meets a side edge first, so y = a * cot(angle) and x comes
                // back as a; for example, a = 565 and an angle of 80 give y of about 99.6 and x of
                // 565.
                b_Vec.y = a * b_Tan;
                if (b_Vec.y > -b && b_Vec.y < b)
                {
                    b_Vec.x = b_Vec.y / b_Tan;
                }
            }
            // Mirrors the point to the left half when the cross product puts the target on the -X
            // side.
            if (b_cross.y > 0)
            {
                b_Vec.x = -b_Vec.x;
            }
        }
        a_arrow.GetComponent<RectTransform>().localPosition = b_Vec;

    }
    private void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged PlayerModel trigger anything.
        if (other.gameObject.tag == "PlayerModel")
        {
            print("OnTriggerEnter");
            isspeed = true; 
            
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
            {
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("TextThree").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("TextFour").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(false);
                // Levels 3 and 4 report success through the camera's DestroyVehicle component, and
                // level 5 through its Combo component. Each branch then calls CarDie, hides the
                // combo counter, the level panel and the joystick, and clears the joystick flag.
                GameObject.Find("Main Camera").GetComponent<DestroyVehicle>().Success();
                UIManager.ui.CarDie();
                GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("TextThree").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
                UIManager.ui.joystickStatus = false;
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
            {
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("TextThree").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("TextFour").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(false);
                GameObject.Find("Main Camera").GetComponent<DestroyVehicle>().Success();
                UIManager.ui.CarDie();
                GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFour").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("TextFour").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
                UIManager.ui.joystickStatus = false;
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_5"))
            {
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("TextThree").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("TextFour").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(false);
                GameObject.Find("Main Camera").GetComponent<Combo>().Success();
                UIManager.ui.CarDie();
                GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFives").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
                UIManager.ui.joystickStatus = false;
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
            {
                // Here the car stops once, as at B, so it can drive on after leaving; the safe
                // point, reached once every passenger is delivered, wins the level.
                isspeed = false;
                // Once the delivered count reaches the goal, Success is called and the return
                // skips the rest, so the pointers are not hidden and the panel is not opened here.
                if (Level2.level2.person >= Level2.level2.conditionNum) { Level2.level2.Success(); return; }
                if (Level2.level2.advlimit < ReadLevel.level.Level[Level2.level2.level].Advlimit && !GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Main1").transform.Find("Load").GetComponent<Button>().interactable && Level2.level2.person + Level2.level2.persons < Level2.level2.conditionNum)
                {
                }
                // Hides both the A and B pointers, sets the speed to zero once, and opens Main1.
                GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Secondary").Find("A").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Secondary").Find("B").gameObject.SetActive(false);
                GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed = 0f;
                GameObject.Find("Canvas").transform.Find("LevelTwo").Find("Main1").gameObject.SetActive(true);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
            {
                // Level 6 repeats the level 2 steps with the LevelSix panels but still reads the
                // Level2 singleton's counts.
                isspeed = false;
                if (Level2.level2.person >= Level2.level2.conditionNum) { Level2.level2.Success(); return; }
                if (Level2.level2.advlimit < ReadLevel.level.Level[Level2.level2.level].Advlimit && !GameObject.Find("Canvas").transform.Find("LevelSix").Find("Main1").transform.Find("Load").GetComponent<Button>().interactable && Level2.level2.person + Level2.level2.persons < Level2.level2.conditionNum)
                {
                }
                GameObject.Find("Canvas").transform.Find("LevelSix").Find("Secondary").Find("A").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelSix").Find("Secondary").Find("B").gameObject.SetActive(false);
                GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed = 0f;
                GameObject.Find("Canvas").transform.Find("LevelSix").Find("Main1").gameObject.SetActive(true);
            }
        }
    }
}
