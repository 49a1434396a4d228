/*
 * Collects powerups from a distance through a trigger collider. A collider on the PowerUp layer
 * that enters it has its PowerupCollectable, if it has one, told it was collected.
 */
using UnityEngine;

public class PickupMagnet : MonoBehaviour
{
    private int powerupLayer;

    private void Awake()
    {
        // The layer index is cached once. NameToLayer returns -1 for an unknown layer name, and
        // then no collider matches.
        powerupLayer = LayerMask.NameToLayer("PowerUp");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == powerupLayer)
        {
            PowerupCollectable powerupCollectable = other.GetComponent<Collider>().gameObject.GetComponent<PowerupCollectable>();
            if (powerupCollectable != null)
            {
                powerupCollectable.OnCollected();
            }
        }
    }

    public void setScale(float scale)
    {
        // Only the x axis is scaled, by the Magnet upgrade multiplier; y and z stay at 1.
        transform.localScale = new Vector3(PowerupManager.GetMultiplier(UpgradeEnum.Magnet), 1f, 1f);
    }
}
