// Stand-in for the Unity engine: Renderer, MeshRenderer and SkinnedMeshRenderer; they keep their materials and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        // The renderer's own copy of its material, made on first use as in Unity.
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material((Shader)null) { name = "Default-Material (Instance)", m_Owner = this };
                else if (m_Material.m_Owner != this)
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)", m_Owner = this };
                return m_Material;
            }
            set
            {
                m_Material = value;
                if (value != null) value.m_Owner = this;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }
}
