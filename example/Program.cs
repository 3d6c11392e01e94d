using System;
using UnityEngine;

// Does the engine's part: builds each scene, gives the menu's Begin and a key press as a player would, runs frames.
public static class Program
{
    public static void Main()
    {
        Engine.Log = line => Console.WriteLine("    | " + line);
        Scenes.PlayFromMenu(Console.WriteLine);
    }
}
