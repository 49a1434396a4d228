using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Interface script to select contoller type
/// </summary>
public class OneOfButtonsGroup : MonoBehaviour
{
    /// <summary>
    /// Never assigned, so it stays 0. GetInt returns it when the key is missing.
    /// </summary>
    [SerializeField]
    buttonType type;
    [SerializeField]
    int valueWhenActive;
    [SerializeField]
    buttonState defaultState;
    private int NOT_IN_PREFS;

    public List<GameObject> normalState;
    public List<GameObject> turnOffState;

    /// <summary>
    /// Using PlayerPrefs as means of communication between all buttons of the group. So only one group is possible per scene,
    /// though the same group can be placed on severel scenes.
    /// </summary>
    int state
    {
        get
        {
            // What the ship steers by comes first: PadDetector may have put it back to touch.
            if ((int)PlayerPrefs.GetFloat("Steering", PlayerInput.TOUCH_INPUT) == PlayerInput.TOUCH_INPUT)
                return PlayerInput.TOUCH_INPUT;
            // The key is the enum name, so every button of the same type, in any scene, shares
            // this one value.
            return PlayerPrefs.GetInt(type.ToString(), NOT_IN_PREFS);
        }
        set
        {
            PlayerPrefs.SetInt(type.ToString(), value);
            // What PlayerInput, PlayerControl and PadDetector read: touch, or else tilt (0 is "not in prefs" here).
            PlayerPrefs.SetFloat("Steering", value == PlayerInput.TOUCH_INPUT ? PlayerInput.TOUCH_INPUT : PlayerInput.ACCELEROMATR_INPUT);
        }
    }

    int buttonEnablesTime = 0;

    public void OnEnable()
    {
        //"TotalRunAppTimes" set to == 1 (not <= 1) otherwise not all scenes have the right looking in the beginning.
        buttonEnablesTime++;
        // Runs only on this instance's first enable during the first app run, so the defaults are
        // applied once rather than every time the menu reopens.
        if (PlayerPrefs.GetInt("TotalRunAppTimes") == 1 && buttonEnablesTime == 1)
        {
            if (defaultState == buttonState.on)
            {
                SetActiveObjectList(normalState, true);
                SetActiveObjectList(turnOffState, false);
                state = valueWhenActive;
            }
            else
            {
                SetActiveObjectList(normalState, false);
                SetActiveObjectList(turnOffState, true);
            }
        }

        if (state == valueWhenActive)
        {
            SetActiveObjectList(normalState, true);
            SetActiveObjectList(turnOffState, false);
        }
        else
        {
            // When nothing is saved yet, a button whose default is on claims the group.
            if (state == NOT_IN_PREFS && defaultState == buttonState.on)
            {
                SetActiveObjectList(normalState, true);
                SetActiveObjectList(turnOffState, false);
                state = valueWhenActive;
                return;
            }

            SetActiveObjectList(normalState, false);
            SetActiveObjectList(turnOffState, true);
        }
    }

    private void Update()
    {
        // Polled every frame so this button looks off once another button writes its value. Only
        // OnEnable and OnClick turn it on.
        if (state != valueWhenActive)
        {
            SetActiveObjectList(normalState, false);
            SetActiveObjectList(turnOffState, true);
        }
    }

    /// <summary>
    /// Enables buttons' appearance, disables others'.
    /// </summary>
    public void OnClick()
    {
        if (state == valueWhenActive)
            return;
        SetActiveObjectList(normalState, true);
        SetActiveObjectList(turnOffState, false);
        // Writing the value is what switches the other buttons off in their next Update.
        state = valueWhenActive;
    }

    /// <summary>
    /// Sets active state to all objects in the list
    /// </summary>
    /// <param name="list">list of object (3 in normal case)</param>
    /// <param name="value">value to be set</param>
    public void SetActiveObjectList(List<GameObject> list, bool value)
    {
        foreach (GameObject graph in list)
        {
            graph.SetActive(value);
        }
    }

    enum buttonType
    {
        steering,
    }

    enum buttonState
    {
        on,
        off
    }
}
