/*
 * Marks a pooled pickup: it finds its Powerup effect among its children at Start and passes that
 * effect to PowerupManager when collected.
 */
using UnityEngine;

public class PowerupCollectable : MonoBehaviour
{
    public int value;
	private Powerup powerup;
    public UpgradeEnum PowerupType;

    void Start()
    {
        powerup = GetComponentInChildren<Powerup>();
        //Only because legacy issue
        gameObject.layer = LayerMask.NameToLayer("PowerUp");
    }

    public void OnCollected()
    {
        PowerupManager.OnPowerupCollected(powerup);
    }
}
