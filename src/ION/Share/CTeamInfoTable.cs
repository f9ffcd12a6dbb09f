namespace ION.Share
{
    /// <summary>
    /// Teams of an area where players fight each other. 0 is no team; teams count from 1 up to
    /// GameRule.MAX_TEAM_LIMIT, as the zone sends them (idxTeam).
    /// </summary>
    public class CTeamInfoTable
    {
        public enum TEAM_INDEX
        {
            TEAM_NONE = 0,
            TEAM_1,
            TEAM_2,
            TEAM_3,
            TEAM_4,
            TEAM_5,
        }
    }
}
