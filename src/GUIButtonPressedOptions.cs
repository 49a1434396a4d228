using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings button that switches one option, kept in PlayerPrefs as a float, between 1 and 0:
/// "Steering" is touch 1 and tilt 0 (PlayerInput), "Vibrations" is on 1 and off 0.
/// </summary>
public class GUIButtonPressedOptions : MonoBehaviour
{
    [SerializeField]
    string optionName;
    [SerializeField]
    float defaultValue = 1f;

    public List<GameObject> onState;
    public List<GameObject> offState;

    bool isOn
    {
        get
        {
            return PlayerPrefs.GetFloat(optionName, defaultValue) != 0f;
        }
    }

    void OnEnable()
    {
        ShowState();
    }

    public void Click()
    {
        PlayerPrefs.SetFloat(optionName, isOn ? 0f : 1f);
        ShowState();
    }

    void ShowState()
    {
        bool on = isOn;
        foreach (GameObject graph in onState)
        {
            graph.SetActive(on);
        }
        foreach (GameObject graph in offState)
        {
            graph.SetActive(!on);
        }
    }
}
