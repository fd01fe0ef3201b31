/*
 * Debug listener for the Twitter plugin. Awake calls TwitterSNSAgent.RetainGameObject with a
 * static flag and fetches TwitterSNS.Instance. While the listener is enabled, one handler is
 * subscribed to each of fifteen static TwitterSNSAgent events, and all are removed when it is
 * disabled. Every handler only writes a Debug.Log line with the event name plus any error, screen
 * name or data it carries, and only when debug is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class TwitterSNSListener : MonoBehaviour
{
	public bool debug = true;
	/// <summary>
	/// Static, so every listener instance shares it. It is passed by ref so that RetainGameObject
	/// can read and update it.
	/// </summary>
	private static bool _instanceFound = false;
	
	void Awake()
	{
		TwitterSNSAgent.RetainGameObject(ref _instanceFound, gameObject);
		// The return value is discarded; the call is made in Awake, which Unity runs before
		// OnEnable adds the subscriptions.
		TwitterSNS.Instance();
	}

	void OnEnable()
	{
		// Register as a listener
		TwitterSNSAgent.OnUserLoggedIn += OnUserLoggedIn;
		TwitterSNSAgent.OnUserFailedToLogIn += OnUserFailedToLogIn;
		TwitterSNSAgent.OnUserLoggedOut += OnUserLoggedOut;
		TwitterSNSAgent.OnScreenShotPosted += OnScreenShotPosted;
		TwitterSNSAgent.OnFailedToPostScreenShot += OnFailedToPostScreenShot;
		// SocialShare.PostToTwitter subscribes to these same message events, so one post result
		// reaches both this logger and its one-shot handlers.
		TwitterSNSAgent.OnMessagePosted += OnMessagePosted;
		TwitterSNSAgent.OnFailedToPostMessage += OnFailedToPostMessage;
		TwitterSNSAgent.OnUserInfoArrived += OnUserInfoArrived;
		TwitterSNSAgent.OnFailedToGetUserInfo += OnFailedToGetUserInfo;
		TwitterSNSAgent.OnUserTimelineDataArrived += OnUserTimelineDataArrived;
		TwitterSNSAgent.OnFailedToGetUserTimelineData += OnFailedToGetUserTimelineData;
		TwitterSNSAgent.OnImagePosted += OnImagePosted;
		TwitterSNSAgent.OnFailedToPostImage += OnFailedToPostImage;
		TwitterSNSAgent.OnUserFollowed += OnUserFollowed;
		TwitterSNSAgent.OnFailedToFollowUser += OnFailedToFollowUser;
	}

	void OnDisable()
	{
		// Unregister as a listener
		TwitterSNSAgent.OnUserLoggedIn -= OnUserLoggedIn;
		// Each removal mirrors one subscription in OnEnable. A handler left on these static events
		// would keep this object referenced and still be called after it is disabled or destroyed.
		TwitterSNSAgent.OnUserFailedToLogIn -= OnUserFailedToLogIn;
		TwitterSNSAgent.OnUserLoggedOut -= OnUserLoggedOut;
		TwitterSNSAgent.OnScreenShotPosted -= OnScreenShotPosted;
		TwitterSNSAgent.OnFailedToPostScreenShot -= OnFailedToPostScreenShot;
		TwitterSNSAgent.OnMessagePosted -= OnMessagePosted;
		TwitterSNSAgent.OnFailedToPostMessage -= OnFailedToPostMessage;
		TwitterSNSAgent.OnUserInfoArrived -= OnUserInfoArrived;
		TwitterSNSAgent.OnFailedToGetUserInfo -= OnFailedToGetUserInfo;
		TwitterSNSAgent.OnUserTimelineDataArrived -= OnUserTimelineDataArrived;
		TwitterSNSAgent.OnFailedToGetUserTimelineData -= OnFailedToGetUserTimelineData;
		TwitterSNSAgent.OnImagePosted -= OnImagePosted;
		TwitterSNSAgent.OnFailedToPostImage -= OnFailedToPostImage;
		TwitterSNSAgent.OnUserFollowed -= OnUserFollowed;
		TwitterSNSAgent.OnFailedToFollowUser -= OnFailedToFollowUser;
	}
	
	void OnUserLoggedIn()
	{
		// With debug false, every handler in this class does nothing. Debug is a public field that
		// defaults to true and can be changed in the Inspector.
		if (debug)
		{
			// GetType gives the runtime class, so a subclass would log its own name here.
			Debug.Log(this.GetType().ToString() + " - OnUserLoggedIn() Fired.");
		}
	}
	void OnUserFailedToLogIn(string err)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnUserFailedToLogIn() Fired. Error: " + err);
		}
	}	
	void OnUserLoggedOut()
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnUserLoggedOut() Fired.");
		}
	}
	void OnScreenShotPosted()
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnScreenShotPosted() Fired.");
		}
	}
	void OnFailedToPostScreenShot(string err)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnFailedToPostScreenShot() Fired. Error: " + err);
		}
	}
	void OnImagePosted()
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnImagePosted() Fired.");
		}
	}
	void OnFailedToPostImage(string err)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnFailedToPostImage() Fired. Error: " + err);
		}
	}	
	void OnMessagePosted()
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnMessagePosted() Fired.");
		}
	}
	void OnFailedToPostMessage(string err)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnFailedToPostMessage() Fired. Error: " + err);
		}
	}
	void OnUserTimelineDataArrived(List<TwitterTimelineStatus> statuses)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnUserTimelineDataArrived() Fired.");
			// The event may carry a null list, which logs only the header line; an empty list does
			// the same.
			if (statuses != null)
			{
				for (int i = 0; i < statuses.Count; i++)
				{
					// Writes one line per status. Index 0 logs as StatusInfo[0], followed by its
					// id, creation date and text.
					Debug.Log("StatusInfo[" + i + "]: id -> " +
						statuses[i].id + ", dateCreated -> " + statuses[i].dateCreated.ToString() +
							", text -> " + statuses[i].text);
				}
			}
		}
	}	
	void OnFailedToGetUserTimelineData(string err)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnFailedToGetUserTimelineData() Fired. Error: " + err);
		}
	}	
	void OnUserInfoArrived(TwitterUserInfo userInfo)
	{
		if (debug)
		{
			// userInfo must be non-null when debug is on, because its id and screenName are read
			// directly.
			Debug.Log(this.GetType().ToString() + " - OnUserInfoArrived Fired. id -> " + userInfo.id +
				", screenName -> " + userInfo.screenName);
		}
	}
	void OnFailedToGetUserInfo(string err)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnFailedToGetUserInfo() Fired. Error: " + err);
		}
	}
	void OnUserFollowed(string userScreenName)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnUserFollowed() Fired. userScreenName: " + userScreenName);
		}
	}
	void OnFailedToFollowUser(string userScreenName, string err)
	{
		if (debug)
		{
			// Logs both the targeted screen name and the error text.
			Debug.Log(this.GetType().ToString() + " - OnFailedToFollowUser() Fired. userScreenName -> " + userScreenName +
				", Error -> " + err);
		}
	}
}
