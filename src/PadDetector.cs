using UnityEngine;

/// <summary>
/// Script to determine state of the pad on game start. 
/// Either setts necessary controller options for swipes or makes onscreen controller visible.
/// </summary>
public class PadDetector : MonoBehaviour
{
    public PadController padController;
    public GameObject Vibration;
    public GameObject Steering;

    private const string STEERING = "Steering";
    private const string VIBRATIONS = "Vibrations";

    public GUIButtonPressedOptions steeringButton;
    public GUIButtonPressedOptions vibrationsButton;
    void Start()
    {
    }

    void Update()
    {
        // Checked every frame, so connecting or removing a pad during play hides or shows the
        // options at once.
        if (padController.PadCount() > 0)
        {
            // Saved values are floats truncated to int. Click fires only while steering differs
            // from touch input or vibration is nonzero.
            if ((int)PlayerPrefs.GetFloat(STEERING, PlayerInput.TOUCH_INPUT) != PlayerInput.TOUCH_INPUT)
            {
                steeringButton.Click();
            }

            if ((int)PlayerPrefs.GetFloat(VIBRATIONS, 0) != 0)
            {
                vibrationsButton.Click();
            }

            setActiveObjects(false);
        }
        else
        {
            setActiveObjects(true);
        }
    }

    private void setActiveObjects(bool state)
    {
        Steering.SetActive(state);
        Vibration.SetActive(state);
    }
}
