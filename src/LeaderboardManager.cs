using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements and the best score, reported once the player is signed in.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
	//Achievements already reported in this session
	private HashSet<string> reported = new HashSet<string>();

	void Start()
	{
		Social.localUser.Authenticate((bool success) => {
			Debug.Log("Sign in " + (success ? "succeeded" : "failed"));
		});
	}

	public void OnRegisterAchievement(string id)
	{
		if (!Social.localUser.authenticated || reported.Contains(id))
		{
			return;
		}

		reported.Add(id);
		Social.ReportProgress(id, 100.0, (bool success) => {
			Debug.Log("Achievement " + id + " reported : " + success);
		});
	}

	public void OnAddScoreToLeaderBorad(int score)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}

		Social.ReportScore(score, Constants.leaderboardHighScore, (bool success) => {
			Debug.Log("Score " + score + " reported : " + success);
		});
	}
}
