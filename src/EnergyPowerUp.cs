/*
 * Handles pickup of the energy powerup. It picks a message in the player's saved language, refills
 * the player's energy and shows the message. It then returns the pickup's pooled parent object to
 * PowerUpsBank and plays a vibration.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyPowerUp : Powerup
{
	public override void ApplyPowerup ()
	{
        // Any language value without its own case falls back to the English text.
        switch (PlayerPrefsAdapter.Language)
        {
            case (int)LanguageManager.Language.EN:
                infoText = "Energy restored!";
                break;
            case (int)LanguageManager.Language.CN:
                infoText = "能量恢复!";
                break;
            case (int)LanguageManager.Language.FR:
                infoText = "ENERGIE RESTAURÉE!";
                break;
            case (int)LanguageManager.Language.DE:
                infoText = "ENERGIE WIEDERHERGESTELLT!";
                break;
            case (int)LanguageManager.Language.KR:
                infoText = "복원된 에너지!";
                break;
            case (int)LanguageManager.Language.PL:
                infoText = "ENERGIA PRZYWRÓCONA!";
                break;
            case (int)LanguageManager.Language.ES:
                infoText = "ENERGÍA RESTAURADA!";
                break;
            default:
                infoText = "Energy restored!";
                break;
        }
        
        GameManager.Player.RestoreEnergy ();
        GameManager.ShowInfo (infoText , 2f, 0.3f);
        // The parent is the pooled object holding PowerupCollectable; the bank reads its type to
        // pick the matching pool.
        LevelManager.powerUpsBank.ReturnPowerUp (transform.parent.gameObject);
        VibrationManager.PlayCollectingEnergy();
	}

	/// <summary>
	/// The energy refill is instant, so there is nothing to cancel.
	/// </summary>
	public override void Cancel ()
	{
	}
}
