/*
 * Keeps a run's shared stats for other scripts through the static gh, and in MainScene raises
 * speedAddCount on each multiple of SpeedGrowthTime seconds since localTime or once destroyCount
 * reaches SpeeGrowthNum.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameHolder : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so gh is null until this object's Start has run.
    /// </summary>
    public static GameHolder gh { get; private set; }
    public GameObject player { get; set; }
    public Transform playerDeath { get; set; }


    public int playerHealth { get; set; }
    public int playerCHealth { get; set; }
    public int maxCombo { get; set; }
    public int destroyCount { get; set; }
    public int speedAddCount { get; set; }
    public System.DateTime localTime { get; set; }

    public int maxMoney { get; set; }

    bool addSpeed;

    void Start()
    {
        gh = this;
    }

    void Update()
    {
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
        {
            // With SpeedGrowthTime 10, time steps fire at 10, 20 and 30 seconds.
            System.TimeSpan ts = System.DateTime.Now - gh.localTime;

            // Every SpeedGrowthTime whole seconds of the run. The 1 s RecoverSpeed lock stops the
            // same second from firing twice.
            if ((int)ts.TotalSeconds % Read.challenge.Challenge[0].SpeedGrowthTime == 0 && addSpeed == false && (int)ts.TotalSeconds != 0)
            {
                addSpeed = true;

                gh.speedAddCount = gh.speedAddCount + 1;

                gh.destroyCount = 0;

                StartCoroutine("RecoverSpeed");
            }
            else if (gh.destroyCount >= Read.challenge.Challenge[0].SpeeGrowthNum && addSpeed == false)
            {
                // Destroyed cars add a step by the same rules, zeroing destroyCount and taking the
                // same one-second lock.
                gh.speedAddCount = gh.speedAddCount + 1;

                gh.destroyCount = 0;

                addSpeed = true;

                StartCoroutine("RecoverSpeed");
            }
        }
    }

    IEnumerator RecoverSpeed()
    {
        yield return new WaitForSeconds(1);
        addSpeed = false;
    }
}
