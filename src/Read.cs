/*
 * Loads Challenge.json from StreamingAssets on Awake and parses it into the static challenge. It
 * then adds 25 to the Canvas loading bar and clears isVehicleLoad. challenge stays null until the
 * request completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Challenge_class
{
	public List<Challenge_struct> Challenge;
}
public class Read : MonoBehaviour
{
	public static Challenge_class challenge;

	private string content;

	private WWW load_type;

	private void Awake()
	{
		StartCoroutine(load());
	}

	private void Start()
	{
	}

	private IEnumerator load()
	{
		string path = Application.streamingAssetsPath + "/Challenge.json";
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
		challenge = JsonUtility.FromJson<Challenge_class>(content);
		yield return null;
		GameObject.Find("Canvas").GetComponent<UIManager>().loadingBarV += 25f;
		GameObject.Find("Canvas").GetComponent<UIManager>().isVehicleLoad = false;
	}
}
