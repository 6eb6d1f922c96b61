using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, and drives it with the host's commands.</summary>
static class Game
{
    public static void Start(Action beforeStart = null, int seed = 1)
    {
        Engine.Reset();
        Fares.Clear();
        UnityEngine.Random.InitState(seed);
        if (Environment.GetEnvironmentVariable("WWW_BASE_URL") == null)
            Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:9");
        beforeStart?.Invoke();
        Program.Start();
    }

    public static string Do(string command) => Program.Command(command);
    public static GameCanvasControl Canvas => Scenes.Canvas;
    public static TargetWalker Car => Scenes.Canvas.Car;
    public static bool Logged(string line) => Debug.Lines.Contains(line);

    /// <summary>Each rise of the saved cash while the tests drove the game.</summary>
    public static readonly List<int> Fares = new List<int>();

    public static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++)
        {
            int cash = PlayerPrefs.GetInt("Cash");
            Engine.Step();
            if (PlayerPrefs.GetInt("Cash") > cash) Fares.Add(PlayerPrefs.GetInt("Cash") - cash);
        }
    }

    /// <summary>Holds the screen until done, a crash or the level's end, then lets go.</summary>
    public static void HoldUntil(Func<bool> done)
    {
        RunUntil(() => Car.m_running && !Car.GameOver, 5);
        Canvas.TouchDetected();
        RunUntil(() => done() || Car.GameOver || Car.LevelComplete, 30);
        Canvas.NotTouching();
    }

    /// <summary>Holds the screen until the taxi stops at a line, crashes or ends the level.</summary>
    public static void DriveToNextStop() => HoldUntil(() => !Car.m_running);

    public static void PlayLevel()
    {
        for (int i = 0; i < 12 && !Car.LevelComplete && !Car.GameOver; i++) DriveToNextStop();
        RunUntil(() => Car.LevelComplete || Car.GameOver, 5);
    }
}
