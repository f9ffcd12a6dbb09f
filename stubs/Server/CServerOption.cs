// Stand-in for the game's servers: where they listen (127.0.0.1 only).
using System;

namespace Server
{
    /// <summary>
    /// The web daemon's port comes from the URL the client's domain table (DOMAIN_SERVER in
    /// src/Resources) names, so both sides agree; the lobby and zone ports are the server's own and
    /// reach the client in the replies (DTOC_LAND_READY, the lobby's answers). Arguments
    /// --web N, --lobby N, --zone N override them.
    /// </summary>
    public class CServerOption
    {
        public string   Host        = "127.0.0.1";
        public int      WebPort     = 18080;
        public string   WebPath     = "/";
        public int      LobbyPort   = 18081;
        public int      ZonePort    = 18082;

        public void ApplyUrl(string strUrl)
        {
            Uri rUri = null;
            if (string.IsNullOrEmpty(strUrl) || !Uri.TryCreate(strUrl, UriKind.Absolute, out rUri)) { return; }
            WebPort = rUri.Port;
            WebPath = rUri.AbsolutePath;
        }

        public void ApplyArguments(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; ++i)
            {
                int nValue = 0;
                if (!int.TryParse(args[i + 1], out nValue)) { continue; }
                switch (args[i])
                {
                    case "--web":   WebPort = nValue; break;
                    case "--lobby": LobbyPort = nValue; break;
                    case "--zone":  ZonePort = nValue; break;
                }
            }
        }
    }
}
