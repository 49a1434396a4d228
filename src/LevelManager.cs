using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts a run in the chosen world and keeps its track: section prefabs are laid end to end
/// ahead of the ship, each with its pickups, and recycled once far enough behind it. The world's
/// opening is laid in prefab order until its LevelInfo is complete, then sections are drawn at
/// random.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static PowerUpsBank powerUpsBank;

    [Tooltip("How far ahead of the ship the track is laid")]
    public float viewDistance = 600f;
    [Tooltip("How far behind the ship a section must end before it is recycled")]
    public float recycleDistance = 100f;
    [Tooltip("Devices with less memory than this (in MB) get the low quality level")]
    public int lowMemorySize = 1024;
    public int lowQualityLevel = 0;
    public int highQualityLevel = 2;

    [System.NonSerialized]
    public int TotalDistance;

    private LevelInfo[] levels;
    private LevelInfo actualLevel;
    private ColorManager colorManager;
    private PowerupSpawner powerupSpawner;
    private PickupMagnet pickupMagnet;

    private List<GameObject> activeSections = new List<GameObject>();
    private List<GameObject> freeSections = new List<GameObject>();
    private Dictionary<GameObject, GameObject> prefabOfSection = new Dictionary<GameObject, GameObject>();
    private float nextSectionZ;
    private int laidSections;

    void Awake()
    {
        powerUpsBank = FindObjectOfType<PowerUpsBank>();
        colorManager = FindObjectOfType<ColorManager>();
        powerupSpawner = FindObjectOfType<PowerupSpawner>();
        pickupMagnet = FindObjectOfType<PickupMagnet>();
        // Same order as LevelChanger's list, so its index means the same world here.
        levels = FindObjectOfType<LevelChanger>().GetComponentsInChildren<LevelInfo>();
    }

    public void SetQuality()
    {
        QualitySettings.SetQualityLevel(SystemInfo.systemMemorySize < lowMemorySize ? lowQualityLevel : highQualityLevel);
    }

    /// <summary>
    /// The ship's upgrades reach PowerupManager here, before the run's first physics step.
    /// </summary>
    public void ChooseLevel(int levelIndex)
    {
        actualLevel = levels[levelIndex];
        GameManager.SelectedWorldID = actualLevel.worldID;
        colorManager.changeSkyboxColor(actualLevel.skyboxColor);

        ShipItemInfo ship = GameManager.ShipsInfo.GetShipItemInfo(GameManager.ShipsInfo.selectedShip);
        PowerupManager.SetAdapter(new UpgradeToMultiplierAdapter(ship.upgradeInfoList));
        PowerupManager.ResetAll();
        pickupMagnet.setScale(PowerupManager.GetMultiplier(UpgradeEnum.Magnet));

        GameManager.StartRun();

        while (activeSections.Count > 0)
        {
            RecycleSection(activeSections[0]);
        }
        nextSectionZ = GameManager.Player.transform.position.z;
        laidSections = 0;
        TotalDistance = 0;
        UpdateTrack();
    }

    void Update()
    {
        if (actualLevel != null)
        {
            UpdateTrack();
        }
    }

    private void UpdateTrack()
    {
        float shipZ = GameManager.Player.transform.position.z;
        while (nextSectionZ < shipZ + viewDistance)
        {
            LayNextSection();
        }
        while (activeSections.Count > 0 && FarEdge(activeSections[0].GetComponent<BlockDetails>()) < shipZ - recycleDistance)
        {
            RecycleSection(activeSections[0]);
        }
    }

    private void LayNextSection()
    {
        GameObject[] prefabs = actualLevel.prefabsUsedInLevel;
        GameObject prefab = actualLevel.IsComplete() ? prefabs[Random.Range(0, prefabs.Length)] : prefabs[laidSections % prefabs.Length];
        GameObject section = GetSection(prefab);

        // The section's near edge (its nearer marker) goes where the previous one ended.
        BlockDetails block = section.GetComponent<BlockDetails>();
        section.transform.position = new Vector3(prefab.transform.position.x, prefab.transform.position.y, nextSectionZ);
        float nearEdge = Mathf.Min(block.StartLeft.position.z, block.EndRight.position.z);
        section.transform.position += Vector3.forward * (nextSectionZ - nearEdge);
        nextSectionZ += block.GetLength();

        powerupSpawner.SpawnPowerUp(section, powerUpsBank);
        activeSections.Add(section);
        actualLevel.NextSection();
        laidSections++;
    }

    private float FarEdge(BlockDetails block)
    {
        return Mathf.Max(block.StartLeft.position.z, block.EndRight.position.z);
    }

    /// <summary>
    /// Reuses a recycled copy of the prefab when there is one.
    /// </summary>
    private GameObject GetSection(GameObject prefab)
    {
        GameObject section = freeSections.Find(x => prefabOfSection[x] == prefab);
        if (section == null)
        {
            section = Instantiate(prefab);
            section.transform.parent = transform;
            prefabOfSection.Add(section, prefab);
        }
        else
        {
            freeSections.Remove(section);
            section.SetActive(true);
        }
        return section;
    }

    /// <summary>
    /// Pickups go back to the bank while the section is still active, so they are found.
    /// </summary>
    private void RecycleSection(GameObject section)
    {
        PowerupSpawner.Reset(section, powerUpsBank);
        section.SetActive(false);
        activeSections.Remove(section);
        freeSections.Add(section);
    }
}
