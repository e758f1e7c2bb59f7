/*
 * The start: boots the game's scene and plays it from standard input, a line a step:
 * "<frames> [name ...]" holds the named keys and pad controls for that many frames. It prints a
 * status line after each input line and at each change of screen, and "quit" when the menu's Quit
 * is chosen.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameScene scene = GameScene.Boot();
        string screen = scene.Screen;
        Console.WriteLine(scene.Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (!int.TryParse(words[0], out int frames))
            {
                Console.WriteLine("not a frame count: " + words[0]);
                continue;
            }
            string[] names = words[1..];
            foreach (string name in names)
            {
                if (!GameScene.IsInputName(name))
                    Console.WriteLine("unknown name: " + name);
            }

            int printedAt = -1;
            for (int i = 0; i < frames; i++)
            {
                scene.Run(1, names);
                if (Engine.HasQuit)
                {
                    Console.WriteLine("quit");
                    return;
                }
                if (scene.Screen != screen)
                {
                    screen = scene.Screen;
                    Console.WriteLine(scene.Status());
                    printedAt = scene.Frame;
                }
            }
            if (printedAt != scene.Frame)
                Console.WriteLine(scene.Status());
        }
    }
}
