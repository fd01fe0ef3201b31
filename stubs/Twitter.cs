// Stand-in for the Twitter plug-in (TwitterSNS, TwitterSNSAgent): an account without a network.
// Login works only when an active TwitterSNSAgent has a non-empty API key and secret; posting
// while logged out logs in first. Each call fires the agent event for its outcome: an empty
// message, a repeat of an earlier status (Twitter refuses duplicates) or an image without bytes
// fails. Readable state: TwitterSNS.Instance().IsUserLoggedIn(), posts, followed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TwitterSNS
{
    static TwitterSNS instance;
    public static TwitterSNS Instance() { return instance ?? (instance = new TwitterSNS()); }

    bool loggedIn;
    public readonly List<string> posts = new List<string>();
    public readonly List<string> followed = new List<string>();

    public bool IsUserLoggedIn() { return loggedIn; }

    public void Login()
    {
        TwitterSNSAgent agent = UnityEngine.Object.FindObjectOfType<TwitterSNSAgent>();
        string error = agent == null ? "no active TwitterSNSAgent"
            : string.IsNullOrEmpty(agent.apiKeyAndroid) || string.IsNullOrEmpty(agent.apiSecretAndroid) ? "no API key and secret" : null;
        loggedIn = error == null;
        Debug.Log("Twitter: " + (loggedIn ? "logged in" : "login failed: " + error));
        if (loggedIn) TwitterSNSAgent.RaiseLoggedIn();
        else TwitterSNSAgent.RaiseLoginFailed(error);
    }

    public void Logout()
    {
        loggedIn = false;
        Debug.Log("Twitter: logged out");
        TwitterSNSAgent.RaiseLoggedOut();
    }

    // Logs in first when needed; false (after OnUserFailedToLogIn) when that fails.
    bool EnsureLoggedIn()
    {
        if (!loggedIn) Login();
        return loggedIn;
    }

    public void PostMessage(string message) { PostMessage(message, null); }

    public void PostMessage(string message, string link)
    {
        if (!EnsureLoggedIn()) return;
        string status = string.IsNullOrEmpty(link) ? message : message + " " + link;
        string error = string.IsNullOrEmpty(message) ? "empty message" : posts.Contains(status) ? "duplicate status" : null;
        if (error == null) posts.Add(status);
        Debug.Log("Twitter: " + (error == null ? "posted " + status : "failed to post: " + error));
        if (error == null) TwitterSNSAgent.RaiseMessagePosted();
        else TwitterSNSAgent.RaiseMessageFailed(error);
    }

    public void PostScreenShot(string description)
    {
        if (!EnsureLoggedIn()) return;
        posts.Add("[screenshot] " + description);
        Debug.Log("Twitter: posted screenshot " + description);
        TwitterSNSAgent.RaiseScreenShotPosted();
    }

    public void PostImage(byte[] image, string description)
    {
        if (!EnsureLoggedIn()) return;
        if (image == null || image.Length == 0)
        {
            Debug.Log("Twitter: failed to post image: no image data");
            TwitterSNSAgent.RaiseImageFailed("no image data");
            return;
        }
        posts.Add("[image " + image.Length + " bytes] " + description);
        Debug.Log("Twitter: posted image (" + image.Length + " bytes) " + description);
        TwitterSNSAgent.RaiseImagePosted();
    }

    public void FollowUser(string screenName)
    {
        if (!EnsureLoggedIn()) return;
        if (string.IsNullOrEmpty(screenName))
        {
            Debug.Log("Twitter: failed to follow: no user name");
            TwitterSNSAgent.RaiseFollowFailed(screenName, "no user name");
            return;
        }
        if (!followed.Contains(screenName)) followed.Add(screenName);
        Debug.Log("Twitter: followed " + screenName);
        TwitterSNSAgent.RaiseFollowed(screenName);
    }
}

public class TwitterSNSAgent : MonoBehaviour
{
    public string apiKeyAndroid;
    public string apiSecretAndroid;

