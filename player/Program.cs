// The host's part (stands in for the Unity player): loads a scene, performs the steps, each
// followed by 3 s of game time, and prints the screen.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        bool named = args.Length > 0 && Scenes.Known(args[0]);
        Host.Start(named ? args[0] : "MainScene");
        foreach (string step in args.Skip(named ? 1 : 0))
        {
            if (Host.Ended)
                break;
            Console.WriteLine("> " + step);
            try { Host.Do(step); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
        }
        Console.Write(Host.Screen());
        return 0;
    }
}
