using UnityEngine;
using UnityEngine.UI;

public class EnergyPowerUp : Powerup
{
	public override void ApplyPowerup ()
	{
        switch (PlayerPrefsAdapter.Language)
        {
            case 0://"en":
                infoText = "Energy restored!";
                break;
            case 1://"cn":
                infoText = "能量恢复!";
                break;
            case 2://"fr":
                infoText = "ENERGIE RESTAURÉE!";
                break;
            case 3://"ge":
                infoText = "ENERGIE WIEDERHERGESTELLT!";
                break;
            case 4://"kr":
                infoText = "복원된 에너지!";
                break;
            case 5://"pl":
                infoText = "ENERGIA PRZYWRÓCONA!";
                break;
            case 6://"ssp":
                infoText = "ENERGÍA RESTAURADA!";
                break;
            default:
                infoText = "Energy restored!";
                break;
        }
        
        GameManager.Player.RestoreEnergy ();
        GameManager.ShowInfo (infoText , 2f, 0.3f);
        LevelManager.powerUpsBank.ReturnPowerUp (transform.parent.gameObject);
        VibrationManager.PlayCollectingEnergy();
	}

	public override void Cancel ()
	{
	}
}
