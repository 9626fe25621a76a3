// The start: does the Unity player's part. It loads the Home scene and takes typed commands, one a line,
// until `quit`, the end of input or Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Engine.Start("Home");
Console.WriteLine(Commands.Usage);
// Quit is checked before each read, so no further line is consumed after Application.Quit. The end
// of input gives null, which also ends the loop.
for (string line; !Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
    Commands.Do(line);
if (Engine.QuitRequested) Console.WriteLine("The game has quit.");

public static class Commands
{
    public const string Usage = "commands: look, wait SECONDS, click NAME, drag NAME VALUE, type NAME TEXT, key KEY, quit";

    public static void Do(string line)
    {
        // The split keeps at most three words, and the last keeps its spaces, so "type Prompt
        // hello world" types "hello world". A blank line gives no words and reaches case null.
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "look": Look(); break;
                // The invariant culture makes "0.5" parse the same whatever the machine's locale.
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1])); break;
                case "click":
                    // A device is clicked on its selector, which covers it.
                    var target = Find(words[1]);
                    // An unknown name leaves target null, so this throws NullReferenceException,
                    // which the catch below reports.
                    var selector = target.transform.GetComponentInChildren<BotherSelector>();
                    Engine.Click(selector ? selector.gameObject : target);
                    break;
                case "drag": Engine.Drag(Find(words[1]).GetComponent<Slider>(), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "type": Engine.Type(Find(words[1]).GetComponent<InputField>(), words[2]); break;
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException or NullReferenceException)
        {
            // It blames the name only when one was given and no active object has it; otherwise it
            // prints the usage.
            Console.WriteLine(words.Length > 1 && !Find(words[1]) ? $"nothing called {words[1]} is on the screen" : Usage);
        }
    }

    /// <summary>
    /// Only active objects count, and with duplicate names the first in Engine.Objects wins.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

    // What the screen shows: each active object's visible state.
    public static void Look()
    {
        Console.WriteLine($"{Engine.Scene} scene at {Time.time:0.00} s" + (Engine.Scene == "Game" ? $", Overload {Game.Overload:0.000}" : ""));
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            var seen = go.GetComponents<Component>().Select(Describe).Where(s => s != null).ToList();
            if (seen.Count > 0) Console.WriteLine($"  {go.name}: {string.Join(", ", seen)}");
        }
    }

    /// <summary>
    /// Components with nothing to show give null. An image on the same object as a Selectable is
    /// left to that control's own line.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => $"text \"{t.text}\"",
        Image i when i.enabled && !i.GetComponent<Selectable>() => $"image alpha {i.color.a:0.00}" + (i.fillAmount < 1f ? $" fill {i.fillAmount:0.000}" : ""),
        Button b => b.interactable ? "button" : "button (disabled)",
        Slider s => $"slider {s.value:0.00}" + (s.interactable ? "" : " (locked)"),
        InputField f => $"input \"{f.text}\"" + (f.isFocused ? " (focused)" : ""),
        SpriteRenderer r when r.sprite => $"sprite {r.sprite.name} alpha {r.color.a:0.00}",
        Bother b => b.visualAnimator.GetBool(b.botheringAnimParam) ? $"BOTHERING, playing {b.audioSource.clip.name}" : "quiet",
        Dashboard d => d.overloadAnimator.GetBool(d.overloadAlertAnimParam) ? "ALERT" : "no alert",
        PlayerMovement m => $"at ({m.transform.position.x:0.00}, {m.transform.position.y:0.00}), facing {(m.visual.flipX ? "right" : "left")}, "
            + $"scale {m.visualWraper.localScale.x:0.00}" + (m.animator.GetBool(m.walkingAnimParam) ? ", walking" : "")
            + (m.animator.GetBool(m.GetComponent<Player>().breakdownAnimTrigger) ? ", BROKEN DOWN" : ""),
        Minigame => "open",
        _ => null,
    };
}
