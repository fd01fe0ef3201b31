/*
 * Reads the Countly host and Android key from the BuildConfigAsset resource, then initializes
 * CountlyManager once; events sent before that are dropped.
 */
using UnityEngine;

public class Tracking {
	
	private static Tracking instance;
	private static string APP_HOST = string.Empty;
	private static string COUNTLY_API = string.Empty;
	private static bool works;
	
	public static Tracking Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Tracking();
			}
			return instance;
		}
	}

	static void initKeys()
	{
		BuildSettings settings = Resources.Load("BuildConfigAsset") as BuildSettings;
		APP_HOST = settings.countly_app_host;
		COUNTLY_API = settings.countly_key_android;

	}

	public static void InitTraking()
	{
		initKeys ();
		// initKeys still runs on every call, and the works flag only stops Init from repeating.
		if (!works) {
			CountlyManager.Init (COUNTLY_API, APP_HOST);
			works = true;
		}
	}
	
	public static void TrackEvent(string eventName)
	{	
		if (!works) return;
		CountlyManager.Emit(eventName,1);
	}
}
