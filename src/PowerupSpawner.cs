/*
 * Places pooled pickups on the spawn points of a level section. For each point it walks
 * PowerupManager's pickup list in order, rolls a chance for each matching type and attaches the
 * first object the bank hands out. Energy points only consider Battery, and the other points only
 * non-Battery types. Start must run after PowerupManager's Awake so that the list exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupSpawner : MonoBehaviour
{
    private int coinCounter;
    private bool selected;
    private bool spawned;
    private List<Pickup> pickups;

    int spawnPointsNumber;
    int energySpawnPointsNumber;

	private int maxCoinCounter = 4;
    private float chancesForDoublePickUp = 0.1f;
    private float chancesForCredit1 = 0.75f; 
    private float chancesForEnergy = 0.8f;

    void Start()
    {
        pickups = PowerupManager.GetPickUpList();
    }

    public void SpawnPowerUp(GameObject levelSection, PowerUpsBank powerUpBank){
        PowerupSpawnPoint[] spawnPoints = levelSection.GetComponentsInChildren<PowerupSpawnPoint>();

        if (spawnPoints.Length == 0)
        {
            Debug.LogWarning("Attempting to spawn powerup, but no spawn points found in block " + levelSection.name);
            return;
        }

        // Energy and regular points are counted separately, because each pickup's amount per
        // section is spread only over the points it may use.
        CountPickUpsNumber(spawnPoints);

        foreach (PowerupSpawnPoint point in spawnPoints)
        {
            GameObject go = null;
            spawned = false;
            foreach (Pickup pickup in pickups)
            {
                if (point.spawnEnergy && pickup.Type == UpgradeEnum.Battery)
                {
                    go = spawn(pickup, powerUpBank, energySpawnPointsNumber);
                }
                else if (!point.spawnEnergy && pickup.Type != UpgradeEnum.Battery)
                {
                    go = spawn(pickup, powerUpBank, spawnPointsNumber);
                }

                // The first pickup that yields an object takes the point, and the remaining
                // pickups get no roll, so the order of the list sets priority.
                if (go != null)
                {
                    go.transform.parent = point.transform;
                    go.transform.position = point.transform.position;
                    break;
                }
            }
            

        }
    }

    GameObject spawn(Pickup pickup, PowerUpsBank powerUpBank, int pointsNumber)
    {
        GameObject powerUpGO = null;
        // The chance per point is the section amount split over the matching points; for example,
        // 0.75 over 3 regular points gives 0.25. An amount at or above the point count makes the
        // spawn certain.
        var amountPerSpawn = pickup.AmountPerSection / pointsNumber;
        float value = Random.Range(0, 1.0f); // it can be removed here and added in above's if, but I decided to leave that to keep logic separated
        // A successful roll for a type without a pool, such as Magnet, still returns null, so the
        // loop tries the next pickup.
        if (value < amountPerSpawn)
        {
            powerUpGO = powerUpBank.GetPowerUp(pickup.Type);
            spawned = true;
        }
        return powerUpGO;
    }

    
	private void CountPickUpsNumber(PowerupSpawnPoint[] spawnPoints)
	{
		spawnPointsNumber = 0;
		energySpawnPointsNumber = 0;
		foreach (PowerupSpawnPoint point in spawnPoints)
			if (point.spawnEnergy)
				energySpawnPointsNumber++;
			else
				spawnPointsNumber++;
	}

	/// <summary>
	/// Sends every PowerupCollectable under the block back to its pool. Collectables whose type has
	/// no pool stay in place.
	/// </summary>
	public static void Reset(GameObject block, PowerUpsBank powerUpBank)
	{
        PowerupCollectable[] powerups = block.GetComponentsInChildren<PowerupCollectable>();
        if (powerups.Length == 0)
        {
            return;
        }

        foreach (PowerupCollectable powerup in powerups)
        {
            powerUpBank.ReturnPowerUp(powerup.gameObject);
        }
	}
}
