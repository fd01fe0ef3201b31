/*
 * Opens its configured URL, with a click sound, when the banner is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BanerItem : MonoBehaviour
{
    public Image image;
    public Text text;
    public string url;

    public void BannerPressed()
    {
        SoundManager.PlayBtnClick();

        Application.OpenURL(url);
    }
}
