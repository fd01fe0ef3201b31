using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStub;
using Xunit;

// Static engine state is shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene the way the example host does, on a fresh engine and fresh saved data.</summary>
public static class TestHost
{
    /// <summary>Classes whose static state (singletons, flags, records) a new process would not have.</summary>
    private static readonly Type[] StaticStates =
    {
        typeof(Goodies.Singletons.ScriptableSingleton<GameData>), typeof(AdManager), typeof(Tracking), typeof(PurchaseUtil),
        typeof(SocialUtil), typeof(GamePropertyManager), typeof(AdmobAdListener), typeof(TwitterSNSListener), typeof(PolljoyUtil),
        typeof(CountlyManager), typeof(TwitterSNS), typeof(AdmobAd), typeof(AdmobAdAgent), typeof(TwitterSNSAgent), typeof(FB),
        typeof(Polljoy), typeof(Unibiller), typeof(DarkTonic.MasterAudio.MasterAudio), typeof(PathologicalGames.PoolManager)
    };

    /// <summary>A new process: fresh engine and static state; with keepData, the saved PlayerPrefs stay.</summary>
    public static void Restart(bool keepData = true)
    {
        Engine.Reset();
        Engine.Echo = false;
        foreach (Type type in StaticStates) ClearStatics(type);
        if (!keepData) Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(7);
        Scenes.Character = "girl";
        Scenes.Register();
    }

    /// <summary>Fresh data, the scene loaded and its first frames run.</summary>
    public static void Start(string scene)
    {
        Restart(false);
        Load(scene);
    }

    public static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Run(2);
    }

    private static void ClearStatics(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (f.IsLiteral) continue;
            object value = f.GetValue(null);
            if (f.IsInitOnly) { if (value is IDictionary) ((IDictionary)value).Clear(); else if (value is IList) ((IList)value).Clear(); else value?.GetType().GetMethod("Clear")?.Invoke(value, null); }
            else if (f.FieldType == typeof(bool)) f.SetValue(null, false);
            else if (!f.FieldType.IsValueType) f.SetValue(null, null);
        }
    }

    public static bool Logged(string line)
    {
        return Engine.Log.Any(l => l.Contains(line));
    }

    public static T Component<T>(string name) where T : Component
    {
        return Program.Find(name).GetComponent<T>();
    }

    public static void Command(string line)
    {
        Program.Command(line);
    }
}
