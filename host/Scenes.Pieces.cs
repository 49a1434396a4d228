using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The interface pieces where their screens use them: the reward banner and particles after a
// paid coin pack, a world bought with coins or a ship bought in the store, the wobbling play
// button, the banner's scale by screen ratio, the continue countdown's fill, and the track's
// scrolling lane stripes and its materials. The run area places the falling pillars and the blocks that MeshActivator shows.
public static partial class Scenes
{
    public static RewardInfo RewardBanner;
    public static MyParticles RewardParticles;

    static partial void BuildPieces(MainScene s)
    {
        // The reward banner: its own Start hides it until StartRewardInfo; its background dims
        // the screen while it slides in from the left, rests in the middle and leaves right.
        GameObject background = Screen("RewardBackground", s.canvas, false);
        GameObject bgImage = Image("RewardBackgroundImage", background).gameObject;
        GameObject banner = UIObj("RewardBanner", s.canvas);
        banner.AddComponent<CanvasGroup>();
        GameObject[] sparkles = new GameObject[2];
        for (int i = 0; i < sparkles.Length; i++)
        {
            // Each sparkle drifts across once and switches itself off, ready for the next reward.
            sparkles[i] = Screen("RewardSparkle" + (i + 1), banner, true);
            sparkles[i].AddComponent<canvasAnimation>()
                .Set("xPositionOverTime", new AnimationCurve(new Keyframe(0f, 0.45f), new Keyframe(1f, 0.55f)))
                .Set("duration", 0.6f);
        }
        RewardBanner = banner.AddComponent<RewardInfo>()
            .Set("background", background.GetComponent<CanvasGroup>())
            .Set("bgImage", bgImage)
            .Set("particles", sparkles)
            .Set("coinReward", RewardLabel("RewardCoins", banner, "COINS!"))
            .Set("shipReward", RewardLabel("RewardShip", banner, "NEW SHIP!"))
            .Set("worldReward", RewardLabel("RewardWorld", banner, "NEW WORLD!"))
            .Set("xPositionOverTime", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.5f), new Keyframe(0.75f, 0.5f), new Keyframe(1f, 1f)))
            .Set("backgroundFade", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.6f), new Keyframe(0.75f, 0.6f), new Keyframe(1f, 0f)))
            .Set("duration", 2f);
        // Banner art is drawn for 16:9 and shrinks towards 4:3 screens.
        RatioScaler ratio = s.canvas.AddComponent<RatioScaler>();
        ratio.target = banner.GetComponent<RectTransform>();
        ratio.scale16_9 = 1f;
        ratio.scale4_3 = 0.8f;

        // Reward particles: one particle per point (the holder itself included) flying outwards.
        GameObject particlePrefab = Prefab("CoinParticle");
        particlePrefab.AddComponent<RectTransform>();
        particlePrefab.AddComponent<Image>();
        particlePrefab.AddComponent<CanvasGroup>();
        particlePrefab.AddComponent<CanvasParticles2>();
        GameObject holder = UIObj("RewardParticles", s.canvas);
        holder.transform.localPosition = new Vector3(960, 540, 0);
        for (int i = 0; i < 5; i++)
        {
            UIObj("CoinPoint" + (i + 1), holder).transform.localPosition = new Vector3(-200 + 100 * i, 0, 0);
        }
        RewardParticles = holder.AddComponent<MyParticles>()
            .Set("particle", particlePrefab)
            .Set("particleTypeList", ParticleTypes());

        // The banner and particles follow a paid coin pack, a world bought with coins and a ship
        // bought in the store.
        UnityEngine.Object.FindObjectOfType<IAPManager>().Set("rewardInfo", RewardBanner).Set("rewardParticles", RewardParticles);
        WorldSelectManager worlds = s.worldSelectionScreen.GetComponent<WorldSelectManager>();
        worlds.rewardInfo = RewardBanner;
        worlds.rewardParticles = RewardParticles;
        foreach (ShipStoreInteraction ship in StoreScreen.GetComponentsInChildren<ShipStoreInteraction>(true))
        {
            ship.rewardInfo = RewardBanner;
            ship.rewardParticles = RewardParticles;
        }

        // The menu's play button wobbles while the menu is open.
        s.menuScreen.AddComponent<GraphicObjectsRotator>()
            .Set("rotationTime", 1f)
            .Set("maxDegrees", 8f)
            .Set("autoTurnOn", true)
            .Set("repeat", true)
            .Set("rotatingCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f)))
            .Set("objectsToRotate", new[] { s.menuScreen.transform.Find("PlayButton").gameObject });

        // The continue countdown's last sliver shows as an empty bar.
        Slider countdown = Child<Slider>(s.continueScreen, "ContinueSlider");
        countdown.fillRect = Image("Fill", countdown.gameObject).GetComponent<RectTransform>();
        countdown.gameObject.AddComponent<SliderFillDeactivator>().turnOffValue = 0.05f;

        // Every track section has a glowing lane stripe whose texture streams toward the ship;
        // the blocks share one obstacle material.
        Material laneMaterial = new Material(Shader.Find("Standard")) { name = "Lane", color = new Color(0.3f, 0.9f, 1f) };
        Material obstacleMaterial = new Material(Shader.Find("Standard")) { name = "Obstacle", color = new Color(0.8f, 0.8f, 0.85f) };
        foreach (LevelInfo level in UnityEngine.Object.FindObjectsOfType<LevelInfo>())
        {
            foreach (GameObject section in level.prefabsUsedInLevel)
            {
                GameObject stripe = Obj("LaneStripe", section);
                stripe.transform.localPosition = new Vector3(0f, 0.05f, 100f);
                stripe.AddComponent<MeshRenderer>().sharedMaterial = laneMaterial;
                UVScroller scroller = stripe.AddComponent<UVScroller>();
                scroller.xSpeed = 0f;
                scroller.ySpeed = -2f;
                foreach (MeshActivator block in section.GetComponentsInChildren<MeshActivator>(true))
                {
                    block.GetComponent<MeshRenderer>().sharedMaterial = obstacleMaterial;
                }
            }
        }
        // The run recolours the shared ground; the manager keeps copies of the materials as they
        // were loaded.
        MaterialManager materials = levelManager.gameObject.AddComponent<MaterialManager>();
        materials.levelMaterialList = new List<Material> { UnityEngine.Object.FindObjectOfType<PlanePulseOnPickup>().planeMaterial, laneMaterial };
        materials.obstacleMaterialList = new List<Material> { obstacleMaterial };
    }

    /// <summary>StartRewardInfo shows the one of its type.</summary>
    private static GameObject RewardLabel(string name, GameObject banner, string text)
    {
        GameObject label = Label(name, banner, text).gameObject;
        label.SetActive(false);
        return label;
    }

    /// <summary>The first component of that type and name under root, inactive ones included.</summary>
    private static T Child<T>(GameObject root, string name) where T : Component
    {
        return Array.Find(root.GetComponentsInChildren<T>(true), c => c.name == name);
    }

    // MyParticles' sprite entries are a class private to it: the inspector fills them, here reflection does.
    private static IList ParticleTypes()
    {
        Type entryType = typeof(MyParticles).GetNestedType("ParticleType", BindingFlags.NonPublic);
        IList entries = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(entryType));
        foreach (MyParticles.particleEnum kind in Enum.GetValues(typeof(MyParticles.particleEnum)))
        {
            entries.Add(Activator.CreateInstance(entryType, true)
                .Set("particleEnum", kind)
                .Set("particleSprite", NamedSprite(kind + "_particle")));
        }
        return entries;
    }
}
