/*
 * Brightens the ship's particle materials toward white as 3D-touch pressure rises during play.
 * Start records each particle renderer's original material color. Update smooths the normalized
 * pressure and blends each stored color up to halfway toward white. When pressure is unsupported
 * or the game is not playing, the colors keep their last values.
 */
using System.Collections.Generic;
using UnityEngine;

using UnittyPluginAccess;

public class ShipParticleColors : MonoBehaviour {
	public Color[] particleColors;

	Dictionary<Renderer, Color> renderersWithColors = new Dictionary<Renderer, Color> ();

	float pressureLerper;

	PlayerInput playerInput;

	// Use this for initialization
	void Start () {
		var ps = GetComponentsInChildren<ParticleSystem> ();
		playerInput = FindObjectOfType<PlayerInput>();
		foreach (var p in ps) {
			// Renderer.material gives each renderer its own material instance, so tinting one does
			// not change others that share the asset.
			if (p.GetComponent<Renderer> () != null && p.GetComponent<Renderer> ().material != null) {
				var mat = p.GetComponent<Renderer> ().material;
				renderersWithColors.Add (p.GetComponent<Renderer> (), new Color (mat.color.r, mat.color.g, mat.color.b, mat.color.a));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
        PlayerInput.Touch3D touch = playerInput.Get3DTouch ();
		if (touch.isPressureSupported && GameManager.CurrentState == GameManager.GameState.Playing) {
            
			float normalizedPressure = touch.pressure/touch.maxPressure;

            // This is exponential smoothing at rate 2 per second; at 60 fps, each frame closes
            // about 3% of the remaining gap.
            pressureLerper = Mathf.Lerp (pressureLerper, normalizedPressure, Time.deltaTime * 2);

			foreach (var colors in renderersWithColors) {
				// A pressureLerper of 1 yields the midpoint between the original color and white,
				// so full pressure brightens by at most half.
				colors.Key.material.color = Color.Lerp (colors.Value, Color.Lerp (colors.Value, Color.white, 0.5f), pressureLerper);
			}
		}
	}
}
