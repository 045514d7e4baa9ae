// Stand-in for the Heyzap leaderboard plug-in (HeyzapLib; not served): each call is logged.
using UnityEngine;

public static class HeyzapLib
{
	public static void submitScore(string score, string displayScore, string levelKey)
	{
		Debug.Log("HeyzapLib.submitScore " + score + " (" + displayScore + ") " + levelKey);
	}

	public static void showLeaderboards(string levelKey)
	{
		Debug.Log("HeyzapLib.showLeaderboards " + levelKey);
	}

	public static void checkin()
	{
		Debug.Log("HeyzapLib.checkin");
	}
}
