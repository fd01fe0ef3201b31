/*
 * During Awake, copies the Android Twitter API key and secret from the BuildConfigAsset resource
 * into the assigned twitterAgent, then activates twitterParent.
 */
using UnityEngine;

public class TwitterManager : MonoBehaviour {
    public GameObject twitterParent;
    public TwitterSNSAgent twitterAgent;
    // Use this for initialization
    void Awake ()
    {
        InitTwitter();
    }
	
    void Start ()
    {

    }

    // Update is called once per frame
    void Update () {
	
	}

    void InitTwitter()
    {
		BuildSettings buildSetting = Resources.Load("BuildConfigAsset") as BuildSettings;
        twitterAgent.apiKeyAndroid = buildSetting.twitterApiKeyAndroid;
        twitterAgent.apiSecretAndroid = buildSetting.twitterApiSecretAndroid;

        // The parent is activated only after both Android values are in the agent.
        twitterParent.SetActive(true);
    }
}
