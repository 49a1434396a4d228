using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The run: the worlds and their track sections, the player and its ship, the camera,
/// the HUD, the pickups and their pool, sounds. Later areas use the static fields below.
/// </summary>
public static partial class Scenes
{
    public static PlayerControl player;
    public static LevelChanger levelChanger;
    public static LevelManager levelManager;
    public static CameraMover cameraMover;
    /// <summary>The ship model the player starts with (the first ship of the store).</summary>
    public static GameObject defaultShip;

    private static Material groundMaterial;

    static partial void BuildRun(MainScene s)
    {
        groundMaterial = new Material(Shader.Find("Standard")) { color = new Color(0.2f, 0.2f, 0.25f) };
        Obj("PlanePulseOnPickup").AddComponent<PlanePulseOnPickup>().planeMaterial = groundMaterial;

        // The worlds, in worldID order: LevelChanger and LevelManager index them the same way.
        GameObject worlds = Obj("Worlds");
        levelChanger = worlds.AddComponent<LevelChanger>();
        World(worlds, 1, "CUBUS", new Color(0.3f, 0.6f, 0.9f));
        World(worlds, 2, "DESERTUM", new Color(0.9f, 0.6f, 0.3f));
        World(worlds, 3, "SPHAERA", new Color(0.6f, 0.3f, 0.8f));
        levelManager = Obj("LevelManager").AddComponent<LevelManager>();

        // Camera: CameraMover moves the rig, the shake moves the camera inside it.
        GameObject rig = Obj("CameraRig");
        cameraMover = rig.AddComponent<CameraMover>();
        GameObject cam = Obj("MainCamera", rig);
        ColorManager colors = rig.AddComponent<ColorManager>();
        colors.camera = cam.AddComponent<Camera>();
        colors.speed = 2f;
        Obj("CameraShake").AddComponent<CameraShake>().target = cam.transform;

        // HUD. The energy bar stays findable while the HUD is closed: a ship model swapped in
        // from the menu (ShipPosition.Awake) looks it up.
        Slider slider = UIObj("EnergySlider", s.canvas).AddComponent<Slider>();
        slider.fillRect = Image("Fill", slider.gameObject).GetComponent<RectTransform>();
        EnergySlider energySlider = slider.gameObject.AddComponent<EnergySlider>();
        energySlider.empty = 0.25f;
        energySlider.blinkSpeedChange = 0.5f;
        energySlider.lowEnergy = Label("LowEnergy", s.gameScreen, "LOW ENERGY").gameObject;
        energySlider.lowEnergy.AddComponent<CanvasGroup>();
        RadialTimer radial = UIObj("RadialTimer", s.gameScreen).AddComponent<RadialTimer>();
        radial.timer = Image("Timer", radial.gameObject).gameObject;
        radial.multiplierIcon = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            radial.multiplierIcon[i] = Label("Multiplier", radial.gameObject, "x" + (i + 2)).gameObject;
            radial.multiplierIcon[i].SetActive(false);
        }
        radial.offset = new Vector3(0f, -150f, 0f);
        radial.speed = 3f;

        defaultShip = ShipModel("Starter", new Color(0.2f, 0.9f, 1f), Color.white);

