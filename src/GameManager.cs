using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static facade of the game: run state and distance, credits, worlds and ships, settings, and the
/// screens around a run (menu, world selection, HUD, continue, result). Persistent values live in
/// PlayerPrefs.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        MENU,
        Playing
    }

    private const string TOTAL_CREDITS = "TotalCredits";
    private const string TOTAL_SESSION_TIMES = "TotalSessionTimes";
    private const string TOTAL_RUN_APP_TIMES = "TotalRunAppTimes";
    private const string VIBRATIONS = "Vibrations";

    /// <summary>
    /// Raised by PlayerCrash and Resignation; AdAdapter answers with OnContinueChance or OnGameOver.
    /// </summary>
    public static Action OnCrash = () => { };
    public static Action OnResultScreenWillShow = () => { };

    public static Vector2 ReferenceResoultion = new Vector2(1920, 1080);
    public static float ReferenceDPI = 320f;

    public static GameState CurrentState = GameState.MENU;
    public static int SelectedWorldID = 1;

    public GameObject menuScreen;
    public GameObject worldSelectionScreen;
    public GameObject gameScreen;
    public GameObject continueScreen;
    public GameObject resultScreen;
    public Text infoText;
    public Text creditsText;
    public Text resultText;
    [Tooltip("How far back along the track a continued run starts")]
    public float continueDistance = 30f;

    private static GameManager instance;
    private static WorldsInfo worldsInfo;
    private static ShipsInfo shipsInfo;

    private PlayerControl player;
    private PlayerEnergy playerEnergy;
    private LevelManager levelManager;
    private PadController padController;
    private int runCredits;
    private Coroutine infoRoutine;

    public static PlayerControl Player { get { return instance.player; } }
    public static LevelManager LevelManager { get { return instance.levelManager; } }
    public static PadController PadC { get { return instance.padController; } }

    public static bool DEBUG_MODE { get { return Debug.isDebugBuild; } }

    public static int CurrentDistance { get { return LevelManager.TotalDistance; } }

    public static int RecordDistanceActualWorld
    {
        get { return WorldsInfo.GetWorldItemInfo(SelectedWorldID).record; }
    }

    public static int TotalCredits
    {
        get
        {
            return PlayerPrefs.GetInt(TOTAL_CREDITS, 0);
        }
        set
        {
            PlayerPrefs.SetInt(TOTAL_CREDITS, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Runs started on this device.
    /// </summary>
    public static int TotalSessionTimes
    {
        get { return PlayerPrefs.GetInt(TOTAL_SESSION_TIMES, 0); }
    }

    /// <summary>
    /// The settings store the choice as a float, as PadDetector reads it.
    /// </summary>
    public static bool VibrationsEnabled
    {
        get { return (int)PlayerPrefs.GetFloat(VIBRATIONS, 0) != 0; }
    }

    public static WorldsInfo WorldsInfo
    {
        get
        {
            if (worldsInfo == null)
            {
                worldsInfo = WorldsInfo.Load();
            }
            return worldsInfo;
        }
        set
        {
            worldsInfo = value;
        }
    }

    public static ShipsInfo ShipsInfo
    {
        get
        {
            if (shipsInfo == null)
            {
                shipsInfo = ShipsInfo.Load();
            }
            return shipsInfo;
        }
        set
        {
            shipsInfo = value;
        }
    }

    public static void SaveWorldsInfo()
    {
        WorldsInfo.Save();
    }

    public static void SaveShipsInfo()
    {
        ShipsInfo.Save();
    }

    public static void AwardCredits(int credits)
    {
        TotalCredits += credits;
        instance.runCredits += credits;
        instance.creditsText.text = instance.runCredits.ToString();
    }

    void Awake()
    {
        instance = this;
        player = FindObjectOfType<PlayerControl>();
        playerEnergy = player.GetComponent<PlayerEnergy>();
        levelManager = FindObjectOfType<LevelManager>();
        padController = FindObjectOfType<PadController>();
        // Counted before the menus enable: OneOfButtonsGroup applies its defaults on the first one.
        PlayerPrefs.SetInt(TOTAL_RUN_APP_TIMES, PlayerPrefs.GetInt(TOTAL_RUN_APP_TIMES, 0) + 1);
    }

    /// <summary>
    /// Every object has had Awake and OnEnable by now, so screens can be closed without skipping
    /// their set-up. The ship waits on the menu with its steering and energy drain off.
    /// </summary>
    void Start()
    {
        SetPlayerRunning(false);
        continueScreen.SetActive(false);
        gameScreen.SetActive(false);
        worldSelectionScreen.SetActive(false);
        resultScreen.SetActive(false);
        infoText.gameObject.SetActive(false);
        menuScreen.SetActive(true);
        CurrentState = GameState.MENU;
    }

    private void SetPlayerRunning(bool running)
    {
        player.enabled = running;
        playerEnergy.enabled = running;
    }

    public static void OnShowWorldSelectionPressedStatic()
    {
        instance.menuScreen.SetActive(false);
        instance.resultScreen.SetActive(false);
        instance.worldSelectionScreen.SetActive(true);
    }

    /// <summary>
    /// Called by LevelManager.ChooseLevel once the world is set: the ship goes back to the start
    /// (whole again after an explosion) and the HUD opens.
    /// </summary>
    public static void StartRun()
    {
        instance.worldSelectionScreen.SetActive(false);
        instance.menuScreen.SetActive(false);
        instance.resultScreen.SetActive(false);

        instance.SetPlayerRunning(true);
        instance.player.Reset();
        instance.player.playerCrash.ActivateShadow();

        instance.runCredits = 0;
        instance.creditsText.text = "0";
        instance.gameScreen.SetActive(true);
        PlayerPrefs.SetInt(TOTAL_SESSION_TIMES, TotalSessionTimes + 1);
        CurrentState = GameState.Playing;
    }

    public static void OnContinueChance()
    {
        instance.continueScreen.SetActive(true);
    }

    /// <summary>
    /// The reward ad was watched: the run goes on from a little before the crash, back on the
    /// track's middle line (a ship that hit a wall from the side would still be in it).
    /// </summary>
    public void OnFullAdShowClick()
    {
        continueScreen.SetActive(false);
        player.PrepareToContinue(new Vector3(player.transform.position.x, 0f, continueDistance));
    }

    /// <summary>
    /// The continue screen was closed or ran out: the run ends as on a second crash, through
    /// OnCrash, so AdAdapter also clears its one-continue-a-run latch for the next run.
    /// </summary>
    public void Resignation()
    {
        OnCrash();
    }

    /// <summary>
    /// Ends the run: the world's record only ever rises, credits are already kept, the cloud save
    /// and the leaderboard get the result, and the menu opens over the result.
    /// </summary>
    public static void OnGameOver()
    {
        instance.EndRun();
    }

    private void EndRun()
    {
        CurrentState = GameState.MENU;
        continueScreen.SetActive(false);
        gameScreen.SetActive(false);
        SetPlayerRunning(false);
        PowerupManager.ResetAll();

        int distance = CurrentDistance;
        WorldItemInfo world = WorldsInfo.GetWorldItemInfo(SelectedWorldID);
        if (distance > world.record)
        {
            world.record = distance;
            VibrationManager.PlayNewRecord();
        }
        SaveWorldsInfo();
        PlayerPrefs.Save();

        resultText.text = distance + " m\n" + world.record + " m\n+" + runCredits;
        OnResultScreenWillShow();
        FindObjectOfType<GooglePlayRankingManager>().RefreshRanking(SelectedWorldID, world.record);
        FindObjectOfType<GooglePlayRankingManager>().OnAchievementNeedSync(false);

        // The ship waits on the menu again, back at the start (not inside what it hit), also
        // after an explosion hid it, so a ship model swapped in from the store starts there
        // before the next run.
        player.gameObject.SetActive(true);
        player.Reset();
        resultScreen.SetActive(true);
        menuScreen.SetActive(true);
    }

    public void OnShowSpecificRankingPressed(int worldID)
    {
        RCLeaderboard[] leaderboards = { RCLeaderboard.CUBUS, RCLeaderboard.DESERTUM, RCLeaderboard.SPHAERA };
        Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.ShowLeaderboards(leaderboards[worldID - 1]);
    }

    public static void ShowInfo(string info, float time, float fadeTime)
    {
        instance.ShowText(info, time, fadeTime, false);
    }

    /// <summary>
    /// Like ShowInfo, with the whole seconds left under the text.
    /// </summary>
    public static void ShowCountdown(string info, float time, float fadeTime)
    {
        instance.ShowText(info, time, fadeTime, true);
    }

    private void ShowText(string info, float time, float fadeTime, bool countdown)
    {
        if (infoRoutine != null)
        {
            StopCoroutine(infoRoutine);
        }
        infoRoutine = StartCoroutine(TextRoutine(info, time, fadeTime, countdown));
    }

    /// <summary>
    /// Shown for time seconds, fading in over the first fadeTime and out over the last.
    /// </summary>
    private IEnumerator TextRoutine(string info, float time, float fadeTime, bool countdown)
    {
        infoText.gameObject.SetActive(true);
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            infoText.text = countdown ? info + "\n" + Mathf.CeilToInt(time - t) : info;
            Color color = infoText.color;
            color.a = Mathf.Min(1f, Mathf.Min(t, time - t) / fadeTime);
            infoText.color = color;
            yield return null;
        }
        infoText.gameObject.SetActive(false);
    }
}
