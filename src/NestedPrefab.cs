using UnityEngine;

/// <summary>
/// Only stores a reference to originalPrefab; Start and Update do nothing.
/// </summary>
public class NestedPrefab : MonoBehaviour{
	public GameObject originalPrefab;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
