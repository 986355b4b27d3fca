// Stands in for the host program / Unity player: boots the engine stand-in with the Game assembly,
// runs frames at a fixed step and turns one text command into input or a text dump of the screen.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the game headless: commands advance game time, click buttons, press and touch, and dump
/// the active hierarchy.
/// </summary>
public class Player
{
    private const float FrameTime = 0.05f;

    private readonly string dataDir;

    public Player(string dataDir)
    {
        this.dataDir = dataDir;
    }

    /// <summary>
    /// Boots the engine with the Game assembly and its Resources folder, loads scene 0 and runs a
    /// few frames.
    /// </summary>
    public void Start()
    {
        var game = typeof(GameManager).Assembly;
        Engine.Boot(dataDir, Path.Combine(Path.GetDirectoryName(game.Location), "Resources"), game);
        Engine.LoadScene(0);
        Frames(3);
    }

    /// <summary>
    /// Runs one command line and returns its text output.
    /// </summary>
    public string Command(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "wait": return Frames((int)Math.Round(Number(words, 1) / FrameTime));
                case "frames": return Frames((int)Number(words, 1));
                case "click": return Click(rest);
                case "down": return Pointer(rest, true);
                case "up": return Pointer(rest, false);
                case "touch": return Touch(words);
                case "tree": return Tree(rest);
                case "pause": Engine.SendPause(true); return "paused";
                case "resume": Engine.SendPause(false); return "resumed";
                case "focus": Engine.SendFocus(true); return "focused";
                case "quit": Engine.SendQuit(); return "quit";
            }
        }
        catch (FormatException)
        {
        }
        catch (IndexOutOfRangeException)
        {
        }
        return "usage: wait SECONDS | frames N | click PATH | down PATH | up PATH | touch PHASE X Y [X2 Y2] | tree [PATH] | pause | resume | focus | quit";
    }

    private static float Number(string[] words, int index)
    {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    private static string Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each frame advances a fixed 0.05 s, unlike the Unity player, whose frame time
            // follows real time.
            Engine.Step(FrameTime);
        }
        return "time " + Time.time.ToString("0.##", CultureInfo.InvariantCulture);
    }

    private static string Click(string path)
    {
        GameObject go = Find(path, out string error);
        if (go == null)
        {
            return error;
        }
        Button button = Get<Button>(go);
        if (button == null)
        {
            return "no button: " + path;
        }
        if (!button.interactable)
        {
            return "not interactable: " + path;
        }
        // Calls the listeners directly, unlike a Unity click, which must reach the button through
        // a pointer raycast and is blocked by anything drawn over it.
        button.onClick.Invoke();
        return "clicked " + path;
    }

    private static string Pointer(string path, bool down)
    {
        GameObject go = Find(path, out string error);
        if (go == null)
        {
            return error;
        }
        var data = new PointerEventData(EventSystem.current);
        int count = 0;
        if (down)
        {
            // Only handlers on this object run, while Unity's event system passes a press up to
            // the nearest parent that handles it.
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
            {
                h.OnPointerDown(data);
                count++;
            }
        }
        else
        {
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
            {
                h.OnPointerUp(data);
                count++;
            }
        }
        return (down ? "down " : "up ") + path + " (" + count + " handlers)";
    }

    /// <summary>
    /// Sets one or two touches and runs the one frame that sees them.
    /// </summary>
    private static string Touch(string[] words)
    {
        TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[1], true);
        int count = words.Length >= 6 ? 2 : 1;
        var touches = new Touch[count];
        for (int i = 0; i < count; i++)
        {
            touches[i] = new Touch { fingerId = i, phase = phase, position = new Vector2(Number(words, 2 + i * 2), Number(words, 3 + i * 2)) };
        }
        Engine.Touches = touches;
        Engine.MousePosition = touches[0].position;
        Engine.Step(FrameTime);
        return "touch " + phase + " x" + count;
    }

    private static string Tree(string path)
    {
        var sb = new StringBuilder();
        if (path.Length == 0)
        {
            foreach (GameObject root in Engine.Roots)
            {
                Dump(root.transform, 0, sb);
            }
        }
        else
        {
            GameObject go = Find(path, out string error);
            if (go == null)
            {
                return error;
            }
            Dump(go.transform, 0, sb);
        }
        return sb.ToString().TrimEnd('\n');
    }

    private static void Dump(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        sb.Append(' ', depth * 2).Append(t.name);
        Text text = Get<Text>(t.gameObject);
        if (text != null)
        {
            sb.Append(" text=\"").Append(text.text).Append('"');
        }
        Slider slider = Get<Slider>(t.gameObject);
        if (slider != null)
        {
            sb.Append(" value=").Append(slider.value.ToString("0.###", CultureInfo.InvariantCulture));
        }
        Image image = Get<Image>(t.gameObject);
        if (image != null)
        {
            sb.Append(" fill=").Append(image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture));
        }
        Button button = Get<Button>(t.gameObject);
        if (button != null)
        {
            sb.Append(button.interactable ? " button" : " button(off)");
        }
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            Dump(t.GetChild(i), depth + 1, sb);
        }
    }

    /// <summary>
    /// The first component of the type, without adding one to a placeholder object.
    /// </summary>
    private static T Get<T>(GameObject go) where T : Component
    {
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }

    /// <summary>
    /// The active object at the path; otherwise says whether it is missing or inactive.
    /// </summary>
    private static GameObject Find(string path, out string error)
    {
        error = null;
        GameObject go = Engine.FindByPath(path);
        if (go != null)
        {
            return go;
        }
        foreach (GameObject root in Engine.Roots)
        {
            if (HasPath(root.transform, root.name, path))
            {
                error = "inactive: " + path;
                return null;
            }
        }
        error = "missing: " + path;
        return null;
    }

    private static bool HasPath(Transform t, string full, string path)
    {
        if (full == path || full.EndsWith("/" + path))
        {
            return true;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (HasPath(child, full + "/" + child.name, path))
            {
                return true;
            }
        }
        return false;
    }
}
