/*
 * Forwards app pause, resume and quit to Umeng analytics, on an object kept across scene loads.
 */
using Umeng;
using UnityEngine;

public class UmengManager : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			Umeng.Analytics.onPause();
		}
		else
		{
			Umeng.Analytics.onResume();
		}
	}

	private void OnApplicationQuit()
	{
		Umeng.Analytics.onKillProcess();
	}
}
