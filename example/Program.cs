// Does the engine's part for the game: builds the scenes, runs frames and takes typed commands.
using System;
using System.Globalization;
using UnityEngine;

// Scenes must be registered before Boot builds Title.
Host.RegisterScenes();
Engine.Boot("Title");
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting at most once keeps the rest as one argument, so "click Click to start" targets the
    // title's label by its text.
    string[] words = line.Trim().Split(' ', 2);
    string argument = words.Length > 1 ? words[1].Trim() : "";
    KeyCode key;
    switch (words[0])
    {
        case "click":
            Host.Pointer(argument, true, true);
            break;
        case "down":
            Host.Pointer(argument, true, false);
            break;
        case "up":
            Host.Pointer(argument, false, true);
            break;
        case "keydown":
        case "keyup":
            // Key names parse case-sensitively, e.g. Alpha1 or Space; the change is followed by
            // one frame so scripts can read it.
            if (!Enum.TryParse(argument, out key))
            {
                Console.WriteLine("no key " + argument);
                break;
            }
            if (words[0] == "keydown")
                Engine.KeyDown(key);
            else
                Engine.KeyUp(key);
            Engine.Frame();
            break;
        case "wait":
            Host.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
            break;
        case "show":
            Host.Show();
            break;
        case "menu":
            Host.Menu(argument);
            break;
        // A blank line does nothing and runs no frame.
        case "":
            break;
        default:
            Console.WriteLine("commands: click NAME, down NAME, up NAME, keydown KEY, keyup KEY, wait SECONDS, show, menu PATH");
            break;
    }
}
