/*
 * Debug screen for analytics and tag manager values. On start it opens an analytics session, logs
 * a screen view carrying custom dimension 1 from a tag manager string plus a test event, and sends
 * them. A coroutine then rewrites an on-screen text once per second with tag manager settings, a
 * stored preference and data layer values. Escape or app quit flushes hits and ends the session.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GTMTest : MonoBehaviour {

	public Text text;

	// Use this for initialization
	void Start () 
	{
		text.enabled = true;
		text.gameObject.SetActive(true);

		GoogleAnalyticsV4.instance.StartSession();
		GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder()
			.SetScreenName("Another screen")
			.SetCustomDimension(1, Singleton<GoogleTagManagerPlugin>.Instance.GetString("customDimensionID")));
		GoogleAnalyticsV4.instance.LogEvent("Test", "ID-NEW2", "def", 1);
		GoogleAnalyticsV4.instance.DispatchHits();

		StartCoroutine(RefreshText());
	}

	IEnumerator RefreshText(){
		// Runs for as long as the coroutine lives; the text is cleared and rebuilt each pass, so
		// values never pile up.
		while (true){
			text.text = string.Empty;
			text.text +=   "\n isOnline: "
				+ !Singleton<GoogleTagManagerPlugin>.Instance.IsDefault();
			text.text +=   "\n coinAmmountPerSection: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetString("coinAmmountPerSection");
			text.text +=   "\n interstitialFromInstallTime: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetString("interstitialFromInstallTime");
			text.text +=   "\n freeGiftMinApplyTime: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetString("freeGiftMinApplyTime");
			text.text +=   "\n videoGiftMaxApplyTime: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetString("videoGiftMaxApplyTime");
			text.text +=   "\n ShipPrice-FourthShip: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetString("ShipPrice-FourthShip");
			text.text +=   "\n GTM_EXP_ID: "
				+ PlayerPrefs.GetString("GTM_EXP_ID");
			text.text +=   "\n dataLayer - expID: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("expID");
			text.text +=   "\n dataLayer - newPlayer: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("IsNewPlayer");
			text.text +=   "\n dataLayer - neverHadExp: "
				+ Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("NeverHadExp");
			yield return new WaitForSeconds(1);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Hits are dispatched both before and after stopping the session, so anything queued
			// before or by the stop gets a send before the app quits.
			GoogleAnalyticsV4.instance.DispatchHits();
			GoogleAnalyticsV4.instance.StopSession();
			GoogleAnalyticsV4.instance.DispatchHits();
			Application.Quit();
		}
	}

	void OnApplicationQuit()
	{
		GoogleAnalyticsV4.instance.DispatchHits();
		GoogleAnalyticsV4.instance.StopSession();
	}

}
