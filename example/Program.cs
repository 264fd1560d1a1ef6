// The example host: builds the GamePlay scene and plays it from commands typed on standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        Console.WriteLine("GamePlay loaded. Commands: tap left|right, swipe left|right, key <KeyCode>, wait <seconds>, <Object> <Method>, quit");
        foreach (string shown in host.Changes())
            Console.WriteLine(shown);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            foreach (string change in host.Run(line))
                Console.WriteLine(change);
        }
        // Unity saves PlayerPrefs when the player quits.
        PlayerPrefs.Save();
    }
}
