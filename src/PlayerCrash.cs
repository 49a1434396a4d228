/*
 * Handles the ship's destruction. Crash marks the ship as crashed, hides its shadow and, for an
 * explosion, spawns one particle burst per ship colour halfway to the camera and deactivates the
 * ship. It then plays sound and vibration, raises GameManager.OnCrash and logs the distance and
 * cause to two analytics services at most once every two seconds. SetShipParticlesColor and
 * ConnectShipPosition bind it to the current model and must run before Crash or ActivateShadow.
 */
using UnityEngine;
using UnityEngine.Analytics;
using SelbeDor.MicroAnalytics;

public class PlayerCrash : MonoBehaviour
{
    public ParticleSystem collisionParticles;
    public Color[] shipColors;

    public ShipPosition shipPosition;

    public bool isCrashed;
    /// <summary>
    /// The Time.time of the last logged crash. Because it starts at 0, crashes in the first two
    /// seconds are not logged.
    /// </summary>
    float lastCrashFunctionCall;

    public void SetShipParticlesColor(GameObject shipModel)
    {
        shipColors = shipModel.GetComponent<ShipParticleColors>().particleColors;
    }

    public void ConnectShipPosition(GameObject shipModel)
    {
        shipPosition = shipModel.GetComponentInChildren<ShipPosition>();
    }

    public void Crash(Vector3 cameraPos, bool explosion)
    {
        isCrashed = true;
        // transform.position - (p - cam) / 2 equals the midpoint (p + cam) / 2. For example, ship
        // z 100 and camera z 80 give z 90.
        Vector3 halfWay = (transform.position - (transform.position - cameraPos) / 2);
        shipPosition.DestroyShadow();

        if (explosion)
        {
            // spawn instantiated particles in different colors
            for (int i = 0; i < shipColors.Length; i++)
            {
                // The colour is set on the template before each copy, so each burst starts in its
                // own colour and is destroyed after 6 seconds.
                collisionParticles.startColor = shipColors[i];
                GameObject t = Instantiate(collisionParticles.gameObject, halfWay, Quaternion.identity);
                Destroy(t, 6);
            }
        }
        SoundManager.PlaySfx(SoundManager.SoundEffects.EXPLOSION);
        VibrationManager.PlayExplosion();
        // Only an explosion deactivates the ship; an energy-out crash leaves it active.
        if (explosion) gameObject.SetActive(false);
        GameManager.OnCrash.Invoke();
        // Throttles logging, so repeated crashes within two seconds raise OnCrash each time but
        // are logged once.
        if(lastCrashFunctionCall + 2.0f < Time.time)
        {
            lastCrashFunctionCall = Time.time;
            Singleton<GoogleAnalytics>.Instance.p_googleAnalytics.LogEvent("CrashDistance:", "CrashDistance:", "CrashDistance", GameManager.LevelManager.TotalDistance);
            MicroAnalytics.LogEvent("CrashDistance:", "CrashDistance:", "CrashDistance", GameManager.LevelManager.TotalDistance);
            // The reason is Explosion for the obstacle crash from PlayerControl and EnergyOut for
            // the non-explosive crash from PlayerEnergy.
            Singleton<GoogleAnalytics>.Instance.p_googleAnalytics.LogEvent("CrashReason:", "CrashReason:", "" + (explosion ? "Explosion" : "EnergyOut"), GameManager.LevelManager.TotalDistance);
            MicroAnalytics.LogEvent("CrashReason:", "CrashReason:", "" + (explosion ? "Explosion" : "EnergyOut"), GameManager.LevelManager.TotalDistance);
        }
    }

    private void TurnOffPlayer()
    {
        gameObject.SetActive(false);
    }

    public void ActivateShadow()
    {
        shipPosition.ActivateShadow();
    }

    public void Resurrect()
    {
        isCrashed = false;
    }
}
