/*
 * Turns touches, device tilt and gamepad axes into one steering value in -1..1. GetSteerInput
 * picks a source from the stored Steering preference: touch mode reads the screen halves below the
 * top quarter and adds any connected pad's input, while accelerometer mode scales the device's x
 * acceleration. Get3DTouch reports the pressure of the touch on the side being steered toward.
 * Touch steering keeps state between calls, so a newly pressed side takes over only when a
 * direction change is allowed.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{

    public PadController padC;
    /// <summary>
    /// Compared with the Steering preference after an int cast. Touch is the default when the
    /// preference is unset.
    /// </summary>
    public static int TOUCH_INPUT = 1;
    public static int ACCELEROMATR_INPUT = 0;

    private bool gameActivated = true;

    public PadMenu GameMenu;

    private bool menuChanged;
    /// <summary>
    /// The last steering value. mobileInput, PCInput and PadInput all write it, and GetSteerInput
    /// clamps it.
    /// </summary>
    private float touch;
    private float touch2;
    private float touch3;
    private float touch4;
    private float accelerometrInput;
    private int connectedPadCount;
    private bool knownPadAttached;

    /// <summary>
    /// Flags for which screen half is touched in the current call. The last copies hold the
    /// previous call's flags so releases can be detected.
    /// </summary>
    private bool leftTouch;
    private bool rightTouch;
    private bool lastLeftTouch;
    private bool lastRightTouch;

    public enum InputType
    {
        PC = 0,
        Mobile = 1,
        Pad = 2,
    }

    /* Input smoothing */
    private float curveIndex;
    private float curveValue;
    public AnimationCurve inputSmoothing;
    private bool isDirectionChangeAble = true;

    private void resetFlags()
    {
        lastLeftTouch = leftTouch;
        lastRightTouch = rightTouch;
        leftTouch = false;
        rightTouch = false;
    }

    /// <summary>
    /// Returns -1, 0 or 1. With no touches it returns 0. Otherwise a newly pressed side takes over
    /// when a change is allowed; if not, the current direction is kept.
    /// </summary>
    private float mobileInput()
    {
        resetFlags();
        if (Input.touchCount > 0)
        {
            foreach (Touch t in Input.touches)
            {
                // Touches in the top quarter of the screen are ignored for steering.
                if (t.position.y < 0.75f * Screen.height)
                {
                    // The left half maps to -1 and the right half to 1, and the exact midpoint
                    // counts as right.
                    int pressed = (t.position.x < 0.5f * Screen.width) ? -1 : 1;
                    rightTouch |= pressed == 1;
                    leftTouch |= pressed == -1;
                }
            }
        }
        else return (touch = 0f);
        // The |= keeps a pending permission until a direction change uses it.
        isDirectionChangeAble |= isDirectionChangeAbleFun();
        if (isDirectionChangeAble)
        {
            float res = touch;
            // With both halves held and a change allowed, the result flips to the side opposite
            // the current direction. From 0 it goes to -1, because the left check runs last.
            if (rightTouch && touch != 1f)
            {
                isDirectionChangeAble = false;
                res = 1f;
            }
            if (leftTouch && touch != -1f)
            {
                isDirectionChangeAble = false;
                res = -1f;
            }
            return (touch = res);
        }
        return touch;
    }

    /// <summary>
    /// Allows a change when the side opposite the current direction is not pressed, when steering
    /// is 0, or when either side was released since the previous call.
    /// </summary>
    private bool isDirectionChangeAbleFun()
    {
        return touch == -1 && !rightTouch
                || touch == 1 && !leftTouch
                || touch == 0
                || (lastLeftTouch && !leftTouch)
                || (lastRightTouch && !rightTouch);
    }

    /// <summary>
    /// Without pressure support it returns pressure 1 of 1 with the flag off. With support, it
    /// returns the first lower-screen touch on the steering side, or zero pressure when no touch
    /// matches or accelerometer steering is selected.
    /// </summary>
    public Touch3D Get3DTouch()
    {
        if (Input.touchPressureSupported)
        {
            if ((int)PlayerPrefs.GetFloat("Steering", TOUCH_INPUT) == TOUCH_INPUT)
            {
                // This runs the full steering read and updates the stored touch state, just as a
                // direct GetSteerInput call does.
                float sens = GetSteerInput();
                foreach (Touch t in Input.touches)
                {
                    if (t.position.y < 0.75f * Screen.height)
                    {
                        int pressed = (t.position.x < 0.5f * Screen.width) ? -1 : 1;
                        // Sign(0) is 1, so with no steering a right-half touch matches.
                        if (Mathf.Approximately(Mathf.Sign(pressed), Mathf.Sign(sens)))
                        {
                            return new Touch3D() { pressure = t.pressure, maxPressure = t.maximumPossiblePressure, isPressureSupported = true };                        }
                    }
                }
            }
            return new Touch3D() { pressure = 0f, maxPressure = 1f, isPressureSupported = true };
        }
        return new Touch3D() { pressure = 1f, maxPressure = 1f, isPressureSupported = false };
    }

    public class Touch3D
    {
        public float pressure;
        public float maxPressure;
        public bool isPressureSupported;
    }

    /// <summary>
    /// Reads the source chosen by the preference and clamps the result. For example, touch 1 plus
    /// pad input 0.6 returns 1.
    /// </summary>
    public float GetSteerInput()
    {
        if ((int)PlayerPrefs.GetFloat("Steering", TOUCH_INPUT) == TOUCH_INPUT)
        {
            touch = mobileInput();
            switchToPad();
        }
        else
        {
            touch = accelerometerInput();
        }
        touch = Mathf.Clamp(touch, -1, 1);
        return touch;
    }

    /// <summary>
    /// Reduces the keyboard horizontal axis to -1, 0 or 1.
    /// </summary>
    private float PCInput()
    {
        touch = Input.GetAxisRaw("Horizontal");
        if (touch != 0f)
        {
            touch = (touch != 0f) ? Mathf.Sign(touch) : 0f;
            return touch;
        }
        return 0f;
    }

    /// <summary>
    /// Averages the doubled right and left stick x values, caps the average to -1..1, and shapes it
    /// through inputSmoothing with a dead zone of 0.01. It then adds two raw axes named in the
    /// input manager.
    /// </summary>
    private float PadInput()
    {
        connectedPadCount = padC.PadCount();
        if (connectedPadCount > 0)
        {
            touch = padC.getAnalog(ControllerAnalogs.RIGHTX) * 2;
            touch = Mathf.Clamp(touch, -2f, 2f);

            touch2 = padC.getAnalog(ControllerAnalogs.LEFTX) * 2;
            touch2 = Mathf.Clamp(touch2, -2f, 2f);
            // For example, right stick 0.4 and left stick 0 give (0.8 + 0) / 2 = 0.4. Both sticks
            // fully right give 2, which is capped to 1 below.
            touch = (touch + touch2) / 2f;

            if (touch > 1f)
                touch = 1f;

            if (touch < -1f)
                touch = -1f;

            touch3 = Input.GetAxis("1_5th axis");
            touch4 = Input.GetAxis("2_5th axis");

            curveIndex = Mathf.Clamp(touch, -1f, 1f);
            curveValue = inputSmoothing.Evaluate(curveIndex);

            if (Mathf.Abs(curveValue) < 0.01)
                curveValue = 0f;

            if (menuChanged)
            {
                float pad = padC.getAnalog(ControllerAnalogs.RIGHTX) + padC.getAnalog(ControllerAnalogs.LEFTX) + 0.1f;
                if (touch * 2 < pad) curveValue = 0f;
                menuChanged = false;
                gameActivated = false;
            }
            // The extra axes are not clamped here; GetSteerInput clamps the final sum.
            return curveValue + touch3 + touch4;
        }
        return 0f;
    }

    private float accelerometerInput()
    {
        if (Input.acceleration.x != 0)
        {
            // A gain of 6 means x acceleration of 1/6 g already gives full steering. For example,
            // 0.1 gives 0.6.
            accelerometrInput = Mathf.Clamp(Input.acceleration.x * 6f, -1, 1);
            return accelerometrInput;
        }
        
        return 0f;
    }

    private void switchToPad()
    {
        connectedPadCount = padC.PadCount();
        if (connectedPadCount > 0)
        {
            // Pad input is added to the touch value just read, so both sources can steer at once.
            touch += PadInput();
        }
    }
}
