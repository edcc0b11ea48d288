// Stand-in for the Google Play Games Services SDK (sign-in and leaderboards), which cannot be had here.
// Written from the game's calls. A local player signs in at once; boards live in memory.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GoogleGPGS
{
	private static GoogleGPGS instance;

	private bool loggedIn;

	// Best score per board id.
	public Dictionary<string, long> Scores = new Dictionary<string, long>();

	public static GoogleGPGS Instance()
	{
		if (instance == null)
		{
			instance = new GoogleGPGS();
		}
		return instance;
	}

	public bool IsUserLoggedIn()
	{
		return loggedIn;
	}

	public void Login()
	{
		loggedIn = true;
		Debug.Log("GoogleGPGS: local player signed in");
	}

	// Keeps the best score per board; ignored while signed out.
	public void SubmitScore(string boardId, long score)
	{
		if (!loggedIn)
		{
			Debug.Log("GoogleGPGS: not signed in, score " + score + " for " + boardId + " dropped");
			return;
		}
		long best;
		if (!Scores.TryGetValue(boardId, out best) || score > best)
		{
			Scores[boardId] = score;
		}
	}

	public void ShowAllLeaderboards()
	{
		List<string> boards = new List<string>(Scores.Keys);
		boards.Sort(System.StringComparer.Ordinal);
		StringBuilder text = new StringBuilder("GoogleGPGS leaderboards:");
		if (boards.Count == 0)
		{
			text.Append(" (none)");
		}
		for (int i = 0; i < boards.Count; i++)
		{
			text.Append(i == 0 ? " " : ", ").Append(boards[i]).Append('=').Append(Scores[boards[i]]);
		}
		Debug.Log(text.ToString());
	}
}
