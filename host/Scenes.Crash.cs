using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The crash and the end of a run: the collision particles, AdAdapter (it adds the ad SDK's
/// components itself) and the continue screen with its countdown and buttons.
/// </summary>
public static partial class Scenes
{
    public static AdAdapter adAdapter;

    static partial void BuildCrash(MainScene s)
    {
        GameObject particles = Prefab("CollisionParticles");
        player.playerCrash.collisionParticles = particles.AddComponent<ParticleSystem>();

        adAdapter = Obj("AdAdapter").AddComponent<AdAdapter>().Set("ironSource_Android", "android-app-key");

        ContinueScreenTest continueScreen = s.continueScreen.AddComponent<ContinueScreenTest>();
        continueScreen.gameManager = s.gameManager;
        continueScreen.slider = UIObj("ContinueSlider", s.continueScreen).AddComponent<Slider>();
        Label("ContinueText", s.continueScreen, "CONTINUE?");
        Button("AdButton", s.continueScreen, continueScreen.AdButtonClicked);
        Button("CloseButton", s.continueScreen, continueScreen.CloseButtonClicked);
    }
}
