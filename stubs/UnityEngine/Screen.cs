// The Unity stand-in: UnityEngine.Screen, a screen of a fixed size.
namespace UnityEngine
{
    public sealed class Screen
    {
        private static int ms_Width = 960;
        private static int ms_Height = 640;

        public static int width { get { return ms_Width; } }
        public static int height { get { return ms_Height; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }
}
