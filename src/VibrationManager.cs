/*
 * Static entry points for game feedback. PlayExplosion calls Handheld.Vibrate when vibrations are
 * enabled and SDKVibrations is false, then shakes the camera at 2. PlayFallingBlock shakes at 15,
 * and PlayChain shakes at 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnittyPluginAccess;

public class VibrationManager : MonoBehaviour {

	public static bool SDKVibrations = false;


	private static void PlayEffect(int id){
		if (GameManager.VibrationsEnabled && SDKVibrations) {
		}
	}

	public static void PlayExplosion(){
		if (!SDKVibrations && GameManager.VibrationsEnabled) {
			Handheld.Vibrate ();
		}

        // The shake ignores the vibration setting and needs Singleton<CameraShake>.Instance to
        // have been set by its Awake.
        Singleton<CameraShake>.Instance.StartShake(2f);
	}

	public static void PlayCoinMultiplier(){
	}

	public static void PlayCollectingEnergy(){
	}

	public static void PlayCollectingCoin(){
	}

	public static void PlayNewRecord(){
	}

	public static void PlayButtonClick(){
	}

	public static void PlayAwardReceived(){
	}

    public static void PlayFallingBlock(){
        Singleton<CameraShake>.Instance.StartShake(15f);
    }

	public static void PlayWhoosh(){
    }

	public static void PlayRobotStomp(){
	}

    public static void PlayPrizeMachineClick(){
    }

	/// <summary>
	/// This is a coroutine, so a MonoBehaviour must start it with StartCoroutine; the shake happens
	/// 0.45 s after start.
	/// </summary>
	public static IEnumerator PlayChain(){
		yield return new WaitForSeconds (0.45f);
        Singleton<CameraShake>.Instance.StartShake(10f);
	}

	public static void PlayBoosters(){
	}

	public static void StopBoosters(){
		if (GameManager.VibrationsEnabled && SDKVibrations) {
		}
	}
}
