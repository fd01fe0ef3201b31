// Stand-in for the AdMob plug-in (AdmobAd, AdmobAdAgent): interstitials without a network.
// Init keeps the ad unit ids; LoadInterstitialAd receives an ad when an interstitial id is set,
// else fails; ShowInterstitialAd shows a received ad (present, then dismiss) and uses it up.
// Readable state: AdmobAd.Instance().interstitialReady, interstitialsShown.
using System;
using UnityEngine;

public class AdmobAd
{
    static AdmobAd instance;
    public static AdmobAd Instance() { return instance ?? (instance = new AdmobAd()); }

    public string interstitialId;
    public bool interstitialReady;
    public int interstitialsShown;

    public void Init(string bannerId, string interstitialId)
    {
        this.interstitialId = interstitialId;
        Debug.Log("Admob: init banner " + bannerId + " interstitial " + interstitialId);
    }

    public void LoadInterstitialAd()
    {
        if (string.IsNullOrEmpty(interstitialId))
        {
            Debug.Log("Admob: interstitial failed to load: no interstitial id");
            AdmobAdAgent.InterstitialFailed("no interstitial id");
            return;
        }
        interstitialReady = true;
        Debug.Log("Admob: interstitial received");
        AdmobAdAgent.InterstitialReceived();
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialReady)
        {
            Debug.Log("Admob: no interstitial to show");
            return;
        }
        interstitialReady = false;
        interstitialsShown++;
        Debug.Log("Admob: interstitial shown and dismissed");
        AdmobAdAgent.InterstitialShown();
    }
}

public static class AdmobAdAgent
{
    // Banner events (this stand-in shows no banners, so they never fire).
    public static event Action OnReceiveAd;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action OnPresentScreen;
    public static event Action OnDismissScreen;
    public static event Action OnLeaveApplication;
    public static event Action OnAdShown;
    public static event Action OnAdHidden;

    // Interstitial events; OnLeaveApplicationInterstitial never fires (nobody taps the ad).
    public static event Action OnReceiveAdInterstitial;
    public static event Action<string> OnFailedToReceiveAdInterstitial;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;
    public static event Action OnLeaveApplicationInterstitial;

    internal static void InterstitialReceived() { if (OnReceiveAdInterstitial != null) OnReceiveAdInterstitial(); }
    internal static void InterstitialFailed(string error) { if (OnFailedToReceiveAdInterstitial != null) OnFailedToReceiveAdInterstitial(error); }
    internal static void InterstitialShown()
    {
        if (OnPresentScreenInterstitial != null) OnPresentScreenInterstitial();
        if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial();
    }

    // Keeps the first object (and the others given with it) across scene loads; destroys later ones.
    public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, GameObject[] keepWith)
    {
        if (instanceFound)
        {
            Debug.Log("Admob: destroyed extra " + gameObject.name);
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        instanceFound = true;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        if (keepWith != null)
            foreach (GameObject other in keepWith)
                UnityEngine.Object.DontDestroyOnLoad(other);
        Debug.Log("Admob: kept " + gameObject.name);
    }
}
