// The host's part (stands in for the Unity player): loads a scene, performs the steps, each
// followed by 3 s of game time, and prints the screen. With "-" the steps come from standard
// input, one a line, each followed by the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        bool named = args.Length > 0 && Scenes.Known(args[0]);
        Host.Start(named ? args[0] : "MainScene");
        string[] steps = args.Skip(named ? 1 : 0).ToArray();
        bool typed = steps.SequenceEqual(new[] { "-" });
        foreach (string step in typed ? Typed() : steps)
        {
            if (Host.Ended)
                break;
            Console.WriteLine("> " + step);
            try { Host.Do(step); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
            if (typed)
                Console.Write(Host.Screen());
        }
        if (!typed)
            Console.Write(Host.Screen());
        return 0;
    }

    static IEnumerable<string> Typed()
    {
        string line;
        while (!Host.Ended && (line = Console.ReadLine()) != null)
            yield return line;
    }
}
