using UnityEngine;

/// <summary>
/// Counts elapsed seconds while isplay is true; Start resets the time and counter.
/// </summary>
public class Addspeed : MonoBehaviour
{
	public float time;
	public int destroynumber;
	public bool isplay;
	// Use this for initialization
	void Start()
	{
		time = 0;
		destroynumber = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if (isplay)
		{
			// Uses frame time, so pausing via a zero time scale also pauses this count.
			time += Time.deltaTime;
		}
	}

}
