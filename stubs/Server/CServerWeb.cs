// Stand-in for the game's servers: the web daemon (documents posted as a form, one reply document each).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

using ION.Engine;
using ION.Rule;

namespace Server
{
    /// <summary>
    /// What the web daemon does with a request document: eReply and rReply are the reply
    /// document, or eReply stays UNKNOWN when the client waits for none.
    /// </summary>
    public interface IServerDocumentHandler
    {
        bool Execute(CServerSession rSession, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply);
    }

    /// <summary>
    /// Takes the form the client's WWW posts (Label, Header, Body), opens the request document,
    /// lets the domain answer it, and writes the sealed reply document as the response text. A
    /// request with nothing to answer gets an empty response, which the client skips.
    /// </summary>
    public class CServerWeb
    {
        private HttpListener        m_rListener         = new HttpListener();
        private IServerDocumentHandler m_rDomain;
        private CServerCdn          m_rCdn              = new CServerCdn();
        private CServerEnvelope     m_rEnvelope;
        private Dictionary<string, CServerSession> m_mapSession = new Dictionary<string, CServerSession>();
        private int                 m_nSession          = 0;

        public CServerWeb(CServerOption rOption, IServerDocumentHandler rDomain, CServerEnvelope rEnvelope)
        {
            m_rDomain = rDomain;
            m_rEnvelope = rEnvelope;
            string strPath = rOption.WebPath.EndsWith("/") ? rOption.WebPath : rOption.WebPath.Substring(0, rOption.WebPath.LastIndexOf('/') + 1);
            m_rListener.Prefixes.Add("http://" + rOption.Host + ":" + rOption.WebPort + strPath);
        }

        public void Start()
        {
            m_rListener.Start();
            Thread rThread = new Thread(Run);
            rThread.IsBackground = true;
            rThread.Start();
        }

        public void Stop()
        {
            m_rListener.Close();
        }

