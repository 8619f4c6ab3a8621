// Stand-in for the Unity engine: Material and Shader, named shader properties kept as state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        // Replaced, never changed in place, so that a copy made by Instantiate keeps its own values.
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        internal Renderer m_Owner;  // the renderer whose .material made this copy

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            m_Colors = source.m_Colors;
            m_Offsets = source.m_Offsets;
            name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        // An unset colour reads as the shader default: white.
        public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
        public void SetColor(string propertyName, Color color) { m_Colors = With(m_Colors, propertyName, color); }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets = With(m_Offsets, propertyName, offset); }

        static Dictionary<string, T> With<T>(Dictionary<string, T> old, string key, T value)
        {
            var d = new Dictionary<string, T>(old);
            d[key] = value;
            return d;
        }
    }
}
