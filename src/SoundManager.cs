/*
 * Static front end over MasterAudio for the game's sound effects and spoken instructions. Effects
 * play through PlaySound by group id. Lookup methods turn fruit names, shape names, colours and
 * counts into ids. Spoken explanations are coroutines run on a caller MonoBehaviour that play
 * clips back to back, each waiting for the previous one to end. StartVoiceSequence tracks one
 * sequence at a time, and StopEverythingVoice stops both the voice bus and that sequence, so a new
 * explanation cuts off the old one. The check methods mute or unmute playlists and buses from the
 * GameData flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

    // Sound Effects
    public static void PlayPickSticker()                                {   PlaySound("Sticker");                                   }
    public static void PlayItemTap()                                    {   PlaySound("ItemTap");                                   }
    /// <summary>
    /// Every playing ItemInbox instance is stopped first, so quick repeats restart the sound
    /// instead of layering it.
    /// </summary>
    public static void PlayInbox()                                      {   DarkTonic.MasterAudio.MasterAudio.StopAllOfSound ("ItemInbox"); PlaySound("ItemInbox");    }
    public static void PlayItemMatchOpen()                              {   PlaySound("ItemMatchOpen");                             }
    /// <summary>
    /// Plays the ItemFly group, the same one PlayItemFly uses.
    /// </summary>
    public static void PlayItemMatchWin()                               {   PlaySound("ItemFly");                                   }
    public static void PlayItemPuzzle()                                 {   PlaySound("ItemPuzzle");                                }
    public static void PlayItemFly()                                    {   PlaySound("ItemFly");                                   }
 
    public static void PlayBtnClick()
    {
        // The whole SFX bus is cleared before the tap, so a click cuts off any effect still
        // sounding.
        StopEverythingSound();
        PlaySound("ItemTap");
    }

    // Sound Explanation

    /* Sticker */
    public static void PlayStikerExplanation()
    {
        StopEverythingVoice();
        PlaySound ("g4");
    }

    /* Letter */
    public static void PlayLetterExplanation (MonoBehaviour caller, char letter)
    {
        StartVoiceSequence (caller, PlayLetterExplanationC (caller, letter));
    }
    static IEnumerator PlayLetterExplanationC (MonoBehaviour caller, char letter)
    {
        StopEverythingVoice();
        // The id is l_ plus the lowercased letter. For example, 'B' gives "l_b", which plays after
        // the g3 intro.
        string id = "l_" + letter.ToString ().ToLower ();

        // Each yield waits on a nested coroutine that finishes only when its clip ends, so the
        // clips play in turn rather than together.
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g3", 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished (id, 1.0f));
    }

    public static void PlayTouchLetter (MonoBehaviour caller, string letter, string fruitId)
    {
        StartVoiceSequence (caller, PlayTouchLetterC (caller, letter, fruitId));
    }
    static IEnumerator PlayTouchLetterC (MonoBehaviour caller, string letter, string fruitId)
    {
        StopEverythingVoice();
        // Here letter is a string, so all of it is lowercased; "A" gives "l_a". A fruit name that
        // GetFruitSoundId does not know gives an empty id for the second clip.
        string id = "l_" + letter.ToString ().ToLower();

        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished (id, 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished (GetFruitSoundId (fruitId), 1.0f));
    }

    /* Figures*/
    public static void PlayFigure (string figureId)
    {
        string id    = getFigureId (figureId);

        PlaySound (id);
    }
    public static void PlayFiguresExplanation (MonoBehaviour caller, string figureId)
    {
        StartVoiceSequence (caller, PlayFiguresExplanationC (caller, figureId));
    }
    static IEnumerator PlayFiguresExplanationC (MonoBehaviour caller, string figureId)
    {
        StopEverythingVoice();
        string id = getFigureId (figureId);

        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g1", 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished (id, 1.0f));
    }
    /// <summary>
    /// Maps the six shape names to s1 through s6. Matching is exact and case-sensitive, so any
    /// other name returns an empty string, which callers pass to MasterAudio unchanged.
    /// </summary>
    static string getFigureId(string figureId)
    {
        string id    = string.Empty;

        if (figureId == "CIRCLE")                                       {   id = "s1";   }
        else if (figureId == "SQUARE")                                  {   id = "s2";   }
        else if (figureId == "DIAMOND")                                 {   id = "s3";   }
        else if (figureId == "HEART")                                   {   id = "s4";   }
        else if (figureId == "TRIANGLE")                                {   id = "s5";   }
        else if (figureId == "HEXAGON")                                 {   id = "s6";   }

        return id;
    }

    /* Puzzle */
    public static void PlayPuzzleExplanation (MonoBehaviour caller, string fruitId)
    {
        StartVoiceSequence (caller, PlayPuzzleExplanationC (caller, fruitId));
    }
    static IEnumerator PlayPuzzleExplanationC (MonoBehaviour caller, string fruitId)
    {
        StopEverythingVoice();
        string id = GetFruitSoundId (fruitId);

        // The fruit name is spoken between the two halves of the instruction, g2_1 and g2_2.
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g2_1", 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished (id, 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g2_2", 1.0f));
    }

    /* Matching Pairs */
    public static void PlayMatchFruit (string fruitId)
    {
        string id = GetFruitSoundId (fruitId);

        PlaySound (id);
    }
    public static void PlayMatchingExplanation(MonoBehaviour caller)
    {
        StartVoiceSequence (caller, PlayMatchingExplanationC (caller));
    }
    static IEnumerator PlayMatchingExplanationC(MonoBehaviour caller)
    {
        StopEverythingVoice();
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g13", 1.0f));
    }

    /* Difference */
    public static void PlayDifferenceExplanation (SpotDifferenceGame.GameType gameType)
    {
        // Plays a single clip without a coroutine, so the voice is stopped here directly. A game
        // type other than the three listed stops the voice and plays nothing.
        StopEverythingVoice();
        if (gameType == SpotDifferenceGame.GameType.DIFFERENT)                               {   PlaySound ("g14");               }
        else if (gameType == SpotDifferenceGame.GameType.BIGGEST)                            {   PlaySound ("g11");               }
        else if (gameType == SpotDifferenceGame.GameType.MISSING)                            {   PlaySound ("g9");                }
    }

    /* Color */
    public static void PlayColorExplanation (MonoBehaviour caller, ItemProperties.Color color)
    {
        StartVoiceSequence (caller, PlayColorExplanationC (caller, color));
    }
    public static void PlayColor (ItemProperties.Color color)
    {
        PlaySound (GetColorId (color));
    }
    static IEnumerator PlayColorExplanationC (MonoBehaviour caller, ItemProperties.Color color)
    {
        StopEverythingVoice();
        string id_color = GetColorId (color);

        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g7", 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished (id_color, 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g7_1", 1.0f));
    }
    /// <summary>
    /// Colours not listed in the switch return an empty id.
    /// </summary>
    static string GetColorId (ItemProperties.Color color)
    {
        string id    = string.Empty;

        switch (color)
        {
        case ItemProperties.Color.GREEN         :   id = "c_green";       break;
        case ItemProperties.Color.ORANGE        :   id = "c_orange";      break;
        case ItemProperties.Color.PURPLE        :   id = "c_purple";      break;
        case ItemProperties.Color.RED           :   id = "c_red";         break;
        case ItemProperties.Color.YELLOW        :   id = "c_yellow";      break;
        }

        return id;
    }

    /* Counting */
    public static void PlayCountingExplanation(MonoBehaviour caller, int countFruits)
    {
        StartVoiceSequence (caller, PlayCountingExplanationC (caller, countFruits));
    }
    static IEnumerator PlayCountingExplanationC(MonoBehaviour caller, int countFruits)
    {
        StopEverythingVoice();
        // The count becomes the clip id, so 3 gives "d_3", spoken between g6 and g6_1. A clip
        // group must exist for every count that is passed.
        string id = "d_" + countFruits.ToString ();

        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g6", 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished (id, 1.0f));
        yield return caller.StartCoroutine (DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("g6_1", 1.0f));
    }
    public static void PlayCountFruits (int numberFruit)
    {
        string id = "d_" + numberFruit.ToString ();

        PlaySound (id);
    }

    /* Congrat & Failed Effect + Sound */
    public static void PlaySuccess ()
    {
        string[] p = new string[] { "p1", "p2", "p3", "p4", "p5", "p6", "p7" };
        // The int overload excludes the upper bound, so index runs 0 to 6 and each of the seven
        // clips is equally likely.
        int index   = Random.Range (0, p.Length);
        string id   = p[index];

        PlaySound (id);
    }
    public static void PlayFailed ()
    {
        string[] n = new string[] { "n1", "n2", "n3", "n4", "n7", "n8" };
        // Same scheme as PlaySuccess: index runs 0 to 5 over the six listed clips.
        int index  = Random.Range (0, n.Length);
        string id  = n[index];

        PlaySound (id);
    }
    public static void PlayGiggle ()
    {
        PlaySound ("giggle");
    }

    public static string GetFruitSoundId (string fruitId)
    {
        string id    = string.Empty;

        // Both apple names fall through to f1. The switch is exact and case-sensitive, so any
        // other name returns an empty string.
        switch (fruitId)
        {
        case "Apple red":
        case "Apple green"              :   id = "f1";      break;
        case "Banana"                   :   id = "f2";      break;
        case "Cantaloupe"               :   id = "f3";      break;
        case "Cherry"                   :   id = "f4";      break;
        case "Date"                     :   id = "f5";      break;
        case "Fig"                      :   id = "f6";      break;
        case "Grapes"                   :   id = "f7";      break;
        case "Honeydew"                 :   id = "f8";      break;
        case "Kiwi"                     :   id = "f9";      break;
        case "Lemon"                    :   id = "f10";     break;
        case "Lime"                     :   id = "f11";     break;
        case "Mango"                    :   id = "f12";     break;
        case "Nectarine"                :   id = "f13";     break;
        case "Orange"                   :   id = "f14";     break;
        case "Pineapple"                :   id = "f15";     break;
        case "Plum"                     :   id = "f16";     break;
        case "Quince"                   :   id = "f17";     break;
        case "Raspberries"              :   id = "f18";     break;
        case "Strawberries"             :   id = "f19";     break;
        case "Watermelon"               :   id = "f20";     break;
        }

        return id;
    }

    public static void checkMusicEnabled ()
    {
        // Music is muted through the playlists, while voice and SFX are muted through buses. These
        // checks apply only the current flags, so they must be called again after a flag changes.
        if (!GameData.Instance.musicEnabled)                    {   DarkTonic.MasterAudio.MasterAudio.MuteAllPlaylists ();   }
        else                                                    {   DarkTonic.MasterAudio.MasterAudio.UnmuteAllPlaylists (); }
    }
    public static void checkVoiceEnabled()
    {
        if (!GameData.Instance.voiceEnabled)                    {   DarkTonic.MasterAudio.MasterAudio.MuteBus("voice");      }
        else                                                    {   DarkTonic.MasterAudio.MasterAudio.UnmuteBus("voice");    }
    }
    public static void checkSoundEnabled()
    {
        if (!GameData.Instance.soundEnabled)                    {   DarkTonic.MasterAudio.MasterAudio.MuteBus("SFX");        }
        else                                                    {   DarkTonic.MasterAudio.MasterAudio.UnmuteBus("SFX");      }
    }

    public static bool isClickSoundPlaying()
    {
        // Looks only at the first audio source of the snd_click group. The group must exist and
        // have at least one source.
        return DarkTonic.MasterAudio.MasterAudio.GetGroupInfo ("snd_click").Sources [0].Source.isPlaying;
    }
    public static void StopEverythingSound()
    {   
        DarkTonic.MasterAudio.MasterAudio.StopBus("SFX");
    }
    public static void StopEverythingVoice()
    {
        DarkTonic.MasterAudio.MasterAudio.StopBus ("VOICE");
        // The last voice sequence stops too, so none of its later clips plays over the new sound.
        if (voiceCaller != null)                                {   voiceCaller.StopCoroutine (voiceSequence);               }
    }

    /// <summary>
    /// The object that started the current voice coroutine; StopCoroutine has to be called on that
    /// same object.
    /// </summary>
    static MonoBehaviour voiceCaller;
    static Coroutine voiceSequence;
    /// <summary>
    /// Recorded once the sequence's first step has run, so the StopEverythingVoice in that step stops
    /// only the sequence before it.
    /// </summary>
    static void StartVoiceSequence (MonoBehaviour caller, IEnumerator sequence)
    {
        // Both fields are overwritten on every call, so StopEverythingVoice can only ever stop the
        // latest sequence.
        voiceSequence = caller.StartCoroutine (sequence);
        voiceCaller = caller;
    }

    public static void PlaySound(string id)
    {
        // Starts the clip and returns at once, unlike the PlaySoundAndWaitUntilFinished steps in
        // the voice sequences.
        DarkTonic.MasterAudio.MasterAudio.PlaySound (id);
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
