using UnityEngine;

/// <summary>
/// Talks to the hosting web page for the Miniclip branding: leaderboards and score submission.
/// </summary>
public class MiniclipManager : MonoBehaviour
{
	public void ToLeaderboards()
	{
		Application.ExternalCall("showLeaderboards");
	}

	public void submitScore(int aScore)
	{
		Application.ExternalCall("submitScore", aScore);
	}
}
