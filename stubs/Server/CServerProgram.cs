// Stand-in for the game's servers: starts the web daemon, the lobby and the zone on 127.0.0.1.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        private static CServerWeb ms_rWeb;
        private static CServerSocket ms_rLobby;
        private static CServerSocket ms_rZone;

        /// <summary>The accounts of the servers Start began (tests look at what the server keeps).</summary>
        public static CServerWorld World { get; private set; }

        /// <summary>The web daemon's domain Start made (a test acts as a second account through it).</summary>
        public static CServerDomain Domain { get; private set; }

        /// <summary>The web daemon Start made (its CDN files for a test to change).</summary>
        public static CServerWeb Web
        {
            get { return ms_rWeb; }
        }

        public static int Main(string[] args)
        {
            CServerOption rOption = Start(args);

            Console.WriteLine(string.Format("server: web http://{0}:{1}{2}, lobby {0}:{3}, zone {0}:{4}", rOption.Host, rOption.WebPort, rOption.WebPath, rOption.LobbyPort, rOption.ZonePort));
            Console.WriteLine("server: type quit (or close the input) to stop");

            string strLine;
            while ((strLine = Console.ReadLine()) != null)
            {
                if (strLine.Trim() == "quit") { break; }
            }
            // With no input at all (started in the background) the server keeps running.
            if (strLine == null) { Thread.Sleep(Timeout.Infinite); }

            Stop();
            return 0;
        }

        /// <summary>Starts the web daemon, the lobby and the zone (in this process: tests call it once); returns the option in use.</summary>
        public static CServerOption Start(string[] args)
        {
            CServerOption rOption = new CServerOption();
            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            rTables.Load("Table/LanguageTree", true);
            rOption.ApplyUrl(rTables.DomainUrl());
            rOption.ApplyArguments(args);

            CServerWorld rWorld = new CServerWorld();
            World = rWorld;
            CServerDomain rDomain = Domain = new CServerDomain(rWorld, rTables, rOption);
            ms_rWeb = new CServerWeb(rOption, rDomain, new CServerEnvelope(rTables.License));
            ms_rWeb.Start();

            ms_rLobby = new CServerSocket("lobby", rOption.Host, rOption.LobbyPort, rTables.License, new CServerLobby(rWorld, rOption));
            ms_rZone = new CServerSocket("zone", rOption.Host, rOption.ZonePort, rTables.License, new CServerZone(rWorld, rTables, rOption));
            ms_rLobby.Start();
            ms_rZone.Start();
            return rOption;
        }

        public static void Stop()
        {
            ms_rWeb.Stop();
            ms_rLobby.Stop();
            ms_rZone.Stop();
        }
    }
}
