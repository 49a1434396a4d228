using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The EULA, the language button, the settings (steering, vibrations, pad) and the debug menu.
public static partial class Scenes
{
    public const string EulaLink = "https://example.com/eula";

    // The play button's label in each language, in LanguageManager.Language order (EN..ES).
    private static readonly string[] PlayWords = { "PLAY", "开始", "JOUER", "SPIELEN", "플레이", "GRAJ", "JUGAR" };

    static partial void BuildMenus(MainScene s)
    {
        // EULA: the manager opens its holder on a first start.
        GameObject eula = Screen("EULA", s.canvas, false);
        Label("EULAText", eula, "Please read and accept the End User License Agreement.");
        EULAManager eulaManager = UIObj("EULAManager", s.canvas).AddComponent<EULAManager>()
            .Set("holder", eula)
            .Set("eulaLink", EulaLink);
        Button("EULAAcceptButton", eula, eulaManager.OnAcceptButtonClicked);
        Button("EULAReadButton", eula, eulaManager.OnReadEULAClicked);

        // Language button and the play button's label in every language.
        Button languageButton = Button("LanguageButton", s.menuScreen);
        LanguageManager languageManager = languageButton.gameObject.AddComponent<LanguageManager>();
        languageManager.language = Label("LanguageText", languageButton.gameObject);
        languageButton.onClick.AddListener(languageManager.ButtonClick);
        GameObject playLabel = UIObj("PlayLabel", s.menuScreen.transform.Find("PlayButton").gameObject);
        playLabel.AddComponent<LanguageParentManager>();
        for (int i = 0; i < PlayWords.Length; i++)
        {
            LanguageManager.Language language = (LanguageManager.Language)i;
            Text label = Label("PlayLabel_" + language, playLabel, PlayWords[i]);
            label.gameObject.AddComponent<Language>().Set("language", language);
            label.gameObject.SetActive(language == LanguageManager.Language.EN);
        }

        // Settings: steering touch or tilt as one group, vibrations on or off.
        GameObject settings = Screen("SettingsScreen", s.canvas, false);
        Button("SettingsButton", s.menuScreen, () => settings.SetActive(true));
        Button("SettingsCloseButton", settings, () => settings.SetActive(false));
        GameObject steering = UIObj("Steering", settings);
        SteeringButton("TouchButton", steering, "TOUCH", PlayerInput.TOUCH_INPUT, true);
        // The group keeps 0 for "not chosen", so tilt has a value of its own there (it writes tilt's 0 to "Steering").
        SteeringButton("TiltButton", steering, "TILT", 2, false);
        // PadDetector puts steering back to touch through this option when a pad connects.
        GUIButtonPressedOptions steeringOption = steering.AddComponent<GUIButtonPressedOptions>()
            .Set("optionName", "Steering")
            .Set("defaultValue", (float)PlayerInput.TOUCH_INPUT);
        steeringOption.onState = new List<GameObject>();
        steeringOption.offState = new List<GameObject>();

        Button vibrationsButton = Button("VibrationsButton", settings);
        GUIButtonPressedOptions vibrations = vibrationsButton.gameObject.AddComponent<GUIButtonPressedOptions>()
            .Set("optionName", "Vibrations")
            .Set("defaultValue", 0f);
        vibrations.onState = new List<GameObject> { Label("VibrationsOn", vibrationsButton.gameObject, "VIBRATIONS ON").gameObject };
        vibrations.offState = new List<GameObject> { Label("VibrationsOff", vibrationsButton.gameObject, "VIBRATIONS OFF").gameObject };
        vibrationsButton.onClick.AddListener(vibrations.Click);

        PadDetector padDetector = Obj("PadDetector").AddComponent<PadDetector>();
        padDetector.padController = Object.FindObjectOfType<PadController>();
        padDetector.Steering = steering;
        padDetector.Vibration = vibrationsButton.gameObject;
        padDetector.steeringButton = steeringOption;
        padDetector.vibrationsButton = vibrations;

        // DebugMode removes itself outside debug builds; the debug menu is only built into them.
        RateMeLikeMe rateMe = Obj("RateMeLikeMe").AddComponent<RateMeLikeMe>();
        DebugMode debugMode = Obj("DebugMode").AddComponent<DebugMode>();
        debugMode.m_adManagerReference = Object.FindObjectOfType<AdAdapter>();
        debugMode.m_rateMeReference = rateMe;
        if (Debug.isDebugBuild)
        {
            BuildDebugMenu();
        }
    }

    private static void SteeringButton(string name, GameObject parent, string caption, int value, bool defaultOn)
    {
        Button button = Button(name, parent);
        OneOfButtonsGroup group = button.gameObject.AddComponent<OneOfButtonsGroup>()
            .Set("valueWhenActive", value)
            .Set("defaultState", defaultOn ? 0 : 1); // buttonState: on 0, off 1
        group.normalState = new List<GameObject> { Label(name + "Selected", button.gameObject, "[x] " + caption).gameObject };
        group.turnOffState = new List<GameObject> { Label(name + "Unselected", button.gameObject, "[ ] " + caption).gameObject };
        button.onClick.AddListener(group.OnClick);
    }

    private static void BuildDebugMenu()
    {
        GameObject debugCanvas = UIObj("DebugCanvas", null);
        debugCanvas.AddComponent<Canvas>();
        GameObject sectionNames = UIObj("LevelSectionNameHandler", debugCanvas);
        Label("levelSectionNames", sectionNames);
        Button godModeButton = Button("GodModeButton", debugCanvas);
        MyDebug myDebug = Obj("MyDebug").AddComponent<MyDebug>();
        myDebug.MyDebugCanvas = debugCanvas;
        myDebug.levelSectionNameHandler = sectionNames;
        myDebug.GodModeButtonText = Label("GodModeText", godModeButton.gameObject);
        godModeButton.onClick.AddListener(myDebug.SwitchGodMode);
        Button("MoneyButton", debugCanvas, myDebug.SwichMoneyAmount);
        Button("RecordsButton", debugCanvas, myDebug.SetWorldRecords);
        Button("ResetButton", debugCanvas, myDebug.ResetPrefs);

        // The pressure boost of 3D touch, starting from the ship's own value.
        DEBUG_3DTOUCH touch3D = Obj("DEBUG_3DTOUCH", debugCanvas).AddComponent<DEBUG_3DTOUCH>();
        touch3D.tex = Label("PressureBoostText", debugCanvas, player.pressureBoost.ToString(CultureInfo.CurrentCulture));
        touch3D.texSwitch = Label("SteerSwitchText", debugCanvas);
        Button("PressureAddButton", debugCanvas, touch3D.Add);
        Button("PressureSubButton", debugCanvas, touch3D.Sub);
        Button("SwitchSteerButton", debugCanvas, touch3D.SwitchSteer);

        // The tag manager's test screen: remote-config and data-layer values; Escape quits.
        GameObject gtmTest = Screen("GTMTestScreen", debugCanvas, false);
        gtmTest.AddComponent<GTMTest>().text = Label("GTMTestText", gtmTest);
        Button("GTMTestButton", debugCanvas, () => gtmTest.SetActive(true));
    }
}
