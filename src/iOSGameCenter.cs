using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Game Center sign-in, achievements and the distance leaderboard. Everything but the sign-in
/// does nothing until the local player is signed in.
/// </summary>
public static class iOSGameCenter
{
	// Not known from the code.
	private const string pLeaderboardId = "distance";

	public static void Initialize()
	{
		Social.localUser.Authenticate(OnAuthenticated);
	}

	public static void ShowAchievements()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
	}

	public static void ResetAllAchievements()
	{
		if (Social.localUser.authenticated)
		{
			GameCenterPlatform.ResetAllAchievements(OnResult);
		}
	}

	public static void ReportAchievement(int aMedalId)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress("medal" + aMedalId, 100.0, OnResult);
		}
	}

	public static void SubmitScore(int aDistance)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(aDistance, pLeaderboardId, OnResult);
		}
	}

	private static void OnAuthenticated(bool aSuccess)
	{
		Debug.Log("Game Center: " + (aSuccess ? "signed in" : "not signed in"));
	}

	private static void OnResult(bool aSuccess)
	{
		Debug.Log("Game Center: request " + (aSuccess ? "done" : "failed"));
	}
}
