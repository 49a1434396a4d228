// Stand-in for the Unity engine: Screen (size and dpi of the device)
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
        public static float dpi { get; } = 400f;
    }
}
