// The start: does the engine's part and no more. It builds level 0 (the title screen) and level 1 (the game),
// then runs the frames on typed commands, one a line, printing Debug.Log lines as they come.
using System;
using System.Globalization;
using UnityEngine;

public static class Play
{
    public static void Main()
    {
        Levels.Register();
        Application.LoadLevel(0);
        Engine.Frame();
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
        Engine.Quit();
    }

    // wait S, press K, hold K, release K, click TEXT, type TEXT, show
    public static void Command(string line)
    {
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                for (int i = (int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0; i--) Engine.Frame();
                break;
            case "press":
                Engine.Hold(arg);
                Engine.Frame();
                Engine.Release(arg);
                break;
            case "hold":
                Engine.Hold(arg);
                break;
            case "release":
                Engine.Release(arg);
                break;
            case "click":
                Engine.Click(arg);
                Engine.Frame();
                break;
            case "type":
                Engine.Type(arg);
                Engine.Frame();
                break;
            case "show":
                GUI.drawn.ForEach(Console.WriteLine);
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }
}
