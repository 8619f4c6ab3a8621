// Stand-in for the Unity engine: TextAsset, a text file under Resources.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }
    }
}
