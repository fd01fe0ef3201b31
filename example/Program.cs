// The start: a console host that does Unity's part. It builds the scenes (Scenes.cs), runs frames,
// feeds typed input for one frame and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStub;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>Frames run after each command, so what it started shows in the log.</summary>
    private const float SecondsAfterCommand = 0.5f;

    public static int Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "main_menu");
        Engine.Run(2);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            try
            {
                if (!Command(line.Trim())) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("> " + e.Message);
            }
        }
        return 0;
    }

    /// <summary>Runs one typed command; false ends the session.</summary>
    public static bool Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float seconds = SecondsAfterCommand;
        switch (w[0])
        {
            case "look": Console.Write(Look()); return true;
            case "click": Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
            case "tap": foreach (IPointerClickHandler h in Find(w[1]).GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData()); break;
            case "drag": Drag(Find(w[1]), Number(w[2]), Number(w[3])); break;
            case "swipe": Engine.Touches(Moved(0, w[1], w[2]), Moved(1, w[1], w[2])); break;
            case "touch": Engine.Touches(Moved(0, w[1], w[2])); break;
            case "key": Engine.Key(w[1]); break;
            case "gui": Engine.Gui(line.Substring(4).Replace("\\n", "\n")); break;
            case "wait": seconds = Number(w[1]); break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "quit": return false;
            default: Console.WriteLine("> commands: look, click OBJECT METHOD [ARG], tap OBJECT, drag OBJECT DX DY, swipe DX DY, touch DX DY, key NAME, gui LABEL, wait SECONDS, offline, online, quit"); return true;
        }
        Engine.RunSeconds(seconds);
        return !Engine.QuitRequested;
    }

    private static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    private static Touch Moved(int finger, string dx, string dy)
    {
        return new Touch { fingerId = finger, phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(dx), Number(dy)) };
    }

    /// <summary>The first active object of that name.</summary>
    public static GameObject Find(string name)
    {
        GameObject go = Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
        if (go == null) throw new ArgumentException("no active object named " + name);
        return go;
    }

    /// <summary>A public method on a component of the object, as a UI button calls it.</summary>
    public static void Click(GameObject go, string method, string arg)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            object[] values = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            m.Invoke(c, values);
            return;
        }
        throw new ArgumentException(go.name + " has no method " + method);
    }

    /// <summary>Presses on the object, moves the pointer by (dx, dy) screen pixels and lets go.</summary>
    public static void Drag(GameObject go, float dx, float dy)
    {
        Camera camera = Camera.main;
        Vector2 start = camera.WorldToScreenPoint(go.transform.position);
        PointerEventData data = new PointerEventData { position = start + new Vector2(dx, dy), delta = new Vector2(dx, dy), pressEventCamera = camera };
        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
    }

    /// <summary>The active objects with their positions, texts and sprite names.</summary>
    public static string Look()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots().Where(r => r.activeSelf)) Describe(root, 0, sb);
        if (Engine.GuiLabels.Count > 0) sb.AppendLine("GUI buttons: " + string.Join(" | ", Engine.GuiLabels).Replace("\n", "\\n"));
        return sb.ToString();
    }

    private static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        sb.Append(new string(' ', depth * 2)).Append(go.name).Append(' ').Append(go.transform.position);
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Text) sb.Append(" text=\"").Append(((Text)c).text.Replace("\n", "\\n")).Append('"');
            if (c is Image && ((Image)c).sprite != null) sb.Append(" sprite=").Append(((Image)c).sprite.name);
            if (c is SpriteRenderer && ((SpriteRenderer)c).sprite != null) sb.Append(" sprite=").Append(((SpriteRenderer)c).sprite.name);
        }
        sb.AppendLine();
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, sb);
    }
}
