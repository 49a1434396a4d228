using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenusTests
{
    // The EULA shows on a first start; read opens the link; accept closes it and signs in;
    // the next start skips it and signs in by itself.
    [Fact]
    public void EulaShowsOnFirstStartAndAcceptSignsIn()
    {
        TestKit.StartNew();
        Assert.NotNull(GameObject.Find("EULA"));
        TestKit.Do("click EULAReadButton");
        Assert.Contains("OpenURL: " + Scenes.EulaLink, TestKit.Log.ToString());
        Assert.DoesNotContain("LoginToRankings", TestKit.Log.ToString());

        TestKit.Do("click EULAAcceptButton");
        Assert.Null(GameObject.Find("EULA"));
        Assert.Contains("LoginToRankings", TestKit.Log.ToString());

        GameHost.Stop();
        TestKit.Start();
        Assert.Null(GameObject.Find("EULA"));
        Assert.Contains("LoginToRankings", TestKit.Log.ToString());
    }

    // The first start takes the system language; the button cycles to ES, wraps to EN, and the
    // play label follows; a later start keeps the choice whatever the system language.
    [Fact]
    public void FirstStartTakesSystemLanguageAndTheButtonCyclesAndWraps()
    {
        string locale = Environment.GetEnvironmentVariable("LC_ALL");
        Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
        try
        {
            TestKit.StartNew();
            Assert.Equal("FR", GameObject.Find("LanguageText").GetComponent<Text>().text);
            Assert.NotNull(GameObject.Find("PlayLabel_FR"));
            Assert.Null(GameObject.Find("PlayLabel_EN"));

            TestKit.Do("click LanguageButton", "click LanguageButton", "click LanguageButton", "click LanguageButton");
            Assert.Equal("ES", GameObject.Find("LanguageText").GetComponent<Text>().text);
            TestKit.Do("click LanguageButton");
            Assert.Equal("EN", GameObject.Find("LanguageText").GetComponent<Text>().text);
            Assert.NotNull(GameObject.Find("PlayLabel_EN"));
            Assert.Null(GameObject.Find("PlayLabel_ES"));

            GameHost.Stop();
            TestKit.Start();
            Assert.Equal("EN", GameObject.Find("LanguageText").GetComponent<Text>().text);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", locale);
        }
    }

    // Tilt chosen in the settings steers PlayerInput and touches do not; touch again turns it back.
    [Fact]
    public void SteeringChoiceReachesPlayerInput()
    {
        TestKit.StartNew();
        PlayerInput input = Scenes.player.GetComponent<PlayerInput>();
        TestKit.Do("click SettingsButton", "click TiltButton", "click SettingsCloseButton", "tilt 0.1");
        Assert.Equal(0.6f, input.GetSteerInput(), 3);
        TestKit.Do("tilt 0", "touch 1800 500");
        Assert.Equal(0f, input.GetSteerInput());

        TestKit.Do("release", "click SettingsButton", "click TouchButton", "tilt 0.1", "touch 100 500");
        Assert.Equal(-1f, input.GetSteerInput());
    }

    // Vibrations on reach GameManager; a pad hides the options and puts back touch, vibrations
    // off; after it the settings show touch, and tilt can be chosen again.
    [Fact]
    public void PadHidesOptionsAndTurnsThemBack()
    {
        TestKit.StartNew();
        TestKit.Do("click SettingsButton", "click TiltButton", "click VibrationsButton");
        Assert.True(GameManager.VibrationsEnabled);

        TestKit.Do("pad connect");
        Assert.Null(GameObject.Find("VibrationsButton"));
        Assert.Null(GameObject.Find("Steering"));
        Assert.False(GameManager.VibrationsEnabled);
        Assert.Equal(PlayerInput.TOUCH_INPUT, (int)PlayerPrefs.GetFloat("Steering"));

        TestKit.Do("pad disconnect");
        Assert.NotNull(GameObject.Find("VibrationsButton"));
        AssertChosen("TouchButton", "TiltButton");
        TestKit.Do("click TiltButton", "tilt 0.1");
        Assert.Equal(0.6f, Scenes.player.GetComponent<PlayerInput>().GetSteerInput(), 3);
    }

    // The group: touch is on by default; one choice at a time; the choice survives a restart.
    [Fact]
    public void SteeringGroupDefaultsToTouchAndKeepsOneChoice()
    {
        TestKit.StartNew();
        TestKit.Do("click SettingsButton");
        AssertChosen("TouchButton", "TiltButton");
        Assert.Equal(PlayerInput.TOUCH_INPUT, (int)PlayerPrefs.GetFloat("Steering"));

        TestKit.Do("click TiltButton");
        AssertChosen("TiltButton", "TouchButton");

        GameHost.Stop();
        TestKit.Start();
        TestKit.Do("click SettingsButton");
        AssertChosen("TiltButton", "TouchButton");
        Assert.Equal(PlayerInput.ACCELEROMATR_INPUT, (int)PlayerPrefs.GetFloat("Steering"));
    }

    private static void AssertChosen(string chosen, string other)
    {
        Assert.NotNull(GameObject.Find(chosen + "Selected"));
        Assert.NotNull(GameObject.Find(other + "Unselected"));
        Assert.Null(GameObject.Find(other + "Selected"));
    }

    // A language with no child of its own shows the EN child.
    [Fact]
    public void LanguageParentFallsBackToEnglish()
    {
        TestKit.StartNew();
        PlayerPrefsAdapter.Language = (int)LanguageManager.Language.PL;
        GameObject parent = new GameObject("Labels");
        foreach (LanguageManager.Language language in new[] { LanguageManager.Language.EN, LanguageManager.Language.FR })
        {
            SceneKit.Label("Label_" + language, parent).gameObject.AddComponent<Language>().Set("language", language);
        }
        parent.AddComponent<LanguageParentManager>();
        EngineHost.Step();

        Assert.NotNull(GameObject.Find("Label_EN"));
        Assert.Null(GameObject.Find("Label_FR"));
    }

    // Debug build: the menu toggles god mode (on from the start), credits and records, and resets.
    [Fact]
    public void DebugMenuTogglesAndResets()
    {
        Debug.isDebugBuild = true;
        try
        {
            TestKit.StartNew();
            Assert.True(MyDebug.GodMode);
            TestKit.Do("click GodModeButton", "click MoneyButton", "click RecordsButton");
            Assert.False(MyDebug.GodMode);
            Assert.Equal(10001, GameManager.TotalCredits);
            Assert.Equal(10001, GameManager.WorldsInfo.GetWorldItemInfo(3).record);

            TestKit.Do("click ResetButton");
            Assert.Equal(0, GameManager.TotalCredits);
            Assert.Equal(0, GameManager.WorldsInfo.GetWorldItemInfo(3).record);
            Assert.False(PlayerPrefs.HasKey("TotalRunAppTimes"));
        }
        finally
        {
            Debug.isDebugBuild = false;
        }
    }
}
