/*
 * Central static access point for powerups, backed by the most recently awakened instance. It
 * holds the multiplier definitions, the pickup list read by PowerupSpawner and the credit
 * multiplier state. A collected powerup goes through OnPowerupCollected, which plays a sound,
 * restarts the pitch-reset coroutine, applies the effect and pulses the plane. Awake must run
 * before any static member is used, and SetAdapter must be called before GetMultiplier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
class PowerUpMultiplierDefinition: Pickup
{
    [SerializeField] private float minValue;
    [SerializeField] private float maxValue;

    public float MinValue { get { return minValue; } }
    public float MaxValue { get { return maxValue; } }

}

public class PowerupManager : MonoBehaviour
{
    [SerializeField] List<PowerUpMultiplierDefinition> powerupDefinitionList;
    List<Pickup> pickUpList;
	private static PowerupManager instance = null;
	private UpgradeToMultiplierAdapter upgradeToMultiplierAdapter;
    private PlanePulseOnPickup planePulseOnPickup;

    /// <summary>
    /// The base credit multiplier duration, in seconds, before upgrade scaling.
    /// </summary>
    const float POWER_UP_TIMER = 5f;
    public float actualTimerMultiplier;

    private float creditMultiplier = 1f;
    private float sharpTurnMultiplier = 1f;

    private float doubleCreditBoostTimer;
    private float upgradedDoubleCreditTime = 1f;
    public float maxTimerMultiplier = 0.1f;
    private bool doubleCreditTimerStarted;
    /// <summary>
    /// Counts pickups collected less than two seconds apart; changePitch sets it back to zero.
    /// </summary>
    public static int collectedBonusesInRow;

    private float collectingTimer = 0f;

    void Awake ()
    {
        instance = this;
        planePulseOnPickup = FindObjectOfType<PlanePulseOnPickup>();
        createPickupList();
        // The coin spawn amount comes from Parameters, not from the inspector, and is stored
        // unscaled.
        PowerUpMultiplierDefinition coin = powerupDefinitionList.Find(x => x.Type == UpgradeEnum.Coins);
        if (coin != null)
        {
            coin.AmountPerSection = Parameters.coinAmmountPerSection;
        }
	}

    void createPickupList()
    {
        pickUpList = new List<Pickup>();
        foreach (PowerUpMultiplierDefinition def in powerupDefinitionList)
        {
            if (def.IsPickup)
            {
                pickUpList.Add(def);
            }
        }
        
    }
	public static void SetAdapter(UpgradeToMultiplierAdapter adapter)
	{
		instance.upgradeToMultiplierAdapter = adapter;
	}

    public static void OnPowerupCollected(Powerup powerup)
    {
        instance.ApplyPowerup(powerup);
    }

    void ApplyPowerup(Powerup powerup)
    {
        SoundManager.PlayPickupSfx(0);
		collectedBonusesInRow ++;
        collectingTimer = 0;
        // Restarting keeps only one timer running, and because collectingTimer was just zeroed,
        // the two-second window starts again.
        StopCoroutine("changePitch");
        StartCoroutine("changePitch");
        powerup.ApplyPowerup();
        planePulseOnPickup.PulseToColor(powerup.planePulseColor);
    }

    /// <summary>
    /// Puts the credit state back to base values. A running countdown exits on its next step,
    /// because doubleCreditTimerStarted is now false.
    /// </summary>
    public static void ResetAll()
    {
        instance.creditMultiplier = 1;
        instance.doubleCreditBoostTimer = 0;
        instance.doubleCreditTimerStarted = false;
    }

    /// <summary>
    /// Adds one step from the base of 1, up to a cap of 6. Five pickups reach 6, which unlocks the
    /// achievement each time 6 is reached; further pickups only refresh the timer.
    /// </summary>
    public static void SetCreditMultiplier()
    {
        if (instance.creditMultiplier < 6)
        {
            instance.creditMultiplier += 1;
			if (instance.creditMultiplier ==  6)
			{
				MultiplierAchievement();
			}
		}
		// The duration is 5 seconds times the upgraded Multiplier value. For example, min 1 and
		// max 3 at upgrade level 10 of 20 give 5 × 2 = 10 seconds.
		instance.doubleCreditBoostTimer = POWER_UP_TIMER * GetMultiplier(UpgradeEnum.Multiplier);
        instance.actualTimerMultiplier = instance.doubleCreditBoostTimer;
        instance.maxTimerMultiplier = instance.doubleCreditBoostTimer;
        instance.doubleCreditTimerStarted = true;
        instance.StopCoroutine("startCountingDownCreditMultiplier");
        instance.StartCoroutine("startCountingDownCreditMultiplier");
    }

	private static void MultiplierAchievement()
	{
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(
			RCAchievement.achievement_booster_frenzy);
	}
    public static float GetCreditMultiplier() 
	{ 
		return instance.creditMultiplier; 
	}

    /// <summary>
    /// Every queried type needs an entry in powerupDefinitionList, because a missing one leaves def
    /// null and the next access throws. The result lies linearly between MinValue and MaxValue
    /// according to the upgrade level.
    /// </summary>
    public static float GetMultiplier(UpgradeEnum type)
    {
        PowerUpMultiplierDefinition def = instance.powerupDefinitionList.Find(x => x.Type == type);
        float minValue = def.MinValue;
        float maxValue = def.MaxValue;
        return instance.upgradeToMultiplierAdapter.GetValue(type, minValue, maxValue);
    }

    //Not changeable
    public static float GetSharpTurnMultiplier() { return instance.sharpTurnMultiplier; }

    public static List<Pickup> GetPickUpList()
    {
        return instance.pickUpList;
    }

	/// <summary>
	/// Adds elapsed time while pickups keep arriving. Once more than two seconds pass without
	/// ApplyPowerup zeroing the timer, the row count and the pickup pitch reset and the loop ends.
	/// </summary>
	private IEnumerator changePitch()
	{
		
		while (collectedBonusesInRow > 0)
		{
			collectingTimer += Time.deltaTime;
			if (collectingTimer > 2)
			{
				collectingTimer = 0;
				collectedBonusesInRow = 0;
				SoundManager.ResetPickupAudioPitch();
			}
			yield return new WaitForFixedUpdate();
		}
	}
    /// <summary>
    /// Runs actualTimerMultiplier down each step; when it drops below zero, the multiplier returns
    /// to 1 and the loop ends. maxTimerMultiplier keeps the full duration.
    /// </summary>
    private IEnumerator startCountingDownCreditMultiplier()
    {
        while (instance.doubleCreditTimerStarted)
        {
            instance.actualTimerMultiplier -= Time.deltaTime;
            if (instance.actualTimerMultiplier < 0)
            {
                instance.creditMultiplier = 1;
                instance.doubleCreditTimerStarted = false;
            }
             yield return new WaitForFixedUpdate();
        }
    }


}
