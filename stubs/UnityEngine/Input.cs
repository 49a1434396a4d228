// Stand-in for the Unity engine: Input (touches, mouse, keys, axes, accelerometer, joysticks), set by the host
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }

    public static class Input
    {
        private static readonly List<Touch> touchList = new List<Touch>();
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3];
        private static readonly bool[] mouseDown = new bool[3];
        private static readonly bool[] mouseUp = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static string[] joystickNames = new string[0];

        // Android reports touch pressure.
        public static bool touchPressureSupported { get { return true; } }
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static Touch GetTouch(int index) { return touchList[index]; }

        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        // No smoothing here: the value is what the host set, as for a digital source.
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static float GetAxisRaw(string axisName)
        {
            // An axis name the host never set gives 0 in this stub, whereas Unity throws an
            // ArgumentException for an axis that is not set up in the Input Manager.
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }

        // ---- device settings for the host and tests ----

        // A finger touches the screen (phase Began).
        public static void AddTouch(int fingerId, Vector2 position, float pressure = 1f)
        {
            touchList.RemoveAll(t => t.fingerId == fingerId);
            touchList.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began, pressure = pressure, maximumPossiblePressure = 1f });
            if (touchList.Count == 1)
            {
                SimulateMouse(position, true);
            }
        }

        // The finger moves (phase Moved; a touch that began this frame stays Began).
        public static void MoveTouch(int fingerId, Vector2 position)
        {
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            if (i < 0)
            {
                return;
            }
            Touch t = touchList[i];
            t.deltaPosition += position - t.position;
            t.position = position;
            if (t.phase != TouchPhase.Began)
            {
                t.phase = TouchPhase.Moved;
            }
            touchList[i] = t;
            if (i == 0)
            {
                SimulateMouse(position, null);
            }
        }

        // The finger leaves the screen (phase Ended for this frame, then gone).
        public static void ReleaseTouch(int fingerId)
        {
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            if (i < 0)
            {
                return;
            }
            Touch t = touchList[i];
            t.phase = TouchPhase.Ended;
            touchList[i] = t;
            if (i == 0)
            {
                SimulateMouse(t.position, false);
            }
        }

        private static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !mouseHeld[button])
            {
                mouseDown[button] = true;
            }
            if (!pressed && mouseHeld[button])
            {
                mouseUp[button] = true;
            }
            mouseHeld[button] = pressed;
        }

        public static void PressKey(KeyCode key)
        {
            if (keysHeld.Add(key))
            {
                keysDown.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key)
        {
            keysHeld.Remove(key);
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetAcceleration(Vector3 value) { acceleration = value; }

        public static void SetJoystickNames(params string[] names) { joystickNames = names ?? new string[0]; }

        // Everything released and zeroed, as at a fresh start.
        public static void Clear()
        {
            touchList.Clear();
            keysHeld.Clear();
            keysDown.Clear();
            for (int i = 0; i < mouseHeld.Length; i++)
            {
                mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
            }
            axes.Clear();
            joystickNames = new string[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }

        // As on the device, the first finger also drives mouse button 0 and mousePosition.
        private static void SimulateMouse(Vector2 position, bool? pressed)
        {
            mousePosition = position;
            if (pressed.HasValue)
            {
                SetMouseButton(0, pressed.Value);
            }
        }

        // Called by the frame loop after each frame.
        internal static void EndFrame()
        {
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
            keysDown.Clear();
            for (int i = 0; i < mouseDown.Length; i++)
            {
                mouseDown[i] = mouseUp[i] = false;
            }
        }
    }
}
