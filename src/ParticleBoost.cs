/*
 * Scales the size curve and emission rate of a particle system by smoothed 3D-touch pressure.
 * Pressure is sampled ten times a second in a coroutine that restarts each time the object is
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class ParticleBoost : MonoBehaviour
{
    private ParticleSystem particleSystem;
    private PlayerInput playerInput;

    private void Awake()
    {
        particleSystem = GetComponent<ParticleSystem>();
        playerInput = FindObjectOfType<PlayerInput>();
    }

    private void OnEnable()
    {
        StartCoroutine(UpdateParticleSpeed());
    }

    IEnumerator UpdateParticleSpeed()
    {
        yield return 0;
        yield return 0;

        var particleSizeMin = new Vector3(0.3f, 1f, 0f);
        var particleSizeMax = new Vector3(1.5f, 4.5f, 1.2f);

        var pressureLerper = 0f;



        // Without touch pressure support the coroutine ends here and the particle settings are
        // left untouched.
        if (Input.touchPressureSupported)
        {
            while (true)
            {
                var touch = playerInput.Get3DTouch();

                if (touch.isPressureSupported)
                {
                    var pressureLerp = Mathf.InverseLerp(0, touch.maxPressure, touch.pressure);
                    // Takes a fixed 30% step toward the new pressure per 0.1 s tick, not scaled by
                    // frame time; pressureLerper restarts at zero on every enable.
                    pressureLerper = Mathf.Lerp(pressureLerper, pressureLerp, 0.3f);

                    // At 0.5 the curve keys are 0.9, 2.75 and 0.6, and the emission rate below is
                    // 75.
                    var currentSize = Vector3.Lerp(particleSizeMin, particleSizeMax, pressureLerper);
                    var sizeCurve = new AnimationCurve();
                    sizeCurve.AddKey(0f, currentSize.x);
                    sizeCurve.AddKey(0.25f, currentSize.y);
                    sizeCurve.AddKey(1f, currentSize.z);

                    var sizeOverLifetime = particleSystem.sizeOverLifetime;
                    sizeOverLifetime.size = new ParticleSystem.MinMaxCurve(1f, sizeCurve);

                    var emission = particleSystem.emission;
                    emission.rate = new ParticleSystem.MinMaxCurve(Mathf.Lerp(50, 100, pressureLerper));
                }

                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
