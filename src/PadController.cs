using UnityEngine;

/// <summary>
/// Reads the pads of the Input Manager: joysticks 1 and 2, axes named "1_X axis", "2_4th axis"...
/// Left stick X/Y axis, right stick 3rd/4th axis, D-pad 5th/6th axis, A is joystick button 0.
/// Values of both pads are added.
/// </summary>
public class PadController : MonoBehaviour
{
    private const int PADS = 2;

    // Indexed by ControllerAnalogs.
    private static readonly string[] analogAxes = { "X axis", "Y axis", "3rd axis", "4th axis" };

    /// <summary>
    /// True after a pad was used, false again after a touch or when no pad is connected.
    /// </summary>
    public bool wasPadControllerLast;

    // Buttons held in the last frame, indexed by ControllerButtons; kept in LateUpdate.
    private bool[] wasHeld = new bool[System.Enum.GetValues(typeof(ControllerButtons)).Length];

    /// <summary>
    /// Unity keeps an empty name for a pad that was disconnected, so only named pads count.
    /// </summary>
    public int PadCount()
    {
        int count = 0;
        foreach (string padName in Input.GetJoystickNames())
        {
            if (!string.IsNullOrEmpty(padName))
            {
                count++;
            }
        }
        return count;
    }

    public float getAnalog(ControllerAnalogs analog)
    {
        return PadsAxis(analogAxes[(int)analog]);
    }

    /// <summary>
    /// True only in the frame the button goes down.
    /// </summary>
    public bool isPressed(ControllerButtons button)
    {
        return isHeld(button) && !wasHeld[(int)button];
    }

    /// <summary>
    /// True only in the frame the button comes up.
    /// </summary>
    public bool isReleased(ControllerButtons button)
    {
        return !isHeld(button) && wasHeld[(int)button];
    }

    private bool isHeld(ControllerButtons button)
    {
        switch (button)
        {
            case ControllerButtons.LEFT:
                return PadsAxis("5th axis") < -0.5f;
            case ControllerButtons.RIGHT:
                return PadsAxis("5th axis") > 0.5f;
            case ControllerButtons.UP:
                return PadsAxis("6th axis") < -0.5f;
            case ControllerButtons.DOWN:
                return PadsAxis("6th axis") > 0.5f;
            default:
                return Input.GetKey(KeyCode.JoystickButton0);
        }
    }

    private float PadsAxis(string axis)
    {
        float value = 0f;
        for (int pad = 1; pad <= PADS; pad++)
        {
            value += Input.GetAxis(pad + "_" + axis);
        }
        return Mathf.Clamp(value, -1f, 1f);
    }

    void Update()
    {
        if (Input.touchCount > 0 || PadCount() == 0)
        {
            wasPadControllerLast = false;
            return;
        }

        foreach (ControllerButtons button in System.Enum.GetValues(typeof(ControllerButtons)))
        {
            wasPadControllerLast |= isHeld(button);
        }
        foreach (ControllerAnalogs analog in System.Enum.GetValues(typeof(ControllerAnalogs)))
        {
            wasPadControllerLast |= Mathf.Abs(getAnalog(analog)) > 0.5f;
        }
    }

    void LateUpdate()
    {
        foreach (ControllerButtons button in System.Enum.GetValues(typeof(ControllerButtons)))
        {
            wasHeld[(int)button] = isHeld(button);
        }
    }
}
