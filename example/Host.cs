// The host example: plays Unity's part for the game's scripts. It builds the start scene in code
// (no scene files), runs the frames on simulated time and takes typed commands, one a line:
// screen, click PATH, hold PATH SECONDS (the screen is printed while held), wait SECONDS,
// type PATH TEXT, slide PATH VALUE, toggle PATH on|off, choose PATH N, quit. The tests build their
// start scene through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.Scripts.GameFrame.GameUI.GameHall;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 0.05f;

    public static int Main()
    {
        BuildStartScene();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Run(line))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine(Screen());
        }
        // quit and the end of input quit as the game's own quit does (Unity writes PlayerPrefs).
        if (!EngineHost.QuitRequested)
        {
            Application.Quit();
        }
        return 0;
    }

    /// <summary>
    /// The start scene: the game manager and the native object kept across scenes; the hall scene,
    /// when it loads, gets the component that opens the hall. Runs the frames that reach the hall.
    /// </summary>
    public static void BuildStartScene()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == GlobDefine.GameHallScene)
            {
                new GameObject("OpenGameHall").AddComponent<OpenGameHallComponent>();
            }
        };
        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject native = new GameObject("NativeHelp");
        native.tag = "NativeTag";
        native.AddComponent<ShareSDK>();
        native.AddComponent<NativeHelp>();
        native.AddComponent<UIDontDestroy>();
        Wait(0.2f);
    }

    public static void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Step(FrameTime);
        }
    }

    /// <summary>
    /// Runs one typed command; false when the host should stop.
    /// </summary>
    public static bool Run(string line)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "":
            case "screen":
                break;
            case "quit":
                Application.Quit();
                break;
            case "wait":
                Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "click":
                GameObject target = Shown(rest);
                Press(target, true);
                Press(target, false);
                foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>().Where(Receives))
                {
                    h.OnPointerClick(new PointerEventData(null));
                }
                Wait(FrameTime);
                break;
            case "hold":
                GameObject held = Shown(PathOf(rest, out string seconds));
                Press(held, true);
                Wait(float.Parse(seconds, CultureInfo.InvariantCulture));
                Console.WriteLine(Screen());
                Press(held, false);
                Wait(FrameTime);
                break;
            case "type":
                GameObject field = ResolvePrefix(rest, out string text);
                field.GetComponent<InputField>().text = text;
                break;
            case "slide":
                Resolve(PathOf(rest, out string value)).GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                break;
            case "toggle":
                Resolve(PathOf(rest, out string on)).GetComponent<Toggle>().isOn = on == "on";
                break;
            case "choose":
                Resolve(PathOf(rest, out string n)).GetComponent<Dropdown>().value = int.Parse(n);
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        return !EngineHost.QuitRequested;
    }

    // As Unity's event system, an inactive or disabled handler gets no pointer event (e.g. the
    // pointer up of an object that was hidden while held).
    static bool Receives(object h) => !(h is Behaviour b) || b.enabled && b.gameObject.activeInHierarchy;

    static void Press(GameObject target, bool down)
    {
        PointerEventData data = new PointerEventData(null);
        if (down)
        {
            foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>().Where(Receives))
            {
                h.OnPointerDown(data);
            }
        }
        else
        {
            foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>().Where(Receives))
            {
                h.OnPointerUp(data);
            }
        }
    }

    /// <summary>
    /// Every active object that has a Text, as "PATH: text", root objects (panels) in show order.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (var (path, obj) in Walk(EngineHost.Roots, ""))
        {
            foreach (Text t in obj.GetComponents<Text>())
            {
                sb.Append(path).Append(": ").Append((t.text ?? "").Replace("\n", "\\n")).Append('\n');
            }
        }
        return sb.ToString();
    }

    static IEnumerable<(string, GameObject)> Walk(IEnumerable<GameObject> objects, string prefix)
    {
        List<GameObject> list = objects.ToList();
        foreach (GameObject obj in list)
        {
            if (!obj.activeSelf)
            {
                continue;
            }
            string path = prefix + Name(list, obj);
            yield return (path, obj);
            foreach (var child in Walk(Children(obj.transform), path + "/"))
            {
                yield return child;
            }
        }
    }

    static IEnumerable<GameObject> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            yield return t.GetChild(i).gameObject;
        }
    }

    static string Name(List<GameObject> siblings, GameObject obj)
    {
        List<GameObject> same = siblings.FindAll(x => x.name == obj.name);
        return same.Count > 1 ? obj.name + "[" + same.IndexOf(obj) + "]" : obj.name;
    }

    /// <summary>
    /// The object at PATH (names from a root down, joined by "/", "name[i]" for the i-th of
    /// same-named siblings), or null. Nothing is created on the way.
    /// </summary>
    public static GameObject Find(string path)
    {
        IEnumerable<GameObject> level = EngineHost.Roots;
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int index = 0;
            int open = part.LastIndexOf('[');
            if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
            {
                name = part.Substring(0, open);
            }
            found = level.Where(x => x.name == name).ElementAtOrDefault(index);
            if (found == null)
            {
                return null;
            }
            level = Children(found.transform).ToList();
        }
        return found;
    }

    static GameObject Resolve(string path)
    {
        GameObject obj = Find(path);
        if (obj == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return obj;
    }

    // Pointer events reach only shown objects, as in Unity.
    static GameObject Shown(string path)
    {
        GameObject obj = Resolve(path);
        if (!obj.activeInHierarchy)
        {
            throw new ArgumentException("not shown: " + path);
        }
        return obj;
    }

    // PATH then one last word.
    static string PathOf(string rest, out string last)
    {
        int space = rest.LastIndexOf(' ');
        last = rest.Substring(space + 1);
        return rest.Substring(0, Math.Max(space, 0));
    }

    // PATH then free text: the shortest leading words that name an object.
    static GameObject ResolvePrefix(string rest, out string text)
    {
        for (int i = rest.IndexOf(' '); i >= 0; i = rest.IndexOf(' ', i + 1))
        {
            GameObject obj = Find(rest.Substring(0, i));
            if (obj != null)
            {
                text = rest.Substring(i + 1);
                return obj;
            }
        }
        text = "";
        return Resolve(rest);
    }
}
