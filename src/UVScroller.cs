/*
 * Scrolls the renderer's main texture offset at constant speeds per second.
 */
using UnityEngine;

public class UVScroller : MonoBehaviour {

	[Tooltip("Speed to scroll in the X direction")]
	public float xSpeed = 1.0f;
	[Tooltip("Speed to scroll in the Y direction")]
	public float ySpeed = 0.0f;

	float x = 0;
	float y = 0;

	void Start () {
	}

	void Update(){
		x += xSpeed * Time.deltaTime;
		y += ySpeed * Time.deltaTime;
		// The offsets accumulate without wrapping, and the material used is the renderer's own
		// instance.
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(x, y);
	}
}
