/*
 * Guards the grown-ups panel behind the parental control. The panel opens only through the
 * callback that runs once the control's next step is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForGrownupsButton : MonoBehaviour
{
    public ParentalControl parentalControl;
    public GameObject panel;
    public SoundToggle soundToggle;
	
    // Use this for initialization
    void Awake () {
        soundToggle.InitSound();
    }

    void Start() {
    }
	
    public void ButtonPressed() {

        Tracking.TrackEvent( "click_for_grownups" );

        SoundManager.PlayBtnClick();

        parentalControl.gameObject.SetActive(true);
        // The callback is set before InitControl so that it is already in place when the control
        // starts.
        parentalControl.nextStep = ShowPanel;
        parentalControl.InitControl("For Grownups");
    }

    private void ShowPanel()
    {
        // Finds the helper component in the scene at call time and shows it with the "PARENT" key
        // before revealing the panel.
        FindObjectOfType<PolljoyUtil>().Show("PARENT");

        panel.SetActive(true);
    }
}
