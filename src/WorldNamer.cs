/*
 * Writes the name for a world ID into the Text on the same object; Awake must run before
 * SetString.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldNamer : MonoBehaviour {

	Text text;

	void Awake () {
		text = GetComponent<Text> ();
	}

	public void SetString(int worldID){
		string s = "UNKNOWN";

		// Any ID other than 1, 2 or 3 shows UNKNOWN.
		switch (worldID) {
		case 1:
			s = "CUBUS";
			break;
		case 2:
			s = "DESERTUM";
			break;
		case 3:
			s = "SPHAERA";
			break;
		}

		text.text = s;
	}
}
