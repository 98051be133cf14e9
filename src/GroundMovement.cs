using UnityEngine;

/// <summary>
/// Empty component; it defines no behaviour yet.
/// </summary>
public class GroundMovement : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
