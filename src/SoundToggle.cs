/*
 * Keeps a sound mute flag in PlayerPrefs under "MuteSound" and pauses or resumes all MasterAudio
 * playlists to match. State is loaded in InitSound, which MainMenu.Start calls, not in this
 * component's own Start. Each toggle is also tracked.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class SoundToggle : MonoBehaviour {

	public Sprite sprSoundOn;
	public Sprite sprSoundOff;
	public Text textSound;

	public bool MuteSound;

	private Image img;

	public void InitSound()
	{
		// img is set only here, so ButtonPressed before InitSound leaves UpdateSprite with no
		// image.
		img = GetComponent<Image>();
		MuteSound = PlayerPrefs.GetInt ("MuteSound", 0) == 1;
		if (MuteSound) {
			MasterAudio.PauseAllPlaylists ();
		} else {
			MasterAudio.ResumeAllPlaylists ();
		}

		UpdateSprite();
	}

	public void ButtonPressed()

	{

		MuteSound = !MuteSound;
		if (MuteSound) {
			Tracking.TrackEvent ("click_music_off");
			PlayerPrefs.SetInt("MuteSound", 1);
			MasterAudio.PauseAllPlaylists();
		} else {
			Tracking.TrackEvent ("click_music_on");
			PlayerPrefs.SetInt("MuteSound", 0);
			MasterAudio.ResumeAllPlaylists();
		}

		PlayerPrefs.Save();

		UpdateSprite();
	}

	void UpdateSprite()

	{

		if (MuteSound)
		{
			img.sprite = sprSoundOff;
			textSound.text = "off";
		}
		else
		{
			img.sprite = sprSoundOn;
			textSound.text = "on";
		}
	}
}
