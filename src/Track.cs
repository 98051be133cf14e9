/*
 * Drives an enemy car. Each physics step it targets the Player-tagged object and chases it. When
 * the player is inactive, it heads for random spawn points instead, and in Level_2 and Level_6 it
 * veers away from the shared safe point. Collisions lower its health: damage trails appear at 2
 * and 1, and at 0 it explodes. It then updates the spawner's count, combo, score and scene
 * counters, and in MainScene it may drop a pickup. In MainScene, Update also raises its speed as
 * GameHolder's speed-up count grows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Track : MonoBehaviour
{
    public static Track track;
    public GameObject Target;
    System.DateTime date;
    public int health;
    public float speed;
    private float normalSpeed;
    public int carnumber;
    public GameObject boomEffect;
    public GameObject moneyDrop;
    public GameObject jiasuDrop;
    public GameObject wudiDrop;
    public GameObject smallDrop;
    public GameObject middleDrop;
    public GameObject mostDrop;
    float distance;
    float distance1;
    /// <summary>
    /// Maximum turn rate in degrees per second toward the chase target.
    /// </summary>
    private float rotate_speed = 80f;
    /// <summary>
    /// Radius around the safe point inside which the car starts to veer away.
    /// </summary>
    private float R = 8f;
    /// <summary>
    /// Distance from the safe point at which a veering car resumes its chase.
    /// </summary>
    private float MAXR = 30f;
    private int addangle = 5;
    /// <summary>
    /// Latches the first step inside radius R, so the turn direction and starting rotation are
    /// chosen only once per entry.
    /// </summary>
    private bool limitNumber;
    private bool isDisable;
    int r1;
    /// <summary>
    /// Written by Security objects and shared by all cars as the point to avoid in Level_2 and
    /// Level_6.
    /// </summary>
    public static Vector3 securityPostion;
    public float rotationY;
    public Vector3 rotation;
    System.DateTime time;
    string sceneName;
    /// <summary>
    /// Number of speed-ups already applied. It moves one step per frame toward GameHolder's count.
    /// </summary>
    int count;
    int raRandom;
    /// <summary>
    /// Wall-clock second of the last LeavePlayer call.
    /// </summary>
    int time_2;
    public int destroynumber;
    void Awake()
    {
        track = this;
       
    }
    void Start()
    {
        // Captures the speed set in the inspector, so later speed-ups are computed from this base
        // and don't compound.
        normalSpeed = speed;
        date = System.DateTime.Now;
        if (Data.init.GetSound() == 0)
        {
            GetComponent<AudioSource>().volume = 0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene")) {
            if (count != GameHolder.gh.speedAddCount) {
                // Speed is recomputed from the base each time. For example, with base 10, Num 2
                // and speedAddCount 3, the result is 10 + 3 × 2 = 16.
                speed = normalSpeed + GameHolder.gh.speedAddCount * Read.challenge.Challenge[0].AttributeGrowth[0].Num;
                count++;
                print(speed);
            }
        }
    }



    public void Level2Move() {
        // While the player is active, a car outside R chases it unless it is still veering.
        // Entering R starts a turn of 5 degrees per step in a random direction. While isDisable is
        // set, the car also moves forward. It returns to chasing only after getting MAXR (30)
        // units away.
        distance = Vector3.Distance(transform.position, securityPostion);
        if (GameObject.Find("Canvas").GetComponent<GameHolder>().player.transform.gameObject.activeSelf && distance > R) {
            if (!isDisable) {
                    
                TracePlayer(Target.transform.position);
                 
                
            }
            limitNumber = false;
        }
        else if (distance <= R && GameObject.Find("Canvas").GetComponent<GameHolder>().player.transform.gameObject.activeSelf) {
            if (!limitNumber) {
                limitNumber = true;
                isDisable = true;
                rotation = transform.localEulerAngles;
                rotationY = rotation.y;
                raRandom = Random.Range(0, 2);
            }
            
            switch (raRandom) {
                case 0:
                    ChangeRotation(addangle);
                    break;
                case 1:
                    ChangeRotation(-addangle);
                    break;
            }
        }
        //摆脱卡死
        if (isDisable && GameObject.Find("Canvas").GetComponent<GameHolder>().player.transform.gameObject.activeSelf) {
            transform.position += transform.forward * Time.deltaTime * speed;
        }
        if (distance >= MAXR) {
            isDisable = false;
        }
        if (GameObject.Find("Canvas").GetComponent<GameHolder>().player.transform.gameObject.activeSelf == false) {
            LeavePlayer();
        }
    }
    public void ChangeRotation(int number) {
        if (GameObject.Find("Canvas").GetComponent<GameHolder>().player.transform.gameObject.activeSelf == false) {
            return;
        }
        // Builds on the rotation stored at entry, not on the current transform, so the turn
        // accumulates by addangle each call.
        rotation.y += number;
        transform.localEulerAngles = rotation;

    }
    void OnCollisionEnter(Collision other)
    {
        ContactPoint contact = other.contacts[0];
        //碰撞摧毁时间等级
        if (other.gameObject.tag == "Enemy") {
            time = System.DateTime.Now;
            health = health - 1;
        }
        if (other.gameObject.tag == "safe") {
            health = health - 1;
        }
        if (other.gameObject.tag == "Player") {
        }
    }
    void OnCollisionStay(Collision other) {
        if (other.gameObject.tag == "Enemy") {
            ContactPoint contact = other.contacts[0];
            // The time stamp is set on entry, so steady contact with another enemy costs one more
            // health every 3 seconds after the first hit.
            if ((System.DateTime.Now - time).TotalSeconds >= 3) {
                health = health - 1;
                time = System.DateTime.Now;
            }
            
        }
    }
    void FixedUpdate()
    {
        // The target is looked up again each step, so a replaced or respawned Player object is
        // picked up.
        if (Target != GameObject.FindWithTag("Player")) {
            Target = GameObject.FindWithTag("Player");
            print("Target");
        }

        if ("Level_2" == SceneManager.GetActiveScene().name || "Level_6" == SceneManager.GetActiveScene().name) {

            Level2Move();
        }
        else if (GameObject.Find("Canvas").GetComponent<GameHolder>().player.activeSelf == false || Target == null) {
            LeavePlayer();
        }
        else if (GameObject.Find("Canvas").GetComponent<GameHolder>().player.activeSelf || Target != null) {
            TracePlayer(Target.transform.position);
        }
        

            // The health 2 trail effect is re-triggered on every physics step while health stays
            // at 2.
            if (health == 2) {
                transform.Find("tuowei02_mesh").gameObject.SetActive(true);
                transform.Find("tuowei02_mesh").GetComponent<ParticleSystem>().Play(true);
            }
            if (health == 1) {
                transform.Find("tuowei02_mesh").gameObject.SetActive(false);
                transform.Find("tuowei03_mesh").gameObject.SetActive(true);
                transform.Find("tuowei03_mesh").GetComponent<ParticleSystem>().Play(true);
            }
            else if (health <= 0) {
                // Lowers the spawner's live enemy count and resets its timer.
                GameObject.Find("EnemySpawn").GetComponent<Enemy>().enemyNum = GameObject.Find("EnemySpawn").GetComponent<Enemy>().enemyNum - 1;
            GameObject.Find("EnemySpawn").GetComponent<Enemy>().timer = 0;
            GameObject boom = Instantiate(boomEffect, gameObject.transform.position, Quaternion.Euler(-90, 0, 0));
            ComboEffects.combo.SetCombo();
            if (Data.init.GetSound() == 1) {
                AudioSource boomSource = boom.AddComponent<AudioSource>();
                boomSource.clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().boomClip;
                boomSource.Play();
            }
            Destroy(boom, 2);



            if (SceneManager.GetActiveScene().name == "MainScene" && GameObject.Find("Canvas").GetComponent<GameHolder>().player.activeSelf) {
                    MoneyDrop();
                }
                // Destroy happens at frame end, so the lines after it still run in this step;
                // disabling the script keeps later physics steps of this frame from wrecking it again.
                Destroy(gameObject);
                enabled = false;
                // Crash score is awarded only while the player object is active.
                if (GameHolder.gh.player.activeSelf)
                    UIManager.ui.score += Read.challenge.Challenge[0].CrashScore;
                // In Level_5 the kill feeds the camera's combo, in Level_3 and Level_4 it feeds
                // the destroy counter, and in MainScene it feeds GameHolder's count.
                if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_5") && GameHolder.gh.player.activeSelf == true) {
                    GameObject.Find("Main Camera").GetComponent<Combo>().SetCombo();
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3")
                    || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4")) {
                    GameObject.Find("Main Camera").GetComponent<DestroyVehicle>().UpdateDestroyCount();
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene")) {
                    GameHolder.gh.destroyCount++;
                }
                
            }
    }
    public void TracePlayer(Vector3 Targetposition)
    {

        Quaternion DisPlayer = GetLookAtEuler(transform, Targetposition);
        // Turns at most rotate_speed × deltaTime degrees toward the target, then moves forward
        // along the new heading. Called from FixedUpdate, this is 80 degrees per second of physics
        // time.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, DisPlayer, rotate_speed * Time.deltaTime);
        transform.position += transform.forward * Time.deltaTime * speed;
    }
    public void LeavePlayer() {
        // Second values range from 0 to 59, so any change of second passes this check. For
        // example, going from second 12 to 13, or from 59 to 0, picks a new spawn point to head
        // for. If the second is unchanged, the car keeps its current point.
        if (Mathf.Abs(time_2 - System.DateTime.Now.Second) >= 0.5f) {
            r1 = Random.Range(0, Enemy.generic_point.generating.Length);
            time_2 = System.DateTime.Now.Second;
            // If the chosen spawn point sits exactly where the car is, the point is re-rolled
            // once.
            if (Enemy.generic_point.generating[r1].transform.position == transform.position) {

                r1 = Random.Range(0, Enemy.generic_point.generating.Length);
            }
        }
        else {
            time_2 = System.DateTime.Now.Second;
        }
        TracePlayer(Enemy.generic_point.generating[r1].transform.position);
    }
   
    public void MoneyDrop() {

        // Adds the six DropProp chances into cumulative thresholds. For example, chances of 30,
        // 10, 10, 5, 5 and 5 give 30, 40, 50, 55, 60 and 65.
        float r1 = Read.challenge.Challenge[0].DropProp[0].R;
        float r2 = r1 + Read.challenge.Challenge[0].DropProp[1].R;
        float r3 = r2 + Read.challenge.Challenge[0].DropProp[2].R;
        float r4 = r3 + Read.challenge.Challenge[0].DropProp[3].R;
        float r5 = r4 + Read.challenge.Challenge[0].DropProp[4].R;
        float r6 = r5 + Read.challenge.Challenge[0].DropProp[5].R;

        // The integer overload returns a value from 0 to 99. With the thresholds above, a roll of
        // 35 spawns the speed pickup, and any roll of 65 or more spawns nothing.
        float randomNumber = Random.Range(0, 100);
        if (randomNumber < r1) {
            // The money drop is raised 0.58 above the car and rotated upright, and it is removed
            // after 15 seconds like every other drop.
            Destroy(Instantiate(moneyDrop, new Vector3(transform.position.x, transform.position.y + 0.58f, transform.position.z), Quaternion.Euler(0, -90, 90)), 15f);
        }
        else if (randomNumber < r2) {
            // The particles of the drop just spawned are played.
            GameObject drop = Instantiate(jiasuDrop, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            Destroy(drop, 15f);
            drop.transform.Find("P_jiasu").gameObject.GetComponent<ParticleSystem>().Play();
        }
        else if (randomNumber < r3) {
            GameObject drop = Instantiate(wudiDrop, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            Destroy(drop, 15f);
            drop.transform.Find("P_wudi").gameObject.GetComponent<ParticleSystem>().Play();
        }
        else if (randomNumber < r4) {
            GameObject drop = Instantiate(smallDrop, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            Destroy(drop, 15f);
            drop.transform.Find("P_hudun01").gameObject.GetComponent<ParticleSystem>().Play();
        }
        else if (randomNumber < r5) {
            GameObject drop = Instantiate(middleDrop, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            Destroy(drop, 15f);
            drop.transform.Find("P_hudun02").gameObject.GetComponent<ParticleSystem>().Play();
        }
        else if (randomNumber < r6) {
            GameObject drop = Instantiate(mostDrop, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            Destroy(drop, 15f);
            drop.transform.Find("P_hudun03").gameObject.GetComponent<ParticleSystem>().Play();
        }

        
    }
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        // Quaternion.LookRotation of the direction vector gives a rotation whose forward axis
        // points at the target.
        Vector3 vec = targetPoint - originalObj.position;
        return Quaternion.LookRotation(vec);
    }
}
