/*
 * Builds the main scene's cross-promotion, analytics and network objects in code and sets their
 * references the way inspector values would. One CustomAdsManager serves two views, a menu button
 * and a full-screen panel. Each view is given the manager first, and the manager is given both
 * views only at the end, once both exist. PlayFabManager gets the games-list file name as its Key,
 * plus the same manager.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    // The games list in the cross-promo folder: <CrossPromoLink>GRAndroid/<this>, images under images/.
    public const string CrossPromoTitleFile = "CrossPromoGames.json";

    // Cross-promotion, analytics and network (the tag manager comes from the Loading scene).
    static partial void BuildCrossPromo(MainScene s)
    {
        // The tracker prefab is held by the GoogleAnalytics prefab, which is in turn handed to
        // SingletonInitializer.
        GameObject trackerPrefab = Prefab("GAv4");
        trackerPrefab.AddComponent<GoogleAnalyticsV4>();
        GameObject gaPrefab = Prefab("GoogleAnalytics");
        gaPrefab.AddComponent<GoogleAnalytics>().m_analyticsPrefab = trackerPrefab;
        Obj("SingletonInitializer").AddComponent<SingletonInitializer>().gaPrefab = gaPrefab;
        Obj("ISCrimsonEvents").AddComponent<ISCrimsonEvents>();
        Obj("NetworkChecker").AddComponent<NetworkChecker>();

        CustomAdsManager ads = Obj("CustomAdsManager").AddComponent<CustomAdsManager>();

        Button adButton = Button("CrossPromoButton", s.menuScreen);
        ButtonCustomAdsManager buttonAds = adButton.gameObject.AddComponent<ButtonCustomAdsManager>()
            .Set("customAdsManager", ads)
            .Set("adsImage", adButton.gameObject.AddComponent<Image>());
        adButton.onClick.AddListener(buttonAds.StartGameOrStore);

        // The panel is created active; a tap anywhere on it runs StartGameOrStore, and its close
        // button runs OnCloseAdsClick.
        GameObject fullScreen = Screen("CrossPromoFullScreen", s.canvas, true);
        FullScreenCustomAdsManager fullScreenAds = fullScreen.AddComponent<FullScreenCustomAdsManager>()
            .Set("customAdsManager", ads)
            .Set("adsImage", fullScreen.AddComponent<Image>());
        fullScreen.AddComponent<Button>().onClick.AddListener(fullScreenAds.StartGameOrStore);
        Button("CrossPromoClose", fullScreen, fullScreenAds.OnCloseAdsClick);

        // This has to come last, because both views must exist before the manager can be given
        // them.
        ads.Set("buttonCustomAdsManager", buttonAds).Set("fullScreenCustomAdsManager", fullScreenAds);
        Obj("PlayFabManager").AddComponent<PlayFabManager>()
            .Set("Key", CrossPromoTitleFile)
            .Set("customAdsManager", ads);
    }
}
