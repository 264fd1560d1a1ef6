// Test helper: a fresh GamePlay scene through the example's host, with cleared PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static Host Host;

    public static GameControl Game
    {
        get { return GameControl.gamecontrol; }
    }

    public static MenuControl Menu
    {
        get { return MenuControl.menucontrol; }
    }

    /// <summary>Loads GamePlay as a new install would; setup may save PlayerPrefs first.</summary>
    public static void Start(Action setup = null, int seed = 1)
    {
        EngineHost.Reset();
        EngineHost.PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        PlayerPrefs.DeleteAll();
        EngineHost.Random = new System.Random(seed);
        GameServices.instance.InappPurchase.Paid = false;
        GameControl.isStart = false;
        LuckySpinUI.IDtrathuong = 0;
        if (setup != null)
            setup();
        Host = new Host();
        Host.Changes();
    }

    /// <summary>Runs the commands as typed in the example and returns all they printed; each press finds its button.</summary>
    public static List<string> Run(params string[] commands)
    {
        List<string> printed = new List<string>();
        foreach (string command in commands)
            printed.AddRange(Host.Run(command));
        Assert.Equal(0, EngineHost.Errors);
        Assert.DoesNotContain(printed, line => line.EndsWith(": no such button shown"));
        return printed;
    }

    /// <summary>Starts the game again with what it saved, as after the player quits and comes back.</summary>
    public static void Relaunch()
    {
        Host = new Host();
        Host.Changes();
    }
}

/// <summary>Random.Range answers from this queue first, then from a seeded source.</summary>
public class Rolls : System.Random
{
    readonly Queue<int> next = new Queue<int>();

    public Rolls(params int[] values) : base(1)
    {
        foreach (int v in values)
            next.Enqueue(v);
    }

    public override int Next(int min, int max)
    {
        return next.Count > 0 ? next.Dequeue() : base.Next(min, max);
    }
}
