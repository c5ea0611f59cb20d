/*
 * Authenticates the local user through Unity's Social API on Start and stores the result in a
 * shared BoolValue, which gates the later score and rank reports sent to their two leaderboards.
 * Other scripts reach the component through the static Instance field, which Awake sets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class SocialManager : MonoBehaviour
{
	public static SocialManager Instance;
	public  BoolValue     loginSuccessfulValue;
	
	private void Awake()
	{
		// Each Awake overwrites Instance, so with several copies the last one to wake is the one
		// used.
		Instance = this;
	}

	private string        leaderboardID     = "com.bravinex.tunnelroll.score";
	private string        rankLeaderboardID = "com.bravinex.tunnelroll.rank";

	void Start()
	{
		// Authentication completes asynchronously; the reports below see the login result only
		// after ProcessAuthentication writes it.
		Social.localUser.Authenticate(ProcessAuthentication);
	}

	/// <summary>
	/// Logs the outcome and keeps it in loginSuccessfulValue.
	/// </summary>
	void ProcessAuthentication(bool success)
	{
		loginSuccessfulValue.prop.Value = success;
		if (success)
		{
			Debug.Log("Social Authenticated");
		}
		else
		{
			Debug.Log("Social Failed to authenticate");
		}
	}
	
	public void ReportScore(long score)
	{
		// Reporting depends on loginSuccessfulValue, the authentication result; when it is false the
		// score is dropped without a log.
		if (loginSuccessfulValue.prop.Value)
		{
			Debug.Log("Social Reporting score " + score +
			          " on leaderboard " +
			          leaderboardID);
			Social.ReportScore(score, leaderboardID, success => {
				Debug.Log(success ? "Social Reported score successfully" : "Social Failed to report score");
			});
		}
	}
	
	public void ReportRank(long rank)
	{
		if(loginSuccessfulValue.prop.Value)
		{
			Debug.Log("Social Reporting score " + rank +
			          " on leaderboard " +
			          rankLeaderboardID);
			// Rank goes through Social.ReportScore like a score, only to the rank leaderboard, and
			// it reuses the score log messages.
			Social.ReportScore(rank, rankLeaderboardID, success => {
				Debug.Log(success ? "Social Reported score successfully" : "Social Failed to report score");
			});
		}
	}
}
