/*
 * Holds the JSON asset and the key/value list that GTMLoaderJSON fills. It also has two readers
 * that fetch named values from the GoogleTagManagerPlugin singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleTagEditorMode : MonoBehaviour {

	public TextAsset jsonFile;
	public List<Value> editorValues;

    [System.Serializable]
    public class Value
    {
        public string key;
        public string value;
    }

    public int GetAchievementFrequency() {
		string valueName = "AchievementFrequency";
		return (int)GoogleTagManagerPlugin.Instance.GetLong(valueName);
	}

	public string GetVariation() {
		// With forceRefresh false, the plugin may answer from its cache.
		bool forceRefresh = false;
		string valueName = "siema";
		return GoogleTagManagerPlugin.Instance.GetString(valueName, forceRefresh);
	}

}
