/*
 * Loads Vehicle.json from StreamingAssets when the object wakes and parses it into the static
 * GetVehicle_table that other scripts read. It then registers every vehicle ID with Data.init for
 * garage ownership and upgrades, and reports progress to the Canvas UIManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Vehicles_returns
{
    /// <summary>
    /// The field name must match the JSON's top-level array key for JsonUtility to fill it.
    /// </summary>
    public List<Vehicles_struct> Vehicle = null;
}

public class GetVehicle : MonoBehaviour
{
    public static Vehicles_returns GetVehicle_table = null;
    private WWW load_type;
    public static string content;
    void Awake()
    {
        StartCoroutine(load());
    }

    void OnEnable()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator load()
    {
        string path = Application.streamingAssetsPath + "/Vehicle.json";
        if (Application.platform == RuntimePlatform.Android)
        {
            load_type = new WWW(path);
        }
        else
        {
            load_type = new WWW("file://" + path);
        }

        yield return load_type;
        content = load_type.text;
        load_type.Dispose();

        // GetVehicle_table stays null until this point, so readers must wait for the coroutine to
        // finish.
        GetVehicle_table = JsonUtility.FromJson<Vehicles_returns>(content);
        // IDs are passed in table order, so Data's garage and upgrade lists line up with the
        // vehicle indexes.
        int[] cache = new int[GetVehicle_table.Vehicle.Count];
        for (int i = 0; i < cache.Length; i++)
        {
            cache[i] = GetVehicle_table.Vehicle[i].ID;
        }
        Data.init.InitGarageList(cache);
        Data.init.InitUpgradeList(cache);
        // Adds a quarter to the shared loading bar and marks vehicle loading as done.
        GameObject.Find("Canvas").GetComponent<UIManager>().loadingBarV += 25;
        GameObject.Find("Canvas").GetComponent<UIManager>().isPlayerLoad = false;
    }
}
