/*
 * Acts as a trigger zone that slows enemy cars passing through it. An enemy that comes within 0.5
 * units of the player model's "Back" point is set to the player's speed instead. When the enemy
 * leaves, its normal per-car speed is restored. MainScene takes its values from the challenge
 * data, scaled by the current stage, and other scenes take them from the selected level's entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Slow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == ("Enemy")) {
            
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene")) {
                // Once an enemy has matched the player's speed, this check fails, so it keeps that
                // speed for the rest of its time in the zone instead of being slowed again.
                if (other.gameObject.GetComponent<Track>().speed != GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed) {

                    // The reduced speed grows with each stage past the first. For example, with
                    // ReduceSpeed 5, stage 3 and growth Num 1, the speed is 5 + 2 × 1 = 7.
                    other.gameObject.GetComponent<Track>().speed = Read.challenge.Challenge[0].ReduceSpeed + (Enemy.generic_point.stage - 1) * Read.challenge.Challenge[0].AttributeGrowth[0].Num;
                }

                if (Vector3.Distance(GameObject.FindWithTag("PlayerModel").transform.Find("Back").transform.position, other.gameObject.transform.position) <= 0.5) {
                    other.gameObject.GetComponent<Track>().speed = GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed;
                    print(other.gameObject.GetComponent<Track>().speed);
                }
            }
            else {
                if (other.gameObject.GetComponent<Track>().speed != GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed) {
                    // The selected level index comes from the LevelButton in the Canvas level
                    // panel and indexes ReadLevel's parsed level list.
                    int levelNum = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
                    other.gameObject.GetComponent<Track>().speed = ReadLevel.level.Level[levelNum].ReduceSpeed;
                }

                if (Vector3.Distance(GameObject.FindWithTag("PlayerModel").transform.Find("Back").transform.position, other.gameObject.transform.position) <= 0.5) {
                    other.gameObject.GetComponent<Track>().speed = GameObject.FindWithTag("Player").GetComponent<Player>().playeSpeed;
                    print(other.gameObject.GetComponent<Track>().speed);
                }
            }
        }
    }
    /// <summary>
    /// Restores the car's own speed, looked up by its carnumber in AiAttributes. In MainScene it is
    /// scaled by stage in the same way as the reduced speed.
    /// </summary>
    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == ("Enemy")) {
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene")) {
                other.gameObject.GetComponent<Track>().speed = Read.challenge.Challenge[0].AiAttributes[other.gameObject.GetComponent<Track>().carnumber].Speed + Read.challenge.Challenge[0].AttributeGrowth[0].Num * (Enemy.generic_point.stage - 1);
            } else {
                int levelNum = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
                other.gameObject.GetComponent<Track>().speed = ReadLevel.level.Level[levelNum].AiAttributes[other.gameObject.GetComponent<Track>().carnumber].Speed;
            }
        }
    }
}