        GameObject go = Obj("Player");
        go.transform.position = new Vector3(0f, 6f, 0f);
        Box(go, new Vector3(4f, 2f, 6f), true);
        PlayerCrash crash = go.AddComponent<PlayerCrash>();
        PlayerEnergy energy = go.AddComponent<PlayerEnergy>();
        energy.goDown = 0.05f;
        energy.playerCrash = crash;
        energy.cameraMover = cameraMover;
        PlayerInput input = go.AddComponent<PlayerInput>();
        input.padC = UnityEngine.Object.FindObjectOfType<PadController>();
        input.inputSmoothing = new AnimationCurve(new Keyframe(-1f, -1f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
        player = go.AddComponent<PlayerControl>();
        player.playerCrash = crash;
        player.cameraMover = cameraMover;
        player.defaultShipPrefab = defaultShip;
        player.startMultiplierCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
        player.speed = 100f;
        player.steerSpeed = 0.4f;
        player.timeRisesMultiplier = 4f;
        player.lowEnergyPercentage = 50f;
        player.yaw = 0.3f;
        player.pitch = 0.2f;
        go.AddComponent<AudioSource>();
        go.AddComponent<EngineTouchSound>();
        cameraMover.player = player;
        energySlider.playerEnergy = energy;
        energySlider.playerControler = player;

        GameObject magnet = Obj("PickupMagnet", go);
        magnet.AddComponent<PickupMagnet>();
        Box(magnet, new Vector3(10f, 6f, 14f), true);
        GameObject activator = Obj("ObstaclesActivator", go);
        activator.tag = "ObstaclesActivator";
        Box(activator, new Vector3(100f, 40f, 20f), true).center = new Vector3(0f, 0f, 300f);

        // Pickups: the definitions (multiplier before coin, so a point gets a multiplier by its
        // chance, else a coin), the pool and the spawner.
        PowerupManager powerups = Obj("PowerupManager").AddComponent<PowerupManager>();
        Type defType = typeof(PowerupManager).Assembly.GetType("PowerUpMultiplierDefinition");
        IList defs = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(defType));
        defs.Add(Definition(defType, UpgradeEnum.Battery, true, 0.5f, false, 1f, 2f));
        defs.Add(Definition(defType, UpgradeEnum.Multiplier, true, 0.8f, false, 1f, 2f));
        defs.Add(Definition(defType, UpgradeEnum.Coins, true, 0f, true, 1f, 2f));
        defs.Add(Definition(defType, UpgradeEnum.Magnet, false, 0f, false, 1f, 3f));
        powerups.Set("powerupDefinitionList", defs);
        PowerUpsBank bank = Obj("PowerUpsBank").AddComponent<PowerUpsBank>();
        bank.EnergyPrefab = Pickup<EnergyPowerUp>("Energy", UpgradeEnum.Battery, 0, new Color(0.2f, 1f, 0.2f));
        bank.CreditPrefab = Pickup<CreditPowerUp>("Credit", UpgradeEnum.Coins, 1, new Color(1f, 0.9f, 0.1f));
        bank.MultiplierPrefab = Pickup<DoubleCredits>("Multiplier", UpgradeEnum.Multiplier, 0, new Color(1f, 0.2f, 1f));
        bank.Empty = Prefab("Empty");
        Obj("PowerupSpawner").AddComponent<PowerupSpawner>();

        SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
        sound.sfxSource = sound.gameObject.AddComponent<AudioSource>();
        sound.pickupSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.soundEffectClips = new[] { AudioClip.Create("Explosion", 44100, 1, 44100, false), AudioClip.Create("BoostersOn", 22050, 1, 44100, false) };
        sound.pickupClips = new[] { AudioClip.Create("Pickup", 11025, 1, 44100, false) };
    }

    /// <summary>
    /// A ship model: particle colours for the crash, its engine particles, ShipPosition and its own
    /// ShadowShip (ShipPosition unparents it on Start and destroys it with the model).
    /// </summary>
    public static GameObject ShipModel(string name, params Color[] particleColors)
    {
        GameObject ship = Prefab(name);
        ship.AddComponent<ShipParticleColors>().particleColors = particleColors;
        ShipPosition position = ship.AddComponent<ShipPosition>();
        position.OffsetFrom = new Vector3(0f, 0f, -1f);
        position.OffsetTo = new Vector3(0f, 0f, -6f);
        GameObject engine = Obj("Engine", ship);
        engine.AddComponent<ParticleSystem>();
        engine.AddComponent<MeshRenderer>();
        engine.AddComponent<ParticleBoost>();
        Obj("ShadowShip", ship).transform.localPosition = new Vector3(0f, -5.9f, 0f);
        return ship;
    }

    private static void World(GameObject worlds, int id, string name, Color sky)
    {
        LevelInfo info = Obj(name, worlds).AddComponent<LevelInfo>();
        info.worldID = id;
        info.skyboxColor = sky;
        info.prefabsUsedInLevel = new[] { Section(name + "_Open", 0), Section(name + "_Pillar", 1), Section(name + "_Blocks", 2) };
        // The opening: the three sections once in order, then at random.
        Obj("Opening", info.gameObject).AddComponent<LevelSection>().Length = 3;
    }

