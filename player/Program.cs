/*
 * Runs the game headless from text commands. After the scene builders are registered and the
 * engine is started with playerprefs.txt, Main passes each standard-input line to Run. Run sets
 * the pointer, press or back-key state, or acts on an object found by name, and then advances one
 * or more frames. A command that throws prints one error line, and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part for the scripts. It loads scene 0, then runs one command a line
/// from standard input, each followed by at least one frame, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Builders must be registered before Engine.Start, which loads scene 0 through them at
        // once.
        Scenes.Register();
        Engine.Start("playerprefs.txt");
        string line;
        while (!Engine.quitCalled && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Send calls through reflection, which wraps a method's own exception, so the
                // inner message is printed.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    public static void Run(string line)
    {
        // A blank line gives no words, so FirstOrDefault is null and the line only runs a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "send":
                Send(Find(words[1]), words[2], words.ElementAtOrDefault(3));
                break;
            case "set":
                Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                break;
            case "down":
            case "move":
            case "tap":
                Engine.pointer = new Vector2(Number(words[1]), Number(words[2]));
                // move keeps the earlier state, so down then move drags, and move alone only
                // shifts the pointer.
                Engine.pressed = words[0] != "move" || Engine.pressed;
                // A tap takes two frames: this one sees the press, and the frame ending Run sees
                // the release.
                if (words[0] == "tap")
                {
                    Engine.Frame();
                    Engine.pressed = false;
                }
                break;
            case "up":
                Engine.pressed = false;
                break;
            case "key":
                Engine.backKey = words[1] == "Escape";
                break;
            case "wait":
                // Each frame adds timeScale/30 to Time.time, so wait 1 at timeScale 1 runs about
                // 30 frames.
                float end = Time.time + Number(words[1]);
                while (Time.time < end && !Engine.quitCalled)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                // return skips the closing frame, so the printout shows the state after exactly
                // this one frame.
                Engine.Frame();
                foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null))
                {
                    Show(root.transform, "");
                }
                return;
            case null:
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        Engine.Frame();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Find(string name)
    {
        return Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>What a button, toggle or animation event does: a public method of a script of the object, or of the object itself.</summary>
    static void Send(GameObject target, string method, string argument)
    {
        // The object itself is tried first, so send Victory SetActive true calls
        // GameObject.SetActive before any script is searched.
        foreach (object receiver in target.GetComponents<MonoBehaviour>().Prepend<object>(target))
        {
            MethodInfo found = receiver.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (found != null)
            {
                found.Invoke(receiver, argument == null ? null : new[] { Convert.ChangeType(argument, found.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
                return;
            }
        }
        throw new ArgumentException("no method " + method + " on " + target.name);
    }

    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Sprite sprite = t.GetComponent<SpriteRenderer>()?.sprite ?? t.GetComponent<Image>()?.sprite;
        // Adding 0f turns a rounded -0 into 0, so -0.001 prints as 0 rather than -0.
        string line = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##})", indent, t.name, MathF.Round(t.position.x, 2) + 0f, MathF.Round(t.position.y, 2) + 0f);
        line += sprite != null ? " sprite " + sprite.name : "";
        line += t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text ? " text \"" + text.text + "\"" : "";
        line += t.GetComponent<Slider>() is Slider slider ? " value " + slider.value.ToString(CultureInfo.InvariantCulture) : "";
        line += t.GetComponent<Image>() is Image image ? (image.enabled ? " shown" : " hidden") : "";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }
}
