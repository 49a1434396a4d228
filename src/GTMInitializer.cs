/*
 * Creates the tag manager prefab in Awake unless a plugin instance already exists.
 */
using UnityEngine;

public class GTMInitializer : MonoBehaviour {

	public GameObject GTMPrefab;

	private void Awake(){
		if (GoogleTagManagerPlugin.Instance == null) {
			Debug.Log ("UNITYXXX GTMInitializer");
			Instantiate (GTMPrefab);
		}
	}
}
