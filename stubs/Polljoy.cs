// Stand-in for the Polljoy plug-in (Polljoy, PolljoyCore, PolljoyDelegate, PJPoll, ...): in-app
// polls without a server. A session starts only with a non-empty key. getPoll without the
// current session, or without a tag, answers PJPollNotAvailable; with both, a poll for the tag is
// ready and, with AutoShowPoll, shown (it stays the shown poll until resetPollProcess).
// Readable state: Polljoy.Session, Polljoy.ShownPoll.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PJUserType { PJNonPayUser }

public enum PJResponseStatus { PJNoSession, PJNoPollFound }

public static class PJDebug
{
    public static bool isDebug;
}

public class PJPoll
{
    public int PollId;
    public string Tag;
    public string Response;
}

public interface PolljoyDelegate
{
    void PJPollNotAvailable(PJResponseStatus status);
    void PJPollIsReady(List<PJPoll> polls);
    void PJPollWillShow(PJPoll poll);
    void PJPollDidShow(PJPoll poll);
    void PJPollWillDismiss(PJPoll poll);
    void PJPollDidDismiss(PJPoll poll);
    void PJPollDidResponded(PJPoll poll);
    void PJPollDidSkipped(PJPoll poll);
    bool PJShowCustomBackground(bool show);
}

public static class PolljoyCore
{
    const string InstallKey = "Polljoy.installTime";

    // Whole seconds since the first call on this device (kept in PlayerPrefs).
    public static int getTimeSinceInstall()
    {
        long now = DateTime.UtcNow.Ticks;
        if (!PlayerPrefs.HasKey(InstallKey))
            PlayerPrefs.SetString(InstallKey, now.ToString());
        return (int)TimeSpan.FromTicks(now - long.Parse(PlayerPrefs.GetString(InstallKey))).TotalSeconds;
    }
}

public static class Polljoy
{
    public static string Session { get; private set; }
    public static bool AutoShowPoll;
    public static PJPoll ShownPoll { get; private set; }
    static int sessions;
    static int polls;

    public static void startSession(string appId)
    {
        if (string.IsNullOrEmpty(appId))
        {
            Debug.Log("Polljoy: no session (empty key)");
            return;
        }
        Session = "session-" + (++sessions);
        Debug.Log("Polljoy: started " + Session);
    }

    public static void resetPollProcess()
    {
        ShownPoll = null;
        Debug.Log("Polljoy: poll process reset");
    }

    public static void getPoll(string appVersion, int level, string session, int timeSinceInstall, PJUserType userType, string tag, PolljoyDelegate listener)
    {
        bool noSession = Session == null || session != Session;
        if (noSession || string.IsNullOrEmpty(tag))
        {
            PJResponseStatus status = noSession ? PJResponseStatus.PJNoSession : PJResponseStatus.PJNoPollFound;
            Debug.Log("Polljoy: no poll (" + status + ")");
            listener.PJPollNotAvailable(status);
            return;
        }
        PJPoll poll = new PJPoll { PollId = ++polls, Tag = tag };
        Debug.Log("Polljoy: poll " + poll.PollId + " for " + tag + (AutoShowPoll ? " ready and shown" : " ready"));
        listener.PJPollIsReady(new List<PJPoll> { poll });
        if (!AutoShowPoll)
            return;
        ShownPoll = poll;
        listener.PJPollWillShow(poll);
        listener.PJPollDidShow(poll);
    }
}
