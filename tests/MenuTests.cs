/*
 * Drives the main menu scene through TestHost commands and the Engine touch and log stubs, then
 * checks what is on screen, analytics keys, audio state and whether saved state survives.
 * MenuKit's accessors look everything up again on each call, so after a Load or Restart they see
 * the new scene's objects. Gated buttons open the parental control, which asks for a swipe in one
 * of four directions. Direction reads that direction from the prompt's markup and Move turns it
 * into a drag, so Pass is a click followed by the matching swipe. Persistence tests call
 * Restart(true) and then Load before asserting again.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;

/// <summary>Shortcuts into the menu scene for MenuTests and ServiceTests.</summary>
internal static class MenuKit
{
    /// <summary>
    /// Looked up again on every access, so code holding an older MainMenu must fetch it again after
    /// TestHost.Load.
    /// </summary>
    public static MainMenu Menu { get { return TestHost.Component<MainMenu>("MainMenu"); } }
    /// <summary>
    /// Tests that change fields here, such as extraBtnFacebook, expect the next scene load to pick
    /// up the change.
    /// </summary>
    public static BuildSettings Settings { get { return (BuildSettings)Resources.Load("BuildConfigAsset"); } }
    /// <summary>
    /// Only the keys, kept in recorded order, so Last() is the most recent event.
    /// </summary>
    public static List<string> Events { get { return CountlyManager.Instance.Events.Select(e => e.Key).ToList(); } }
    public static List<string> Posts { get { return TwitterSNS.Instance().posts; } }

    /// <summary>The popup's message while it is open, else null.</summary>
    public static string Popup
    {
        // Null while the popup is hidden, which lets tests use Assert.Null to mean no popup was
        // shown.
        get { InfoPopup p = Menu.infoPopup; return p.gameObject.activeSelf ? p.messageText.text : null; }
    }

    /// <summary>Clicks a gated button and passes the parental check with a swipe its way.</summary>
    public static void Pass(string click)
    {
        // The click has to come first, because Swipe reads the direction from the prompt that this
        // click opens.
        TestHost.Command(click);
        Swipe();
    }

    public static void Swipe()
    {
        // A clean swipe: 100 along the asked direction and 0 across it, sent as a single command.
        TestHost.Command("swipe " + MenuTests.Move(MenuTests.Direction(Menu.parentalControl), 100, 0));
    }

    public static string[] Checkboxes()
    {
        // Order follows listMinigames; in these tests index 2 is the entry that Btn_STICKERS
        // toggles.
        return Menu.listMinigames.Select(b => b.checkbox.sprite.name).ToArray();
    }
}

public class MenuTests
{
    /// <summary>
    /// Takes the text between the first '&gt;' and "&lt;/color&gt;", so "Swipe
    /// &lt;color=#FF9800FF&gt;left&lt;/color&gt; with" gives "left". Without "&lt;/color&gt;",
    /// Substring gets a negative length and throws.
    /// </summary>
    internal static string Direction(ParentalControl p)
    {
        string t = p.text.text;
        int start = t.IndexOf('>') + 1;
        return t.Substring(start, t.IndexOf("</color>") - start);
    }

    /// <summary>The move along the prompt's direction and across it, as "DX DY".</summary>
    internal static string Move(string direction, float along, float across)
    {
        // Any direction other than left, right or up is treated as down. For example, Move("up",
        // 100, 49) gives (49, 100) and Move("left", 100, 49) gives (-100, 49).
        Vector2 v = direction == "left" ? new Vector2(-along, across) : direction == "right" ? new Vector2(along, across)
            : direction == "up" ? new Vector2(across, along) : new Vector2(across, -along);
        // Invariant culture keeps '.' as the decimal point, which is what Finger's float.Parse
        // expects.
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", v.x, v.y);
    }

    private static float Y(string name)
    {
        return Program.Find(name).transform.position.y;
    }

    [Fact]
    public void MainMenuOpens()
    {
        TestHost.Start("main_menu");
        MainMenu menu = MenuKit.Menu;
        Assert.Equal("baner_1", menu.imageMoreGamesBtn.sprite.name);
        Assert.False(MasterAudio.PlaylistsPaused);
        Assert.Equal("on", menu.soundToggle.textSound.text);
        Assert.Equal("sound_on", menu.soundToggle.GetComponent<Image>().sprite.name);
        Assert.True(CountlyManager.Instance.initialised);
        Assert.Equal("https://countly.example.com", CountlyManager.Instance.appHost);
        Assert.Equal(new Vector3(-3, -1.5f, 0), Program.Find("GirlMenu").transform.position);
        Assert.True(menu.extraBtnRate.activeSelf && menu.extraBtnFacebook.activeSelf && menu.extraBtnTwitter.activeSelf && menu.extraBtnAd.activeSelf);
        Assert.False(menu.selectGameMenu.activeSelf);
        Assert.True(TestHost.Logged("Polljoy: poll process reset"));
        Assert.True(Unibiller.Initialised);

        // Back from the game: still one Master Audio, full music volume, buttons per settings and ads.
        TestHost.Command("click MainMenu BtnPlay");
        MenuKit.Settings.extraBtnFacebook = EXTRA_BUTTONS.OFF;
        GameData.Instance.adExists = false;
        TestHost.Load("main_menu");
        // Reloading must not create a second MasterAudio, and the music must go back to full
        // volume after Play lowered it to 0.2.
        Assert.Single(Object.FindObjectsOfType<MasterAudio>());
        Assert.Equal(1f, MasterAudio.PlaylistMasterVolume);
        menu = MenuKit.Menu;
        Assert.False(menu.extraBtnFacebook.activeSelf);
        Assert.False(menu.extraBtnAd.activeSelf);
        Assert.True(menu.extraBtnTwitter.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ParentalCheckPassesOnTwoFingerSwipe()
    {
        TestHost.Start("main_menu");
        MainMenu menu = MenuKit.Menu;
        TestHost.Command("click MainMenu BtnSelectGameMenu");
        ParentalControl p = menu.parentalControl;
        Assert.True(p.gameObject.activeSelf);
        Assert.Equal("For selecting games", p.title.text);
        Assert.Matches("^Swipe <color=#FF9800FF>(left|up|right|down)</color> with", p.text.text);
        Assert.False(menu.selectGameMenu.activeSelf);
        // The swipe alone, with no further click, has to open the games menu and close the check.
        TestHost.Command("swipe " + Move(Direction(p), 100, 0));
        Assert.True(menu.selectGameMenu.activeSelf);
        Assert.False(p.gameObject.activeSelf);
    }

    /// <summary>
    /// The delta goes through Move's string and is parsed back, so touch gestures use exactly the
    /// same geometry as swipe commands.
    /// </summary>
    private static Touch Finger(int id, string direction, float along, float across)
    {
        string[] xy = Move(direction, along, across).Split(' ');
        return new Touch { fingerId = id, phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)) };
    }

    [Fact]
    public void ParentalCheckRejectsOtherMovesAndAsksAllFourDirections()
    {
        TestHost.Start("main_menu");
        MainMenu menu = MenuKit.Menu;
        ParentalControl p = menu.parentalControl;
        HashSet<string> asked = new HashSet<string>();
        // Relies on 40 random prompts covering all four directions; InitControl redraws the
        // direction each time.
        for (int i = 0; i < 40; i++) { p.InitControl("x"); asked.Add(Direction(p)); }
        // Sorting makes the comparison independent of the set's enumeration order.
        Assert.Equal(new[] { "down", "left", "right", "up" }, asked.OrderBy(d => d));

        foreach (string d in asked)
        {
            // Each round reopens the check, then the unnumbered loop below redraws until the
            // prompt asks for d.
            TestHost.Command("click MainMenu BtnSelectGameMenu");
            while (Direction(p) != d) p.InitControl("x");
            // Cross axis only; along not over twice across; the opposite way; one finger; either finger off.
            Touch[][] wrong =
            {
                new[] { Finger(0, d, 0, 100), Finger(1, d, 0, 100) }, new[] { Finger(0, d, 100, 50), Finger(1, d, 100, 50) },
                new[] { Finger(0, d, -100, 0), Finger(1, d, -100, 0) }, new[] { Finger(0, d, 100, 0) },
                new[] { Finger(0, d, 100, 0), Finger(1, d, 100, 50) }, new[] { Finger(0, d, 100, 50), Finger(1, d, 100, 0) },
            };
            // A key press must not pass the check.
            TestHost.Command("key q");
            Assert.True(p.gameObject.activeSelf, d + " key");
            for (int i = 0; i < wrong.Length; i++)
            {
                // Each wrong gesture is sent as one set of touches, then half a second runs so the
                // control can react before the asserts.
                Engine.Touches(wrong[i]);
                Engine.RunSeconds(0.5f);
                Assert.True(p.gameObject.activeSelf, d + " " + i);
                Assert.False(menu.selectGameMenu.activeSelf, d + " " + i);
            }
            // 49 across passes while 50 fails: with 100 along, 100 > 2·49 = 98, but 100 is not
            // more than 2·50 = 100.
            Engine.Touches(Finger(0, d, 100, 49), Finger(1, d, 100, 49));
            Engine.RunSeconds(0.5f);
            Assert.True(menu.selectGameMenu.activeSelf, d);
            Assert.False(p.gameObject.activeSelf, d);
            // Closing the games menu resets the state before the next direction.
            TestHost.Command("click MainMenu BtnCloseSelectGameMenu");
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChooseMiniGamesSurvivesRestart()
    {
        TestHost.Start("main_menu");
        MenuKit.Pass("click MainMenu BtnSelectGameMenu");
        Assert.True(MenuKit.Menu.selectGameMenu.activeSelf);
        Assert.Equal(new[] { "checkbox_on", "checkbox_on", "checkbox_on" }, MenuKit.Checkboxes());
        TestHost.Command("tap Btn_STICKERS");
        // Untapping records an unselect event, and tapping again after the restart records a
        // select event.
        Assert.Equal(new[] { "checkbox_on", "checkbox_on", "checkbox_off" }, MenuKit.Checkboxes());
        Assert.Equal("unselect_mg_stickers", MenuKit.Events.Last());
        TestHost.Command("click MainMenu BtnCloseSelectGameMenu");
        Assert.False(MenuKit.Menu.selectGameMenu.activeSelf);

        // The off state of the third checkbox has to come back from saved data after the restart.
        TestHost.Restart(true);
        TestHost.Load("main_menu");
        MenuKit.Pass("click MainMenu BtnSelectGameMenu");
        Assert.Equal(new[] { "checkbox_on", "checkbox_on", "checkbox_off" }, MenuKit.Checkboxes());
        TestHost.Command("tap Btn_STICKERS");
        Assert.Equal("checkbox_on", MenuKit.Checkboxes()[2]);
        Assert.Equal("select_mg_stickers", MenuKit.Events.Last());
    }

    [Fact]
    public void PlayLowersMusicAndLoadsGame()
    {
        TestHost.Start("main_menu");
        // Cleared so that the Contains check below sees only sounds played by this click.
        MasterAudio.Played.Clear();
        TestHost.Command("click MainMenu BtnPlay");
        Assert.Equal(0.2f, MasterAudio.PlaylistMasterVolume);
        Assert.Contains("ItemTap", MasterAudio.Played);
        Assert.Contains("click_play", MenuKit.Events);
        Assert.Equal("main_game", Application.loadedLevelName);
    }

    [Fact]
    public void RateShowsRatePollAfterCheck()
    {
        TestHost.Start("main_menu");
        TestHost.Command("click MainMenu OnExtraBtnRateClick");
        Assert.Equal("Rate", MenuKit.Menu.parentalControl.title.text);
        // No poll appears until the parental swipe is done.
        Assert.Null(Polljoy.ShownPoll);
        MenuKit.Swipe();
        Assert.Equal("RATE", Polljoy.ShownPoll.Tag);
        Assert.False(MenuKit.Menu.parentalControl.gameObject.activeSelf);
    }

    [Fact]
    public void ShareOnFacebookAndTwitter()
    {
        TestHost.Start("main_menu");
        TestHost.Command("click MainMenu OnExtraBtnFacebookClick");
        Assert.Equal(new[] { "https://example.com/game" }, FB.SharedLinks);
        TestHost.Command("click MainMenu OnExtraBtnTwitterClick");
        // Twitter is gated, so nothing is posted before the swipe. The post ends in a '#'-suffixed
        // link, so only its start is compared.
        Assert.Empty(MenuKit.Posts);
        MenuKit.Swipe();
        Assert.StartsWith("Play and learn with fruits! https://example.com/game#", Assert.Single(MenuKit.Posts));
        // The grown-ups panel buttons share at once with no check, which adds one more link and
        // one more post.
        TestHost.Command("click MainMenu ButtonFacebookInForegrown");
        TestHost.Command("click MainMenu ButtonTwitterInForegrown");
        Assert.Equal(2, FB.SharedLinks.Count);
        Assert.Equal(2, MenuKit.Posts.Count);
        Assert.Null(MenuKit.Popup);

        // An empty message makes the post fail and shows the failure popup.
        MenuKit.Settings.twitterMessage = "";
        TestHost.Command("click MainMenu ButtonTwitterInForegrown");
        Assert.Equal("Failed Post", MenuKit.Popup);
    }

    [Fact]
    public void RemoveAdsRestoresThenPurchaseFailsOnUnpaidStore()
    {
        TestHost.Start("main_menu");
        MenuKit.Pass("click MainMenu OnExtraBtnRemoveAdClick");
        // InRange fails if either line is missing, because FindIndex then returns -1, and it also
        // fails if the restore was logged after the purchase failure.
        int restore = Engine.Log.FindIndex(l => l.Contains("Store: restored 0 product(s)"));
        int purchase = Engine.Log.FindIndex(l => l.Contains("Store: purchase of remove_ad failed"));
        Assert.InRange(restore, 0, purchase - 1);
        Assert.Equal("Failed Purchase", MenuKit.Popup);
        Assert.True(GameData.Instance.adExists);
        Assert.True(MenuKit.Menu.extraBtnAd.activeSelf);
    }

    [Fact]
    public void BoughtAdRemovalSurvivesRestart()
    {
        TestHost.Start("main_menu");
        Unibiller.MarkBought("remove_ad");
        MenuKit.Pass("click MainMenu OnExtraBtnRemoveAdClick");
        Assert.False(TestHost.Logged("Store: purchase of"));
        Assert.Null(MenuKit.Popup);
        Assert.False(GameData.Instance.adExists);
        Assert.False(MenuKit.Menu.extraBtnAd.activeSelf);

        TestHost.Restart(true);
        TestHost.Load("main_menu");
        Assert.False(GameData.Instance.adExists);
        Assert.False(MenuKit.Menu.extraBtnAd.activeSelf);
    }

    [Fact]
    public void OfflineButtonsShowNoConnectionPopup()
    {
        TestHost.Start("main_menu");
        // Every gated button still asks for the swipe first, then shows the no-connection popup
        // instead of doing its action.
        TestHost.Command("offline");
        foreach (string button in new[] { "OnExtraBtnRateClick", "OnExtraBtnTwitterClick", "OnExtraBtnRemoveAdClick", "OnExtraBtnFacebookClick" })
        {
            MenuKit.Pass("click MainMenu " + button);
            Assert.Equal("No Internet Connection", MenuKit.Popup);
            TestHost.Command("click InfoPopup Close");
            Assert.Null(MenuKit.Popup);
        }
        Assert.Null(Polljoy.ShownPoll);
        Assert.Empty(FB.SharedLinks);
        Assert.Empty(MenuKit.Posts);
        // Offline, not even the store restore is attempted.
        Assert.False(TestHost.Logged("Store: restore"));
    }

    [Fact]
    public void ForGrownupsPanelOpensAndSwitchesTabs()
    {
        TestHost.Start("main_menu");
        MenuKit.Pass("click ForGrownupsButton ButtonPressed");
        Assert.Equal("PARENT", Polljoy.ShownPoll.Tag);
        Assert.Equal("ABOUT US", Program.Find("Title").GetComponent<Text>().text);
        Assert.True(Program.Find("AboutPanel").activeSelf);
        // Opening on the About tab does not count as an about-tab click; only later tab presses
        // are recorded.
        Assert.DoesNotContain("click_about_tab", MenuKit.Events);
        // Help is pressed twice, but Assert.Single below checks that the help tab was recorded
        // only once.
        TestHost.Command("click ForGrownupsPanel ButtonHelpPressed");
        TestHost.Command("click ForGrownupsPanel ButtonHelpPressed");
        Assert.Equal("HELP", Program.Find("Title").GetComponent<Text>().text);
        Assert.True(Program.Find("HelpPanel").activeSelf);
        Assert.Single(MenuKit.Events, "click_help_tab");
        TestHost.Command("click ForGrownupsPanel ButtonAboutPressed");
        Assert.Single(MenuKit.Events, "click_about_tab");
        TestHost.Command("click ForGrownupsPanel ButtonPrivacyPolicy");
        TestHost.Command("click ForGrownupsPanel ButtonContactUs");
        Assert.True(TestHost.Logged("Application.OpenURL: https://example.com/privacy"));
        Assert.True(TestHost.Logged("Application.OpenURL: mailto:contact@example.com"));
        TestHost.Command("click ForGrownupsPanel ButtonHomePressed");
        // GetComponentsInChildren(true) also returns inactive objects, which is the only way to
        // find the panel once it is hidden.
        Assert.False(MenuKit.Menu.canvas.GetComponentsInChildren<ForGrownupsPanel>(true)[0].gameObject.activeSelf);
    }

    [Fact]
    public void MoreAppsListsBannersAndOpensUrls()
    {
        TestHost.Start("main_menu");
        // The bool picks the event: false records click_more_apps, and true records
        // click_more_apps_grownups.
        TestHost.Command("click BanerPanel InitPanel false");
        BanerPanel panel = TestHost.Component<BanerPanel>("BanerPanel");
        Assert.Equal("head_baner", panel.headBanerImage.sprite.name);
        Assert.Equal(new Vector2(1024, 700), panel.GetComponent<RectTransform>().sizeDelta);
        BanerItem[] items = panel.GetComponentsInChildren<BanerItem>(true);
        Assert.Equal(new[] { "Shapes", "Letters", "Colours" }, items.Select(i => i.text.text));
        // With two items per row at x 0 and 512 and rows at y -300 and -500, three items need two
        // rows inside a 1024×700 panel.
        Assert.Equal(new Vector3(512, -300, 0), items[1].transform.localPosition);
        Assert.Equal(new Vector3(0, -500, 0), items[2].transform.localPosition);
        Assert.Equal("click_more_apps", MenuKit.Events.Last());
        // Pressing the first banner opens the app1 URL, and the head banner opens the app0 URL.
        TestHost.Command("click Baner(Clone) BannerPressed");
        Assert.True(TestHost.Logged("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.app1"));
        TestHost.Command("click BanerPanel HeadBanerPressed");
        Assert.True(TestHost.Logged("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.app0"));
    }

    [Fact]
    public void BanerPanelEvenCountAddsNoExtraRow()
    {
        TestHost.Start("main_menu");
        BuildSettings s = MenuKit.Settings;
        // The image, title and URL lists are extended together so they stay the same length.
        s.banerImage.Add(Sprite.Create("baner_4", 100, 100));
        s.banerTitle.Add("Animals");
        s.banerGoogleUrl.Add("https://play.google.com/store/apps/details?id=com.example.app4");
        TestHost.Command("click BanerPanel InitPanel true");
        BanerPanel panel = TestHost.Component<BanerPanel>("BanerPanel");
        Assert.Equal(new Vector2(1024, 700), panel.GetComponent<RectTransform>().sizeDelta);
        // With four items, the fourth sits at (512, -500) and the panel stays 700 high, so an even
        // count adds no row.
        Assert.Equal(new Vector3(512, -500, 0), panel.GetComponentsInChildren<BanerItem>(true)[3].transform.localPosition);
        Assert.Equal("click_more_apps_grownups", MenuKit.Events.Last());
    }

    private static string Toggles()
    {
        // Joins music muted, playlists paused, music sprite, sound sprite and sound text, in that
        // order, so one string comparison checks all five.
        return MasterAudio.IsPlaylistMuted("PlaylistController") + " " + MasterAudio.PlaylistsPaused + " " + TestHost.Component<Image>("MusicToggle").sprite.name
            + " " + TestHost.Component<Image>("SoundToggle").sprite.name + " " + TestHost.Component<Text>("SoundText").text;
    }

    [Fact]
    public void MusicAndSoundTogglesAreSavedAndRestored()
    {
        TestHost.Start("main_menu");
        TestHost.Command("click MusicToggle ButtonPressed");
        // The music toggle mutes only the playlist. The sound toggle, below, also pauses playlists
        // and switches the sound sprite and text.
        Assert.Equal("True False music_off sound_on on", Toggles());
        TestHost.Restart(true);
        TestHost.Load("main_menu");
        Assert.Equal("True False music_off sound_on on", Toggles());
        TestHost.Command("click SoundToggle ButtonPressed");
        Assert.Equal("True True music_off sound_off off", Toggles());
        Assert.Equal("click_music_off", MenuKit.Events.Last());
        TestHost.Restart(true);
        TestHost.Load("main_menu");
        Assert.Equal("True True music_off sound_off off", Toggles());
        TestHost.Command("click MusicToggle ButtonPressed");
        TestHost.Command("click SoundToggle ButtonPressed");
        Assert.Equal("False False music_on sound_on on", Toggles());
        Assert.Equal("click_music_on", MenuKit.Events.Last());
    }

    [Fact]
    public void ScrollPanelsStopAtTopAndBottom()
    {
        TestHost.Start("main_menu");
        // Screen 768 px high shows 10 units: 76.8 px = 1 unit. Top: start (0); bottom: PanelBottom (-8) under ScreenBottom (-5).
        string[] touch = { "touch 0 -1", "touch 0 2", "touch 0 2", "touch 0 -1" };
        string[] drag = { "drag ScrollPanelHandler 0 -76.8", "drag ScrollPanelHandler 0 153.6", "drag ScrollPanelHandler 0 153.6", "drag ScrollPanelHandler 0 -76.8" };
        // The values show that a drag passing a limit leaves the panel in place. Dragging -1 from
        // 0 stays at 0, the first +2 reaches 2, the second +2 stays at 2, and -1 then gives 1.
        float[] expected = { 0, 2, 2, 1 };
        for (int i = 0; i < expected.Length; i++)
        {
            TestHost.Command(touch[i]);
            TestHost.Command(drag[i]);
            // Both the panel and its handler must end at the same y, within three decimal places.
            Assert.Equal(expected[i], Y("ScrollPanel"), 3);
            Assert.Equal(expected[i], Y("ScrollPanelHandler"), 3);
        }
    }
}
