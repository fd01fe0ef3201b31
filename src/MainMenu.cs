/*
 * Builds the main menu from a BuildSettings asset loaded from Resources. Awake loads the asset,
 * sets the more-games button image and makes sure a MasterAudio object exists. Start then sets up
 * sound, tracking, the character, the extra buttons, the poll and purchasing. A button set to
 * ON_PARENT hands its action to ParentalControl as nextStep, which runs only after the swipe check
 * passes; other non-OFF settings run the action at once. Removing ads first restores purchases and
 * buys only when no REMOVE_AD purchase is found.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class MainMenu : MonoBehaviour {

	public ParentalControl parentalControl;
	public PolljoyUtil polljoy;
	public InfoPopup infoPopup;
	public SoundToggle soundToggle;

	public GameObject canvas;

	public GameObject selectGameMenu;

	public GameObject extraBtnRate;
	public GameObject extraBtnFacebook;
	public GameObject extraBtnTwitter;
	public GameObject extraBtnAd;

	public GameObject blocker;

	public Image imageMoreGamesBtn;

	public List<BtnLevelSelect> listMinigames;
	public Sprite checkboxOn;
	public Sprite checkboxOff;

	/// <summary>
	/// Loaded in Awake and read by Start and every button handler; a missing asset, or one that is
	/// not a BuildSettings, leaves it null and those reads throw.
	/// </summary>
	private BuildSettings buildConfig;

	private GameObject personage;

	void Awake(){
		
		buildConfig = Resources.Load("BuildConfigAsset") as BuildSettings;

		// Only the first entry of banerImage is used; an empty array throws here.
		imageMoreGamesBtn.sprite = buildConfig.banerImage[0];
		// Runs in Awake so a MasterAudio object exists before Start calls soundToggle.InitSound
		// and sets PlaylistMasterVolume.
		setMasterAudio ();

		selectGameMenu.SetActive (false);
	}

	void Start () {
		
		soundToggle.InitSound ();

		Tracking.InitTraking ();

		setPersonagePosition ();
		initExtraButtons () ;

		polljoy.ResetPollProcess ();
		// BtnPlay lowers this to 0.2 before loading the game scene, so each start of this menu
		// sets playlist volume back to full.
		MasterAudio.PlaylistMasterVolume = 1;
	
		PurchaseUtil.Instance.InitUnibill ();
	}

	void Update () {
		
	}

	private void setMasterAudio(){
		
		MasterAudio masterAudio = FindObjectOfType<MasterAudio> ();
		// A new copy is made only when none is found in the scene, so reloading the menu while one
		// is still present does not add a second.
		if (masterAudio == null) {
			GameObject instAudio = (GameObject) Instantiate(buildConfig.masterAudio, new Vector3(), buildConfig.masterAudio.transform.rotation);
			// Instantiate adds "(Clone)" to the name; this keeps the prefab's name.
			instAudio.name = buildConfig.masterAudio.name;

		}
	
	}

	public void enableBlocker(bool block){
		blocker.SetActive (block);
	}

	/// <summary>
	/// The prefab must carry a RectTransform. Scale goes to 1, and anchored position and sizeDelta
	/// go to 0, so with stretched anchors the copy fills its parent.
	/// </summary>
	private GameObject setObjectOnScene(GameObject gObj, Transform parent){
		GameObject gO = (GameObject) Instantiate(gObj, new Vector3(), gObj.transform.rotation);
		gO.name = gObj.name;
		gO.transform.SetParent(parent);

		RectTransform gORectTransform = gO.GetComponent<RectTransform>();
		gORectTransform.localScale = new Vector3(1, 1, 1);
		gORectTransform.anchoredPosition = new Vector2(0, 0);
		gORectTransform.sizeDelta = new Vector2(0, 0);
		return gO;
	}

	private void setPersonagePosition(){

		GameObject pMenu = setObjectOnScene (buildConfig.personageMenuPosition, canvas.transform);
		CharacterMenuPosition charMenuPosition = pMenu.GetComponent<CharacterMenuPosition> ();
		GameObject personageMenuPosition = charMenuPosition.position;

		// The character is not parented to the canvas; it takes the world position of the marker
		// from the layout prefab and keeps the prefab's scale.
		personage = (GameObject)Instantiate(buildConfig.personageMenu, new Vector3(), buildConfig.personageMenu.transform.rotation);
		personage.transform.position = personageMenuPosition.transform.position;
		personage.name = buildConfig.personageMenu.name;
		personage.transform.localScale = buildConfig.personageMenu.transform.localScale;


	}

	public void BtnSelectGameMenu(){
		Tracking.TrackEvent ("click_select_games");

		SoundManager.PlayBtnClick ();
		parentalControl.gameObject.SetActive (true);
		// nextStep is replaced, not added to, so only the action from the most recently pressed
		// button runs when the swipe passes.
		parentalControl.nextStep = () => {
			selectGameMenu.SetActive (true);
			InitSelectingGameMenu ();
		};
		parentalControl.InitControl("For selecting games");
	}

	public void BtnCloseSelectGameMenu(){
		selectGameMenu.SetActive (false);
		// Also hides the parental prompt in case it is still showing.
		parentalControl.gameObject.SetActive (false);
	}

	public void InitSelectingGameMenu(){

		foreach (BtnLevelSelect btn in listMinigames) {
			// Checkbox shows whether btn.typeLevel is in GameData.listSelectedLevels; it is
			// refreshed each time the menu opens after the check.
			if (GameData.Instance.listSelectedLevels.Contains (btn.typeLevel)) {
				btn.checkbox.sprite = checkboxOn;
			} else {
				btn.checkbox.sprite = checkboxOff;
			}


		}
	}

	private void initExtraButtons(){
		if (buildConfig.extraBtnRate == EXTRA_BUTTONS.OFF) {
			extraBtnRate.SetActive (false);
		} else {
			extraBtnRate.SetActive (true);
		}

		if (buildConfig.extraBtnFacebook == EXTRA_BUTTONS.OFF) {
			extraBtnFacebook.SetActive (false);
		} else {
			extraBtnFacebook.SetActive (true);
		}

		if (buildConfig.extraBtnTwitter == EXTRA_BUTTONS.OFF) {
			extraBtnTwitter.SetActive (false);
		} else {
			extraBtnTwitter.SetActive (true);
		}

		if (buildConfig.extraBtnAd == AD_BUTTONS.OFF) {
			extraBtnAd.SetActive (false);
		} else {
			// Any non-OFF setting shows the button only while GameData.adExists is true, so it
			// stays hidden once ads are removed.
			extraBtnAd.SetActive (GameData.Instance.adExists);
		}
	}

	private void ButtonRate(){
		if (!checkInternetConnection ()) {
			infoPopup.Show ("Error", "No Internet Connection", "OK");
			return;
		}
		polljoy.Show ("RATE");
	}

	private void ButtonRemoveAds()
	{
		if (!checkInternetConnection ()) {
			infoPopup.Show ("Error", "No Internet Connection", "OK");
			return;
		}
		// Restore comes first so an earlier purchase is reused; RestoreCallBack decides whether to
		// buy.
		PurchaseUtil.Instance.restoreTransaction (PurchaseUtil.TYPE_PURCHASE.REMOVE_AD, new PurchaseUtil.RestoreCallback (RestoreCallBack), new PurchaseUtil.RestoreCallbackError (RestoreFailed));
	}

	private void RestoreCallBack(){
		// A count above 0 means the purchase is already owned, so ads are turned off without
		// buying. Otherwise a purchase starts, and its success also ends in AdTurnOff.
		if (PurchaseUtil.Instance.GetPurchaseCount (PurchaseUtil.TYPE_PURCHASE.REMOVE_AD) > 0) {
			AdTurnOff ();
		} else {
			PurchaseUtil.Instance.Purchase (PurchaseUtil.TYPE_PURCHASE.REMOVE_AD,
				new PurchaseUtil.PurchaseCallback (PurchaseComplete),
				new PurchaseUtil.PurchaseCallbackError (PurchaseError));
		}
	}

	private void RestoreFailed(){
		infoPopup.Show ("Error", "Failed Purchase", "OK");
	}

	private void PurchaseComplete(){
		AdTurnOff ();
	}

	private void PurchaseError(){
		infoPopup.Show ("Error", "Failed Purchase", "OK");
	}

	private void AdTurnOff(){
		GameData.Instance.adExists = false;
		extraBtnAd.SetActive (false);
		// Saved at once so the ad-free state lasts to the next run.
		GameData.Instance.Save ();
	}

	private void ButtonTwitterShareOnWall(){
		if (!checkInternetConnection ()) {
			infoPopup.Show ("Error", "No Internet Connection", "OK");
			return;
		}
		SocialUtil.Instance.ShareOnTwitter (new SocialUtil.ShareFbTwitterCallback (TwitterShareOnWallSuccess), new SocialUtil.ShareFbTwitterCallbackError (TwitterShareOnWallError));
	}

	private void TwitterShareOnWallSuccess(){
		Debug.Log ("TwitterShareOnWallSuccess");
	}

	private void TwitterShareOnWallError(){
		Debug.Log ("TwitterShareOnWallError");

		infoPopup.Show ("Error", "Failed Post", "OK");
	}

	private void ButtonFacebookShareOnWall(){
		if (!checkInternetConnection ()) {
			infoPopup.Show ("Error", "No Internet Connection", "OK");
			return;
		}
		SocialUtil.Instance.ShareOnWallFacebook (new SocialUtil.ShareFbTwitterCallback (FacebookShareOnWallSuccess), new SocialUtil.ShareFbTwitterCallbackError (FacebookShareOnWallError));
	}

	private void FacebookShareOnWallSuccess(){
		Debug.Log ("FacebookShareOnWallSuccess");
	}

	private void FacebookShareOnWallError(){
		Debug.Log ("FacebookShareOnWallError");

		infoPopup.Show ("Error", "Failed Post", "OK");
	}

	public void BtnPlay(){
		Tracking.TrackEvent ("click_play");
		// Playlist volume is 0.2 during the game scene; Start raises it to 1 again.
		MasterAudio.PlaylistMasterVolume = 0.2f;
		SoundManager.PlayBtnClick ();
		Application.LoadLevel ("main_game");
	}
		
	public void ButtonTwitterInForegrown(){
		SoundManager.PlayBtnClick ();
		ButtonTwitterShareOnWall ();
	}

	public void ButtonFacebookInForegrown(){
		SoundManager.PlayBtnClick ();
		ButtonFacebookShareOnWall ();
	}

	//BUTTONS

	public void OnExtraBtnRateClick(){
		SoundManager.PlayBtnClick ();
		// ON_PARENT requires the two-finger swipe first; any other value calls ButtonRate
		// directly. An OFF button is hidden by initExtraButtons.
		if (buildConfig.extraBtnRate == EXTRA_BUTTONS.ON_PARENT) {
			parentalControl.gameObject.SetActive (true);
			parentalControl.nextStep = () => {
				ButtonRate();
			};
			parentalControl.InitControl("Rate");
		} else {
			ButtonRate ();
		}
	}

	public void OnExtraBtnFacebookClick(){
		SoundManager.PlayBtnClick ();
		if (buildConfig.extraBtnFacebook == EXTRA_BUTTONS.ON_PARENT) {
			parentalControl.gameObject.SetActive (true);
			parentalControl.nextStep = () => {
				ButtonFacebookShareOnWall();
			};
			parentalControl.InitControl("For facebook sharing");
		} else {
			ButtonFacebookShareOnWall ();
		}
	}

	public void OnExtraBtnTwitterClick(){
		SoundManager.PlayBtnClick ();
		if (buildConfig.extraBtnTwitter == EXTRA_BUTTONS.ON_PARENT) {
			parentalControl.gameObject.SetActive (true);
			parentalControl.nextStep = () => {
				ButtonTwitterShareOnWall();
			};
			parentalControl.InitControl("For twitter sharing");
		} else {
			ButtonTwitterShareOnWall ();
		}
	}

	public void OnExtraBtnRemoveAdClick(){
		SoundManager.PlayBtnClick ();
		if (buildConfig.extraBtnAd == AD_BUTTONS.ON_PARENT) {
			parentalControl.gameObject.SetActive (true);
			parentalControl.nextStep = () => {
				ButtonRemoveAds();
			};
			parentalControl.InitControl("For remove Ads");
		} else {
			ButtonRemoveAds ();
		}
	}

	private bool checkInternetConnection() {
		// Only NotReachable counts as offline; a reachable carrier or local network passes even if
		// the internet itself cannot be reached.
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return false;
		return true;
	}
    
}
