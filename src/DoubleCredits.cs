/*
 * Handles pickup of the credit multiplier powerup. It picks a message in the player's saved
 * language and raises the credit multiplier, which also restarts its countdown inside
 * PowerupManager. It then shows the message, hands the pickup back to its pool and plays a
 * vibration.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleCredits : Powerup
{
	public override void ApplyPowerup ()
	{
        // Any language value without a case of its own gets the English text, the same as EN.
        switch (PlayerPrefsAdapter.Language)
        {
            case (int)LanguageManager.Language.EN:
                infoText = "Coin Multiplier";
                break;
            case (int)LanguageManager.Language.CN:
                infoText = "硬币倍增";
                break;
            case (int)LanguageManager.Language.FR:
                infoText = "MULTIPLICATEUR DE PIÈCES";
                break;
            case (int)LanguageManager.Language.DE:
                infoText = "MÜNZEN VERVIELFACHER";
                break;
            case (int)LanguageManager.Language.KR:
                infoText = "코인 증폭기";
                break;
            case (int)LanguageManager.Language.PL:
                infoText = "MNOŻNIK MONET";
                break;
            case (int)LanguageManager.Language.ES:
                infoText = "Multiplicador de monedas";
                break;
            default:
                infoText = "Coin Multiplier";
                break;
        }

        PowerupManager.SetCreditMultiplier();
        GameManager.ShowInfo (infoText, 2f, 0.3f);
        // The pooled object is the parent, since this effect sits on a child of the collectable;
        // ReturnPowerUp needs that parent to carry PowerupCollectable.
        LevelManager.powerUpsBank.ReturnPowerUp (transform.parent.gameObject);
        VibrationManager.PlayCoinMultiplier();
	}

	/// <summary>
	/// There is nothing to undo here, because the multiplier falls back to 1 through
	/// PowerupManager's own countdown.
	/// </summary>
	public override void Cancel ()
	{
	}
}
