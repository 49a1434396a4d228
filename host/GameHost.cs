using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part of a phone: registers the scenes, loads the first one, runs the frame
/// loop and feeds input lines (one device action a line). It prints what the phone would show:
/// texts that change on active UI, screens that open or close, and a status line each second of
/// a run. Debug lines come from the engine stand-in.
/// </summary>
public static class GameHost
{
    public static TextWriter Out = Console.Out;
    public static bool RealTime;

    private static readonly Dictionary<Text, string> shownTexts = new Dictionary<Text, string>();
    private static HashSet<GameObject> openScreens = new HashSet<GameObject>();
    private static float nextStatusTime;
    private static bool quit;
    private static string watchedScene;

    /// <summary>As a fresh start of the app: everything reset, then the Loading scene.</summary>
    public static void Boot()
    {
        EngineHost.Reset();
        shownTexts.Clear();
        openScreens.Clear();
        watchedScene = null;
        GTMJavaPlugins.Register();
        Scenes.Register();
        EngineHost.FrameEnded -= Watch;
        EngineHost.FrameEnded += Watch;
        quit = false;
        Application.quitting -= OnQuitting;
        Application.quitting += OnQuitting;
        EngineHost.LoadScene(Scenes.Loading);
    }

    /// <summary>The app is closed (quit line or end of input), unless the game quit itself.</summary>
    public static void Stop()
    {
        if (!quit)
        {
            Application.Quit();
        }
    }

    /// <summary>Runs frames for that many seconds of game time (at real pace when RealTime).</summary>
    public static void Wait(float seconds)
    {
        float end = Time.unscaledTime + seconds;
        while (Time.unscaledTime < end - 0.0001f && !quit)
        {
            DateTime started = DateTime.UtcNow;
            EngineHost.Step();
            if (RealTime)
            {
                double left = EngineHost.FrameTime * 1000.0 - (DateTime.UtcNow - started).TotalMilliseconds;
                if (left > 0)
                {
                    System.Threading.Thread.Sleep((int)left);
                }
            }
        }
    }

    private static void OnQuitting()
    {
        quit = true;
    }

    /// <summary>Does one input line; false on quit, or once the game quit itself.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Wait(Number(words, 1));
                    return !quit;
                case "touch":
                    if (Input.touchCount > 0)
                    {
                        Input.MoveTouch(0, new Vector2(Number(words, 1), Number(words, 2)));
                    }
                    else
                    {
                        Input.AddTouch(0, new Vector2(Number(words, 1), Number(words, 2)), words.Length > 3 ? Number(words, 3) : 1f);
                    }
                    break;
                case "release":
                    Input.ReleaseTouch(0);
                    break;
                case "tilt":
                    Input.SetAcceleration(new Vector3(Number(words, 1), words.Length > 2 ? Number(words, 2) : 0f, -1f));
                    break;
                case "pad":
                    Pad(words);
                    break;
                case "click":
                    Click(string.Join(" ", words, 1, words.Length - 1));
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.PressKey(key);
                    EngineHost.Step();
                    Input.ReleaseKey(key);
                    break;
                default:
                    Out.WriteLine("? unknown input line: " + line);
                    return true;
            }
            EngineHost.Step();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Out.WriteLine("? malformed input line: " + line);
        }
        return !quit;
    }

    /// <summary>pad connect|disconnect, pad axis VALUE AXIS NAME, pad press|release KEYCODE.</summary>
    private static void Pad(string[] words)
    {
        switch (words[1])
        {
            case "connect":
                Input.SetJoystickNames("Pad");
                break;
            case "disconnect":
                Input.SetJoystickNames();
                break;
            case "axis":
                Input.SetAxis(string.Join(" ", words, 3, words.Length - 3), Number(words, 2));
                break;
            case "press":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[2], true));
                break;
            case "release":
                Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), words[2], true));
                break;
            default:
                throw new FormatException();
        }
    }

    /// <summary>A tap on the named active button: its onClick listeners run.</summary>
    public static void Click(string name)
    {
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.name == name && button.gameObject.activeInHierarchy && button.enabled && button.interactable)
            {
                button.onClick.Invoke();
                return;
            }
        }
        Out.WriteLine("? no active button named " + name);
    }

    private static float Number(string[] words, int index)
    {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    private static void Watch()
    {
        // A scene's first frame ends before its objects' Start: report from the next frame on.
        if (EngineHost.CurrentScene != watchedScene)
        {
            watchedScene = EngineHost.CurrentScene;
            return;
        }
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            string last;
            if (text.gameObject.activeInHierarchy && (!shownTexts.TryGetValue(text, out last) || last != text.text))
            {
                shownTexts[text] = text.text;
                Out.WriteLine("[text] " + text.name + ": " + (text.text ?? "").Replace("\n", " | "));
            }
        }
        HashSet<GameObject> open = new HashSet<GameObject>();
        foreach (CanvasGroup screen in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
        {
            open.Add(screen.gameObject);
        }
        foreach (GameObject screen in open)
        {
            if (!openScreens.Contains(screen))
            {
                Out.WriteLine("[screen] " + screen.name + " opens");
            }
        }
        foreach (GameObject screen in openScreens)
        {
            if (!open.Contains(screen))
            {
                Out.WriteLine("[screen] " + screen.name + " closes");
            }
        }
        openScreens = open;
        if (GameManager.CurrentState == GameManager.GameState.Playing && GameManager.LevelManager != null)
        {
            if (Time.time >= nextStatusTime)
            {
                nextStatusTime = Time.time + 1f;
                PlayerEnergy energy = GameManager.Player.GetComponent<PlayerEnergy>();
                Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "[run] distance {0} m, x {1:0.00}, ship y {2:0.00}, energy {3:0.00}, coins {4}",
                    GameManager.CurrentDistance, GameManager.Player.transform.position.x, GameManager.Player.playerCrash.shipPosition.transform.position.y,
                    energy.GetEnergyAmount(), GameManager.TotalCredits));
            }
        }
        else
        {
            nextStatusTime = 0f;
        }
    }
}
