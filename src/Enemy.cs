/*
 * Spawns police cars at random points from generating while isPlay is set, pacing each spawn by a
 * timer against per-spawn times from the loaded challenge or level data. Update first picks the
 * challenge spawn cap from how long the run has lasted since GameHolder.gh.localTime, then runs
 * Challenge in MainScene and Level in any other scene. Challenge draws car types in cycles with
 * per-type quotas inside police-car groups and moves to later groups after set cycle counts, while
 * Level picks one of two car types by a random number range. Each spawned car gets health and
 * speed on its Track component and is parented under the object tagged Car.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Set to the most recently awoken instance in Awake.
    /// </summary>
    public static Enemy generic_point;
    public bool isPlay { get; set; }

    /// <summary>
    /// Spawn points; cars spawned at index 0, 1 or 2 face yaw -160, 160 or 180 degrees, and at any
    /// other index yaw 0.
    /// </summary>
    public GameObject[] generating;

    /// <summary>
    /// Cars spawned so far in this run; it also indexes AiAttributes for the next spawn's time and
    /// speed.
    /// </summary>
    public int enemyNum;
    /// <summary>
    /// Seconds since the last spawn or cycle end; it only advances while isPlay is true.
    /// </summary>
    public float timer;
    int cycleSpawns;

    /// <summary>
    /// Per-type spawn counts in the current cycle, checked against each Transfer entry's NUM quota
    /// and zeroed when the cycle ends.
    /// </summary>
    int TransNum1;
    int TransNum2;
    int TransNum3;
    int TransNum4;

    int groupIndex = 0;
    int cycleCount = 0;
    GameObject car;

    int carType;

    /// <summary>
    /// Challenge spawn cap, refreshed every frame while isPlay is true from the elapsed-time bands.
    /// </summary>
    int aitotal;

    public int stage { get; set; }

    private void Start()
    {
        // A run begins with the first band's cap.
        aitotal = Read.challenge.Challenge[0].Aitotals[0].Aitotal;
        enemyNum = 0;
        // groupIndex indexes the current police-car group; stage follows that group and is capped
        // when the groups run out.
        stage = Read.challenge.Challenge[0].PoliceCarID[groupIndex].Stage;
    }

    void Awake()
    {
        generic_point = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlay)
        {
            System.TimeSpan ts = System.DateTime.Now - GameHolder.gh.localTime;

            // Elapsed seconds pick a band: with AitotalTime values 30, 60, 90 and 120 and 75
            // seconds elapsed, the cap is Aitotals[2].Aitotal, and past 120 seconds it is
            // Aitotals[3].Aitotal plus one.
            if (ts.TotalSeconds <= Read.challenge.Challenge[0].Aitotals[0].AitotalTime)
            {
                aitotal = Read.challenge.Challenge[0].Aitotals[0].Aitotal;
            }
            else if (ts.TotalSeconds > Read.challenge.Challenge[0].Aitotals[0].AitotalTime && ts.TotalSeconds <= Read.challenge.Challenge[0].Aitotals[1].AitotalTime)
            {
                aitotal = Read.challenge.Challenge[0].Aitotals[1].Aitotal;
            }
            else if (ts.TotalSeconds > Read.challenge.Challenge[0].Aitotals[1].AitotalTime && ts.TotalSeconds <= Read.challenge.Challenge[0].Aitotals[2].AitotalTime)
            {
                aitotal = Read.challenge.Challenge[0].Aitotals[2].Aitotal;
            }
            else if (ts.TotalSeconds > Read.challenge.Challenge[0].Aitotals[2].AitotalTime && ts.TotalSeconds <= Read.challenge.Challenge[0].Aitotals[3].AitotalTime)
            {
                aitotal = Read.challenge.Challenge[0].Aitotals[3].Aitotal;
            }
            else if (ts.TotalSeconds > Read.challenge.Challenge[0].Aitotals[3].AitotalTime)
            {
                aitotal = Read.challenge.Challenge[0].Aitotals[3].Aitotal + 1;
            }

            timer += Time.deltaTime;
        }

        // Which spawner runs depends only on the active scene's name.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
        {
            Challenge();
        }
        else
        {
            Level();
        }
    }

    void Level()
    {
        // The level index is read each frame from the LevelButton under
        // Canvas/Level/LevelNote/Button and indexes ReadLevel.level.Level directly.
        int levelNum = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;

        if (enemyNum < ReadLevel.level.Level[levelNum].Aitotal && isPlay == true)
        {
            if (timer >= ReadLevel.level.Level[levelNum].AiAttributes[enemyNum].Time)
            {
                // Random.Range with ints excludes its upper bound, hence the + 1: p runs from 0
                // through PoliceCarID[1].Max, and the Min to Max range it lands in picks car type
                // 0 or 1.
                int p = Random.Range(0, ReadLevel.level.Level[levelNum].PoliceCarID[1].Max + 1);

                if (p >= ReadLevel.level.Level[levelNum].PoliceCarID[0].Min && p <= ReadLevel.level.Level[levelNum].PoliceCarID[0].Max)
                {

                    carType = 0;

                    int x = Random.Range(0, generating.Length);

                    if (x == 1)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, 160, 0));
                    }
                    else if (x == 0)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, -160, 0));
                    }
                    else if (x == 2)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, 180, 0));
                    }
                    else
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, 0, 0));
                    }

                    // In levels health comes from the type's DefNum, whereas challenges use the
                    // Transfer entry's CollisionNum.
                    car.GetComponent<Track>().health = ReadLevel.level.Level[levelNum].PoliceCarID[carType].DefNum;

                }
                else if (p >= ReadLevel.level.Level[levelNum].PoliceCarID[1].Min && p <= ReadLevel.level.Level[levelNum].PoliceCarID[1].Max)
                {
                    carType = 1;

                    int x = Random.Range(0, generating.Length);

                    if (x == 1)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, 160, 0));
                    }
                    else if (x == 0)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, -160, 0));
                    }
                    else if (x == 2)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, 180, 0));
                    }
                    else
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + ReadLevel.level.Level[levelNum].PoliceCarID[carType].ID), generating[x].transform.position, Quaternion.Euler(0, 0, 0));
                    }

                    car.GetComponent<Track>().health = ReadLevel.level.Level[levelNum].PoliceCarID[carType].DefNum;

                }

                car.transform.parent = GameObject.FindWithTag("Car").transform;
                car.GetComponent<Track>().speed = ReadLevel.level.Level[levelNum].AiAttributes[enemyNum].Speed;
                enemyNum++;
                // Resetting the timer makes each AiAttributes Time an interval since the previous
                // spawn, not a time since the run began.
                timer = 0;
            }
        }
    }

    void Challenge()
    {
        if (enemyNum < aitotal && isPlay == true)
        {
            if (timer >= Read.challenge.Challenge[0].AiAttributes[enemyNum].Time)
            {
                int x = 0;

                int transfer = 0;
                int cycleSize = 0;

                // Summing the group's Transfer NUM quotas gives the spawns in one cycle; with NUM
                // values 10, 5, 5 and 5 a cycle holds 25 cars.
                for (int i = 0; i < Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer.Count; i++)
                {
                    cycleSize = cycleSize + Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[i].NUM;
                }

                // cycleSpawns counts spawns in the current cycle of that group; when it reaches the
                // sum of the Transfer NUM values, the cycle ends and the counters reset.
                if (cycleSpawns < cycleSize)
                {
                    bool tryGetNum = false;

                    while (!tryGetNum)
                    {
                        int p = Random.Range(0, 100);

                        // During the first fifth of a cycle, by integer division, every roll is
                        // forced to type 0: with 25 per cycle that covers the first 5 spawns.
                        if (cycleSpawns < cycleSize / 5)
                        {
                            p = 0;
                        }

                        // Rolls are split 30/25/25/20 across the four transfer types. A roll that
                        // hits a type whose quota is full rolls again, so each spawn takes one
                        // type that still has quota.
                        if (p < 30)
                        {
                            if (TransNum1 < Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[0].NUM)
                            {
                                transfer = 0;
                                TransNum1 = TransNum1 + 1;
                                tryGetNum = true;
                            }
                        }
                        else if (p >= 30 && p < 55)
                        {
                            if (TransNum2 < Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[1].NUM)
                            {
                                transfer = 1;
                                TransNum2 = TransNum2 + 1;
                                tryGetNum = true;
                            }
                        }
                        else if (p >= 55 && p < 80)
                        {
                            if (TransNum3 < Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[2].NUM)
                            {
                                transfer = 2;
                                TransNum3 = TransNum3 + 1;
                                tryGetNum = true;
                            }
                        }
                        else
                        {
                            if (TransNum4 < Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[3].NUM)
                            {
                                transfer = 3;
                                TransNum4 = TransNum4 + 1;
                                tryGetNum = true;
                            }
                        }
                    }

                    x = Random.Range(0, generating.Length);

                    if (x == 1)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[transfer].ID), generating[x].transform.position, Quaternion.Euler(0, 160, 0));
                    }
                    else if (x == 0)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[transfer].ID), generating[x].transform.position, Quaternion.Euler(0, -160, 0));
                    }
                    else if (x == 2)
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[transfer].ID), generating[x].transform.position, Quaternion.Euler(0, 180, 0));
                    }
                    else
                    {
                        car = Instantiate(Resources.Load<GameObject>("Model/" + "Car_" + Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[transfer].ID), generating[x].transform.position, Quaternion.Euler(0, 0, 0));
                    }

                    car.transform.parent = GameObject.FindWithTag("Car").transform;
                    // Health comes from the chosen Transfer entry's CollisionNum and speed from
                    // the AiAttributes entry for this spawn number.
                    car.GetComponent<Track>().health = Read.challenge.Challenge[0].PoliceCarID[groupIndex].Transfer[transfer].CollisionNum;
                    car.GetComponent<Track>().speed = Read.challenge.Challenge[0].AiAttributes[enemyNum].Speed;
                    // carnumber numbers the cars from 0 in spawn order, taken before enemyNum is
                    // incremented.
                    car.GetComponent<Track>().carnumber = enemyNum;
                    cycleSpawns++;
                    enemyNum++;
                }
                else
                {
                    // The tick that closes a cycle spawns nothing yet still resets timer below, so
                    // the next cycle's first car waits a full interval.
                    cycleCount = cycleCount + 1;
                    cycleSpawns = 0;
                    TransNum1 = 0;
                    TransNum2 = 0;
                    TransNum3 = 0;
                    TransNum4 = 0;
                }

                // After YcleNum completed cycles, cycleCount restarts at 0 and groupIndex moves to
                // the next group, clamped to the last one.
                if (cycleCount == Read.challenge.Challenge[0].PoliceCarID[groupIndex].YcleNum)
                {
                    cycleCount = 0;
                    groupIndex = groupIndex + 1;

                    if (groupIndex >= Read.challenge.Challenge[0].PoliceCarID.Count - 1)
                    {
                        groupIndex = Read.challenge.Challenge[0].PoliceCarID.Count - 1;
                    }

                    // This checks stage, not groupIndex, against the group count.
                    if (stage >= Read.challenge.Challenge[0].PoliceCarID.Count)
                    {
                        // Once stage reaches the group count it stays pinned there; otherwise it
                        // takes the Stage of the group that groupIndex now points at.
                        stage = Read.challenge.Challenge[0].PoliceCarID.Count;
                    }
                    else
                    {
                        stage = Read.challenge.Challenge[0].PoliceCarID[groupIndex].Stage;
                    }
                }

                timer = 0;
            }
        }
    }
}
