/*
 * Instantiates the analytics prefab in Awake when no GoogleAnalyticsV4 instance exists yet.
 */
using UnityEngine;

public class SingletonInitializer : MonoBehaviour {

    public GameObject gaPrefab;
	
	void Awake () {
        if (GoogleAnalyticsV4.instance == null)
        {
            Instantiate(gaPrefab);
        }
	}
}
