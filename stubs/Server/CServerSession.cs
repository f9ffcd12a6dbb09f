// Stand-in for the game's servers: a web session (the account that logged in on it).
using System;

namespace Server
{
    /// <summary>
    /// What a web session knows: the account that logged in on it, and the account whose town it
    /// visits (0 at home: from the land enter of another's land to the return).
    /// </summary>
    public class CServerSession
    {
        public string       idSession;
        public uint         pkAccount;
        public uint         pkVisit;
        public ushort       idxMagic;
    }
}
