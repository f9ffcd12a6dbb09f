namespace ION.Rule
{
    /// <summary>
    /// The daemons the client talks to: the web daemon (DOMAIN) and the lobby and zone socket servers.
    /// </summary>
    public enum DAEMON_TYPE
    {
        UNKNOWN = 0,
        DOMAIN,
        LOBBY,
        ZONE,
    }
}
