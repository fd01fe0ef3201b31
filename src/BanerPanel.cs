/*
 * Lays out a two-column grid of banner items from the build configuration asset and opens the
 * header banner's link. InitPanel loads the asset on first use and sizes the panel by row count.
 * It then creates one prefab per banner image and fills it from the same index of the title and
 * URL lists, so those lists need at least as many entries as the images.
 */
using UnityEngine;
using UnityEngine.UI;

public class BanerPanel : MonoBehaviour
{
    public GameObject banerPrefab;

    public Image headBanerImage;

    BuildSettings mainConfigAsset;

    // Use this for initialization
    public void InitPanel (bool isFromGrownupsPanel)
    {
		
        Tracking.TrackEvent( isFromGrownupsPanel ? "click_more_apps_grownups" : "click_more_apps" );

        SoundManager.PlayBtnClick();

        if (mainConfigAsset == null)
        {
            mainConfigAsset = Resources.Load("BuildConfigAsset") as BuildSettings;
        }

        headBanerImage.sprite = mainConfigAsset.headBanerImage;

        // Rows are the image count halved and rounded up. Five images give 2 plus 1 for the
        // remainder, so 3 rows and a height of 300 + 3 * 200 = 900.
        int countLiness = mainConfigAsset.banerImage.Count / 2;

        if (mainConfigAsset.banerImage.Count % 2 > 0)
        {
            countLiness++;
        }

        GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 300 + 200 * countLiness);

        for (int i = 0; i < mainConfigAsset.banerImage.Count; i++)
        {
            GameObject go = Instantiate(banerPrefab) as GameObject;

            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            // Even indices go in the left column and odd ones 512 to the right; for example, i = 3
            // lands at (512, -500).
            go.GetComponent<RectTransform>().localPosition = new Vector3((i % 2) * 512, -300 - (i / 2) * 200, 0);

            BanerItem banerItem = go.GetComponent<BanerItem>();

            banerItem.image.sprite = mainConfigAsset.banerImage[i];
            banerItem.text.text = mainConfigAsset.banerTitle[i];
            banerItem.url = mainConfigAsset.banerGoogleUrl[i];
        }
    }

    public void HeadBanerPressed()
    {
        SoundManager.PlayBtnClick();

        // The asset is loaded here as well because this can be pressed before InitPanel has run.
        if (mainConfigAsset == null)
        {
            mainConfigAsset = Resources.Load("BuildConfigAsset") as BuildSettings;
        }

		Application.OpenURL(mainConfigAsset.headBanerGoogleUrl);
    }
}
