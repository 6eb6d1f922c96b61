using System;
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

    static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++) Engine.Step();
    }

    /// <summary>Holds the screen until the taxi stops at a line, crashes or ends the level.</summary>
    public static void DriveToNextStop()
    {
        RunUntil(() => Car.m_running && !Car.GameOver, 5);
        Canvas.TouchDetected();
        RunUntil(() => !Car.m_running || Car.GameOver || Car.LevelComplete, 30);
        Canvas.NotTouching();
    }

    public static void PlayLevel()
    {
        for (int i = 0; i < 12 && !Car.LevelComplete && !Car.GameOver; i++) DriveToNextStop();
        RunUntil(() => Car.LevelComplete || Car.GameOver, 5);
    }

    public static int FareCount => Debug.Lines.Count(l => l == "[sound] MoneySound");
}
