using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one scene per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example host, as a player would, and reads what it prints.
static class Play
{
    public static string Opening;

    public static string Capture(Action action)
    {
        TextWriter output = Console.Out, errors = Console.Error;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        Console.SetError(w);
        try { action(); }
        finally { Console.SetOut(output); Console.SetError(errors); }
        return w.ToString();
    }

    // A fresh start on a device whose saved data is what seed writes, or none.
    public static Host Start(Action seed = null)
    {
        File.Delete("PlayerPrefs.txt");
        PlayerPrefs.Reload();
        seed?.Invoke();
        return Restart();
    }

    public static Host Restart()
    {
        PlayerPrefs.Save();
        Host host = null;
        Opening = Capture(() => host = new Host());
        return host;
    }

    // Level n, with the levels up to it unlocked, just as its rod starts to turn.
    public static Host OnLevel(int n, Action seed = null)
    {
        Host host = Start(() =>
        {
            for (int i = 1; i < n; i++) PlayerPrefs.SetInt("UnlLvl" + i, 1);
            seed?.Invoke();
        });
        host.Run("press MapManager GoToMap " + (n - 1), "wait 1.25");
        return host;
    }

    public static string Run(this Host host, params string[] lines)
    {
        return Capture(() => { foreach (string line in lines) host.Execute(line); });
    }

    // Runs frames until done holds, for a few seconds at most.
    public static string Until(this Host host, Func<bool> done, float seconds = 6)
    {
        return Capture(() => { for (float t = 0; t < seconds && !done(); t += Host.FrameTime) host.Wait(Host.FrameTime); });
    }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public static bool RodHidden { get { return !Find<PivotRod>().GetComponent<SpriteRenderer>().enabled; } }
}
