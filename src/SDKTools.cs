/*
 * Returns a device ID from a static Java plugin method on Android; on any other platform it
 * returns null.
 */
using UnityEngine;

public class SDKTools {

	public SDKTools()
	{
	}

	public static string getDeviceid()
	{
		string id = null;
		if ( Application.platform == RuntimePlatform.Android )
		{
			var pluginClass = new AndroidJavaClass("com.zc.mylibrary.SDKTools");
			id = pluginClass.CallStatic<string>("getUniquePsuedoID");
		}
		return id;
	}
}
