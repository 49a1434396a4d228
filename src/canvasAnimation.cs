/*
 * Each time the object is enabled, slides this RectTransform horizontally along a curve for
 * duration seconds, then deactivates it. Start deactivates the object at first, so it plays only
 * on later enables. The offset from the layout position saved in Awake is blend times the screen
 * width minus half that width.
 */
using UnityEngine;
using System.Collections;

public class canvasAnimation : MonoBehaviour {

	[SerializeField]
	private AnimationCurve xPositionOverTime;

	[SerializeField]
	private float duration;

	private float phase;
	private float time;

	private Vector3 startPos;
	private RectTransform rectTransform;

	void Awake(){
		rectTransform = GetComponent<RectTransform>();
		startPos = rectTransform.localPosition;
	}

	void OnEnable() {
		phase = 0;
		time = 0;

		StartCoroutine (animation ());
	}

	void Start(){
		gameObject.SetActive(false);
	}

	IEnumerator animation()
	{
		while (true)
		{
			time += Time.deltaTime;

			// If duration is zero or less, the first frame breaks at once and the object
			// deactivates without moving.
			if (time >= duration)
				break;

			phase = Mathf.Repeat(time, duration);
			phase = phase / duration;

			float blend = xPositionOverTime.Evaluate(phase);

			float newXPos = (blend * Screen.width) - (Screen.width / 2);

			Vector3 newPosition = new Vector3(startPos.x + newXPos, startPos.y, startPos.z);
			rectTransform.localPosition = newPosition;

			yield return null;
		}
		gameObject.SetActive(false);
	}
}
