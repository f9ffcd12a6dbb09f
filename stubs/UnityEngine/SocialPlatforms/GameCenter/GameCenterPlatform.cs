// The Unity stand-in: UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform; there is no Game Center here.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value)
        {
        }
    }
}
