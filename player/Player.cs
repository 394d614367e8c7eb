using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The console player: it does the host's part. It builds the scene, then reads one command a
/// line from standard input, echoes it and runs it on the stand-in engine.
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "example")
        {
            Scene.BuildExample();
        }
        else
        {
            Scene.BuildGame();
        }
        // The first frame starts the scene.
        Engine.Step();

        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(line))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }

    /// <summary>
    /// Runs one command; false once the program is to stop.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ');
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(words.Skip(1).ToArray());
                break;
            case "drag":
                GameObject dragged = Find(words.Skip(1).Take(words.Length - 3).ToArray());
                Engine.Drag(dragged, new Vector2(float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture)));
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(rest, true));
                Engine.Step();
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "call":
                Call(rest.Split(' '));
                break;
            case "screen":
                Engine.roots.ForEach(root => Print(root.transform, 0));
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !Engine.quit;
    }

    /// <summary>
    /// The first active object, searched from the last in hierarchy order (drawn on top), whose
    /// name, or the text on it or on its child, is the given one.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Engine.roots.AsEnumerable().Reverse().Select(root => Find(root.transform, name)).FirstOrDefault(go => go != null);
    }

    /// <summary>
    /// The object named by NAME, or by two numbers X Y: the object at that screen point.
    /// </summary>
    static GameObject Find(string[] words)
    {
        if (words.Length == 2 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            return Engine.roots.Select(root => At(root.transform, new Vector2(x, y))).LastOrDefault(go => go != null);
        }
        return Find(string.Join(" ", words));
    }

    // As a touch finds it: of the active objects that take pointer events, the last in hierarchy
    // order (drawn on top) whose rect, centred on its position, holds the point.
    static GameObject At(Transform transform, Vector2 point)
    {
        GameObject go = transform.gameObject;
        if (!go.activeSelf)
        {
            return null;
        }
        Vector2 size = go.GetComponent<RectTransform>().sizeDelta;
        Vector3 offset = transform.position - (Vector3)point;
        bool hit = (go.GetComponent<Button>() != null || go.GetComponent<EventTrigger>() != null) && Mathf.Abs(offset.x) <= size.x / 2 && Mathf.Abs(offset.y) <= size.y / 2;
        GameObject found = hit ? go : null;
        for (int i = 0; i < transform.childCount; i++)
        {
            found = At(transform.GetChild(i), point) ?? found;
        }
        return found;
    }

    static GameObject Find(Transform transform, string name)
    {
        GameObject go = transform.gameObject;
        if (!go.activeSelf)
        {
            return null;
        }
        bool named = go.name == name || TextOf(go) == name;
        for (int i = 0; i < transform.childCount && !named; i++)
        {
            named = TextOf(transform.GetChild(i).gameObject) == name;
        }
        for (int i = transform.childCount - 1; i >= 0 && !named; i--)
        {
            go = Find(transform.GetChild(i), name);
            if (go != null)
            {
                return go;
            }
        }
        return named ? go : null;
    }

    static string TextOf(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        return text == null ? null : text.text;
    }

    static void Click(string[] words)
    {
        string name = string.Join(" ", words);
        GameObject go = Find(words);
        if (go != null)
        {
            Engine.Click(go);
        }
        else if (Engine.guiLabels.Contains(name))
        {
            Engine.ClickGui(name);
        }
        else
        {
            Console.WriteLine("nothing to click: " + name);
        }
    }

    // COMPONENT.METHOD and whole-number arguments, as a developer calls GameManager.TestEnterGame.
    static void Call(string[] words)
    {
        string[] names = words[0].Split('.');
        MonoBehaviour component = Engine.roots.SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>()).First(c => c.GetType().Name == names[0]);
        object[] args = words.Skip(1).Select(word => (object)int.Parse(word)).ToArray();
        MethodInfo method = component.GetType().GetMethods().First(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
        method.Invoke(component, args);
    }

    // One line for each active object that shows something: its name, text, sprite and position.
    static void Print(Transform transform, int depth)
    {
        GameObject go = transform.gameObject;
        if (!go.activeSelf)
        {
            return;
        }
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        if (text != null || image != null || go.GetComponent<Button>() != null)
        {
            Console.WriteLine("{0}{1}{2}{3} {4}", new string(' ', depth * 2), go.name,
                text == null ? string.Empty : " \"" + text.text.Replace("\n", "\\n") + "\"",
                image == null || image.sprite == null ? string.Empty : " [" + image.sprite.name + "]",
                (Vector2)transform.position);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Print(transform.GetChild(i), depth + 1);
        }
    }
}
