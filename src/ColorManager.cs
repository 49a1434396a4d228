/*
 * Fades the camera background and the fog colour toward a target set by changeSkyboxColor, moving
 * a speed-scaled fraction of the remaining gap each frame until the two colours match.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {
	public Camera camera;
	public float speed;
	private Color destinationColor;

	private bool changingColor;

	void Start () {

	}
	
	void Update () {
		if (changingColor) {
			Color newColor = Color.Lerp (camera.backgroundColor, destinationColor, 
				Time.deltaTime * speed);
			camera.backgroundColor = newColor;

			RenderSettings.fogColor = newColor;

			if (destinationColor == camera.backgroundColor) {
				changingColor = false;
			}
		}
	}

	public void changeSkyboxColor(Color color){
		destinationColor = color;
		changingColor = true;
	}
}
