// Stand-in for UnityEngine.Screen, Cursor and Resolution (Unity engine): a fixed 1920x1080 window.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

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
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static int sleepTimeout { get; set; } = -2;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static Rect safeArea { get { return new Rect(0f, 0f, s_Width, s_Height); } }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; }
        }

        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1920, height = 1080, refreshRate = 60 },
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width > 0) s_Width = width;
            if (height > 0) s_Height = height;
            fullScreen = fullscreen;
        }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
        public static void SetResolution(int width, int height, FullScreenMode mode) { SetResolution(width, height, mode != FullScreenMode.Windowed); fullScreenMode = mode; }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        internal static void Reset() { visible = true; lockState = CursorLockMode.None; }
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
