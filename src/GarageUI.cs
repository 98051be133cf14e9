/*
 * Runs the garage screen. Start builds one scroll card per vehicle in the static GetVehicle table
 * and starts the ScrollView coroutine. Every 0.08 seconds that coroutine takes the card nearest
 * the screen centre as the selected car (currentView and carID). When the selection changes, it
 * rebuilds the defense and speed icons, the 3D preview and the buy, use, equip and upgrade
 * controls. ViewMove snaps the horizontal scrollbar onto a card, and ScrollView only starts a snap
 * while viewChange is false. Buy, Equip and Upgrade act on the selected car through Data.init and
 * then refresh the same widgets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GarageUI : MonoBehaviour
{
    public GameObject buyButton;
    public GameObject useButton;
    public GameObject upgradeButton;
    public GameObject equipedButton;
    public GameObject failNotice;
    public GameObject carScrollPrefab;
    public Sprite[] background;

    /// <summary>
    /// One card per vehicle, in the same order as GetVehicle_table.Vehicle, so a card index is also
    /// a vehicle index.
    /// </summary>
    private GameObject[] carInfo;
    public GameObject[] healthPrefabs;
    public GameObject[] speedPrefabs;
    private GameObject[] health;
    private GameObject[] speed;
    private GameObject[] healthCache;
    /// <summary>
    /// Card whose details were last built; ScrollView rebuilds only when the centred card differs
    /// from this one.
    /// </summary>
    private GameObject objCache;
    /// <summary>
    /// Instance of the preview model for the selected car, destroyed before the next one is loaded.
    /// </summary>
    private GameObject carViewCache;
    /// <summary>
    /// Index of the selected card and vehicle. Buy and Upgrade read the vehicle table with it, so
    /// it must refer to the same car as carID; ScrollView sets both from the same index.
    /// </summary>
    private int currentView;
    private int carID;
    private int carPrice;
    /// <summary>
    /// Overwritten in Start with the real vehicle count; ViewMove divides by carNum - 2.
    /// </summary>
    public int carNum = 3;
    /// <summary>
    /// Scrollbar step used by ViewMove, applied once per 0.1 seconds.
    /// </summary>
    private float viewSpeed = 0.005f;
    private int healthCount;
    /// <summary>
    /// True while a ViewMove coroutine started by Start or ScrollView is running; ViewMove clears
    /// it when it finishes.
    /// </summary>
    private bool viewChange;
    private int www;
    // Start is called before the first frame update
    void Start()
    {
        // GetVehicle fills this static table asynchronously, so the vehicle table must already be
        // loaded when the garage starts.
        carNum = GetVehicle.GetVehicle_table.Vehicle.Count;
        transform.Find("Garage").Find("Money").Find("Text").GetComponent<Text>().text = Data.init.GetMoney().ToString();
        //初始化場景內汽車
        GameObject carScroll = GameObject.Find("Car").transform.Find("Viewport").Find("Content").gameObject;
        if(carNum > 3)
        {
            // The viewport shows three cards, and each extra card widens the content by 240 units.
            // For example, 5 cars give the viewport width plus 480.
            carScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(GameObject.Find("Car").GetComponent<RectTransform>().rect.width + (carNum - 3) * 240, 0);
        }
        // Every car gets its card, so ScrollView and LeftOrRight have one for each.
        carInfo = new GameObject[carNum];
        for (int i = 0; i < carNum; i++)
        {
            carInfo[i] = Instantiate(carScrollPrefab, carScroll.transform);
            carInfo[i].transform.Find("Background").Find("CarView").GetComponent<Image>().sprite = Resources.Load<Sprite>(GetVehicle.GetVehicle_table.Vehicle[i].ICON);
        }
        int index = Random.Range(0, 5);
        GameObject.Find("Garage").GetComponent<Image>().sprite = background[0];
        StartCoroutine(ScrollView());
        //指定開啟的賽車
        for (int i = 0; i < GetVehicle.GetVehicle_table.Vehicle.Count; i++)
        {
            if (GetVehicle.GetVehicle_table.Vehicle[i].ID == Data.init.GetPlayerCar())
            {
                viewChange = true;
                StartCoroutine(ViewMove(i));
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            
        }
    }

    /// <summary>
    /// SceneManager.LoadScene finishes loading on the next frame, so the Canvas lookups below act
    /// on objects that exist when this runs.
    /// </summary>
    public void BackToMain()
    {
        SceneManager.LoadScene("MainScene");
        GameObject.Find("Canvas").transform.Find("Main").gameObject.SetActive(true);
        StartCoroutine(nameof(IPageChange));
    }

    IEnumerator IPageChange()
    {
        GameObject.Find("Canvas").transform.Find("LoadingBG").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("LoadingBG").transform.Find("CopsCar").GetComponent<LoadingPage>().StartLoad();
        yield return null;
    }

    /// <summary>
    /// dir 0 moves left and any other value moves right. The index is clamped to
    /// 0..carInfo.Length-1, and the snap runs even at an edge. carID follows on the next ScrollView
    /// tick.
    /// </summary>
    public void LeftOrRight(int dir)
    {
        if (dir == 0)
        {
            if (currentView != 0)
            {
                currentView--;
            }
            StartCoroutine(ViewMove(currentView));
        } 
        else
        {
            if(currentView != carInfo.Length - 1)
            {
                currentView++;
            }
            StartCoroutine(ViewMove(currentView));
        }       
    }

    /// <summary>
    /// Polls forever. On each pass every card is first reset to normal size and pale blue, and the
    /// centred one is then enlarged and tinted again.
    /// </summary>
    IEnumerator ScrollView()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.08f);
            for (int i = 0; i < carInfo.Length; i++)
            {
                carInfo[i].transform.Find("Background").GetComponent<RectTransform>().localScale = new Vector2(1, 1); //+++縮小
                carInfo[i].transform.Find("Background").GetComponent<Image>().color = new Vector4(201 / 255f, 230 / 255f, 1, 1);
                // A card whose world x lies strictly between -5 and 5 counts as centred; if none
                // does, the previous selection stays.
                if (carInfo[i].transform.position.x > -5 && carInfo[i].transform.position.x < 5)
                {
                    currentView = i;
                    carID = GetVehicle.GetVehicle_table.Vehicle[i].ID;
                    // The heavy rebuild runs only when the centred card changes. Highlighting,
                    // UpgradeMax and the snap below run on every tick.
                    if (objCache == null || objCache != carInfo[i])
                    {
                        if (health != null)
                        {
                            ClearHealth();
                        }
                        if (speed != null)
                        {
                            ClearSpeed();
                        }
                        // Left is disabled on the first card and Right on the last. With a single
                        // card the first branch wins, so Right stays enabled.
                        if (currentView == 0)
                        {
                            transform.Find("Garage").Find("Left").GetComponent<Button>().interactable = false;
                            transform.Find("Garage").Find("Right").GetComponent<Button>().interactable = true;
                        }
                        else if (currentView == carInfo.Length - 1)
                        {
                            transform.Find("Garage").Find("Left").GetComponent<Button>().interactable = true;
                            transform.Find("Garage").Find("Right").GetComponent<Button>().interactable = false;
                        }
                        else
                        {
                            transform.Find("Garage").Find("Left").GetComponent<Button>().interactable = true;
                            transform.Find("Garage").Find("Right").GetComponent<Button>().interactable = true;
                        }
                        objCache = carInfo[i];
                        InitHealth(GetVehicle.GetVehicle_table.Vehicle[i].ImpactNum);
                        InitSpeed(GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed);
                        if (carViewCache != null)
                        {
                            Destroy(carViewCache);
                        }
                        // The preview prefab sits under a View folder inside each model path.
                        // Every slash is replaced, so "A/B" becomes "A/View/B" and "A/B/C" becomes
                        // "A/View/B/View/C". A missing prefab disables Buy.
                        GameObject view = Resources.Load<GameObject>(GetVehicle.GetVehicle_table.Vehicle[i].Model.Replace("/", "/View/"));
                        if (view != null)
                        {
                            carViewCache = Instantiate(view, GameObject.Find("CarView").transform);
                            buyButton.GetComponent<Button>().interactable = true;
                        }
                        else
                        {
                            buyButton.GetComponent<Button>().interactable = false;
                        }
                        if (Data.init.GetGarageIsBuy(carID))
                        {
                            GameObject.Find("Garage").transform.Find("Control").Find("Buy").gameObject.SetActive(false);
                            if (Data.init.GetPlayerCar() == carID)
                            {
                                equipedButton.SetActive(true);
                            }
                            else
                            {
                                equipedButton.SetActive(false);
                                useButton.SetActive(true);
                            }
                            upgradeButton.GetComponent<Button>().interactable = true;
                            upgradeButton.SetActive(true);
                            if (Data.init.GetIsUpgrade(carID))
                            {
                                // Next upgrade cost is Default plus level times Increment. With
                                // Default 500, Increment 200 and level 3, the label shows 1100.
                                upgradeButton.transform.Find("MoneyText").GetComponent<Text>().text = (GetVehicle.GetVehicle_table.Vehicle[i].UpConsumption[0].Default + Data.init.GetUpgradeInfo(carID)[0] * GetVehicle.GetVehicle_table.Vehicle[i].UpConsumption[0].Increment).ToString();
                            }
                            else
                            {
                                upgradeButton.transform.Find("MoneyText").GetComponent<Text>().text = GetVehicle.GetVehicle_table.Vehicle[i].UpConsumption[0].Default.ToString();
                            }
                        }
                        else
                        {
                            // An unowned car can be bought only when every car before it in the
                            // table is owned. Buy is enabled, then disabled at the first unowned
                            // one. For the first car the loop does not run, so the preview result
                            // above decides.
                            for (int j = 0; j < i; j++)
                            {
                                buyButton.GetComponent<Button>().interactable = true;
                                if (Data.init.GetGarageIsBuy(GetVehicle.GetVehicle_table.Vehicle[j].ID) == false)
                                {
                                    buyButton.GetComponent<Button>().interactable = false;
                                    break;
                                }
                            }
                            GameObject.Find("Garage").transform.Find("Control").Find("Buy").gameObject.SetActive(true);
                            useButton.SetActive(false);
                            equipedButton.SetActive(false);
                            // Buy charges this price, so it is only valid while an unowned car is
                            // selected.
                            carPrice = GetVehicle.GetVehicle_table.Vehicle[i].Price;
                            upgradeButton.GetComponent<Button>().interactable = false;
                            upgradeButton.SetActive(false);
                            upgradeButton.transform.Find("MoneyText").GetComponent<Text>().text = GetVehicle.GetVehicle_table.Vehicle[i].UpConsumption[0].Default.ToString();
                            GameObject.Find("Garage").transform.Find("Control").Find("Buy").Find("Acquire").GetComponent<Text>().text = carPrice.ToString();
                        }
                        //看看強化
                        int seat = GetVehicle.GetVehicle_table.Vehicle[i].SeatNum;
                        if (Data.init.GetIsUpgrade(carID))
                        {
                            seat += (int)Data.init.GetUpgradeInfo(carID)[3];
                        }
                    }
                    UpgradeMax();
                    carInfo[i].transform.Find("Background").GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f); //+++放大
                    carInfo[i].transform.Find("Background").GetComponent<Image>().color = new Vector4(126 / 255f, 195 / 255f, 1, 1); //+++亮藍
                    // Snapping waits until the mouse button is released. Cards after the first get
                    // an animated ViewMove; the first card sets the scrollbar directly to
                    // 1/carNum*0, which is 0.
                    if (!Input.GetMouseButton(0))
                    {
                        if (i > 0 && i < carNum)
                        {
                            if (viewChange == false)
                            {
                                viewChange = true;
                                StartCoroutine(ViewMove(i));
                            }
                        }
                        else
                        {
                            GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value = 1.0f / carNum * i;
                        }
                    }
                }

                // After the last card has been checked, the selection is snapped again while the
                // mouse is up. This covers a tick where no card was inside the centre band.
                if (i == carInfo.Length - 1 && !Input.GetMouseButton(0))
                {
                    if (i > 0 && i < carNum)
                    {
                        if (viewChange == false)
                        {
                            viewChange = true;
                            StartCoroutine(ViewMove(currentView));
                        }
                    }
                    else
                    {
                        GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value = 1.0f / carNum * currentView;
                    }
                }
            }
        }
    }

    IEnumerator ViewMove(int i)
    {
        // target is the scrollbar value at entry. Whichever branch runs, the value ends at the
        // card position set below.
        float target = GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value;
        if (target > 0.948f / (carNum - 2) * i)
        {
            while (target > GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value)
            {
                GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value -= viewSpeed;
                yield return new WaitForSeconds(0.1f);
            }
            // Card i sits at 0.948/(carNum-2)*i on the scrollbar. For example, with 5 cars card 2
            // is at 0.948/3*2 = 0.632.
            GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value = 0.948f / (carNum - 2) * i;
        }
        else
        {
            while (target < GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value)
            {
                GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value += viewSpeed;
                yield return new WaitForSeconds(0.1f);
            }
            GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value = 0.948f / (carNum - 2) * i;
        }
        // The last card is pinned to the far end by writing 1 six times, 0.01 seconds apart
        // (countD 5 down to 0).
        if (i == carInfo.Length - 1)
        {
            int countD = 5;
            while (countD >= 0)
            {
                GameObject.Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value = 1;
                countD -= 1;
                yield return new WaitForSeconds(0.01f);
            }
        }
        viewChange = false;
    }

    /// <summary>
    /// Draws one icon per defense point, five per row. Icon i goes into row i/5 ("Health",
    /// "Health-1"… "Health-4") using healthPrefabs[i/5]. For example, 7 points give 5 icons in
    /// Health and 2 in Health-1. Indexes from 25 up get no icon and stay null in the array.
    /// </summary>
    public void InitHealth(int num)
    {
        if (healthCache != null)
        {
            for (int i = 0; i < healthCache.Length; i++)
            {
                Destroy(healthCache[i]);
            }
        }
        // Slot 1 of the upgrade info holds the defense bonus added on top of the table value.
        if (Data.init.GetIsUpgrade(carID))
        {
            num += (int)Data.init.GetUpgradeInfo(carID)[1];
        }
        healthCount = 0;
        health = new GameObject[num];
        healthCache = new GameObject[num];
        for (int i = 0; i < num; i++)
        {
            if (i < 5)
            {
                health[i] = Instantiate(healthPrefabs[0], GameObject.Find("Widgets").transform.Find("Defense").Find("Health").transform);
            }
            else if (i >= 5 && i < 10)
            {
                health[i] = Instantiate(healthPrefabs[1], GameObject.Find("Widgets").transform.Find("Defense").Find("Health-1").transform);
            }
            else if (i >= 10 && i < 15)
            {
                health[i] = Instantiate(healthPrefabs[2], GameObject.Find("Widgets").transform.Find("Defense").Find("Health-2").transform);
            }
            else if (i >= 15 && i < 20)
            {
                health[i] = Instantiate(healthPrefabs[3], GameObject.Find("Widgets").transform.Find("Defense").Find("Health-3").transform);
            }
            else if (i >= 20 && i < 25)
            {
                health[i] = Instantiate(healthPrefabs[4], GameObject.Find("Widgets").transform.Find("Defense").Find("Health-4").transform);
            }
            
        }
    }

    /// <summary>
    /// Speed is shown as icons for each tenth above 8.0, laid out five per row like the defense
    /// icons.
    /// </summary>
    public void InitSpeed(float num)
    {
        if (Data.init.GetIsUpgrade(carID))
        {
            num += Data.init.GetUpgradeInfo(carID)[2];
        }
        // Speed 9.3 (table plus slot 2 bonus) gives "93" minus 80, so 13 icons: 5 in Star, 5 in
        // Star-1 and 3 in Star-2. A total that rounds below 8.0 makes count negative, and the
        // array creation then throws OverflowException.
        int count = int.Parse((num * 10).ToString("f0")) - 80;
        speed = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            if (i < 5)
            {
                speed[i] = Instantiate(speedPrefabs[0], GameObject.Find("Widgets").transform.Find("Speed").Find("Star").transform);
            }
            else if (i >= 5 && i < 10)
            {
                speed[i] = Instantiate(speedPrefabs[1], GameObject.Find("Widgets").transform.Find("Speed").Find("Star-1").transform);
            }
            else if (i >= 10 && i < 15)
            {
                speed[i] = Instantiate(speedPrefabs[2], GameObject.Find("Widgets").transform.Find("Speed").Find("Star-2").transform);
            }
            else if (i >= 15 && i < 20)
            {
                speed[i] = Instantiate(speedPrefabs[3], GameObject.Find("Widgets").transform.Find("Speed").Find("Star-3").transform);
            }
            else if (i >= 20 && i < 25)
            {
                speed[i] = Instantiate(speedPrefabs[4], GameObject.Find("Widgets").transform.Find("Speed").Find("Star-4").transform);
            }
        }
    }

    /// <summary>
    /// Pulses the last speed icon, which is the one an upgrade just added. Ten steps grow it by 0.1
    /// and ten shrink it back, 0.01 seconds apart. Only then is the upgrade button, disabled by
    /// Upgrade, enabled again.
    /// </summary>
    IEnumerator SpeedAnimation()
    {
        int speedValue = speed.Length;
        for (int i = 0; i < 20; i++)
        {
            Vector3 scale = speed[speedValue - 1].transform.localScale;
            if (i < 10)
            {
                scale.x += 0.1f;
                scale.y += 0.1f;
            }
            else
            {
                scale.x -= 0.1f;
                scale.y -= 0.1f;
            }
            speed[speedValue - 1].transform.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        upgradeButton.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Same pulse as SpeedAnimation, applied to the last defense icon.
    /// </summary>
    IEnumerator HealthAnimation()
    {
        int healthValue = health.Length;
        for (int i = 0; i < 20; i++)
        {
            Vector3 scale = health[health.Length - 1].transform.localScale;
            if (i < 10)
            {
                scale.x += 0.1f;
                scale.y += 0.1f;
            }
            else
            {
                scale.x -= 0.1f;
                scale.y -= 0.1f;
            }
            health[health.Length - 1].transform.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        upgradeButton.GetComponent<Button>().interactable = true;
    }


    public void ClearHealth()
    {
        for (int i = 0; i < health.Length; i++)
        {
            Destroy(health[i]);
        }
    }

    public void ClearSpeed()
    {
        for (int i = 0; i < speed.Length; i++)
        {
            Destroy(speed[i]);
        }
    }

    /// <summary>
    /// Credits 100000 money and refreshes the money label.
    /// </summary>
    public void Add()
    {
        Data.init.AddMoney(100000);
        transform.Find("Garage").Find("Money").Find("Text").GetComponent<Text>().text = Data.init.GetMoney().ToString();
    }

    /// <summary>
    /// Acts on carID and carPrice as last set by ScrollView for the centred unowned car. Payment,
    /// ownership and equipping are applied together, and the purchase is then reported as a
    /// "BuyTime" event whose Type is the car ID.
    /// </summary>
    public void Buy()
    {
        if (Data.init.GetMoney() >= carPrice)
        {
            GameObject.Find("Garage").transform.Find("Control").Find("Buy").gameObject.SetActive(false);
            equipedButton.SetActive(true);
            Data.init.TakeMoney(carPrice);
            Data.init.GarageBuy(carID);
            Data.init.ChangePlayerCar(carID);
            //***購買人數統計***
            Dictionary<string, string> eventParameters = new Dictionary<string, string>();
            eventParameters.Add("Type", carID.ToString());
            SDKobj.instance.LogEvent("BuyTime", eventParameters);
            //***購買人數統計***
            transform.Find("Garage").Find("Money").Find("Text").GetComponent<Text>().text = Data.init.GetMoney().ToString();
            GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().buyClip;
            GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
            upgradeButton.GetComponent<Button>().interactable = true;
            upgradeButton.SetActive(true);
            if (Data.init.GetIsUpgrade(carID))
            {
                upgradeButton.transform.Find("MoneyText").GetComponent<Text>().text = (GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Default + Data.init.GetUpgradeInfo(carID)[0] * GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Increment).ToString();
            }
            else
            {
                upgradeButton.transform.Find("MoneyText").GetComponent<Text>().text = GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Default.ToString();
            }
        }
        else
        {
            print("钱不够");
            failNotice.SetActive(true);
            GameObject.Find("Garage").transform.Find("BG").gameObject.SetActive(true);
        }

    }

    public void Equip()
    {
        equipedButton.SetActive(true);
        Data.init.ChangePlayerCar(carID);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only garage data.
    /// </summary>
    public void RemovePlayer()
    {        
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Charges for one upgrade, then picks defense or speed at random. If the picked stat is
    /// already at its limit, the other one is tried.
    /// </summary>
    public void Upgrade()
    {        
        if (Data.init.GetIsUpgrade(carID))
        {
            // Slot 0 of the upgrade info is the upgrade level. The cost formula matches the label
            // ScrollView shows, for example 500 + 3 * 200 = 1100.
            int cost = GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Default + ((int)Data.init.GetUpgradeInfo(carID)[0] * GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Increment);
            if (Data.init.GetMoney() < cost)
            {
                failNotice.SetActive(true);
                GameObject.Find("Garage").transform.Find("BG").gameObject.SetActive(true);
                return;
            }
            else
            {
                Data.init.TakeMoney(cost);
            }
        }
        else
        {
            if (Data.init.GetMoney() < GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Default)
            {
                failNotice.SetActive(true);
                GameObject.Find("Garage").transform.Find("BG").gameObject.SetActive(true);
                return;
            }
            else
            {
                Data.init.TakeMoney(GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Default);
            }
        }
        // on records which stat was raised: 1 for defense, 2 for speed, 0 for neither. It selects
        // the icon animation further down.
        int on = 0;//偵測防禦強化
        transform.Find("Garage").Find("Money").Find("Text").GetComponent<Text>().text = Data.init.GetMoney().ToString();
        upgradeButton.GetComponent<Button>().interactable = false;
        // Random.Range with int arguments excludes the upper bound, so check is 1 or 2.
        int check = Random.Range(1, 3);
        if (check == 1)
        {
            if (Data.init.GetIsUpgrade(carID))
            {
                // Room left for defense is Impactlimit - ImpactNum, and the bonus grows by
                // ImpactIncrease each time.
                if (Data.init.GetUpgradeInfo(carID)[1] < GetVehicle.GetVehicle_table.Vehicle[currentView].Impactlimit - GetVehicle.GetVehicle_table.Vehicle[currentView].ImpactNum)
                {
                    Data.init.UpgradeCar(carID, Data.init.GetUpgradeInfo(carID)[0] + 1, Data.init.GetUpgradeInfo(carID)[1] + GetVehicle.GetVehicle_table.Vehicle[currentView].ImpactIncrease, Data.init.GetUpgradeInfo(carID)[2], Data.init.GetUpgradeInfo(carID)[3]);
                    on = 1;
                }
                else
                {
                    // Defense is full, so control falls through to the speed branch.
                    check = 2;
                }
            }
            else
            {
                if (GetVehicle.GetVehicle_table.Vehicle[currentView].Impactlimit > 3)
                {
                    // The first upgrade creates the record as level 1 with one defense point and
                    // no speed or slot 3 bonus.
                    Data.init.UpgradeCar(carID, 1, 1, 0, 0);
                    on = 1;
                }
                else
                {
                    check = 2;
                }
            }
        }
        if (check == 2)
        {
            if (Data.init.GetIsUpgrade(carID))
            {
                // The speed room is rounded to two places because float subtraction can leave a
                // value like 0.29999 where 0.3 is meant. Without rounding, the accumulated bonus
                // might never reach it.
                if (Data.init.GetUpgradeInfo(carID)[2] < System.Math.Round((GetVehicle.GetVehicle_table.Vehicle[currentView].SpeedLimit - GetVehicle.GetVehicle_table.Vehicle[currentView].MovingSpeed),2))
                {
                    Data.init.UpgradeCar(carID, Data.init.GetUpgradeInfo(carID)[0] + 1, Data.init.GetUpgradeInfo(carID)[1], Data.init.GetUpgradeInfo(carID)[2] + GetVehicle.GetVehicle_table.Vehicle[currentView].SpeedIncrease, Data.init.GetUpgradeInfo(carID)[3]);
                    on = 2;
                }
                else
                {
                    if (Data.init.GetUpgradeInfo(carID)[1] < GetVehicle.GetVehicle_table.Vehicle[currentView].Impactlimit - GetVehicle.GetVehicle_table.Vehicle[currentView].ImpactNum)
                    {
                        Data.init.UpgradeCar(carID, Data.init.GetUpgradeInfo(carID)[0] + 1, Data.init.GetUpgradeInfo(carID)[1] + GetVehicle.GetVehicle_table.Vehicle[currentView].ImpactIncrease, Data.init.GetUpgradeInfo(carID)[2], Data.init.GetUpgradeInfo(carID)[3]);
                        on = 1;
                    }
                }
            }
            else
            {
                // A first upgrade that lands on speed starts the record at level 1 with a 0.1
                // speed bonus.
                Data.init.UpgradeCar(carID, 1, 0, 0.1f, 0);
                on = 2;
            }
        }             
        // The icons are rebuilt from the new upgrade info, so the last icon is the newly gained
        // point that the animation pulses.
        if (health != null)
        {
            ClearHealth();
        }
        if (speed != null)
        {
            ClearSpeed();
        }
        InitHealth(GetVehicle.GetVehicle_table.Vehicle[currentView].ImpactNum);
        InitSpeed(GetVehicle.GetVehicle_table.Vehicle[currentView].MovingSpeed);
        // Only the animations re-enable the upgrade button. When on is 0, it stays disabled and
        // UpgradeMax below decides whether the car is maxed.
        if (on == 1)
        {
            StartCoroutine(nameof(HealthAnimation));
        }
        else if (on == 2)
        {
            StartCoroutine(nameof(SpeedAnimation));
        }
        upgradeButton.transform.Find("MoneyText").GetComponent<Text>().text = (GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Default + Data.init.GetUpgradeInfo(carID)[0] * GetVehicle.GetVehicle_table.Vehicle[currentView].UpConsumption[0].Increment).ToString();
        GameObject.Find("UpgradeParticle").GetComponent<ParticleSystem>().Play();
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().upgradeClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        UpgradeMax();
    }

    /// <summary>
    /// Shows the Max badge and hides the upgrade button once both the defense and the speed bonus
    /// have reached their rooms. A car never upgraded always has the badge hidden.
    /// </summary>
    public void UpgradeMax()
    {
        if (Data.init.GetIsUpgrade(carID))
        {
            if (Data.init.GetUpgradeInfo(carID)[1] >= GetVehicle.GetVehicle_table.Vehicle[currentView].Impactlimit - GetVehicle.GetVehicle_table.Vehicle[currentView].ImpactNum && Data.init.GetUpgradeInfo(carID)[2] >= System.Math.Round((GetVehicle.GetVehicle_table.Vehicle[currentView].SpeedLimit - GetVehicle.GetVehicle_table.Vehicle[currentView].MovingSpeed), 2))
            {
                GameObject.Find("Garage").transform.Find("Max").gameObject.SetActive(true);
                upgradeButton.SetActive(false);
            }
            else
            {
                GameObject.Find("Garage").transform.Find("Max").gameObject.SetActive(false);
            }
        }
        else
        {
            GameObject.Find("Garage").transform.Find("Max").gameObject.SetActive(false);
        }
    }
}
