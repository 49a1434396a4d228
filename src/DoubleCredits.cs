using UnityEngine;
using UnityEngine.UI;

public class DoubleCredits : Powerup
{
	public override void ApplyPowerup ()
	{
        switch (PlayerPrefsAdapter.Language)
        {
            case 0://"en":
                infoText = "Coin Multiplier";
                break;
            case 1://"cn":
                infoText = "硬币倍增";
                break;
            case 2://"fr":
                infoText = "MULTIPLICATEUR DE PIÈCES";
                break;
            case 3://"ge":
                infoText = "MÜNZEN VERVIELFACHER";
                break;
            case 4://"kr":
                infoText = "코인 증폭기";
                break;
            case 5://"pl":
                infoText = "MNOŻNIK MONET";
                break;
            case 6://"ssp":
                infoText = "Multiplicador de monedas";
                break;
            default:
                infoText = "Coin Multiplier";
                break;
        }

        PowerupManager.SetCreditMultiplier();
        GameManager.ShowInfo (infoText, 2f, 0.3f);
        LevelManager.powerUpsBank.ReturnPowerUp (transform.parent.gameObject);
        VibrationManager.PlayCoinMultiplier();
	}

	public override void Cancel ()
	{
	}
}
