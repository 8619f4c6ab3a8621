// Stand-in for the Unity engine: Screen and Resolution, the display size (1280 x 720).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        const int s_Width = 1280;
        const int s_Height = 720;

        public static int width => s_Width;
        public static int height => s_Height;

        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height };
    }
}
