/*
 * Handles the player running into pickups and applies their effects. On trigger entry, a tagged
 * pickup either adds money, raises speed, grants temporary invincibility or restores up to three
 * health points. Each of these also plays its sound and particles and schedules the pickup's
 * removal. On trigger exit, pickups are removed sooner. Timed buffs run as coroutines started by
 * name: each is stopped and restarted on a repeat pickup, and when it ends it resets speed, the
 * invincibility flag or the visuals.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class PickUp : MonoBehaviour {
    DateTime time;
    DateTime time1;
    /// <summary>
    /// Static, so it is shared by every PickUp instance and keeps its value across scene loads
    /// until Start clears it.
    /// </summary>
    public static bool Isbuff_invincible { get; set; }
    private bool Isbuff;
    /// <summary>
    /// Base speed that AddSpeed restores when the boost ends; it is not the speed the player had
    /// before the pickup.
    /// </summary>
    private float Deltaplayerspeed;

    void Awake () {
        // Assigning the component to a bool uses UnityEngine.Object's implicit conversion, which
        // gives true while the object exists; Start then sets the flag back to false.
        Isbuff_invincible = this;
    }
    void Start () {
        Isbuff_invincible = false;
        // Fallback base speed, used only when the selected car's ID is missing from the vehicle
        // table.
        Deltaplayerspeed = GameObject.Find("Player").gameObject.GetComponent<Player>().playeSpeed;
        int num = Data.init.GetPlayerCar();
        for(int i =0;i < GetVehicle.GetVehicle_table.Vehicle.Count;i++){
            if(GetVehicle.GetVehicle_table.Vehicle[i].ID == num){
                // Base speed comes from the table entry for the selected car. For example,
                // MovingSpeed 10 with an upgrade value of 2 at index 2 gives a base speed of 12.
                Deltaplayerspeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed;
                if(Data.init.GetIsUpgrade(num)){
                    Deltaplayerspeed+=Data.init.GetUpgradeInfo(num)[2];
                }
                break;
            }
        }
    }
    /// <summary>
    /// Leaving a pickup schedules a shorter Destroy than the 2 s set on entry, so a pickup the
    /// player has passed disappears 0.2–0.4 s after exit; the earlier scheduled destroy wins.
    /// </summary>
    void OnTriggerExit (Collider other) {
        if (other.gameObject.tag == "Money") {
            other.gameObject.transform.Find("chaopiao_shiqu").GetComponent<ParticleSystem>().Stop();
            Destroy (other.gameObject, 0.4f);
        } else if (other.gameObject.tag == "jiasu") {
            Destroy (other.gameObject, 0.2f);
        } else if (other.gameObject.tag == "wudi") {
            Destroy (other.gameObject, 0.2f);

        } else if (other.gameObject.tag == "small") {
            Destroy (other.gameObject, 0.2f);

        } else if (other.gameObject.tag == "middle") {
            Destroy (other.gameObject, 0.2f);

        } else if (other.gameObject.tag == "most") {
            Destroy (other.gameObject, 0.2f);
        }
    }
    void OnTriggerEnter (Collider other) {
        if (other.gameObject.tag == "Money") {
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer) {
                // Money is the Num of the first challenge's first drop prop, doubled while the
                // Canvas ButtonAd timer runs. With Num 5 that is 10 with the timer and 5 without.
                int num = Read.challenge.Challenge[0].DropProp[0].Num * 2;
                // The amount is added both to the run total on GameHolder and to the saved
                // balance.
                GameHolder.gh.maxMoney += num;
                Data.init.AddMoney(num);
            } else {
                int num = Read.challenge.Challenge[0].DropProp[0].Num;
                GameHolder.gh.maxMoney += num;
                Data.init.AddMoney(num);
            }
            // The mesh is hidden rather than the object destroyed, so its sound and pick-up
            // particles can finish during the 2 s delay.
            other.gameObject.GetComponent<MeshRenderer> ().enabled = false;
            if (Data.init.GetSound() == 1) {
                other.gameObject.GetComponent<AudioSource> ().Play ();
            }

            other.gameObject.transform.Find("chaopiao_diaoluo").GetComponent<ParticleSystem>().Stop();
            other.gameObject.transform.Find("chaopiao_shiqu").GetComponent<ParticleSystem>().Play();
            Destroy (other.gameObject, 2f);
        } else if (other.gameObject.tag == "jiasu") {
            if (Data.init.GetSound () == 1) {
                other.gameObject.GetComponent<AudioSource> ().Play ();
            }
            // Each boost multiplies the current speed by 1.2, so boosts stack: 10 becomes 12, then
            // 14.4 on a second pickup.
            GameObject.Find("Player").gameObject.GetComponent<Player>().playeSpeed = GameObject.Find("Player").gameObject.GetComponent<Player>().playeSpeed + GameObject.Find("Player").gameObject.GetComponent<Player>().playeSpeed * 0.2f;
            GameObject.FindWithTag("PlayerModel").transform.Find("AddSpeed").gameObject.SetActive(true);
            GameObject.FindWithTag("PlayerModel").transform.Find("AddSpeed").GetComponent<ParticleSystem>().Play();
            other.transform.Find("P_jiasu").gameObject.SetActive(false);
            // Stopping by name before restarting resets the 5 s timer, so a new boost extends the
            // buff and no earlier coroutine resets speed early.
            StopCoroutine("AddSpeed");
            StartCoroutine("AddSpeed");
            Destroy (other.gameObject, 2f);
        } else if (other.gameObject.tag == "wudi") {

            // Raised before the visuals change; the Invincible coroutine clears it after 5 s.
            Isbuff_invincible = true;
            if (Data.init.GetSound () == 1) {
                other.gameObject.GetComponent<AudioSource> ().Play ();
            }
            // Clears the warning display: the Warning object is hidden, its Circle fill is set to
            // 0 and BigCircle is hidden.
            GameObject.Find("Player").transform.Find("Warning").gameObject.SetActive(false);
            GameObject.Find("Player").transform.Find("Warning/Circle").gameObject.GetComponent<Image>().fillAmount = 0;
            GameObject.Find("Player").transform.Find("Warning/BigCircle").gameObject.SetActive(false);
            GameObject.Find("Player").transform.Find("InvictusEffect").gameObject.SetActive(true);    
            GameObject.Find("Player").transform.Find("InvictusEffect").GetComponent<ParticleSystem>().Play();
            // Hides the effect of the pickup the player touched.
            other.transform.Find("P_wudi").gameObject.SetActive(false);
            // Restarting by name lets a second pickup reset the 5 s countdown instead of ending at
            // the first pickup's time.
            StopCoroutine("Invincible");
            StartCoroutine("Invincible");
            Destroy (other.gameObject, 2f);
        } else if (other.gameObject.tag == "small") {
            other.transform.Find("P_hudun01").gameObject.SetActive(false);
            if (Data.init.GetSound () == 1) {
                other.gameObject.GetComponent<AudioSource> ().Play ();

            }
            // Heals 1 only when below maximum. At exactly full health only the effect plays. If
            // current health is above maximum, neither branch runs, and the pickup is then removed
            // only by OnTriggerExit.
            if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth < GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth) {
                GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth += 1;
                UIManager.ui.ClearHealth ();
                // The health icons are cleared and rebuilt from the new value before the animation
                // starts, because HealthAnimation reads the rebuilt icon array's length.
                UIManager.ui.InitHealth (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth);
                StartCoroutine ("HealthAnimation", 1);
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);
            } else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth == GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth) {
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);

            }

        } else if (other.gameObject.tag == "middle") {
            other.transform.Find("P_hudun02").gameObject.SetActive(false);
            if (Data.init.GetSound () == 1) {
                other.gameObject.GetComponent<AudioSource> ().Play ();
            }
            // Heals as much of 2 as fits under the maximum. With a maximum of 5: current 3 becomes
            // 5, current 4 becomes 5 through the next branch, and current 5 only plays the effect.
            if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth < GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth - 1) {
                GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth += 2;
                UIManager.ui.ClearHealth ();
                UIManager.ui.InitHealth (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth);
                StartCoroutine ("HealthAnimation", 2);
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);

            } else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth < GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth) {
                GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth += 1;
                UIManager.ui.ClearHealth ();
                UIManager.ui.InitHealth (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth);
                StartCoroutine ("HealthAnimation", 1);
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);
            } else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth == GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth) {
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);

            }
        } else if (other.gameObject.tag == "most") {
            other.transform.Find("P_hudun03").gameObject.SetActive(false);

            if (Data.init.GetSound () == 1) {
                other.gameObject.GetComponent<AudioSource> ().Play ();
            }
            // Branches are tested from the largest heal down, so the heal is capped at the
            // maximum. With a maximum of 5, current 1 gains 3, current 3 gains 2 and current 4
            // gains 1.
            if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth < GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth - 2) {
                GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth += 3;
                UIManager.ui.ClearHealth ();
                UIManager.ui.InitHealth (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth);
                StartCoroutine ("HealthAnimation", 3);
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);

            } else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth < GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth - 1) {
                GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth += 2;
                UIManager.ui.ClearHealth ();
                UIManager.ui.InitHealth (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth);
                StartCoroutine ("HealthAnimation", 2);
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);

            } else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth < GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth) {
                GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth += 1;
                UIManager.ui.ClearHealth ();
                UIManager.ui.InitHealth (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth);
                StartCoroutine ("HealthAnimation", 1);
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);

            } else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth == GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth) {
                GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Play();
                Destroy (other.gameObject, 2f);
            }
        }
    }

    IEnumerator AddSpeed () {
        yield return new WaitForSeconds (5);
        GameObject.Find("Player").gameObject.GetComponent<Player>().playeSpeed = Deltaplayerspeed;
        GameObject.FindWithTag("PlayerModel").transform.Find("AddSpeed").gameObject.SetActive(false);
        GameObject.FindWithTag("PlayerModel").transform.Find("AddSpeed").GetComponent<ParticleSystem>().Stop();
    }

    IEnumerator Invincible () {
        yield return new WaitForSeconds (5);
        Isbuff_invincible = false;
        GameObject.Find("Player").transform.Find("InvictusEffect").gameObject.SetActive(false);
    }

    /// <summary>
    /// Pulses the last count icons of the health array one after another, starting at index
    /// healthValue - count. For example, with count 2 and 5 icons, index 3 pulses and then index 4.
    /// </summary>
    IEnumerator HealthAnimation (int count) {
        // The icon count is captured once, so the indices stay fixed even if the array is rebuilt
        // during the animation.
        int healthValue = UIManager.ui.health.Length;

        for (int i = count; i > 0; i--) {
            // Twenty steps per icon: 10 steps each add 0.1 to x and y, raising the scale by 1.0,
            // then 10 steps take it back off.
            for (int j = 0; j < 20; j++) {
                // If the icon array has shrunk since the animation began, the icon that now stands
                // i from its end has its scale set back to 1 and that icon's pulse ends early.
                if (UIManager.ui.health.Length < healthValue) {
                    Vector3 resetScale = UIManager.ui.health[UIManager.ui.health.Length - i].transform.localScale;
                    resetScale.x = 1;
                    resetScale.y = 1;
                    UIManager.ui.health[UIManager.ui.health.Length - i].transform.localScale = resetScale;
                    // Break leaves only this icon's loop; the outer loop goes on to the next i and
                    // checks the shorter array again.
                    break;
                } else {
                    Vector3 scale = UIManager.ui.health[healthValue - i].transform.localScale;
                    if (j < 10) {
                        scale.x += 0.1f;
                        scale.y += 0.1f;
                    } else {
                        scale.x -= 0.1f;
                        scale.y -= 0.1f;
                    }
                    UIManager.ui.health[healthValue - i].transform.localScale = scale;
                    // A wait this short ends after about one frame, so each pulse lasts roughly 20
                    // frames, not 0.2 s.
                    yield return new WaitForSeconds (0.01f);
                }
            }
        }
    }

}
