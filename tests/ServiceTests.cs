/*
 * Tests the service wrappers for analytics, tracking, interstitial ads, social sharing, the
 * Twitter test screen and polls. Results are read from stub state and from Engine.Log lines. Lines
 * counts the log lines that contain a substring, so tests compare counts taken before and after an
 * action.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStub;
using Xunit;

public class ServiceTests
{
    private static int Lines(string text)
    {
        // Substring match, so "Countly:" counts every line that contains that prefix.
        return Engine.Log.Count(l => l.Contains(text));
    }

    [Fact]
    public void AnalyticsReachCountly()
    {
        TestHost.Start("main_menu");
        TestHost.Command("click MainMenu BtnSelectGameMenu");
        Assert.Equal("click_select_games", MenuKit.Events.Last());

        // A later agent init overrides the key and host that the manager got at startup.
        CountlyAgent.Instance.init("agent-key", "https://agent.example.com");
        Assert.Equal("agent-key", CountlyManager.Instance.appKey);
        Assert.Equal("https://agent.example.com", CountlyManager.Instance.appHost);
        CountlyAgent.Instance.logEvent("a");
        CountlyAgent.Instance.logEvent("b", 2.5);
        CountlyAgent.Instance.logEvent("c", 3, "level", "counting");
        List<CountlyManager.CountlyEvent> events = CountlyManager.Instance.Events;
        // Only the last three events are compared, because the menu click above already recorded
        // one.
        Assert.Equal(new[] { "a", "b", "c" }, events.Skip(events.Count - 3).Select(e => e.Key));
        // Every recorded event, including the earlier click, has a count of 1.
        Assert.All(events, e => Assert.Equal(1, e.Count));
        Assert.Equal(2.5, events[events.Count - 2].Sum);
        Assert.Equal("counting", events.Last().Segmentation["level"]);
    }

    [Fact]
    public void TrackingDropsEventsBeforeInitAndInitsOnce()
    {
        // After Restart(false) with no scene loaded, tracking is not initialised and the early
        // event is dropped, not queued.
        TestHost.Restart(false);
        Tracking.TrackEvent("early");
        Assert.False(CountlyManager.Instance.initialised);
        Assert.Equal(0, Lines("Countly:"));
        // The second init does nothing; only one init line is logged.
        Tracking.InitTraking();
        Tracking.InitTraking();
        Tracking.TrackEvent("late");
        Assert.Equal(new[] { "late" }, MenuKit.Events);
        Assert.Equal(1, Lines("Countly: init"));
    }

    [Fact]
    public void AdsRetryAfterFailureAndReloadAfterDismiss()
    {
        TestHost.Start("main_menu");
        AdmobAd ad = AdmobAd.Instance();
        Assert.Equal("test-admob-id", ad.interstitialId);
        Assert.True(ad.interstitialReady);

        // Showing the ad fires dismiss, which loads the next ad, so the ad is ready again.
        ad.ShowInterstitialAd();
        Assert.True(ad.interstitialReady);
        Assert.Equal(1, Lines("OnDismissScreenInterstitial() Fired."));

        // A null id makes this request fail. The id is restored so that the retry can succeed.
        ad.interstitialId = null;
        AdManager.Instance.RequestNextInterstital();
        ad.interstitialId = "test-admob-id";
        int received = Lines("Admob: interstitial received");
        // No ad is received at 59 seconds and one is received by 60.5, so the retry waits about a
        // minute.
        Engine.RunSeconds(59);
        Assert.Equal(received, Lines("Admob: interstitial received"));
        Engine.RunSeconds(1.5f);
        Assert.Equal(received + 1, Lines("Admob: interstitial received"));
    }

    [Fact]
    public void AdShownEveryCountScreenOnlyWhileAdsExist()
    {
        TestHost.Start("main_menu");
        AdmobAd ad = AdmobAd.Instance();
        GameData.Instance.adExists = false;
        // Screens finished with ads off are not counted toward showing an ad. The ads appear at
        // the third and at the sixth screen with ads on.
        AdManager.Instance.ScreenIsDone();
        AdManager.Instance.ScreenIsDone();
        GameData.Instance.adExists = true;
        AdManager.Instance.ScreenIsDone();
        Assert.Equal(0, ad.interstitialsShown);
        AdManager.Instance.ScreenIsDone();
        AdManager.Instance.ScreenIsDone();
        Assert.Equal(1, ad.interstitialsShown);
        for (int i = 0; i < 3; i++) AdManager.Instance.ScreenIsDone();
        Assert.Equal(2, ad.interstitialsShown);
    }

    [Fact]
    public void SocialShareReportsExactlyOnce()
    {
        TestHost.Start("main_menu");
        List<string> results = new List<string>();
        TwitterSNSAgent agent = TestHost.Component<TwitterSNSAgent>("TwitterSNSAgent");
        // Each callback must run exactly once. An empty message reports false, a logged-out user
        // with a blank key reports false, and restoring the key lets the next post succeed.
        SocialShare.PostToTwitter("https://l", "hello", ok => results.Add("posted " + ok));
        SocialShare.PostToTwitter("https://l", "", ok => results.Add("empty " + ok));
        TwitterSNS.Instance().Logout();
        agent.apiKeyAndroid = "";
        SocialShare.PostToTwitter("https://l", "hi", ok => results.Add("no login " + ok));
        agent.apiKeyAndroid = "test-key";
        SocialShare.PostToTwitter("https://l", "again", ok => results.Add("again " + ok));
        Assert.Equal(new[] { "posted True", "empty False", "no login False", "again True" }, results);

        results.Clear();
        // An empty link reports false and is not recorded in SharedLinks.
        SocialShare.PostToFacebook("", "t", "d", "p", ok => results.Add("no link " + ok));
        SocialShare.PostToFacebook("https://l", "t", "d", "p", ok => results.Add("link " + ok));
        Assert.Equal(new[] { "no link False", "link True" }, results);
        Assert.Equal(new[] { "https://l" }, FB.SharedLinks);
    }

    [Fact]
    public void TwitterTestScreenButtons()
    {
        TestHost.Start("twitter_test");
        TwitterSNS sns = TwitterSNS.Instance();
        TestHost.Command("gui Login");
        Assert.True(sns.IsUserLoggedIn());
        Assert.True(TestHost.Logged("TwitterSNSListener - OnUserLoggedIn() Fired."));
        TestHost.Command("gui Is User Logged In?");
        Assert.True(TestHost.Logged("TwitterSNS.Instance().IsUserLoggedIn(): True"));
        TestHost.Command("gui Post Message\\n(With Link)");
        Assert.EndsWith(" http://www.welsavo.com", sns.posts.Last());
        TestHost.Command("gui Post Message\\n(Without Link)");
        Assert.StartsWith("This is a test message.", sns.posts.Last());
        // Only the two message posts log OnMessagePosted; the screenshot has its own callback.
        Assert.Equal(2, Lines("OnMessagePosted() Fired."));
        TestHost.Command("gui Post ScreenShot");
        Assert.Equal("[screenshot] ScreenShot Description", sns.posts.Last());
        Assert.True(TestHost.Logged("OnScreenShotPosted() Fired."));
        TestHost.Command("gui Post Image");
        Assert.True(TestHost.Logged("Error: Image download failed: no network"));
        TestHost.Command("gui Follow User");
        Assert.Equal(new[] { "welsavo" }, sns.followed);
        Assert.True(TestHost.Logged("OnUserFollowed() Fired. userScreenName: welsavo"));
        TestHost.Command("gui Logout");
        Assert.False(sns.IsUserLoggedIn());
        Assert.True(TestHost.Logged("OnUserLoggedOut() Fired."));
    }

    [Fact]
    public void TwitterSetupCopiesKeysAndSwitchesOn()
    {
        TestHost.Start("main_menu");
        TwitterSNSAgent agent = TestHost.Component<TwitterSNSAgent>("TwitterSNSAgent");
        // Setup copies the keys into the agent and turns the Twitter object on.
        Assert.Equal("test-key", agent.apiKeyAndroid);
        Assert.Equal("test-secret", agent.apiSecretAndroid);
        Assert.True(Program.Find("Twitter").activeSelf);
    }

    [Fact]
    public void PollsOneSessionShownByTag()
    {
        TestHost.Restart(false);
        // Loading twice still starts the poll session only once.
        TestHost.Load("main_menu");
        TestHost.Load("main_menu");
        Assert.NotNull(Polljoy.Session);
        Assert.Equal(1, Lines("Polljoy: started"));
        PolljoyUtil polls = TestHost.Component<PolljoyUtil>("Polljoy");
        polls.Show("PARENT");
        Assert.Equal("PARENT", Polljoy.ShownPoll.Tag);
        Assert.True(TestHost.Logged("PollIsReady"));
        Assert.True(TestHost.Logged("PollDidShow"));
    }
}
