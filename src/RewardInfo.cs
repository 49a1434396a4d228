/*
 * Slides a reward banner across the screen on each activation, fading an optional background and
 * turning on particles. Start deactivates the object, so StartRewardInfo is the entry point. It
 * activates the object, which triggers OnEnable to reset the clock and start the coroutines, and
 * it shows only the panel that matches the type string. When duration elapses, the animation
 * coroutine deactivates the object and the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RewardInfo : MonoBehaviour {
    [SerializeField]
	private CanvasGroup background;
	[SerializeField]
	private GameObject[] particles;
    [SerializeField]
    private GameObject bgImage;
    [SerializeField]
    private GameObject coinReward;
    [SerializeField]
    private GameObject shipReward;
    [SerializeField]
    private GameObject worldReward;
    [SerializeField]
    private AnimationCurve xPositionOverTime;
	[SerializeField]
	private AnimationCurve backgroundFade;
    [SerializeField]
    private float duration;

	private float phase;
	private float time;

	private Vector3 startPos;
	private RectTransform rectTransform;


    void Awake(){
        rectTransform = GetComponent<RectTransform>();
        // The position is captured once, so every run offsets from the layout position rather than
        // from where the previous run left the banner.
        startPos = rectTransform.localPosition;
    }

    void OnEnable() {
        phase = 0;
        time = 0;

        if (background) {
            background.alpha = 0;
            // Enable the bg object
            background.gameObject.SetActive (true);
            bgImage.SetActive (true);
        }

        StartCoroutine (animation ());

		// Particles are switched on one every 0.05 s, and this script only ever turns them on.
		if (particles.Length > 0) {
            StartCoroutine(startParticles());
		}
    }

    void Start(){
        gameObject.SetActive(false);
        if(background){
            background.gameObject.SetActive(false);
        }
    }

    public void StartRewardInfo(string type) {
        gameObject.SetActive(true);
        coinReward.SetActive(false);
        shipReward.SetActive(false);
        worldReward.SetActive(false);
        // An unrecognised type leaves all three panels hidden while the banner still animates.
        switch (type) {
            case "Coins":
                coinReward.SetActive(true);
                break;
            case "Ship":
                shipReward.SetActive(true);
                break;
            case "World":
                worldReward.SetActive(true);
                break;
        }
    }

	IEnumerator startParticles() {
		for (int i = 0; i < particles.Length; i++) {
			yield return new WaitForSeconds (0.05f);
			particles [i].SetActive (true);
		}
	}

    IEnumerator animation()
    {
        while (true)
        {
            time += Time.deltaTime;

            if (time >= duration) {
				break;
			}

            // Time is below duration here, so Repeat leaves it unchanged and phase runs from 0 to
            // just under 1.
            phase = Mathf.Repeat(time, duration);
            phase = phase / duration;

            float blend = xPositionOverTime.Evaluate(phase);

            // A blend of 0 puts the banner half a screen width left of its start and 1 puts it
            // half a width right. For example, width 1080 with blend 0.25 gives 270 - 540 = -270.
            float newXPos = (blend * Screen.width) - (Screen.width / 2);

            Vector3 newPosition = new Vector3(startPos.x + newXPos, startPos.y, startPos.z);
            rectTransform.localPosition = newPosition;

			blend = backgroundFade.Evaluate(phase);

			if(background){
				background.alpha = blend;
			}

			yield return null;
        }
        gameObject.SetActive(false);
        if(background){
            background.gameObject.SetActive(false);
        }
    }
}
