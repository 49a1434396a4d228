using UnityEngine;

public class MeshActivator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other){
		/*this script is used to fix mesh visibility issue.. Mesh of the pillar is turned off once it goes off screen..
		but when it again resmained on screen.. mesh doesnt appear.. so this script is used to touch some area near to 
		screen before visibility,, so mesh have ample time to appear,, cause turning on renderer takes time from setting it on*/
		if (other.tag == "ObstaclesActivator") {
			
			GetComponent<MeshRenderer>().enabled = true;
		}
	}
}