        private void Run()
        {
            while (m_rListener.IsListening)
            {
                HttpListenerContext rContext = null;
                try { rContext = m_rListener.GetContext(); }
                catch (Exception) { return; }

                try { Serve(rContext); }
                catch (Exception rException)
                {
                    Console.WriteLine("web: " + rException);
                    try { rContext.Response.StatusCode = 500; rContext.Response.Close(); } catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// The CDN files the client reads by GET at start (version, notice).
        /// </summary>
        public CServerCdn Cdn
        {
            get { return m_rCdn; }
        }

        private void Serve(HttpListenerContext rContext)
        {
            if (rContext.Request.HttpMethod == "GET")
            {
                ServeFile(rContext);
                return;
            }

            string strBody = string.Empty;
            using (StreamReader rReader = new StreamReader(rContext.Request.InputStream, Encoding.UTF8))
            {
                strBody = rReader.ReadToEnd();
            }
            Dictionary<string, string> mapField = ParseForm(strBody, rContext.Request.ContentType);

            string strLabel, strHeader, strDocument;
            mapField.TryGetValue("Label", out strLabel);
            mapField.TryGetValue("Header", out strHeader);
            mapField.TryGetValue("Body", out strDocument);

            OPCODE_TYPE eOpcode = OPCODE_TYPE.UNKNOWN;
            JsonDocument rOperand = null;
            ushort idxMagic = 0;
            string idSession = null;
            string strResponse = string.Empty;
            CServerSession rSession = null;

            if (m_rEnvelope.OpenRequest(strLabel, strHeader, strDocument, ref eOpcode, ref rOperand, ref idxMagic, ref idSession))
            {
                rSession = Session(idSession);
                rSession.idxMagic = idxMagic;

                OPCODE_TYPE eReply = OPCODE_TYPE.UNKNOWN;
                JsonDocument rReply = null;
                m_rDomain.Execute(rSession, eOpcode, rOperand, ref eReply, ref rReply);
                Console.WriteLine("web: " + eOpcode + " -> " + (eReply == OPCODE_TYPE.UNKNOWN ? "(none)" : eReply.ToString()));

                if (eReply != OPCODE_TYPE.UNKNOWN)
                {
                    strResponse = m_rEnvelope.SealReply(eReply, rReply, (ushort)(idxMagic + 1), rSession.idSession);
                }
            }
            else
            {
                Console.WriteLine("web: a request that does not open");
            }

            byte[] aResponse = Encoding.UTF8.GetBytes(strResponse);
            if (strResponse.Length > 0)
            {
                // The client takes the session from the reply header; a cookie it reads must carry expires.
                rContext.Response.Headers.Add("Set-Cookie", "PHPSESSID=" + rSession.idSession + "; expires=" + DateTime.UtcNow.AddSeconds(CServerEnvelope.EXPIRE_SECOND).ToString("R") + "; path=/");
            }
            rContext.Response.StatusCode = 200;
            rContext.Response.ContentType = "text/plain; charset=utf-8";
            rContext.Response.ContentLength64 = aResponse.Length;
            rContext.Response.OutputStream.Write(aResponse, 0, aResponse.Length);
            rContext.Response.Close();
        }

        private void ServeFile(HttpListenerContext rContext)
        {
            string strText = m_rCdn.Lookup(rContext.Request.Url.AbsolutePath);
            Console.WriteLine("web: GET " + rContext.Request.Url.AbsolutePath + (strText == null ? " -> not found" : string.Empty));
            byte[] aResponse = System.Text.Encoding.UTF8.GetBytes(strText ?? string.Empty);
            rContext.Response.StatusCode = strText == null ? 404 : 200;
            rContext.Response.ContentType = "text/plain; charset=utf-8";
            rContext.Response.ContentLength64 = aResponse.Length;
            rContext.Response.OutputStream.Write(aResponse, 0, aResponse.Length);
            rContext.Response.Close();
        }

        /// <summary>
        /// The session a request names, or a new one when it names none the server knows.
        /// </summary>
        private CServerSession Session(string idSession)
        {
            lock (m_mapSession)
            {
                CServerSession rSession = null;
                if (!string.IsNullOrEmpty(idSession) && m_mapSession.TryGetValue(idSession, out rSession)) { return rSession; }

                rSession = new CServerSession();
                rSession.idSession = string.Format("S{0:D8}", ++m_nSession);
                m_mapSession[rSession.idSession] = rSession;
                return rSession;
            }
        }

        /// <summary>
        /// Reads a urlencoded form, or the text fields of a multipart one.
        /// </summary>
        public static Dictionary<string, string> ParseForm(string strBody, string strContentType)
        {
            Dictionary<string, string> mapField = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(strBody)) { return mapField; }

            if (strContentType != null && strContentType.StartsWith("multipart/form-data"))
            {
                int nBoundary = strContentType.IndexOf("boundary=");
                if (nBoundary < 0) { return mapField; }
                string strBoundary = "--" + strContentType.Substring(nBoundary + 9).Trim('"');
                foreach (string strPart in strBody.Split(new string[] { strBoundary }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int nName = strPart.IndexOf("name=\"");
                    int nData = strPart.IndexOf("\r\n\r\n");
                    if (nName < 0 || nData < 0) { continue; }
                    string strName = strPart.Substring(nName + 6, strPart.IndexOf('"', nName + 6) - nName - 6);
                    string strValue = strPart.Substring(nData + 4);
                    if (strValue.EndsWith("\r\n")) { strValue = strValue.Substring(0, strValue.Length - 2); }
                    mapField[strName] = strValue;
                }
                return mapField;
            }

            foreach (string strPair in strBody.Split('&'))
            {
                int nEqual = strPair.IndexOf('=');
                if (nEqual < 0) { continue; }
                mapField[WebUtility.UrlDecode(strPair.Substring(0, nEqual))] = WebUtility.UrlDecode(strPair.Substring(nEqual + 1));
            }
            return mapField;
        }
    }
}
