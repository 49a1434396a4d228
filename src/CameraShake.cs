using UnityEngine;

/// <summary>
/// Shakes the camera around its resting local position. The target should be a child of the
/// object CameraMover moves, so the two do not fight. StartShake gives a kick that dies out over
/// shakeTime; StartShakeContinuous holds a shake until StopShake.
/// </summary>
public class CameraShake : Singleton<CameraShake>
{
    public Transform target;
    [Tooltip("Offset per unit of shake strength")]
    public float amplitudePerStrength = 0.05f;
    [Tooltip("How long a kick takes to die out - in seconds")]
    public float shakeTime = 0.5f;

    private Vector3 restPosition;
    private float kickStrength;
    private float kickTimer;
    private float continuousStrength;

    protected override void Awakened()
    {
        restPosition = target.localPosition;
    }

    public void StartShake(float strength)
    {
        kickStrength = strength;
        kickTimer = shakeTime;
    }

    public void StartShakeContinuous(float strength)
    {
        continuousStrength = strength;
    }

    public void StopShake()
    {
        continuousStrength = 0f;
    }

    private void LateUpdate()
    {
        float strength = continuousStrength;
        if (kickTimer > 0f)
        {
            kickTimer -= Time.deltaTime;
            strength += kickStrength * Mathf.Max(kickTimer, 0f) / shakeTime;
        }

        float amplitude = strength * amplitudePerStrength;
        target.localPosition = restPosition + new Vector3(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0f);
    }
}