    /// <summary>
    /// A 200 m section: ground, walls along both sides (the middle lane is clear), a row of 60
    /// pickup points in the middle (more than the most coins a section asks for) and an energy
    /// point off it; kind 1 adds an invincibility bonus off the middle and a pillar that falls
    /// toward the track after it, kind 2 blocks whose meshes the activator ahead of the ship turns on.
    /// </summary>
    private static GameObject Section(string name, int kind)
    {
        GameObject section = Prefab(name);
        BlockDetails block = section.AddComponent<BlockDetails>();
        block.StartLeft = Obj("StartLeft", section).transform;
        block.StartLeft.localPosition = new Vector3(-30f, 0f, 0f);
        block.EndRight = Obj("EndRight", section).transform;
        block.EndRight.localPosition = new Vector3(30f, 0f, 200f);
        GameObject plane = Obj("Plane", section);
        plane.transform.localPosition = new Vector3(0f, 0f, 100f);
        plane.AddComponent<MeshRenderer>().sharedMaterial = groundMaterial;
        Obstacle("WallLeft", section, new Vector3(-32f, 8f, 100f), new Vector3(4f, 16f, 160f));
        Obstacle("WallRight", section, new Vector3(32f, 8f, 100f), new Vector3(4f, 16f, 160f));
        for (int i = 0; i < 60; i++)
        {
            Obj("PowerupSpawnPoint", section).AddComponent<PowerupSpawnPoint>().transform.localPosition = new Vector3(0f, 6f, 8f + 3.2f * i);
        }
        PowerupSpawnPoint energyPoint = Obj("EnergySpawnPoint", section).AddComponent<PowerupSpawnPoint>();
        energyPoint.spawnEnergy = true;
        energyPoint.transform.localPosition = new Vector3(kind == 1 ? 12f : -12f, 6f, 110f);
        if (kind == 1)
        {
            // Part of the section, not of the pool: the bank leaves a Magnet-typed collectable be.
            GameObject bonus = Obj("InsensivityBonus", section);
            bonus.transform.localPosition = new Vector3(-12f, 6f, 60f);
            bonus.AddComponent<PowerupCollectable>().PowerupType = UpgradeEnum.Magnet;
            Box(bonus, new Vector3(3f, 3f, 3f), true);
            InsensivityBonus insensivity = Obj("InsensivityBonusPowerup", bonus).AddComponent<InsensivityBonus>();
            insensivity.insensivityTime = 5f;
            insensivity.fadeInTime = 0.3f;
            insensivity.creditBonus = 50;
            insensivity.infoText = "INVINCIBLE";
            insensivity.planePulseColor = new Color(0.3f, 0.6f, 1f);

            FallingPillar pillar = Obj("FallingPillar", section).AddComponent<FallingPillar>();
            pillar.transform.localPosition = new Vector3(-26f, 10f, 150f);
            pillar.motionCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
            pillar.Zoffset = 120f;
            pillar.Direction = Directions.right;
            pillar.DegreesToRotate = 80f;
            Obstacle("PillarBody", pillar.gameObject, Vector3.zero, new Vector3(4f, 20f, 4f));
        }
        if (kind == 2)
        {
            foreach (float x in new[] { -20f, 20f })
            {
                GameObject blockMesh = Obstacle("Block", section, new Vector3(x, 5f, 140f), new Vector3(6f, 10f, 6f));
                blockMesh.AddComponent<MeshRenderer>().enabled = false;
                blockMesh.AddComponent<MeshActivator>();
            }
        }
        return section;
    }

    private static GameObject Obstacle(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        GameObject obstacle = Obj(name, parent);
        obstacle.tag = "Obstackle";
        obstacle.transform.localPosition = position;
        Box(obstacle, size);
        return obstacle;
    }

    /// <summary>A pickup: the collectable (a trigger) with its Powerup on a child.</summary>
    private static GameObject Pickup<T>(string name, UpgradeEnum type, int value, Color pulse) where T : Powerup
    {
        GameObject pickup = Prefab(name);
        PowerupCollectable collectable = pickup.AddComponent<PowerupCollectable>();
        collectable.PowerupType = type;
        collectable.value = value;
        Box(pickup, new Vector3(3f, 3f, 3f), true);
        Obj(name + "Powerup", pickup).AddComponent<T>().planePulseColor = pulse;
        return pickup;
    }

    private static object Definition(Type defType, UpgradeEnum type, bool pickup, float amount, bool changeAmount, float min, float max)
    {
        object def = Activator.CreateInstance(defType, true);
        def.Set("type", type).Set("isPickup", pickup).Set("amountPerSection", amount).Set("changePickupAmount", changeAmount)
            .Set("minValue", min).Set("maxValue", max);
        return def;
    }
}
