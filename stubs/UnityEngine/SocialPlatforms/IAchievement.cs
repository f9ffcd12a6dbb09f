// The Unity stand-in: UnityEngine.SocialPlatforms.IAchievement.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's interface also has hidden and ReportProgress.
    /// </summary>
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        DateTime lastReportedDate { get; }
    }
}
