/*
 * Holds per-build settings as an asset that the menu panels load by the resource name
 * "BuildConfigAsset". It gathers character prefabs and positions, the app icon, service keys and
 * ids, sharing text and links, site and contact addresses, and the banner data read by the banner
 * panel. It also carries enum choices for the build type and for which extra buttons appear.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildSettings : ScriptableObject{
    public GameObject personageMenu;
    public GameObject personageMenuPosition;
    public GameObject personageGame;
    public GameObject personageGamePosition;

    public Texture2D icon;

    public GameObject masterAudio;

    public string countly_app_host;
    public string countly_key_android;
    public string countly_key_iOS;

    public string polljoy_key = string.Empty;

    public string admob_id = string.Empty;
    public string admob_id_android = string.Empty;

    public string appIdFB = string.Empty;

    public string twitterApiKeyAndroid = string.Empty;
    public string twitterApiSecretAndroid = string.Empty;
    public string twitterLink = string.Empty;
    public string twitterMessage = string.Empty;

    public int countScreen;

    public string fbContentURL;
    public string fbContentTitle;
    public string fbContentDescription;
    public string fbPhotoURL;

    public string urlSite;
    public string urlPrivacyPolicy;
    public string mailContactUs;

    public string urlMoreGamesGooglePlay;
    public string urlMoreGamesAppleAppStore;
    public string urlMoreGamesAmazonAppStore;

    /// <summary>
    /// The banner panel shows this sprite as its header, and pressing the header opens
    /// headBanerGoogleUrl.
    /// </summary>
    public Sprite headBanerImage;
    public string headBanerGoogleUrl;
    public string headBanerAppleUrl;

    /// <summary>
    /// These four lists are parallel. The banner panel takes the item count from banerImage and
    /// reads the title and Google URL at the same index, so entries must stay in matching order.
    /// </summary>
    public List<Sprite> banerImage;
    public List<string> banerTitle;
    public List<string> banerGoogleUrl;
    public List<string> banerAppleUrl;

	public BUILD buildType;
    public EXTRA_BUTTONS extraBtnRate;
    public EXTRA_BUTTONS extraBtnFacebook;
    public EXTRA_BUTTONS extraBtnTwitter;
    public AD_BUTTONS extraBtnAd;
}
