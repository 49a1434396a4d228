/*
 * Tracks the ship's energy. Each physics step it drains energy at goDown per second, divided by
 * the battery upgrade multiplier, and crashes the ship without an explosion the first time energy
 * drops below 0. Draining is held at 0 for safeTime seconds after each enable. Reset refills
 * energy and clears the empty latch, and PlayerControl reads the level to scale movement.
 */
using UnityEngine;

public class PlayerEnergy : MonoBehaviour
{
    const float MAX_ENERGY = 1f;
    /// <summary>
    /// Reset's start-energy branch applies only while TotalSessionTimes is below this value.
    /// </summary>
    const int TUTORIAL_GAMES_AMOUNT = 0;

    public float startEnergy = 1.0f;
    private float energy;
    public float goDown;
    public float safeTime = 6;
    /// <summary>
    /// The inspector drain rate, saved in Awake so OnEnable can zero goDown and EnableGoDown can
    /// restore it.
    /// </summary>
    private float savedGoDown;

    private bool isEnergyEmpty;

    public PlayerCrash playerCrash;

    public CameraMover cameraMover;

    void Awake()
    {
        savedGoDown = goDown;
    }

    void OnEnable()
    {
        goDown = 0;
        Invoke("EnableGoDown", safeTime);
    }

    void EnableGoDown()
    {
        goDown = savedGoDown;
    }

    void FixedUpdate()
    {
        EnergyDown();
        EnergyIsEnpty();
    }

    void EnergyDown()
    {
        if (!GameManager.DEBUG_MODE)
        {
            // For example, goDown 0.05 with a battery multiplier of 2 drains 0.025 per second.
            float batteryBonus = 1f / PowerupManager.GetMultiplier(UpgradeEnum.Battery);
            energy -= goDown * Time.deltaTime * batteryBonus;
        }
        else debugMode();
    }

    private void debugMode()
    {
        if (!MyDebug.GodMode) energy -= goDown * Time.deltaTime;
    }

    public void ResetEnergy()
    {
        energy = startEnergy;
    }

    public void RestoreEnergy(bool inGame)
    {
        // Energy at or below 0.05 at an in-game refill unlocks the empty-tank achievement before
        // the tank is filled.
        if (energy <= .05f && inGame)
            Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_empty_tank);
        energy = MAX_ENERGY;
    }

    public void Reset(bool inGame = false)
    {
        isEnergyEmpty = false;
        if (GameManager.TotalSessionTimes < TUTORIAL_GAMES_AMOUNT)
        {
            ResetEnergy();
        }
        else
        {
            RestoreEnergy(inGame);
        }
    }

    private void EnergyIsEnpty()
    {
        // isEnergyEmpty latches so the crash fires once until Reset clears it.
        if (energy < 0 && isEnergyEmpty == false)
        {
            playerCrash.Crash(cameraMover.transform.position, false);
            isEnergyEmpty = true;
        }
    }

    public float GetEnergyAmount()
    {
        return energy;
    }
}