    public delegate void OnUserLoggedIn_Delegate();
    public delegate void OnUserFailedToLogIn_Delegate(string err);
    public delegate void OnUserLoggedOut_Delegate();
    public delegate void OnScreenShotPosted_Delegate();
    public delegate void OnFailedToPostScreenShot_Delegate(string err);
    public delegate void OnMessagePosted_Delegate();
    public delegate void OnFailedToPostMessage_Delegate(string err);
    public delegate void OnUserInfoArrived_Delegate(TwitterUserInfo userInfo);
    public delegate void OnFailedToGetUserInfo_Delegate(string err);
    public delegate void OnUserTimelineDataArrived_Delegate(List<TwitterTimelineStatus> statuses);
    public delegate void OnFailedToGetUserTimelineData_Delegate(string err);
    public delegate void OnImagePosted_Delegate();
    public delegate void OnFailedToPostImage_Delegate(string err);
    public delegate void OnUserFollowed_Delegate(string userScreenName);
    public delegate void OnFailedToFollowUser_Delegate(string userScreenName, string err);

    public static event OnUserLoggedIn_Delegate OnUserLoggedIn;
    public static event OnUserFailedToLogIn_Delegate OnUserFailedToLogIn;
    public static event OnUserLoggedOut_Delegate OnUserLoggedOut;
    public static event OnScreenShotPosted_Delegate OnScreenShotPosted;
    // A screenshot post does not fail here, so this never fires.
    public static event OnFailedToPostScreenShot_Delegate OnFailedToPostScreenShot;
    public static event OnMessagePosted_Delegate OnMessagePosted;
    public static event OnFailedToPostMessage_Delegate OnFailedToPostMessage;
    // Nothing the game calls asks for user info or the timeline, so these four never fire.
    public static event OnUserInfoArrived_Delegate OnUserInfoArrived;
    public static event OnFailedToGetUserInfo_Delegate OnFailedToGetUserInfo;
    public static event OnUserTimelineDataArrived_Delegate OnUserTimelineDataArrived;
    public static event OnFailedToGetUserTimelineData_Delegate OnFailedToGetUserTimelineData;
    public static event OnImagePosted_Delegate OnImagePosted;
    public static event OnFailedToPostImage_Delegate OnFailedToPostImage;
    public static event OnUserFollowed_Delegate OnUserFollowed;
    public static event OnFailedToFollowUser_Delegate OnFailedToFollowUser;

    internal static void RaiseLoggedIn() { OnUserLoggedIn?.Invoke(); }
    internal static void RaiseLoginFailed(string err) { OnUserFailedToLogIn?.Invoke(err); }
    internal static void RaiseLoggedOut() { OnUserLoggedOut?.Invoke(); }
    internal static void RaiseMessagePosted() { OnMessagePosted?.Invoke(); }
    internal static void RaiseMessageFailed(string err) { OnFailedToPostMessage?.Invoke(err); }
    internal static void RaiseScreenShotPosted() { OnScreenShotPosted?.Invoke(); }
    internal static void RaiseImagePosted() { OnImagePosted?.Invoke(); }
    internal static void RaiseImageFailed(string err) { OnFailedToPostImage?.Invoke(err); }
    internal static void RaiseFollowed(string userScreenName) { OnUserFollowed?.Invoke(userScreenName); }
    internal static void RaiseFollowFailed(string userScreenName, string err) { OnFailedToFollowUser?.Invoke(userScreenName, err); }

    // Keeps the first object across scene loads; destroys later ones.
    public static void RetainGameObject(ref bool instanceFound, GameObject gameObject)
    {
        if (instanceFound)
        {
            Debug.Log("Twitter: destroyed extra " + gameObject.name);
            Destroy(gameObject);
            return;
        }
        instanceFound = true;
        DontDestroyOnLoad(gameObject);
        Debug.Log("Twitter: kept " + gameObject.name);
    }
}

public class TwitterUserInfo
{
    public string id;
    public string screenName;
}

public class TwitterTimelineStatus
{
    public string id;
    public DateTime dateCreated;
    public string text;
}
