// Stand-in for the game's servers: starts the web daemon, the lobby and the zone on 127.0.0.1.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CServerOption rOption = new CServerOption();
            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            rOption.ApplyUrl(rTables.DomainUrl());
            rOption.ApplyArguments(args);

            CServerWorld rWorld = new CServerWorld();
            CServerDomain rDomain = new CServerDomain(rWorld, rTables, rOption);
            CServerWeb rWeb = new CServerWeb(rOption, rDomain, new CServerEnvelope(rTables.License));
            rWeb.Start();

            CServerSocket rLobby = new CServerSocket("lobby", rOption.Host, rOption.LobbyPort, rTables.License, new CServerLobby(rWorld, rOption));
            CServerSocket rZone = new CServerSocket("zone", rOption.Host, rOption.ZonePort, rTables.License, new CServerZone(rWorld, rTables, rOption));
            rLobby.Start();
            rZone.Start();

            Console.WriteLine(string.Format("server: web http://{0}:{1}{2}, lobby {0}:{3}, zone {0}:{4}", rOption.Host, rOption.WebPort, rOption.WebPath, rOption.LobbyPort, rOption.ZonePort));
            Console.WriteLine("server: type quit (or close the input) to stop");

            string strLine;
            while ((strLine = Console.ReadLine()) != null)
            {
                if (strLine.Trim() == "quit") { break; }
            }
            // With no input at all (started in the background) the server keeps running.
            if (strLine == null) { Thread.Sleep(Timeout.Infinite); }

            rWeb.Stop();
            rLobby.Stop();
            rZone.Stop();
            return 0;
        }
    }
}
