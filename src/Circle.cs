/*
 * Drives a danger warning around the player. Enemies entering this trigger are marked by renaming
 * their first child to ID and are tracked in a list. While an enemy stays inside, the nearest
 * tracked distance fills the red Circle image, fuller as it gets closer. Once every tracked entry
 * is gone, Updatelist calls FillAmountdown, which lerps the fill back to zero and hides Warning
 * and BigCircle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Circle : MonoBehaviour
{
  

    private float maxtime = 3;

    private GameObject warning;

    private GameObject circle;

    private GameObject bigCircle;

    private float time;

    /// <summary>
    /// Enemies being tracked; a destroyed enemy leaves a null entry that Updatelist removes.
    /// </summary>
    private List<GameObject> list = new List<GameObject>();

    private float timer;

    private float fillAmount;

    private float presenttime;

    private float angle;

    private float distance;

    private float min = 3.5f;

    private int ListAmount;

    private int Maxlist;

    private bool change;
    // Use this for initialization
    void Start()
    {
        warning = GameObject.Find("Player").transform.Find("Warning").gameObject;

        circle = warning.transform.Find("Circle").gameObject;

        bigCircle = warning.transform.Find("BigCircle").gameObject;

        fillAmount = circle.GetComponent<Image>().fillAmount;
    }

    // Update is called once per frame
    void Update()
    {
        // Drains the fill once every tracked enemy is gone, even with nothing left in the trigger.
        Updatelist();
    }

    void OnTriggerEnter(Collider other)
    {
        // The ID name marks the enemy as tracked, so later enters do not add it twice.
        if (other.gameObject.tag == "Enemy" && other.transform.GetChild(0).name != "ID")
        {
            other.transform.GetChild(0).name = "ID";
            list.Add(other.gameObject);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (PickUp.Isbuff_invincible==false)
        {
            if (other.gameObject.tag == "Enemy")
            {
                // Zeroing timer makes a later drain start again from presenttime.
                timer = 0;
                //蓝色圈圈
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {

                        Vector3 selfPosition = transform.position;
                        Vector3 enemyPosition = list[i].transform.position;
                        distance = (selfPosition - enemyPosition).magnitude;


                        // min only shrinks while enemies stay, and within 1.3 it drops to 0 for a
                        // full circle. It returns to 3.5 only when the drain finishes.
                        if (min > distance)
                        {
                            min = distance;
                        }
                        if (distance <= 1.3)
                        {
                            min = 0;
                        }

                    }

                }
                warning.SetActive(true);
                bigCircle.SetActive(true);
                // An enemy 1.75 away gives (3.5 - 1.75) / 3.5 = 0.5, half full.
                circle.GetComponent<Image>().fillAmount = Mathf.Lerp(0, 1, (3.5f - min) / 3.5f);//红色圈圈

                // At full fill, presenttime keeps the last value below 1, which is where the drain
                // lerp starts.
                if ((3.5f - min) / 3.5f >= 1f)
                {
                    maxtime = presenttime;
                }
                else
                {
                    presenttime = (3.5f - min) / 3.5f;
                }

            }

            Updatelist();
        }
    }
    public void Updatelist()
    {
        if (list.Count < 0)
        {
            return;
        }
        Maxlist = list.Count;
        ListAmount = 0;
        // Walks back from the end, so removing at i skips no entry.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i] == null)
            {
                ListAmount++;
                change = true;
                Destroy(list[i]);
                list.RemoveAt(i);
            }
        }
        // An empty list also passes, since 0 equals 0. The change flag keeps FillAmountdown from
        // acting until an enemy has left or been removed.
        if (ListAmount == Maxlist)
        {
            ListAmount = 0;
            FillAmountdown();
        }
    }

    void OnTriggerExit(Collider other)
    {
        ListAmount = 0;
        change = true;
        list.Remove(other.gameObject);
        if (other.gameObject.tag == "Enemy")
        {
            // Renaming away from ID lets the enemy be tracked again if it re-enters.
            other.transform.GetChild(0).name = "ID11";
        }
    }

    void FillAmountdown()
    {
        if (change)
        {
            // Lerp clamps its t, so with timer in seconds the fill reaches 0 after one second;
            // starting from 0.5, after 0.5 s it shows 0.25.
            circle.GetComponent<Image>().fillAmount = Mathf.Lerp(presenttime, 0, timer);
            timer += Time.deltaTime;
            if (circle.GetComponent<Image>().fillAmount == 0)
            {
                bigCircle.SetActive(false);
                warning.SetActive(false);
                min = 3.5f;
            }
        }
    }
}
