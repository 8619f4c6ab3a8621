// Stand-in for the Unity engine: WWWForm, fields sent url-encoded as the body of a WWW post.
using System.Collections;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder m_Body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_Body.Length > 0) m_Body.Append('&');
            m_Body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
        }

        public byte[] data => Encoding.UTF8.GetBytes(m_Body.ToString());

        public Hashtable headers
        {
            get
            {
                var h = new Hashtable();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }
    }
}
