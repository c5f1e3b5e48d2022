// The start: loads the game's scene on the stand-in engine (stubs/UnityEngine) and plays it from
// typed commands, one a line, the way a player's keys and clicks would, until the input ends or the
// game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set only by the quitting handler and checked before each line is read, so a command that
    /// quits leaves the rest of the input unread.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        // Static, so it is cleared for each call to Main.
        quit = false;
        Application.quitting += () => quit = true;
        Scene.Load();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Execute(string line)
    {
        // Only the first space splits, so "click How To Play" keeps its name whole; parts splits
        // the rest again for the axis command.
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            // Seconds become frames at 60 a second, rounded: "wait 8.2" runs 492 frames and "wait
            // 0.0167" runs one. A number that fails to parse falls to the help text, as does any
            // guard below that fails.
            case "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
                {
                    Engine.Frame();
                }
                break;
            // IsDefined turns away numeric text that TryParse accepts. The key becomes down only
            // at the next Engine.Frame, and only for that frame.
            case "press" when Enum.TryParse<KeyCode>(rest, out var key) && Enum.IsDefined(key):
                Input.pressed.Add(key);
                break;
            // Only the four axis names set by Input.Reset are taken, and the value stays held
            // until another axis command changes it.
            case "axis" when parts.Length == 2 && Input.axes.ContainsKey(parts[0])
                && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
                Input.axes[parts[0]] = value;
                break;
            case "click":
                // Takes the first active match in creation order, so the start menu's "Settings"
                // wins over the pause panel's when both show. The click runs without a frame
                // passing.
                var button = Engine.scene.Where(g => g.name == rest && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    Console.WriteLine($"no button \"{rest}\" on screen");
                }
                else
                {
                    button.onClick();
                }
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: wait SECONDS, press Space|Escape|Keypad0, axis NAME VALUE, click BUTTON, show");
                break;
        }
    }

    /// <summary>One line for each active object, in the order they were made.</summary>
    static void Show()
    {
        foreach (var shown in Engine.scene.Where(g => g.activeInHierarchy))
        {
            var p = shown.transform.position;
            // Adding 0.0 turns a rounded -0 into 0. Rounding before % 360 makes 359.6° print as 0,
            // not 360.
            var line = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}) {3}°",
                shown.name, Math.Round(p.x, 2) + 0.0, Math.Round(p.y, 2) + 0.0, Math.Round(shown.transform.rotation.eulerAngles.z) % 360);
            if (shown.GetComponent<Text>() is Text text)
            {
                line += $" \"{text.text}\"";
            }
            if (shown.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying)
            {
                line += " playing " + audio.clip.name;
            }
            if (shown.GetComponent<ParticleSystem>() is ParticleSystem particles && particles.isPlaying)
            {
                line += " particles";
            }
            if (shown.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
            {
                var c = sprite.material.color;
                line += string.Format(CultureInfo.InvariantCulture, " colour {0:0.00} {1:0.00} {2:0.00} {3:0.00}", c.r, c.g, c.b, c.a);
            }
            Console.WriteLine(line);
        }
    }
}
