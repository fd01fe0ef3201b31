/*
 * Tests for the Goodies library as the game uses it: the scene manager with its loading screen and
 * postloader, the singletons, the observable Property, extension and math helpers, the JSON
 * samples and a few small scene components. TestLoadingScreen and TestPostloader write each call
 * into the shared static Steps list, which BootScenesManager clears, and the scene tests compare
 * that list with the exact order of steps. The scenes are built by builders registered with
 * Engine, and progress comes only from stepping frames, so the frame counts set how far each
 * switch has got.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DustinHorne.Json.Examples;
using Goodies.ExtensionMethods;
using Goodies.Observable;
using Goodies.SceneSystem;
using Goodies.Singletons;
using Goodies.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityStub;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A loading screen that shows and hides at once and notes each step.</summary>
public class TestLoadingScreen : MonoBehaviour, ILoadingScreen
{
    /// <summary>
    /// Static and shared by every screen, so it also collects steps across scene loads.
    /// BootScenesManager clears it before each run.
    /// </summary>
    public static readonly List<string> Steps = new List<string>();
    public bool IsShowing { get; private set; }
    public bool IsHiding { get; private set; }
    public UnityEvent ShowCompleted { get; } = new UnityEvent();
    public UnityEvent HideCompleted { get; } = new UnityEvent();

    public void Show()
    {
        IsShowing = true;
        IsHiding = false;
        Steps.Add("show over " + Application.loadedLevelName);
        // Completion fires inside Show itself, so whatever waits for it goes on in the same call.
        ShowCompleted.Invoke();
    }

    public void Hide()
    {
        IsHiding = true;
        IsShowing = false;
        Steps.Add("hide over " + Application.loadedLevelName);
        HideCompleted.Invoke();
    }
}

/// <summary>A postloader that is done when the test says so.</summary>
public class TestPostloader : MonoBehaviour, IScenePostloader
{
    /// <summary>
    /// Set by the test. Until it is true the manager keeps the loading screen up over the new
    /// scene.
    /// </summary>
    public bool IsDone { get; set; }

    public void StartPostload()
    {
        TestLoadingScreen.Steps.Add("postload " + Application.loadedLevelName);
    }
}

public class TestPersistent : PersistentSingleton<TestPersistent>
{
}

public class TestSceneSingleton : SceneSingleton<TestSceneSingleton>
{
}

public class GoodiesTests
{
    /// <summary>A boot scene with the ScenesManager (and a kept loading screen), and the scenes "first" and "second" (with a postloader).</summary>
    private static void BootScenesManager(bool withLoadingScreen)
    {
        // Each call rebuilds three scenes: boot creates the manager and points it at "first";
        // "second" holds the postloader.
        TestHost.Restart(false);
        TestLoadingScreen.Steps.Clear();
        Engine.RegisterScene("boot", () =>
        {
            ScenesManager manager = new GameObject("ScenesManager", typeof(ScenesManager)).GetComponent<ScenesManager>();
            Scenes.Set(manager, "_firstSceneToLoad", "first");
            if (!withLoadingScreen) return;
            GameObject screen = new GameObject("LoadingScreen", typeof(TestLoadingScreen));
            // Kept across loads, so the same screen can still be hidden once "first" has loaded.
            Object.DontDestroyOnLoad(screen);
            Scenes.Set(manager, "_loadingScreenGo", screen);
        });
        Engine.RegisterScene("first", () => new GameObject("FirstThing"));
        Engine.RegisterScene("second", () => new GameObject("Postloader", typeof(TestPostloader)));
        Engine.LoadScene("boot");
        // Ten frames are enough for boot to hand over to "first".
        Engine.Run(10);
    }

    // ---------------- the scene manager ----------------
    [Fact]
    public void ScenesManagerLoadsTheFirstSceneAndSwitchesBehindTheLoadingScreenAfterThePostload()
    {
        BootScenesManager(true);
        ScenesManager manager = Object.FindObjectOfType<ScenesManager>();
        Assert.Equal("first", Application.loadedLevelName);
        Assert.Equal("first", manager.CurrentSceneName);
        // The screen was shown over boot and hidden only after "first" loaded.
        Assert.Equal(new[] { "show over boot", "hide over first" }, TestLoadingScreen.Steps);

        ScenesManager.SwitchScene("second");
        Engine.Run(10);
        Assert.Equal("second", manager.CurrentSceneName);
        // The screen stays up over "second" after the postload started, until IsDone is set.
        Assert.Equal(new[] { "show over boot", "hide over first", "show over first", "postload second" }, TestLoadingScreen.Steps);
        Object.FindObjectOfType<TestPostloader>().IsDone = true;
        Engine.Run(3);
        Assert.Equal("hide over second", TestLoadingScreen.Steps.Last());

        ScenesManager.SwitchScene("second");
        Engine.Run(10);
        // Switching to the scene already loaded adds no step, so the count stays at 5.
        Assert.Equal(5, TestLoadingScreen.Steps.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ScenesManagerWithoutALoadingScreenLoadsAndSwitchesStraightAway()
    {
        BootScenesManager(false);
        Assert.Equal("first", Application.loadedLevelName);
        ScenesManager.SwitchScene("second");
        Engine.Run(10);
        Assert.Equal("second", Application.loadedLevelName);
        // With no loading screen only the postloader's step is recorded.
        Assert.Equal(new[] { "postload second" }, TestLoadingScreen.Steps);
        // A switch asked for while a load is under way follows once it is done.
        Engine.RegisterScene("third", () => { });
        Object.FindObjectOfType<TestPostloader>().IsDone = true;
        Engine.Run(3);
        // "first" is still loading after 4 frames when "third" is asked for; "third" must still be
        // loaded within the next 20 frames.
        ScenesManager.SwitchScene("first");
        Engine.Run(4);
        ScenesManager.SwitchScene("third");
        Engine.Run(20);
        Assert.Equal("third", Application.loadedLevelName);
        Assert.Empty(Engine.Exceptions);
    }

    // ---------------- Goodies utilities ----------------
    [Fact]
    public void SingletonsFindMakeOrKeepTheirOneInstance()
    {
        TestHost.Restart(false);
        Engine.RegisterScene("empty", () => { });
        Engine.LoadScene("empty");
        // No instance is in the empty scene, so Instanse gives null and logs why.
        Assert.Null(TestSceneSingleton.Instanse);
        Assert.True(TestHost.Logged("[TestSceneSingleton] Can not find singleton object on scene"));
        TestSceneSingleton inScene = new GameObject("InScene", typeof(TestSceneSingleton)).GetComponent<TestSceneSingleton>();
        Assert.Same(inScene, TestSceneSingleton.Instanse);

        // Asking for the persistent singleton creates a GameObject named after the type.
        TestPersistent made = TestPersistent.Instanse;
        Assert.Equal("TestPersistent", made.name);
        GameObject copy = new GameObject("Copy", typeof(TestPersistent));
        Engine.Run(1);
        // A second instance is destroyed by the next frame, and so is a third; == null is true for
        // the destroyed object.
        Assert.True(copy == null);
        copy = new GameObject("Copy", typeof(TestPersistent));
        Engine.Run(1);
        Assert.True(copy == null);
        Engine.LoadScene("empty");
        // Loading a scene destroys the scene singleton but keeps the persistent one and the same
        // Instanse.
        Assert.True(inScene == null);
        Assert.True(made != null);
        Assert.Same(made, TestPersistent.Instanse);
    }

    [Fact]
    public void PropertyNotifiesItsSubscribersOnlyWhenTheValueChanges()
    {
        Property<int> property = new Property<int>();
        List<int> seen = new List<int>();
        Action<int> subscriber = seen.Add;
        property.Subscribe(subscriber);
        // 0 is already the default value, so this set notifies nobody; the second 3 is skipped
        // too.
        property.Value = 0;
        property.Value = 3;
        property.Value = 3;
        property.Value = 5;
        property.Unsubscribe(subscriber);
        Action<int> once = null;
        once = v => { seen.Add(-v); property.Unsubscribe(once); };
        property.Subscribe(once);
        property.Subscribe(subscriber);
        // Subscribers are called in the order they were added, so once adds -7 before subscriber
        // adds 7. Once removes itself in its own call without stopping subscriber, and 8 reaches
        // only subscriber.
        property.Value = 7;
        property.Value = 8;
        Assert.Equal(new[] { 3, 5, -7, 7, 8 }, seen);
        Assert.Equal(8, property.Value);
    }

    [Fact]
    public void ExtensionMethodsFindInterfacesSetAxesAndNameMembers()
    {
        TestHost.Restart(false);
        GameObject go = new GameObject("Screen", typeof(TestLoadingScreen));
        TestLoadingScreen screen = go.GetComponent<TestLoadingScreen>();
        Assert.Same(screen, go.FindObjectOfInterface<ILoadingScreen>());
        Assert.Single(go.FindObjectsOfInterface<ILoadingScreen>());
        Assert.Null(go.FindObjectOfInterfaceSafe<IScenePostloader>());
        Assert.True(TestHost.Logged("Can not get component of interface Goodies.SceneSystem.IScenePostloader"));
        // A class type in place of an interface gives null and logs that it is not an interface.
        Assert.Null(go.FindObjectOfInterface<TestLoadingScreen>());
        Assert.True(TestHost.Logged("TestLoadingScreen: is not an interface!"));

        go.transform.position = new Vector3(1, 2, 3);
        go.transform.SetX(5);
        go.transform.SetY(6);
        go.transform.SetZ(7);
        // Each SetX, SetY and SetZ changes one axis of the world position and leaves the other
        // two.
        Assert.Equal(new Vector3(5, 6, 7), go.transform.position);
        go.transform.localScale = new Vector3(1, 1, 4);
        // SetXYScale leaves the z scale of 4 as it is.
        go.transform.SetXYScale(2, 3);
        Assert.Equal(new Vector3(2, 3, 4), go.transform.localScale);

        Assert.Equal("SetX", ReflectionExtensions.GetMethodInfo(() => TransformExtensions.SetX(null, 0)).Name);
        Assert.Equal("name", ReflectionExtensions.GetMethodInfo<GameObject, string>(g => g.name).Name);
        // A lambda body that is neither a call nor a member access throws
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => ReflectionExtensions.GetMethodInfo<int, int>(x => 1));
    }

    [Fact]
    public void MathematicsGivesBinomialsAndBezierPoints()
    {
        // 4 choose 2 is 6, and n choose 0 is 1.
        Assert.Equal(6, Mathematics.BinomialKoef(4, 2));
        Assert.Equal(1, Mathematics.BinomialKoef(5, 0));
        Vector2[] points = { new Vector2(0, 0), new Vector2(2, 4), new Vector2(4, 0) };
        // At t = 0.5 the weights are 0.25, 0.5 and 0.25, so 0.5 × (2, 4) + 0.25 × (4, 0) = (2, 2).
        // An empty point array gives zero.
        Assert.Equal(new Vector2(2, 2), Mathematics.Bezier2DPoint(0.5f, points));
        Assert.Equal(Vector2.zero, Mathematics.Bezier2DPoint(0.5f, new Vector2[0]));
        Vector3[] line = { new Vector3(0, 0, 0), new Vector3(4, 8, 12) };
        // With two points the curve is a straight line: a quarter of the way to (4, 8, 12) is (1,
        // 2, 3).
        Assert.Equal(new Vector3(1, 2, 3), Mathematics.Bezier3DPoint(0.25f, line));
    }

    // ---------------- JSON samples ----------------
    [Fact]
    public void JsonSamplesRoundTripTheirObject()
    {
        TestHost.Restart(false);
        new JNSimpleObjectSample().Sample();
        // Only the last log line of each sample is checked.
        Assert.Equal("4", Engine.Log.Last());
        new JNBsonSample().Sample();
        Assert.Equal("Simple Object", Engine.Log.Last());
    }

    // ---------------- small components ----------------
    [Fact]
    public void SmallComponentsSetTheSortingOrderMoveAndWrapTheScroll()
    {
        TestHost.Restart(false);
        new GameObject("Main Camera", typeof(Camera));
        GameObject canvas = new GameObject("Canvas", typeof(Canvas));
        canvas.AddComponent<OrderInSortingLayer>().orderLayer = 4;

        BackgroundItem item = new GameObject("Tree", typeof(BackgroundItem)).GetComponent<BackgroundItem>();
        item.StartCoroutine(item.MoveFromCurrentToPoint(new Vector3(3, 0, 0), 1));
        // Halfway through the one-second move, x is between 1 and 2, and OrderInSortingLayer has
        // already set the canvas order to 4.
        Engine.RunSeconds(0.5f);
        Assert.Equal(4, canvas.GetComponent<Canvas>().sortingOrder);
        Assert.InRange(item.transform.position.x, 1f, 2f);
        Engine.RunSeconds(0.6f);
        // 0.1 s past the duration the item sits exactly on the target.
        Assert.Equal(new Vector3(3, 0, 0), item.transform.position);

        // A sprite exactly one view wide (13.33 units), so the scroll offset is the given one.
        GameObject hills = new GameObject("Hills", typeof(SpriteRenderer));
        SpriteRenderer renderer = hills.GetComponent<SpriteRenderer>();
        renderer.sprite = Sprite.Create("hills", 4000f / 3, 100);
        BackgroundLayer layer = hills.AddComponent<BackgroundLayer>();
        layer.ScrollBy(new Vector3(2.4f, 0, 0));
        // The expected offsets wrap by whole units: 2.4 leaves 0.4, then 0.4 - 3 = -2.6 leaves
        // -0.6, so the sign is kept.
        Assert.Equal(0.4f, renderer.material.mainTextureOffset.x, 3);
        layer.ScrollBy(new Vector3(-3, 0, 0));
        Assert.Equal(-0.6f, renderer.material.mainTextureOffset.x, 3);
        layer.ScrollAbsolute(new Vector3(2.5f, 0, 0));
        // ScrollAbsolute sets the offset outright, so 2.5 gives 0.5 and the earlier -0.6 is
        // dropped.
        Assert.Equal(new Vector2(0.5f, 0), renderer.material.mainTextureOffset);
    }
}
