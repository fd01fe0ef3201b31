/*
 * Toggles one level type in the shared selected-levels list when clicked. It swaps the checkbox
 * sprite to match, saves the game data straight away and logs a select or unselect event carrying
 * the level's name in lower case.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnLevelSelect : MonoBehaviour, IPointerClickHandler
{
    public MainMenu mainMenu;
    public Image checkbox;
    public GameData.TYPE_LEVEL typeLevel;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.PlayBtnClick();

        // The current membership decides the direction, so each click flips the state and a type
        // is never added twice through this handler.
        bool selected = GameData.Instance.listSelectedLevels.Contains(typeLevel);
        if (selected)
        {
            Tracking.TrackEvent("unselect_mg_" + typeLevel.ToString().ToLower());
            checkbox.sprite = mainMenu.checkboxOff;
            GameData.Instance.listSelectedLevels.Remove(typeLevel);
            GameData.Instance.Save();
        }
        else
        {
            Tracking.TrackEvent("select_mg_" + typeLevel.ToString().ToLower());
            checkbox.sprite = mainMenu.checkboxOn;
            GameData.Instance.listSelectedLevels.Add(typeLevel);
            GameData.Instance.Save();
        }
    }
}
