/*
 * Supplies an empty CNetworkHandler subclass and a WebClient subclass whose instances share one
 * static cookie collection. Every request in the process carries the cookies taken from the first
 * response that had any.
 */
using System.Net;
using ION.Network;
using ION.Rule;

namespace ION.Network
{
    public class CWebHandler : CNetworkHandler 
    {
    }

    public class CWebClient : WebClient
    {
        public CWebClient()
            : base()
        {
        }
    
        /// <summary>
        /// Shared by every CWebClient in the process; null until a response is captured.
        /// </summary>
        static CookieCollection s_rCookie = null;
    
        protected override WebRequest GetWebRequest( System.Uri rAddress )
        {
            WebRequest Request = base.GetWebRequest( rAddress );
            CDebugRule.Assert( Request != null );
        
            HttpWebRequest rRequest = (HttpWebRequest)Request;
            CDebugRule.Assert( rRequest != null );
           
            // A new container is made for each request and seeded from the shared cookies. Setting
            // a container is what makes HttpWebResponse.Cookies filled in for the reply.
            rRequest.CookieContainer = new CookieContainer();
            CDebugRule.Assert( rRequest.CookieContainer != null );
        
            if( s_rCookie != null )
                rRequest.CookieContainer.Add( s_rCookie );

            return Request;
        }
    
        protected override WebResponse GetWebResponse( WebRequest rRequest )
        {
            WebResponse Response = base.GetWebResponse( rRequest );
            CDebugRule.Assert( Response != null );
        
            // Only the first response that sets cookies has them kept, and that response fixes the
            // session for the rest of the process.
            if( s_rCookie == null || s_rCookie.Count == 0 )
            {
                HttpWebResponse rResponse = (HttpWebResponse)Response;
                CDebugRule.Assert( rResponse != null );

                s_rCookie = rResponse.Cookies;
            }

            return Response;
        }
    
        /// <summary>
        /// The asynchronous path captures cookies under the same rule as the synchronous override
        /// above.
        /// </summary>
        protected override WebResponse GetWebResponse( WebRequest rRequest, System.IAsyncResult rResult )
        {
            WebResponse Response = base.GetWebResponse( rRequest, rResult );
            CDebugRule.Assert( Response != null );
        
            if( s_rCookie == null || s_rCookie.Count == 0 )
            {
                HttpWebResponse rResponse = (HttpWebResponse)Response;
                CDebugRule.Assert( rResponse != null );
                
                s_rCookie = rResponse.Cookies;
            }
            
            return Response;
        }        
    }
}
