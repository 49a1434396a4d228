using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The scenes of the game, built in code as their scene files would hold them: just the objects,
/// prefabs and inspector values that the game needs; art is blank. Tests build the same scenes.
/// The main scene is built by area (the partial files beside this one).
/// </summary>
public static partial class Scenes
{
    public const string Loading = "Loading";
    public const string Main = "Main";
    public const string InteractiveAd = "InteractiveAd";

    public static void Register()
    {
        EngineHost.RegisterScene(Loading, BuildLoading);
        EngineHost.RegisterScene(Main, BuildMain);
        // The interactive ad is the ad network's own scene: a plain stand-in that ends as the ad does.
        EngineHost.RegisterScene(InteractiveAd, () => Obj("InteractiveAd").AddComponent<InteractiveAdStandIn>());
    }

    private static void BuildLoading()
    {
        GameObject gtmPrefab = Prefab("GoogleTagManager");
        gtmPrefab.AddComponent<GoogleTagManagerPlugin>()
            .Set("containerID", "GTM-DEFAULT")
            .Set("binaryContainerName", "gtm_default");
        Obj("GTMInitializer").AddComponent<GTMInitializer>().GTMPrefab = gtmPrefab;

        GameObject loading = Obj("LoadingSceneManager");
        UrlCountryChecker checker = loading.AddComponent<UrlCountryChecker>();
        LoadingSceneManager manager = loading.AddComponent<LoadingSceneManager>();
        manager.countryChecker = checker;
        manager.MainGameScene = Main;
        manager.interactiveAdSceneName = InteractiveAd;
    }

    /// <summary>What the areas of the main scene share: the canvas, its screens and texts.</summary>
    public class MainScene
    {
        public GameObject canvas;
        public GameObject menuScreen;
        public GameObject worldSelectionScreen;
        public GameObject gameScreen;
        public GameObject continueScreen;
        public GameObject resultScreen;
        public Text infoText;
        public GameManager gameManager;
    }

    private static void BuildMain()
    {
        MainScene s = new MainScene();
        s.canvas = UIObj("Canvas", null);
        s.canvas.AddComponent<Canvas>();
        s.menuScreen = Screen("MenuScreen", s.canvas, true);
        s.worldSelectionScreen = Screen("WorldSelectionScreen", s.canvas, true);
        s.gameScreen = Screen("GameScreen", s.canvas, true);
        s.continueScreen = Screen("ContinueScreen", s.canvas, true);
        s.resultScreen = Screen("ResultScreen", s.canvas, true);
        s.infoText = Label("InfoText", s.canvas);
        Button("PlayButton", s.menuScreen, GameManager.OnShowWorldSelectionPressedStatic);
        Obj("PadController").AddComponent<PadController>();

        s.gameManager = Obj("GameManager").AddComponent<GameManager>();
        s.gameManager.menuScreen = s.menuScreen;
        s.gameManager.worldSelectionScreen = s.worldSelectionScreen;
        s.gameManager.gameScreen = s.gameScreen;
        s.gameManager.continueScreen = s.continueScreen;
        s.gameManager.resultScreen = s.resultScreen;
        s.gameManager.infoText = s.infoText;
        s.gameManager.creditsText = Label("CreditsText", s.gameScreen, "0");
        s.gameManager.resultText = Label("ResultText", s.resultScreen);

        BuildRun(s);
        BuildCrash(s);
        BuildWorlds(s);
        BuildStore(s);
        BuildShop(s);
        BuildRankings(s);
        BuildMenus(s);
        BuildCrossPromo(s);
        BuildPieces(s);
    }

    // Each area of the main scene, in its own file.
    static partial void BuildRun(MainScene s);
    static partial void BuildCrash(MainScene s);
    static partial void BuildWorlds(MainScene s);
    static partial void BuildStore(MainScene s);
    static partial void BuildShop(MainScene s);
    static partial void BuildRankings(MainScene s);
    static partial void BuildMenus(MainScene s);
    static partial void BuildCrossPromo(MainScene s);
    static partial void BuildPieces(MainScene s);
}
