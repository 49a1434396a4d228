using UnityEngine;
using Xunit;

public class LoadingTests
{
    // Offline, the country comes from the cached value; a country outside the container's
    // list (and no package installed) goes to the main scene, one inside it to the ad scene,
    // whose end goes through Loading to the main scene.
    [Fact]
    public void OfflineStartUsesCachedCountryToChooseTheScene()
    {
        TestKit.StartNew();
        Assert.True(GameObject.Find("MenuScreen").activeInHierarchy);

        PlayerPrefs.SetString("Country", "US");
        PlayerPrefs.Save();
        GameHost.Boot();
        for (int i = 0; i < 300 && EngineHost.CurrentScene == Scenes.Loading; i++)
        {
            EngineHost.Step();
        }
        Assert.Equal(Scenes.InteractiveAd, EngineHost.CurrentScene);
        for (int i = 0; i < 600 && EngineHost.CurrentScene != Scenes.Main; i++)
        {
            EngineHost.Step();
        }
        Assert.Equal(Scenes.Main, EngineHost.CurrentScene);
    }
}
