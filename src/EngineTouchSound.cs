/*
 * Drives an AudioSource's volume and pitch from smoothed 3D-touch pressure while the game state is
 * Playing, and silences it otherwise.
 */
using UnityEngine;
using System.Collections;

public class EngineTouchSound : MonoBehaviour
{
    private PlayerInput playerInput;
    private AudioSource audioSource;
    private float pressureLerper;

    private void Awake()
    {
        // Started before the fields below are assigned; the coroutine waits one second before it
        // first reads them.
        StartCoroutine(EngineSound());

        playerInput = FindObjectOfType<PlayerInput>();
        audioSource = GetComponent<AudioSource>();
    }

    //Controls the engine sound level while the touch is pressing.
    IEnumerator EngineSound()
    {
        yield return new WaitForSeconds(1);

        while (true)
        {
            var touch = playerInput.Get3DTouch();
            if (touch.isPressureSupported && GameManager.CurrentState == GameManager.GameState.Playing)
            {
                var soundVolumeSettings = PlayerPrefs.GetFloat("SoundVolume", 1);

                var pressureLerp = touch.pressure / touch.maxPressure;
                // Moves a share of Time.deltaTime * 3 toward the new pressure each frame, about 5%
                // at 60 fps, so the sound eases in and out.
                pressureLerper = Mathf.Lerp(pressureLerper, pressureLerp, Time.deltaTime * 3);

                audioSource.volume = Mathf.Lerp(0, 0.7f * soundVolumeSettings, pressureLerper);
                audioSource.pitch = Mathf.Lerp(0.3f, 1.15f, pressureLerper);
            }
            else
            {
                pressureLerper = audioSource.pitch = audioSource.volume = 0;
            }

            yield return 0;
        }
    }
}
