/*
 * Fills the sibling GoogleTagEditorMode's editorValues from its jsonFile text. Reload caches the
 * component and parses the file. Each entry under containerVersion.variable is routed by its type
 * field to a loader that appends key/value pairs.
 */
using UnityEngine;
using SimpleJSON;

[RequireComponent(typeof(GoogleTagEditorMode))]
public class GTMLoaderJSON : MonoBehaviour {

    GoogleTagEditorMode GTM;

	/// <summary>
	/// This must be the entry point, since GTM is only assigned here and LoadJSON reads it.
	/// </summary>
	public void Reload(){
        GTM = GetComponent<GoogleTagEditorMode>();
        LoadJSON();
    }

    void LoadJSON()
    {
        if(GTM.jsonFile == null || GTM.jsonFile.text.Length < 1)
        {
            Debug.LogError("JSON file doesn't exist or it's empty");
            return;
        }
        // Clearing first makes a repeated reload replace the list rather than append duplicates.
        GTM.editorValues.Clear();
        var _jsonNode = JSON.Parse(GTM.jsonFile.text);
        var _variable = _jsonNode["containerVersion"]["variable"];
        // Entries whose type is none of the three checked below are skipped.
        for (int i = 0; i < _variable.Count; i++)
        {
            if(_variable[i]["type"].Value == "c")
            {
                LoadVariable(_variable[i]);
            }
            if (_variable[i]["type"].Value == "gae")
            {
                LoadExperiment(_variable[i]);
            }
            if (_variable[i]["type"].Value == "vc")
            {
                LoadValueCollection(_variable[i]);
            }
        }
    }

    void LoadVariable(JSONNode node)
    {
        var _temp = new GoogleTagEditorMode.Value();
        _temp.key = node["name"].Value;
        _temp.value = node["parameter"][0]["value"].Value;
        GTM.editorValues.Add(_temp);
    }

    void LoadValueCollection(JSONNode node)
    {
        // Example: "{'a': '1', 'b': '2'}" becomes pairs a=1 and b=2. Commas separate entries, and
        // braces and spaces are trimmed. Pieces 0 and 1 of the colon split become key and value,
        // and quotes and spaces are stripped from each.
        var _text = node["parameter"][0]["value"].Value;
        _text = _text.Replace("\n", string.Empty);
        var _valuesArray = _text.Split(',');
        for (int i = 0; i < _valuesArray.Length; i++)
        {
            _valuesArray[i] = _valuesArray[i].Trim(new char[] { ' ', '{', '}' });
            var _splittedData = _valuesArray[i].Split(':');
            for (int j = 0; j < _splittedData.Length; j++)
            {
                _splittedData[j] = _splittedData[j].Trim(new char[] {'\'',' '});
            }
            var _temp = new GoogleTagEditorMode.Value();
            _temp.key = _splittedData[0];
            _temp.value = _splittedData[1];
            GTM.editorValues.Add(_temp);
        }
    }

    void LoadExperiment(JSONNode node)
    {
        // Reads the map entry at index 1 of the first list item in the "variations" parameter. It
        // then parses that text with the same comma, colon and quote trimming as
        // LoadValueCollection.
        var _variationNode = GetNodeWhere(node["parameter"], "key", "variations");
        var _text = _variationNode["list"][0]["map"][1]["value"].Value;
        _text = _text.Replace("\n", string.Empty);
        var _valuesArray = _text.Split(',');
        for (int i = 0; i < _valuesArray.Length; i++)
        {
            _valuesArray[i] = _valuesArray[i].Trim(new char[] { ' ', '{', '}' });
            var _splittedData = _valuesArray[i].Split(':');
            for (int j = 0; j < _splittedData.Length; j++)
            {
                _splittedData[j] = _splittedData[j].Trim(new char[] { '\'', ' ' });
            }
            var _temp = new GoogleTagEditorMode.Value();
            _temp.key = _splittedData[0];
            _temp.value = _splittedData[1];
            GTM.editorValues.Add(_temp);
        }
    }

    /// <summary>
    /// Scans the array in order and returns the first element whose key field equals value, or null
    /// when none matches.
    /// </summary>
    JSONNode GetNodeWhere(JSONNode parentNode, string key, string value)
    {
        foreach (JSONNode item in parentNode.AsArray)
        {
            if(item[key].Value == value)
            {
                return item;
            }
        }
        return null;
    }

}
