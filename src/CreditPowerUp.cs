using UnityEngine;

/// <summary>
/// The coin: awards its collectable's value times the current coin multiplier.
/// </summary>
public class CreditPowerUp : Powerup
{
	public override void ApplyPowerup ()
	{
        PowerupCollectable collectable = transform.parent.GetComponent<PowerupCollectable>();
        GameManager.AwardCredits((int)(collectable.value * PowerupManager.GetCreditMultiplier()));
        LevelManager.powerUpsBank.ReturnPowerUp (transform.parent.gameObject);
        VibrationManager.PlayCollectingCoin();
	}

	public override void Cancel ()
	{
        // Credits once awarded stay; a coin has nothing to undo.
	}
}
