// The start program: it does the Unity player's part. It registers the five scenes, loads
// Preloader and runs the frame loop with the console until quit or the end of input.
using System;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            Runtime.Start("Preloader");
            PlayerConsole.Run(Console.In, Console.Out);
        }
    }
}
