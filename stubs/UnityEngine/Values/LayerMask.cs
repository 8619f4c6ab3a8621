// Stand-in for the Unity engine: LayerMask, a bit mask of layers, with the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        // The built-in layers and the ones the game names; the rest are unnamed.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Bullet", "EnemyCollider", "ui2", "Coins", "minecart",
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return System.Array.IndexOf(names, layerName);
        }
    }
}
