using System;
using System.Collections.Generic;
using UnityEngine;
using Goodies.Singletons;

/// <summary>
/// Player choices kept in PlayerPrefs: selected mini-games, whether ads are shown and the sound
/// switches. Changes are written back only by Save.
/// </summary>
public class GameData : ScriptableSingleton<GameData>
{
	public enum TYPE_LEVEL
	{
		COUNTING,
		MATCHING_PAIRS,
		STICKERS
	}

	private const string KEY_SELECTED_LEVELS = "SelectedLevels";
	private const string KEY_AD_EXISTS = "AdExists";
	private const string KEY_MUSIC_ENABLED = "MusicEnabled";
	private const string KEY_VOICE_ENABLED = "VoiceEnabled";
	private const string KEY_SOUND_ENABLED = "SoundEnabled";

	public List<TYPE_LEVEL> listSelectedLevels = new List<TYPE_LEVEL>();
	public bool adExists = true;
	public bool musicEnabled = true;
	public bool voiceEnabled = true;
	public bool soundEnabled = true;

	public override GameData Load()
	{
		listSelectedLevels = new List<TYPE_LEVEL>();
		// No saved key means first launch, so every level is selected. A saved empty string is a
		// choice of no levels and stays empty.
		if (PlayerPrefs.HasKey(KEY_SELECTED_LEVELS)) {
			string[] names = PlayerPrefs.GetString(KEY_SELECTED_LEVELS).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string name in names) {
				TYPE_LEVEL level;
				// Names that no longer match a level are skipped.
				if (Enum.TryParse(name, out level) && !listSelectedLevels.Contains(level)) {
					listSelectedLevels.Add(level);
				}
			}
		} else {
			listSelectedLevels.AddRange((TYPE_LEVEL[])Enum.GetValues(typeof(TYPE_LEVEL)));
		}

		adExists = PlayerPrefs.GetInt(KEY_AD_EXISTS, 1) == 1;
		musicEnabled = PlayerPrefs.GetInt(KEY_MUSIC_ENABLED, 1) == 1;
		voiceEnabled = PlayerPrefs.GetInt(KEY_VOICE_ENABLED, 1) == 1;
		soundEnabled = PlayerPrefs.GetInt(KEY_SOUND_ENABLED, 1) == 1;
		return this;
	}

	public void Save()
	{
		PlayerPrefs.SetString(KEY_SELECTED_LEVELS, string.Join(",", listSelectedLevels));
		PlayerPrefs.SetInt(KEY_AD_EXISTS, adExists ? 1 : 0);
		PlayerPrefs.SetInt(KEY_MUSIC_ENABLED, musicEnabled ? 1 : 0);
		PlayerPrefs.SetInt(KEY_VOICE_ENABLED, voiceEnabled ? 1 : 0);
		PlayerPrefs.SetInt(KEY_SOUND_ENABLED, soundEnabled ? 1 : 0);
		PlayerPrefs.Save();
	}
}
