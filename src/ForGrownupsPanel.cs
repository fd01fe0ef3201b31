/*
 * Runs the grown-ups panel's two tabs, About and Help, plus its home, privacy-policy and contact
 * buttons. Start loads the build configuration, hides the sharing options and opens the About tab.
 * Each tab method shows its own panel, hides the other one and restyles both tab buttons. The
 * privacy and contact buttons pass addresses from the loaded configuration to OpenURL, so they
 * depend on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForGrownupsPanel : MonoBehaviour
{
    public Text titleText;

    public InfoPopup infoPopup;

    public GameObject aboutPanel;
    public GameObject helpPanel;
    public GameObject facebookOptions;

    public Image aboutButton; 
    public Image helpButton;

    /// <summary>
    /// An inactive tab's background is fully transparent, and its label stays white at 66% opacity,
    /// while the active tab gets a black background with an opaque label.
    /// </summary>
    Color inactiveColor = new Color(1f, 1f, 1f, 0f);
    Color textActiveColor = new Color(1f, 1f, 1f, 1f);
    Color textInactiveColor = new Color(1f, 1f, 1f, 0.66f);

    private BuildSettings mainConfigAsset;

    // Use this for initialization
    void Start() {
        mainConfigAsset = Resources.Load("BuildConfigAsset") as BuildSettings;

        facebookOptions.SetActive(false);

        ButtonAboutPressed();
    }

    public void ButtonAboutPressed()
    {
        // The event is logged only when switching away from Help, so pressing the tab that is
        // already open records nothing.
        if (helpPanel.activeSelf)
        {
            Tracking.TrackEvent("click_about_tab");
        }

        SoundManager.PlayBtnClick();

        titleText.text = "ABOUT US";
        aboutPanel.SetActive(true);
        helpPanel.SetActive(false);
        aboutButton.color = Color.black;
        aboutButton.GetComponentInChildren<Text>().color = textActiveColor;
        helpButton.color = inactiveColor;
        helpButton.GetComponentInChildren<Text>().color = textInactiveColor;
    }

    public void ButtonHelpPressed()
    {
        if (aboutPanel.activeSelf)
        {
            Tracking.TrackEvent("click_help_tab");
        }

        SoundManager.PlayBtnClick();

        titleText.text = "HELP";
        aboutPanel.SetActive(false);
        helpPanel.SetActive(true);
        aboutButton.color = inactiveColor;
        aboutButton.GetComponentInChildren<Text>().color = textInactiveColor;
        helpButton.color = Color.black;
        helpButton.GetComponentInChildren<Text>().color = textActiveColor;
    }

    public void ButtonHomePressed()
    {
        Tracking.TrackEvent("click_home");

        // This only deactivates the panel and plays no click sound, unlike the other buttons here.
        gameObject.SetActive(false);
    }

    public void ButtonPrivacyPolicy()
    {
        SoundManager.PlayBtnClick();

        Application.OpenURL(mainConfigAsset.urlPrivacyPolicy);
    }

    public void ButtonContactUs()
    {
        SoundManager.PlayBtnClick();

		// The contact value is passed straight to OpenURL, so it has to be in a form OpenURL can
		// open.
		Application.OpenURL(mainConfigAsset.mailContactUs);
    }
}
