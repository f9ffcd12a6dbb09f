// Stand-in for the game's servers: a web session (the account that logged in on it).
using System;

namespace Server
{
    /// <summary>
    /// What a web session knows: the account that logged in on it.
    /// </summary>
    public class CServerSession
    {
        public string       idSession;
        public uint         pkAccount;
        public ushort       idxMagic;
    }
}
