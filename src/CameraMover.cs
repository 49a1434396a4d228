using UnityEngine;

/// <summary>
/// Keeps the camera at offset from the ship: z and height follow at once, x eases after it. The
/// camera rolls with the ship's lean (scaled by the start ramp) and drops back while boosters are
/// on.
/// </summary>
public class CameraMover : MonoBehaviour
{
    public PlayerControl player;
    public Vector3 offset = new Vector3(0f, 12f, -25f);
    [Tooltip("How fast the camera eases to the ship's x - per second")]
    public float followSpeedX = 5f;
    [Tooltip("Camera roll per degree of the ship's lean")]
    public float rollFactor = 0.3f;
    [Tooltip("The largest camera roll - in degrees")]
    public float maxRotation = 10f;
    [Tooltip("How far the camera drops back at full booster effect")]
    public float boosterDistance = 5f;

    [HideInInspector]
    public float boosterEffect;

    private float maxRotationMultiplier = 1f;

    /// <summary>
    /// Called from PlayerControl.Awake too, so it uses only inspector values.
    /// </summary>
    public void Reset()
    {
        boosterEffect = 0f;
        transform.position = player.transform.position + offset;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0f);
    }

    public void SetMaxRotationMultiplier(float multiplier)
    {
        maxRotationMultiplier = multiplier;
    }

    /// <summary>
    /// Runs in every physics step after the ship has moved.
    /// </summary>
    public void NormalFunction()
    {
        Vector3 position = player.transform.position + offset + Vector3.back * boosterEffect * boosterDistance;
        position.x = Mathf.Lerp(transform.position.x, position.x, followSpeedX * Time.deltaTime);
        transform.position = position;

        float maxRoll = maxRotation * maxRotationMultiplier;
        Vector3 rotation = transform.eulerAngles;
        rotation.z = Mathf.Clamp(player.GetHorizontalTilt() * rollFactor, -maxRoll, maxRoll);
        transform.eulerAngles = rotation;
    }
}
