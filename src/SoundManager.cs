using UnityEngine;

/// <summary>
/// Static access to the game's sounds. Effects play at the "SoundVolume" setting; the pickup
/// sound rises in pitch for pickups in a row; the music slows while the ship sinks for lack of
/// energy and comes back once loweringPitchOn is cleared.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum SoundEffects
    {
        EXPLOSION,
        BOOSTERS_ON
    }

    public static bool loweringPitchOn;

    public AudioSource sfxSource;
    public AudioSource pickupSource;
    public AudioSource musicSource;
    [Tooltip("One clip per SoundEffects value, in its order")]
    public AudioClip[] soundEffectClips;
    public AudioClip[] pickupClips;
    public float pickupPitchStep = 0.05f;
    public float maxPickupPitch = 1.5f;
    [Tooltip("Music pitch when the energy is gone")]
    public float minFallingPitch = 0.6f;
    public float pitchRestoreSpeed = 2f;

    private static SoundManager instance;

    private static float Volume
    {
        get { return PlayerPrefs.GetFloat("SoundVolume", 1); }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (!loweringPitchOn)
        {
            musicSource.pitch = Mathf.Lerp(musicSource.pitch, 1f, pitchRestoreSpeed * Time.deltaTime);
        }
    }

    public static void PlaySfx(SoundEffects effect)
    {
        instance.sfxSource.PlayOneShot(instance.soundEffectClips[(int)effect], Volume);
    }

    /// <summary>
    /// Each pickup already collected in the current row raises the pitch one step.
    /// </summary>
    public static void PlayPickupSfx(int index)
    {
        instance.pickupSource.pitch = Mathf.Min(1f + instance.pickupPitchStep * PowerupManager.collectedBonusesInRow, instance.maxPickupPitch);
        instance.pickupSource.PlayOneShot(instance.pickupClips[index], Volume);
    }

    public static void ResetPickupAudioPitch()
    {
        instance.pickupSource.pitch = 1f;
    }

    /// <summary>
    /// energyRatio is the energy over the slider's empty mark: 1 keeps the pitch, 0 gives
    /// minFallingPitch.
    /// </summary>
    public static void LowerPitchOnFalling(float energyRatio)
    {
        loweringPitchOn = true;
        instance.musicSource.pitch = Mathf.Lerp(instance.minFallingPitch, 1f, energyRatio);
    }
}
