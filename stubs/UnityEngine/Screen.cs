// The Unity stand-in: UnityEngine.Screen, a screen of a fixed size.
namespace UnityEngine
{
    public sealed class Screen
    {
        private static int ms_Width = 960;
        private static int ms_Height = 640;

        public static int width { get { return ms_Width; } }
        public static int height { get { return ms_Height; } }
        public static float dpi { get { return 160f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = -2;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool showCursor { get; set; } = true;
        public static bool lockCursor { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            ms_Width = width;
            ms_Height = height;
            fullScreen = fullscreen;
        }
    }
}
