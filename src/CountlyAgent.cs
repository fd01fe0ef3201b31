/*
 * Lazily created singleton front for CountlyManager. init stores the host on the manager instance
 * and then calls Init, and each logEvent overload forwards one event with count 1, plus an
 * optional sum and a single key/value segment.
 */
using UnityEngine;

using System.Collections.Generic;

public class CountlyAgent
{
	private static CountlyAgent _instance;

	public CountlyAgent()
	{
	}

	public static CountlyAgent Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CountlyAgent();
			}
			return _instance;
		}
	}

	public void init(string key, string app_host)
	{
		// The host is assigned on the manager before Init, which is given null in its place.
		CountlyManager.Instance.appHost = app_host;
		CountlyManager.Init(key, null);
	}
	
	public void setUserDetails(string name, string userName, string email, string organization,string phone,string picture,string gender, long birthdayYear, Dictionary<string, string> custom = null)
	{
		CountlyManager.UserDetails(name, userName, email, organization, phone, picture, gender, birthdayYear, custom);
	}
	
	public void logEvent(string eventId) 
	{
		
		CountlyManager.Emit(eventId,1);
	}
	public void logEvent(string eventId ,double sum) 
	{
		
		CountlyManager.Emit(eventId,1, sum);
	}
	
	public void logEvent(string eventId, double sum, string key, string value) 
	{
		CountlyManager.Emit(eventId, 1, sum, new Dictionary<string, string>{{key,value}});
	}
}
