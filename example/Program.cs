// The host's part: loads MainMenu, or the scene named as the argument, and plays it frame by frame from typed
// commands, one a line, until the input ends or the game quits (README.md lists the commands).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Scenes must be registered first: Load looks the name up among registered scenes and throws
// ArgumentException for an unknown one, which ends the program with exit code 1.
Scenes.Register();
try
{
    Host.Load(args.Length > 0 ? args[0] : "MainMenu");
}
catch (ArgumentException e)
{
    Console.WriteLine(e.Message);
    return 1;
}

string line;
// QuitCalled is checked before ReadLine, so no line is read after a frame quits the game; null
// from ReadLine marks the end of input.
while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        // An exception from any command, including one rethrown from a game script by Host.Call,
        // is printed and the next line is read.
        Run(words, line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
return 0;

void Run(string[] words, string command)
{
    // A blank line gives an empty array and so null here; a command whose when-clause fails, such
    // as "frames x", falls to default.
    switch (words.FirstOrDefault())
    {
        case null:
            break;
        case "frames" when words.Length == 2 && int.TryParse(words[1], out var count):
            Play(count);
            break;
        // The key name must equal a KeyCode name exactly; the one frame played after is the only
        // one with the key down, since Frame clears pressed keys at its end.
        case "press" when words.Length == 2 && Enum.GetNames<KeyCode>().Contains(words[1]):
            Host.Press(Enum.Parse<KeyCode>(words[1]));
            Play(1);
            break;
        case "click" when words.Length == 1:
            Host.Click();
            Play(1);
            break;
        case "hold" when words.Length == 3 && (words[1] == "right" || words[1] == "left") && int.TryParse(words[2], out var held):
            Host.Horizontal = words[1] == "right" ? 1 : -1;
            Play(held);
            Host.Horizontal = 0;
            break;
        case "call" when words.Length >= 3:
            // Every word between "call" and the last forms the name, so "call Start Menu M" sends
            // M to the active object whose path ends in Start Menu.
            var called = Scenes.Find(string.Join(" ", words[1..^1]), true);
            if (called == null)
                Console.WriteLine("no active object named " + string.Join(" ", words[1..^1]));
            else
                called.SendMessage(words[^1]);
            break;
        case "set" when words.Length >= 4:
            // For example, "set Main Camera orthographicSize 8" takes "Main Camera" as the name
            // and sets the Camera's field to 8.
            Set(string.Join(" ", words[1..^2]), words[^2], words[^1]);
            break;
        case "show" when words.Length >= 2:
            var shown = Scenes.Find(string.Join(" ", words[1..]), false);
            Console.WriteLine(shown == null ? "no object named " + string.Join(" ", words[1..]) : Describe(shown));
            break;
        default:
            Console.WriteLine("unknown command: " + command.Trim());
            break;
    }
}

void Play(int frames)
{
    for (int i = 0; i < frames && !Host.QuitCalled; i++)
        Host.Frame();
}

//What the Inspector does: the first component on the object with that public field
void Set(string name, string fieldName, string value)
{
    var target = Scenes.Find(name, false);
    var component = target == null ? null : Host.Components(target).FirstOrDefault(c => c.GetType().GetField(fieldName) != null);
    if (component == null)
    {
        Console.WriteLine("no object named " + name + " with a field " + fieldName);
        return;
    }
    var field = component.GetType().GetField(fieldName);
    // Convert.ChangeType only reaches IConvertible types such as float, int, bool and string, and
    // it parses "0.5" alike in every locale; a Vector2 field throws, and the loop prints the
    // error.
    field.SetValue(component, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
}

string Describe(GameObject o)
{
    var parts = new List<string> { o.name + ": " + (o.activeInHierarchy ? "active" : "off") + " at " + Show(o.transform.position) };
    foreach (var component in Host.Components(o))
    {
        // Each component takes the first case it matches, so Image is shown through Graphic,
        // scripts only reach the last case, and Transform and colliders add nothing.
        switch (component)
        {
            case TMP_Text text:
                parts.Add("text " + Show(text.text));
                break;
            case SpriteRenderer sprite:
                parts.Add("alpha " + Show(sprite.color.a) + " flipX " + Show(sprite.flipX));
                break;
            case Graphic graphic:
                parts.Add("alpha " + Show(graphic.color.a));
                break;
            case Rigidbody2D body:
                parts.Add("velocity " + Show(body.velocity));
                break;
            case Animator animator:
                parts.Add("animator " + string.Join(" ", animator.parameters.Select(p => p.Key + "=" + Show(p.Value))));
                break;
            case Camera cam:
                parts.Add("camera size " + Show(cam.orthographicSize));
                break;
            case AudioSource source:
                parts.Add("clip " + Show(source.clip) + " pitch " + Show(source.pitch) + " volume " + Show(source.volume));
                break;
            case MonoBehaviour script:
                parts.Add(script.GetType().Name + " " + string.Join(" ", script.GetType().GetFields().Select(f => f.Name + "=" + Show(f.GetValue(script)))));
                break;
        }
    }
    // Only direct children whose own flag is on are listed.
    var children = o.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToList();
    if (children.Count > 0)
        parts.Add("children " + string.Join(", ", children));
    return string.Join("; ", parts);
}

string Show(object value)
{
    // Unity objects show by name before any other case, and string precedes IEnumerable, which
    // would list its characters; floats keep at most two decimals, so 12.3f gives "12.3".
    return value switch
    {
        null => "none",
        UnityEngine.Object named => named.name,
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        bool b => b ? "true" : "false",
        Vector3 v => "(" + Show(v.x) + ", " + Show(v.y) + ", " + Show(v.z) + ")",
        Vector2 v => "(" + Show(v.x) + ", " + Show(v.y) + ")",
        Color c => "alpha " + Show(c.a),
        string s => "\"" + s + "\"",
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
