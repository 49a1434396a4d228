using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a device folder of the test's own, and keeps what the
/// phone printed.
/// </summary>
public static class TestKit
{
    public static StringWriter Log;

    /// <summary>A new device: empty data folder (its saved-games folder beside it).</summary>
    public static string NewDevice()
    {
        string device = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "device");
        Directory.CreateDirectory(device);
        Application.persistentDataPath = device;
        return device;
    }

    /// <summary>Starts the app on the current device and runs until the main menu is up.</summary>
    public static void Start()
    {
        Log = new StringWriter();
        Console.SetOut(Log);
        GameHost.Out = Log;
        GameHost.RealTime = false;
        GameHost.Boot();
        for (int i = 0; i < 300 && EngineHost.CurrentScene != Scenes.Main; i++)
        {
            EngineHost.Step();
        }
        Assert.Equal(Scenes.Main, EngineHost.CurrentScene);
        EngineHost.Step();
    }

    /// <summary>A first start on a new device.</summary>
    public static void StartNew()
    {
        NewDevice();
        Start();
    }

    /// <summary>From the menu: world select, a tap on the centred world (CUBUS) starts the run.</summary>
    public static void StartRun()
    {
        TestKit.StartNew();
        TestKit.Do("click PlayButton", "touch 960 540", "release");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            GameHost.Command(line);
        }
    }
}
