// The Unity stand-in: UnityEngine.WWW, a web request done at once with System.Net.Http (the client talks
// to 127.0.0.1 only); a coroutine that yields it resumes when it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Sends the request from the constructor and keeps its task. Each read of isDone, error, bytes
    /// or responseHeaders polls that task and copies the finished result into fields once.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        // A kept-alive connection leaves the pool after 10 idle seconds, before the server's listener (.NET's
        // HttpListener) closes it at 15: a request sent on it just as the server closed it failed to go out.
        private static readonly HttpClient ms_Client = new HttpClient(new SocketsHttpHandler { PooledConnectionIdleTimeout = TimeSpan.FromSeconds(10) });

        private string m_Url;
        private Task<HttpResponseMessage> m_Task;
        private byte[] m_Bytes;
        private string m_Error;
        private bool m_Done;
        private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public WWW(string url)
        {
            m_Url = url;
            Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public WWW(string url, WWWForm form)
        {
            m_Url = url;
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new ByteArrayContent(form.data);
            request.Content.Headers.TryAddWithoutValidation("Content-Type", form.contentType);
            Send(request);
        }

        public WWW(string url, byte[] postData)
        {
            m_Url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            Send(request);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            Send(request);
        }

        private void Send(HttpRequestMessage request)
        {
            if (request.RequestUri != null && request.RequestUri.IsAbsoluteUri && request.RequestUri.IsFile)
            {
                // a local file, as Unity's WWW reads file:// links
                m_Done = true;
                try
                {
                    m_Bytes = System.IO.File.ReadAllBytes(request.RequestUri.LocalPath);
                }
                catch (Exception e)
                {
                    m_Error = e.Message;
                }
                return;
            }
            try
            {
                m_Task = ms_Client.SendAsync(request);
            }
            catch (Exception e)
            {
                m_Error = e.Message;
                m_Done = true;
            }
        }

        private void Poll()
        {
            if (m_Done || m_Task == null || !m_Task.IsCompleted)
            {
                return;
            }
            m_Done = true;
            if (m_Task.IsFaulted || m_Task.IsCanceled)
            {
                Exception e = m_Task.Exception != null ? m_Task.Exception.GetBaseException() : null;
                m_Error = e != null ? e.Message : "canceled";
                m_Bytes = new byte[0];
                return;
            }
            HttpResponseMessage response = m_Task.Result;
            m_Bytes = response.Content.ReadAsByteArrayAsync().Result;
            foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
            {
                m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
            }
            foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
            {
                m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
            }
            if (!response.IsSuccessStatusCode)
            {
                m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        public bool isDone
        {
            get
            {
                Poll();
                return m_Done;
            }
        }

        public float progress
        {
            // Gives only 0 or 1, unlike Unity, which reports the fraction downloaded so far.
            get { return isDone ? 1f : 0f; }
        }

        public string url
        {
            get { return m_Url; }
        }

        public string error
        {
            get
            {
                Poll();
                return m_Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                Poll();
                return m_Bytes ?? new byte[0];
            }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                Poll();
                return m_ResponseHeaders;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            // Always gives a new, empty bundle whatever was downloaded, unlike Unity, which loads
            // the bundle from the response.
            get { return new AssetBundle(); }
        }

        /// <summary>
        /// Has an empty body. Unity's Dispose instead frees the request and aborts a download that
        /// is still running.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
