// Stand-in for UnityEngine.Screen and Cursor (Unity engine): a fixed 1920x1080 window.
namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        internal static int s_Width = 1920, s_Height = 1080;

        internal static void Reset()
        {
            s_Width = 1920; s_Height = 1080;
            fullScreen = true;
            fullScreenMode = FullScreenMode.FullScreenWindow;
            sleepTimeout = -2;
            orientation = ScreenOrientation.LandscapeLeft;
        }

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static int sleepTimeout { get; set; } = -2;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        internal static void Reset() { visible = true; lockState = CursorLockMode.None; }
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
