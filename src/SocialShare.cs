/*
 * Posts a link to Twitter or Facebook and reports the outcome to the caller as a bool callback.
 * The Twitter path attaches three one-shot handlers to static TwitterSNSAgent events before
 * posting; whichever fires first removes all three and reports. The Facebook path chains three
 * steps, initialising the SDK if needed, logging in if needed, then sharing. Awake routes the iOS
 * social manager's Facebook and Twitter post results to PostingResult.
 */
using UnityEngine;
using System.Linq;
using System;


public class SocialShare : MonoBehaviour {


    void Awake ()
    {
        IOSSocialManager.instance.OnFacebookPostResult += PostingResult;
        IOSSocialManager.instance.OnTwitterPostResult += PostingResult;
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    void OnDisable ()
    {

    }

    private void PostingResult(ISN_Result result)
    {

    }

    public static void PostToTwitter(string link, string message, System.Action<bool> result)
    {
            // The three handlers start as null so that each lambda can refer to all of them and
            // detach itself and the other two when it runs.
            TwitterSNSAgent.OnMessagePosted_Delegate postDelegateSuccess = null;
            TwitterSNSAgent.OnFailedToPostMessage_Delegate postDelegateFailed = null;
            TwitterSNSAgent.OnUserFailedToLogIn_Delegate loginDelegateFailed = null;
            postDelegateSuccess = () =>
            {
                TwitterSNSAgent.OnMessagePosted -= postDelegateSuccess;
                TwitterSNSAgent.OnFailedToPostMessage -= postDelegateFailed;
                TwitterSNSAgent.OnUserFailedToLogIn -= loginDelegateFailed;
                result.Invoke(true);
            };
            postDelegateFailed = (string err) =>
            {
                TwitterSNSAgent.OnMessagePosted -= postDelegateSuccess;
                TwitterSNSAgent.OnFailedToPostMessage -= postDelegateFailed;
                TwitterSNSAgent.OnUserFailedToLogIn -= loginDelegateFailed;
                result.Invoke(false);
            };
            loginDelegateFailed = (err) =>
            {
                TwitterSNSAgent.OnMessagePosted -= postDelegateSuccess;
                TwitterSNSAgent.OnFailedToPostMessage -= postDelegateFailed;
                TwitterSNSAgent.OnUserFailedToLogIn -= loginDelegateFailed;
                result.Invoke(false);
            };
            // The handlers are attached before PostMessage is called, so they are in place
            // whenever the result event is raised.
            TwitterSNSAgent.OnMessagePosted += postDelegateSuccess;
            TwitterSNSAgent.OnFailedToPostMessage += postDelegateFailed;
            TwitterSNSAgent.OnUserFailedToLogIn += loginDelegateFailed;

            // Random.Range with int bounds excludes the top, so the number is 1 to int.MaxValue -
            // 1. It is appended after '#', so a link L is posted as, for example, L#48213, and
            // repeated posts of the same link differ.
            var random = UnityEngine.Random.Range(1, int.MaxValue).ToString();

            TwitterSNS.Instance().PostMessage(message, link + "#" + random);
    }

    public static void PostToFacebook(string contentUrl, string contentTitle, string contentDescription, string photoURL, System.Action<bool> result)
	{
        System.Action doPostFunc = () =>
        {
            // A null or empty Error counts as success unless the response text contains both
            // "cancelled" and "true"; that case is treated as a cancel and reported as false.
            // Unlike the Twitter path, result may be null here.
            FB.ShareLink(contentUrl, contentTitle, contentDescription, photoURL, new Facebook.FacebookDelegate((r) =>
            {
                if (r.Error == null || r.Error == string.Empty)
                {
                    if (r.Text != null && r.Text.Contains("cancelled") && r.Text.Contains("true"))
                    {
                        if (result != null)
                            result.Invoke(false);
                    }
                    else
                    {
                        if (result != null)
                            result.Invoke(true);
                    }
                }
                else
                {
                    if (result != null)
                        result.Invoke(false);
                }
            }));
        };

        System.Action checkLoggedFunc = () =>
        {
            if (!FB.IsLoggedIn)
            {
                // Login is attempted only when there is no session. IsLoggedIn is read again in
                // the callback, so a declined or failed login reports false and nothing is shared.
                FB.LogInWithReadPermissions("email,user_birthday", new Facebook.FacebookDelegate((r) =>
                {
                    if (FB.IsLoggedIn)
                    {
                        doPostFunc.Invoke();
                    }
                    else
                    {
						if(result != null)
							result.Invoke(false);
                    }
                }));
            }
            else
                doPostFunc.Invoke();
        };

        Facebook.InitDelegate initF = () =>
        {
            checkLoggedFunc.Invoke();
        };

        // When the SDK is already initialised, the init step is skipped and the chain starts at
        // the login check.
        if (!FB.IsInitialized)
        {
            FB.Init(initF);
        }
        else
        {
            checkLoggedFunc.Invoke();
        }
    }
}
