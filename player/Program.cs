// The start program, in place of the engine's player: it loads the scene named on the command line
// (Menu when none is), then runs frames as the input script on standard input says, one command a
// line, and prints what the screen shows:
//   wait N                 run N frames
//   key KEY N              hold the key KEY (W, Space, LeftArrow ...) for N frames
//   axis NAME VALUE N      hold the input axis NAME at VALUE for N frames
//   click BUTTON X Y       press mouse button BUTTON (0 left, 1 right) at X Y, from the bottom left
//   button TEXT            press the GUI button showing TEXT on the next frame
//   show                   print the GUI, the texts and the objects of the last frame
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Menu");
        Run(Console.In);
    }

    public static void Run(TextReader script)
    {
        string line;
        while ((line = script.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ');
            int last = words.Length - 1;
            switch (words[0])
            {
                case "wait":
                    Frames(int.Parse(words[1]));
                    break;
                case "key":
                    KeyCode key = Enum.Parse<KeyCode>(words[1]);
                    Engine.keys.Add(key);
                    Frames(int.Parse(words[2]));
                    Engine.keys.Remove(key);
                    break;
                case "axis":
                    string axis = string.Join(" ", words, 1, last - 2);
                    Engine.axes[axis] = float.Parse(words[last - 1], CultureInfo.InvariantCulture);
                    Frames(int.Parse(words[last]));
                    Engine.axes.Remove(axis);
                    break;
                case "click":
                    Engine.mouseButton = int.Parse(words[1]);
                    Engine.mousePosition = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0);
                    Frames(1);
                    Engine.mouseButton = -1;
                    break;
                case "button":
                    Engine.pressedButton = line.Trim().Substring("button ".Length);
                    Frames(1);
                    break;
                case "show":
                    Engine.Show(Console.Out);
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }
}
