// The Unity stand-in: UnityEngine.Social, the social platform (Game Center on iOS). No platform answers
// here: the local user is not authenticated, reports fail and loads return nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser ms_LocalUser = new LocalUser();

        public static ILocalUser localUser
        {
            get { return ms_LocalUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null)
            {
                callback(new IAchievement[0]);
            }
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            if (callback != null)
            {
                callback(new IScore[0]);
            }
        }

        public static void ShowAchievementsUI()
        {
        }

        public static void ShowLeaderboardUI()
        {
        }
    }
}
