// Stand-in for the Unity engine: WWW, an HTTP request over the real network, started at construction
// on a background task; a coroutine that yields it resumes once isDone.
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
                return;
            }
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (DictionaryEntry h in headers)
                {
                    string name = h.Key.ToString(), value = h.Value?.ToString() ?? "";
                    if (request.Content != null && string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
                    else if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null)
                        request.Content.Headers.TryAddWithoutValidation(name, value);
                }
            }
            Task.Run(() => Send(request));
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
                    Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
            finally
            {
                request.Dispose();
            }
        }

        void Finish(byte[] body, string error)
        {
            m_Bytes = body ?? new byte[0];
            m_Error = error;
            m_Done = true;
        }

        public string url { get; }
        public bool isDone => m_Done;

        // Null while running and after success; the HTTP status or the failure otherwise.
        public string error => m_Done ? m_Error : null;

        public byte[] bytes => m_Done ? m_Bytes : new byte[0];

        public string text
        {
            get
            {
                if (!m_Done) return "";
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // A new texture each time; blank when the body is not an image.
        public Texture2D texture
        {
            get
            {
                // Unity gives a small question-mark image when the body is no PNG or JPEG; this
                // stub leaves a 2 x 2 texture with zero pixels instead.
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public void Dispose()
        {
            if (!m_Done) m_Cancel.Cancel();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
