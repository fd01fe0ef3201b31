// Stand-in for the Countly analytics SDK (CountlyManager): Init starts it; after that each Emit is
// recorded in CountlyManager.Instance.Events and printed, and UserDetails is kept in
// Instance.userDetails. Calls before Init are dropped (a line says so).
using System.Collections.Generic;
using UnityEngine;

public class CountlyManager
{
    public class CountlyEvent
    {
        public string Key;
        public int Count;
        public double? Sum;
        public Dictionary<string, string> Segmentation;

        public override string ToString()
        {
            string text = Key + " count " + Count + (Sum.HasValue ? " sum " + Sum.Value : "");
            if (Segmentation != null)
                foreach (KeyValuePair<string, string> pair in Segmentation)
                    text += " " + pair.Key + "=" + pair.Value;
            return text;
        }
    }

    static CountlyManager instance;
    public static CountlyManager Instance { get { return instance ?? (instance = new CountlyManager()); } }

    public string appHost;
    public string appKey;
    public bool initialised;
    public readonly List<CountlyEvent> Events = new List<CountlyEvent>();
    public Dictionary<string, string> userDetails;

    // A null host keeps the appHost already set on Instance.
    public static void Init(string appKey, string appHost)
    {
        Instance.appKey = appKey;
        if (appHost != null)
            Instance.appHost = appHost;
        Instance.initialised = true;
        Debug.Log("Countly: init key " + appKey + " host " + Instance.appHost);
    }

    public static void Emit(string key, int count) { Record(key, count, null, null); }
    public static void Emit(string key, int count, double sum) { Record(key, count, sum, null); }
    public static void Emit(string key, int count, double sum, Dictionary<string, string> segmentation) { Record(key, count, sum, segmentation); }

    static void Record(string key, int count, double? sum, Dictionary<string, string> segmentation)
    {
        CountlyEvent e = new CountlyEvent { Key = key, Count = count, Sum = sum, Segmentation = segmentation };
        if (!Instance.initialised)
        {
            Debug.Log("Countly: dropped " + e + " (not initialised)");
            return;
        }
        // Unlike the Countly SDK, which queues events and sends them to its server, this stub
        // keeps them only in Events and the log, and no host is ever contacted.
        Instance.Events.Add(e);
        Debug.Log("Countly: event " + e);
    }

    public static void UserDetails(string name, string username, string email, string organization, string phone,
        string picture, string gender, long birthYear, Dictionary<string, string> custom)
    {
        if (!Instance.initialised)
        {
            Debug.Log("Countly: dropped user details of " + name + " (not initialised)");
            return;
        }
        Dictionary<string, string> details = new Dictionary<string, string> {
            { "name", name }, { "username", username }, { "email", email }, { "organization", organization },
            { "phone", phone }, { "picture", picture }, { "gender", gender }, { "byear", birthYear.ToString() } };
        if (custom != null)
            foreach (KeyValuePair<string, string> pair in custom)
                details["custom." + pair.Key] = pair.Value;
        Instance.userDetails = details;
        Debug.Log("Countly: user details of " + name);
    }
}
