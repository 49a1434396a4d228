/*
 * Scales the target uniformly by interpolating between the 16:9 and 4:3 scales according to the
 * screen's height-to-width ratio.
 */
using UnityEngine;

public class RatioScaler : MonoBehaviour {
    
    public RectTransform target;
	public float scale16_9;
	public float scale4_3;

	float ratioFactor;

	void Start () {
		// Lerp between scale values
		CalculateFactor();

		// Here we sets the correct scale
		float finalScale = Mathf.Lerp(scale16_9, scale4_3, ratioFactor);
        target.localScale = new Vector3(finalScale, finalScale, finalScale);
    }

	public float GetScaleFactor(){
		CalculateFactor();
		return ratioFactor;
	}

	void CalculateFactor(){
		float ratio16_9 = 9f/16f;
		float ratio4_3 = 3f/4f;

		float ratioScreenRatio = (float)Screen.height / (float)Screen.width;

		float gap = ratio4_3 - ratio16_9;
		float screenGap = ratioScreenRatio - ratio16_9;

		// A ratio of 9/16 gives 0 and 3/4 gives 1; a 1024x768 screen gives 1. Start's Lerp clamps
		// the factor, but GetScaleFactor returns it unclamped.
		ratioFactor = screenGap/gap;
	}

}
