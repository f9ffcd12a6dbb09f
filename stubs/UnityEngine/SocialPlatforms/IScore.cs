// The Unity stand-in: UnityEngine.SocialPlatforms.IScore.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's IScore also has leaderboardID, value, rank and ReportScore.
    /// </summary>
    public interface IScore
    {
        string userID { get; }
        string formattedValue { get; }
        DateTime date { get; }
    }
}
