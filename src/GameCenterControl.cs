/*
 * Connects the game to Game Center through Unity's Social API. Awake turns on the default
 * achievement banner, starts signing in the local user and stores the instance in the static This.
 * After a successful sign-in, the player's achievements are loaded and written to the log. The
 * public methods open the built-in leaderboard and achievement screens, report scores or
 * achievement progress, and load scores or achievements. Each asynchronous result is only logged
 * and never returned.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;

public class GameCenterControl : MonoBehaviour 
{
	/// <summary>
	/// Holds the most recent instance to run Awake, and is null before that.
	/// </summary>
	public static GameCenterControl This = null;
	
	public int hiScore = 100;
	private string leaderBoardId= "your.leaderbord.id.here";
	private string leaderBoardId2 = "your.leaderbord2.id.here";
	private string TEST_ACHIEVEMENT_1_ID = "your.achievement.id1.here";
	private string TEST_ACHIEVEMENT_2_ID = "your.achievement.id2.here";
	
	void Awake() 
	{ 
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner( true );
		// Sign-in completes asynchronously, and its result arrives in HandleAuth.
		Social.localUser.Authenticate(HandleAuth);
		This = this;	
	}
	
	void HandleAuth(bool bSucess)
	{
		Debug.Log("GameCenter HandleAuth : sucess = " + bSucess );
		if(bSucess)
		{	
			Social.LoadAchievements(  (IAchievement[] achievements) => 
			    {   
					// An empty result logs a single message instead of a list.
					if(achievements.Length > 0)
					{
						Debug.Log("Got " + achievements.Length + " achievement instances");
						System.String myAchievements = "GameCenter My achievements:\n";
						foreach (IAchievement achievement in achievements)
						{
							// Each achievement adds one tab-led line giving its id, percent
							// completed, completed flag and last report date.
							myAchievements += "\t"
								+ achievement.id + " "
								+ achievement.percentCompleted + " "
								+ achievement.completed + " "
								+ achievement.lastReportedDate + "\n";
						}
						Debug.Log(myAchievements);
					}
					else
					{
						Debug.Log("GameCenter : No achievements returned");
					}
			     return;
			    }
			);
		}
	}
	
	public bool IsLogined()
	{
		// Reflects the current sign-in state, so it reads false until authentication succeeds.
		return Social.localUser.authenticated;
	}
	
	// 얘네들 외부에서 호출하자.
	public void ShowLeaderBoard()
	{	
		Social.ShowLeaderboardUI();
	}
	
	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}
	
	public void ReportScore(long score, string leaderboardID)
	{
		
		Debug.Log("GameCenter Reporting score " + score + " on leaderboard " + leaderboardID);
		// The callback only logs success or failure, and callers learn nothing of the outcome.
		Social.ReportScore(score, leaderboardID, 
		    (bool success) => 
		    {
				if(success)
				{
					Debug.Log("GameCenter Reported score successfully");
				}
				else
				{
					Debug.LogError("GameCenter Failed to report score");
				}
				return;
				
			}
		);
	}
	
	public void ReportProgress(string achievementID, double progress)
	{
		
		// Unity's Social API takes progress as a percentage, where 100 means complete.
		Social.ReportProgress(achievementID, progress, 
		    (bool success) => 
		    {
				if(success)
				{
					Debug.Log("GameCenter Reported Progress successfully");
				}
				else
				{
					Debug.LogError("GameCenter Failed to report Progress");
				}
				return;
				
			}
		);
	}

	public void LoadScores( string leaderboardID)
	{	
		Social.LoadScores(leaderboardID, 
		    (IScore[] scores) => 
		    {
				// Each score adds a line with user id, formatted value and date, and an empty
				// array logs that nothing was loaded.
				if(scores.Length > 0)
				{
					Debug.Log("Got " + scores.Length + " scores");
					string myScores = "GameCenter Leaderboard:\n";
					foreach (IScore score in scores)
					{
						myScores += "\t" 
							+ score.userID + " " 
								+ score.formattedValue + " " 
								+ score.date + "\n";
					}
					Debug.Log(myScores);
				}
				else
				{
					Debug.Log("GameCenter No scores loaded");
				}
				return;
			}
		);
	}

	public void LoadAchievements()
	{	
		// Gives the same logging as the post-sign-in load, but can be called at any time.
		Social.LoadAchievements(  (IAchievement[] achievements) =>
		    {   
				if(achievements.Length > 0)
				{
					Debug.Log("Got " + achievements.Length + " achievement instances");
					string myAchievements = "GameCenter My achievements:\n";
					foreach (IAchievement achievement in achievements)
					{
						myAchievements += "\t"
							+ achievement.id + " "
								+ achievement.percentCompleted + " "
								+ achievement.completed + " "
								+ achievement.lastReportedDate + "\n";
					}
					Debug.Log(myAchievements);
				}
				else
				{
					
					Debug.Log("GameCenter No achievements returned");
				}
				return;
			}
		);
	}
}
