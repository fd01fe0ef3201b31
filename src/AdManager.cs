/*
 * Counts finished screens and shows an interstitial ad after a set number of them. A lazily
 * created singleton reads the interval and ad id from a BuildSettings resource. The load hook
 * initialises the ad plugin and preloads an interstitial at startup, and callers report each
 * screen through ScreenIsDone.
 */
using UnityEngine;

public class AdManager
{
    private int screensCount = 10;
    private int currentCount;
    private string interstitalId;

    private static AdManager _instance;
    protected AdManager()
    {
        // The same id is passed as both arguments of the plugin's Init.
        BuildSettings settings = Resources.Load("BuildConfigAsset") as BuildSettings;
        screensCount = settings.countScreen;
        interstitalId = settings.admob_id_android;
        currentCount = 0;
    }
    public static AdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdManager();
            }

            return _instance;
        }
    }

    [RuntimeInitializeOnLoadMethod]
    public static void OnLoad()
    {
        AdManager.Instance.InitAd();
    }

    public void ScreenIsDone()
    {
        if (!GameData.Instance.adExists)
            return;

        currentCount++;
        // With screensCount 10, the tenth counted screen shows the ad and the counter restarts at
        // zero. Screens are not counted at all while GameData reports that ads are off.
        if (currentCount == screensCount)
        {
            ShowAdInterstital();
            currentCount = 0;
        }
    }

    public void InitAd()
    {
        Debug.LogWarning("Init ad manager: interstitalid = " + interstitalId);
        AdmobAd.Instance().Init(interstitalId, interstitalId);
        RequestNextInterstital();
    }

    private void ShowAdInterstital()
    {
        Debug.LogWarning("Show interstital...");
        AdmobAd.Instance().ShowInterstitialAd();
    }

    public void RequestNextInterstital()
    {
        Debug.LogWarning("Requesting next interstital");
        AdmobAd.Instance().LoadInterstitialAd();
    }
}
