// The example host: it plays the engine's part, starts the game and runs its frames. Each line of standard
// input is a command:
//   tap OBJECT METHOD [ARG...]   calls a handler on an active object, as a button's click would;
//                                OBJECT#N is the Nth of that name, in the order scene lists them
//   back                         presses the back key
//   wait SECONDS                 runs that many seconds of frames
//   scene                        prints the active scene
// It ends when the input ends or the game quits. The first argument, if any, is the save folder.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] _args)
    {
        Host.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        if (_args.Length > 0)
        {
            Host.PersistentDataPath = _args[0];
        }

        GameManager gameManager = GameManager.Instance;
        Host.Frame();

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "tap":
                    if (words.Length < 3 || !Host.Tap(words[1], words[2], words[3..]))
                    {
                        Console.WriteLine("nothing to tap: " + line);
                    }
                    break;
                case "back":
                    Host.PressKey(KeyCode.Escape);
                    break;
                case "wait":
                    Host.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "scene":
                    Console.Write(Host.DescribeScene());
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
            Host.Frame();
        }
        return 0;
    }
}
