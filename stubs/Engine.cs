// Stand-in for the Unity engine: the frame loop, messages, coroutines, scenes and the host's side
// (input for one frame, prefabs, the log). Unity is not rebuilt; this lets the scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
    public static class Engine
    {
        /// <summary>Every line printed through Debug and the stand-ins, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by the game's messages and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>When false, lines are recorded but not written to the console.</summary>
        public static bool Echo = true;
        public static bool QuitRequested;
        public static int FrameCount;
        internal static double time;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Component> pendingWake = new List<Component>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static int deferDepth;
        private static string pendingScene;
        private static AsyncOperation pendingOperation;
        private static bool firstSceneLoaded;

        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<string> keys = new HashSet<string>();
        internal static string guiLabel;
        private static Touch[] nextTouches = new Touch[0];
        private static readonly HashSet<string> nextKeys = new HashSet<string>();
        private static string nextGuiLabel;
        /// <summary>The labels of the OnGUI buttons drawn in the last frame.</summary>
        public static readonly List<string> GuiLabels = new List<string>();

        public static void Print(string line)
        {
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>A fresh engine: no objects, scenes, input, time or log; data read again from disk.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); pendingWake.Clear(); scenes.Clear();
            Log.Clear(); Exceptions.Clear(); GuiLabels.Clear(); keys.Clear(); nextKeys.Clear();
            touches = nextTouches = new Touch[0];
            guiLabel = nextGuiLabel = null;
            deferDepth = 0; pendingScene = null; pendingOperation = null; firstSceneLoaded = false;
            QuitRequested = false; FrameCount = 0; time = 0;
            Application.loadedLevelName = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Resources.Clear();
            PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        // ---------------- host input, one frame each ----------------
        public static void Touches(params Touch[] t) { nextTouches = t; }
        public static void Key(string key) { nextKeys.Add(key.ToLowerInvariant()); }
        public static void Gui(string label) { nextGuiLabel = label; }

        // ---------------- the frame loop ----------------
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void RunSeconds(float seconds)
        {
            Run((int)Math.Ceiling(seconds / Time.deltaTime - 1e-4));
        }

        public static void Frame()
        {
            FrameCount++;
            time += Time.deltaTime;
            touches = nextTouches; nextTouches = new Touch[0];
            keys.Clear(); keys.UnionWith(nextKeys); nextKeys.Clear();
            guiLabel = nextGuiLabel; nextGuiLabel = null;
            GuiLabels.Clear();

            // Behaviours made during this frame start in the next one.
            List<MonoBehaviour> behaviours = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started || !Live(b)) continue;
                b.started = true;
                SendMessage(b, "Start");
            }
            // Only Start, Update and OnGUI are sent each frame. Unlike Unity, this stub never
            // calls FixedUpdate or LateUpdate, and it calls OnGUI once per frame, where Unity
            // calls it once per GUI event, several times a frame.
            foreach (MonoBehaviour b in behaviours) if (b.started && Live(b)) SendMessage(b, "Update");
            foreach (MonoBehaviour b in behaviours) if (b.started && Live(b)) SendMessage(b, "OnGUI");
            // Coroutines resume here after OnGUI, whereas Unity resumes a coroutine that yielded
            // null after Update and before LateUpdate and OnGUI.
            foreach (Coroutine c in coroutines.ToList()) Step(c);
            coroutines.RemoveAll(c => c.done);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            touches = new Touch[0]; keys.Clear(); guiLabel = null;
            if (pendingScene != null) LoadScene(pendingScene);
        }

        private static bool Live(Behaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Calls a message by name, public or private, also one declared on a base class.</summary>
        public static void SendMessage(object target, string message)
        {
            MethodInfo m = FindMessage(target.GetType(), message);
            if (m == null) return;
            try
            {
                // The returned value is dropped, so a Start declared as IEnumerator only creates
                // its enumerator and its body never runs; Unity runs such a Start as a coroutine.
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo m;
            if (messages.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            messages[key] = m;
            return m;
        }

        private static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Print("Exception: " + e);
        }

        // ---------------- objects ----------------
        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            List<GameObject> active = objects.Where(go => go.activeInHierarchy).ToList();
            if (type == typeof(GameObject)) return active.Cast<Object>().ToList();
            return active.SelectMany(go => go.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
        }

        /// <summary>Makes an object as a prefab: its messages never run, as for an asset.</summary>
        public static GameObject Prefab(Func<GameObject> make)
        {
            deferDepth++;
            try
            {
                return MakePrefab(make());
            }
            finally
            {
                deferDepth--;
            }
        }

        /// <summary>Keeps the object and its children outside every scene: no messages, not found, not unloaded.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isPrefab = true;
                objects.Remove(t.gameObject);
            }
            pendingWake.RemoveAll(c => c.gameObject.isPrefab);
            return go;
        }

        internal static void ComponentAdded(Component c)
        {
            CreateSerializedFields(c);
            if (!(c is MonoBehaviour) || c.gameObject.isPrefab) return;
            if (deferDepth > 0) pendingWake.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake((MonoBehaviour)c);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || b.gameObject.isPrefab) return;
            if (deferDepth > 0)
            {
                if (!pendingWake.Contains(b)) pendingWake.Add(b);
                return;
            }
            b.awoken = true;
            SendMessage(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.enabledCalled)
            {
                b.enabledCalled = true;
                SendMessage(b, "OnEnable");
            }
        }

        private static void FlushWakes()
        {
            while (pendingWake.Count > 0)
            {
                List<Component> list = pendingWake.ToList();
                pendingWake.Clear();
                foreach (MonoBehaviour b in list)
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.isPrefab) return;
            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (nowActive)
                {
                    if (!b.awoken) Wake(b);
                    else if (b.enabled && !b.enabledCalled) { b.enabledCalled = true; SendMessage(b, "OnEnable"); }
                }
                else
                {
                    StopCoroutines(b);
                    if (b.enabledCalled) { b.enabledCalled = false; SendMessage(b, "OnDisable"); }
                }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour) || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.enabledCalled) { b.enabledCalled = true; SendMessage(b, "OnEnable"); }
            else if (!b.enabled && b.enabledCalled) { b.enabledCalled = false; SendMessage(b, "OnDisable"); }
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (!Object.IsNull(o) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        private static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            GameObject go = o as GameObject;
            if (go == null && o is Component && !(o is Transform))
            {
                Component c = (Component)o;
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            if (go == null) { o.destroyed = true; return; }
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.transform.SetParent(null, false);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken)
            {
                StopCoroutines(b);
                if (b.enabledCalled) { b.enabledCalled = false; SendMessage(b, "OnDisable"); }
                SendMessage(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? ((Component)o).gameObject;
        }

        /// <summary>
        /// Copies a hierarchy with its components' serialized fields (public or [SerializeField]);
        /// references to objects inside the copy point at the copy. Awake runs after the whole copy.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = GameObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                deferDepth--;
            }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (deferDepth == 0) FlushWakes();
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            map[source] = go;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
            map[from] = to;
            if (parent != null) to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component added = go.AddComponent(c.GetType());
                if (c is Behaviour) ((Behaviour)added).enabled = ((Behaviour)c).enabled;
                map[c] = added;
            }
            foreach (Transform child in source.transform) CopyHierarchy(child.gameObject, to, map);
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        /// <summary>The fields Unity serializes (public or [SerializeField]) of a component type and its game bases.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true)) yield return f;
        }

        /// <summary>As Unity does, a serialized field of a [Serializable] class or list type is never null.</summary>
        private static void CreateSerializedFields(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type type = f.FieldType;
                bool plainClass = type.IsClass && type.IsSerializable && type != typeof(string) && !type.IsArray
                    && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                    && (!type.IsGenericType || type.GetGenericTypeDefinition() == typeof(List<>));
                if (plainClass && f.GetValue(c) == null) f.SetValue(c, Activator.CreateInstance(type, true));
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) copy.Add(MapValue(item, map));
                return copy;
            }
            // A value of a plain [Serializable] class is returned as is, so the copy shares that
            // instance with the original; Unity's Instantiate gives the copy its own instance. An
            // array or list gets a new container here, but such elements inside it are still
            // shared.
            return value;
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        private static bool Ready(Coroutine c)
        {
            if (c.fresh) return true;
            object w = c.wait;
            // In this stub a WaitForEndOfFrame resumes in the next frame, just like yield null;
            // Unity resumes it at the end of the same frame, after rendering.
            if (w == null || w is WaitForEndOfFrame) return FrameCount > c.waitFrame;
            if (w is WaitForSeconds) return time + 1e-4 >= c.waitUntil;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            return FrameCount > c.waitFrame;
        }

        private static void Step(Coroutine c)
        {
            while (!c.done && Ready(c))
            {
                c.fresh = false;
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Fail(e);
                    more = false;
                }
                if (!more) { c.done = true; return; }
                object w = c.routine.Current;
                if (w is IEnumerator) w = StartCoroutine(c.owner, (IEnumerator)w);
                c.wait = w;
                c.waitFrame = FrameCount;
                if (w is WaitForSeconds) c.waitUntil = time + ((WaitForSeconds)w).seconds;
            }
        }

        // ---------------- scenes ----------------
        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOperation = pendingOperation ?? new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>
        /// Destroys what DontDestroyOnLoad did not keep, runs the scene's builder, then Awake and
        /// OnEnable of what it made; after the first scene, the [RuntimeInitializeOnLoadMethod] methods.
        /// </summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return;
            }
            Application.loadedLevelName = name;
            Print("Scene: " + name);
            deferDepth++;
            try
            {
                builder();
            }
            finally
            {
                deferDepth--;
            }
            FlushWakes();
            if (!firstSceneLoaded)
            {
                firstSceneLoaded = true;
                RunLoadMethods();
            }
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
        }

        /// <summary>
        /// Every static method carrying the attribute runs here, after the first scene's Awake and
        /// OnEnable, whatever RuntimeInitializeLoadType it names; Unity runs the BeforeSceneLoad
        /// ones before that scene loads. Assemblies whose names start with System, Microsoft or
        /// xunit are skipped.
        /// </summary>
        private static void RunLoadMethods()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic || a.FullName.StartsWith("System") || a.FullName.StartsWith("Microsoft") || a.FullName.StartsWith("xunit")) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                        {
                            try { m.Invoke(null, null); }
                            catch (TargetInvocationException e) { Fail(e.InnerException); }
                        }
            }
        }

        /// <summary>The active objects with a path, for the host's look command.</summary>
        public static List<GameObject> Roots()
        {
            return objects.Where(go => go.transform.parent == null && !go.destroyed).ToList();
        }
    }
}
