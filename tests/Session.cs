using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PhoneServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started from the host, with its own saved data, driven by the host's commands.</summary>
public class Session
{
    public readonly List<string> log = new List<string>();

    public Session(bool toMenu = true)
    {
        Engine.prefsPath = Path.Combine(Path.GetTempPath(), "GhostTestPrefs.json");
        File.Delete(Engine.prefsPath);
        Engine.output = log.Add;
        AdNetwork.videoLoaded = true;
        AdNetwork.interstitialShown = 0;
        StoreBilling.paysNextPurchase = false;
        Leaderboard.scores.Clear();
        Analytics.events.Clear();
        Start(toMenu);
    }

    /// <summary>The app starts: loading screen, then Start into the menu.</summary>
    public void Start(bool toMenu = true)
    {
        Player.Boot();
        UnityEngine.Random.InitState(7);
        if (toMenu) Do("wait 4", "tap Start", "wait 1");
    }

    /// <summary>A player who comes back with this saved progress.</summary>
    public void Saved(Action<PlayerData> change)
    {
        change(GlobalVariable.player);
        GameDataManger.SetPlayerInfo();
        Restart();
    }

    public void Restart(params string[] commands)
    {
        Player.Quit();
        Start();
        Do(commands);
    }

    public void Do(params string[] commands)
    {
        foreach (string command in commands) Player.Command(command);
    }

    /// <summary>The commands' own output, then what "show" prints, as name to text.</summary>
    public Dictionary<string, string> Show(params string[] commands)
    {
        Do(commands);
        log.Clear();
        Do("show");
        return log.Select(l => l.Split(": ", 2)).GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.First()[1]);
    }

    /// <summary>Lets the game run frame by frame until the condition holds, at most that many seconds.</summary>
    public bool Until(Func<bool> done, float seconds = 60)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++) Do("wait 0.0333");
        return done();
    }

    public bool Said(string text)
    {
        return log.Any(l => l.Contains(text));
    }
}
