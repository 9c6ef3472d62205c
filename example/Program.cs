// The example that starts the game: it does the engine's part (Scenes.cs makes the assets and
// the scenes), starts in MainMenu as the game does, and reads one command a line from standard
// input until quit or the end of input, passing a player's clicks and keys in:
//   click <Component>.<Method> [arg]   what a UI button does (then one frame)
//   key <KeyCode>                      presses a key for one frame
//   hold <KeyCode> / release <KeyCode> holds a key down across frames / lets it go
//   frames <n>                         runs n frames of 0.02 s of scaled time
//   screen                             the active UI elements and the ads showing
//   show <name or tag>                 an object's position and its scripts' public fields
//   destroy <name>                     ends an object, as the car asset's AI and damage would (then one frame)
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    static void Main()
    {
        Start();
        string line;
        while (!Engine.quitted && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Command(line);
        }
        // The engine saves the PlayerPrefs on quit.
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene("MainMenu");
    }

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "click":
                    Engine.Starts();
                    Click(rest);
                    Engine.Frame();
                    break;
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(rest));
                    Engine.Frame();
                    break;
                case "hold":
                    Input.Hold(Enum.Parse<KeyCode>(rest));
                    break;
                case "release":
                    Input.Release(Enum.Parse<KeyCode>(rest));
                    break;
                case "frames":
                    for (int i = int.Parse(rest); i > 0 && !Engine.quitted; i--)
                        Engine.Frame();
                    break;
                case "screen":
                    Screen();
                    break;
                case "show":
                    Show(rest);
                    break;
                case "destroy":
                    Object.Destroy(Find(rest) ?? throw new ArgumentException("no object " + rest));
                    Engine.Frame();
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
        }
    }

    // Calls the public method of the loaded scene's active component, with its one constant argument.
    static void Click(string text)
    {
        string[] parts = text.Split(' ', 2);
        string[] target = parts[0].Split('.');
        Type type = typeof(VehicleList).Assembly.GetType(target[0]) ?? throw new ArgumentException("no script " + target[0]);
        Object component = Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + target[0] + " in the scene");
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == parts.Length - 1)
            ?? throw new ArgumentException("no method " + parts[0] + " taking " + (parts.Length - 1) + " argument");
        Type parameter = parts.Length > 1 ? method.GetParameters()[0].ParameterType : null;
        object argument = parameter == null ? null
            : parameter == typeof(GameObject) ? Find(parts[1]) ?? throw new ArgumentException("no object " + parts[1])
            : Convert.ChangeType(parts[1], parameter, CultureInfo.InvariantCulture);
        method.Invoke(component, parameter == null ? null : new[] { argument });
    }

    // An active object by name, else one by tag, else an inactive one by name.
    static GameObject Find(string name) =>
        GameObject.Find(name) ?? GameObject.FindWithTag(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name);

    static void Screen()
    {
        Console.Write(string.Concat(Engine.Objects.Where(g => g.transform.parent == null).Select(g => Lines(g, 0))));
        Console.WriteLine("ads: " + AdsManager.Instance.banner + (AdsManager.Instance.fullScreenAd == null ? "" : "; last full-screen ad: " + AdsManager.Instance.fullScreenAd));
    }

    // An active object's line when it or a child shows something, then its children's, indented.
    static string Lines(GameObject g, int depth)
    {
        if (!g.activeSelf)
            return "";
        string children = string.Concat(g.transform.children.Select(child => Lines(child.gameObject, depth + 1)));
        string shown = string.Join(", ", g.components.Select(Describe).Where(s => s != null));
        return shown == "" && children == "" ? "" : new string(' ', depth * 2) + g.name + (shown == "" ? "" : ": " + shown) + "\n" + children;
    }

    static string Describe(Component c) => c is Behaviour b && !b.enabled ? null : c switch
    {
        Text text => "\"" + text.text + "\"",
        Image image => "image" + (image.sprite ? " " + image.sprite.name : "") + (image.fillAmount < 1f ? " " + image.fillAmount.ToString("0.00") : ""),
        Slider slider => "slider " + slider.value.ToString("0.00"),
        _ => null
    };

    static void Show(string name)
    {
        GameObject g = Find(name) ?? throw new ArgumentException("no object " + name);
        Console.WriteLine(g.name + (g.activeInHierarchy ? "" : " (inactive)") + " at " + g.transform.position + ", angles " + g.transform.eulerAngles);
        foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>())
        {
            var members = script.GetType().GetFields().Select(f => f.Name + " " + Value(f.GetValue(script)))
                .Concat(script.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(p => p.Name + " " + Value(p.GetValue(script))));
            Console.WriteLine("  " + script.GetType().Name + ": " + string.Join(", ", members));
        }
        foreach (Animator animator in g.components.OfType<Animator>())
            Console.WriteLine("  Animator: " + (animator.enabled ? "enabled" : "disabled") + (animator.state == null ? "" : ", playing " + animator.state));
    }

    static string Value(object value) => value switch
    {
        Object o => o ? o.name : "none",
        Array array => "[" + string.Join(" ", array.Cast<object>().Select(Value)) + "]",
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        LayerMask mask => mask.value.ToString(),
        null => "none",
        _ => value.ToString()
    };
}
