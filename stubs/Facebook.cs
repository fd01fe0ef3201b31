// Stand-in for the Facebook SDK (FB, Facebook.FacebookDelegate, Facebook.InitDelegate): an account
// without a network. Init initialises; login needs Init first; ShareLink needs Init and a link.
// Each answer is a result with Error (null on success) and Text. Readable state: FB.IsInitialized,
// FB.IsLoggedIn, FB.SharedLinks.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public readonly string Error;
        public readonly string Text;
        public FBResult(string error, string text) { Error = error; Text = text; }
    }
}

public static class FB
{
    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static readonly List<string> SharedLinks = new List<string>();

    public static void Init(Facebook.InitDelegate onInitComplete)
    {
        IsInitialized = true;
        Debug.Log("Facebook: initialised");
        if (onInitComplete != null) onInitComplete();
    }

    public static void LogInWithReadPermissions(string permissions, Facebook.FacebookDelegate callback)
    {
        Answer(callback, IsInitialized ? null : "FB.Init has not been called", "logged in with " + permissions,
            "{\"granted_permissions\":\"" + permissions + "\"}", () => IsLoggedIn = true);
    }

    public static void ShareLink(string contentURL, string contentTitle, string contentDescription, string photoURL, Facebook.FacebookDelegate callback)
    {
        string error = !IsInitialized ? "FB.Init has not been called" : string.IsNullOrEmpty(contentURL) ? "no link to share" : null;
        Answer(callback, error, "shared " + contentURL + " \"" + contentTitle + "\"",
            "{\"postId\":\"" + (SharedLinks.Count + 1) + "\"}", () => SharedLinks.Add(contentURL));
    }

    // Applies a success, prints the one line of the outcome and answers the callback.
    static void Answer(Facebook.FacebookDelegate callback, string error, string done, string text, System.Action apply)
    {
        if (error == null) apply();
        Debug.Log("Facebook: " + (error == null ? done : "failed: " + error));
        if (callback != null) callback(new Facebook.FBResult(error, error == null ? text : "{\"error\":\"" + error + "\"}"));
    }
}
