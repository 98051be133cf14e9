using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns a safe-point prefab at one randomly chosen marker; safe holds the last instance to wake.
/// </summary>
public class SafePoint : MonoBehaviour
{
    private int r;
    public GameObject[] safepoint;
    public GameObject safe1;
    public static SafePoint safe;
    void Awake()
    {
        safe = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        

    }
    public void Safe(){
        // Random.Range with ints excludes the upper bound, so r is a valid index; an empty
        // safepoint array makes the next index throw.
        r = Random.Range(0, safepoint.Length);
        print(r + "rrrrr");
        Instantiate(safe1, safepoint[r].transform.position, Quaternion.identity);
    }
}
