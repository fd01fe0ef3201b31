/*
 * Keeps a music mute flag in PlayerPrefs under "MuteMusic" (1 is muted; 0 or missing is unmuted)
 * and applies it to the MasterAudio playlist "PlaylistController". Start loads the saved state and
 * applies it, and ButtonPressed flips, saves and applies it.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class MusicToggle : MonoBehaviour {

	public Sprite sprMusicOn;
	public Sprite sprMusicOff;

	public bool MuteMusic;

	private Image img;

	void Start () 

	{

		// UpdateSprite needs img, which is set only here.
		img = GetComponent<Image>();
		MuteMusic = PlayerPrefs.GetInt ("MuteMusic", 0) == 1;
		if (MuteMusic) {
			MasterAudio.MutePlaylist("PlaylistController");
		} else {
			MasterAudio.UnmutePlaylist ("PlaylistController");
		}

		UpdateSprite();
	}

	public void ButtonPressed()

	{

		MuteMusic = !MuteMusic;
		if (MuteMusic) {
			PlayerPrefs.SetInt("MuteMusic", 1);
			MasterAudio.MutePlaylist("PlaylistController");
		} else {
			PlayerPrefs.SetInt("MuteMusic", 0);
			MasterAudio.UnmutePlaylist("PlaylistController");
		}

		// Writes prefs to disk now rather than at quit.
		PlayerPrefs.Save();

		UpdateSprite();

	}

	void UpdateSprite()

	{

		if (MuteMusic)
		{
			img.sprite = sprMusicOff;
		}

		else
		{

			img.sprite = sprMusicOn;
		}
	}
}
