// Stand-in for the Unity engine: Screen (size and dpi of the device, set by the host)
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; private set; } = 400f;

        // Device setting for the host and tests.
        public static void SetResolution(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetDpi(float dpi)
        {
            Screen.dpi = dpi;
        }
    }
}
