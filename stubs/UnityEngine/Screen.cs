// Stand-in for Unity's Screen (UnityEngine): the size and dpi of the device, set by the host (EngineHost.SetScreen).
namespace UnityEngine
{
    public static class Screen
    {
        internal const int DefaultWidth = 1920;
        internal const int DefaultHeight = 1080;
        internal const float DefaultDpi = 400f;

        internal static int s_Width = DefaultWidth;
        internal static int s_Height = DefaultHeight;
        internal static float s_Dpi = DefaultDpi;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi { get { return s_Dpi; } }
    }
}
