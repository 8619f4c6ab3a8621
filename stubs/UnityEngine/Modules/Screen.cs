// Stand-in for the Unity engine: Screen and Resolution, the display size the host sets.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 720;

        public static int width => s_Width;
        public static int height => s_Height;

        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height };

        // Host side: the size of the screen the game runs on.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }
}
