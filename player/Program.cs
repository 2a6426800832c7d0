using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: plays Unity's part and no more. It builds the first scene (a GameObject carrying
/// GameManager), runs the player loop and reads one command a line from standard input:
/// tap NAME | tap X Y | wait S | show [NAME] | pause S | quit.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // The scene's one object, as the engine builds a prefab that has no art: GameManager with
        // the components its fields name.
        var name = typeof(GameManager).Name;
        Object.Instantiate(Resources.Load<GameObject>(name)).name = name;
        EngineLoop.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!Run(line) || EngineLoop.QuitRequested)
            {
                return 0;
            }
        }
        EngineLoop.Quit();
        return 0;
    }

    /// <summary>
    /// Runs one command; false once the program is to end.
    /// </summary>
    public static bool Run(string line)
    {
        var parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        var arg = parts.Length > 1 ? parts[1].Trim() : null;
        switch (parts[0])
        {
            case "tap":
                var xy = arg?.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy != null && xy.Length == 2 && TryNumber(xy[0], out var x) && TryNumber(xy[1], out var y))
                {
                    EngineLoop.Tap(x, y);
                }
                else if (arg != null)
                {
                    EngineLoop.Tap(arg);
                }
                break;
            case "wait":
                EngineLoop.Run(Number(arg));
                break;
            case "show":
                Console.WriteLine(EngineLoop.Show(arg));
                break;
            case "pause":
                EngineLoop.Pause(Number(arg));
                break;
            case "quit":
                EngineLoop.Quit();
                return false;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
        return true;
    }

    private static bool TryNumber(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static float Number(string text)
    {
        return text != null && TryNumber(text, out var value) ? value : 0f;
    }
}
