// Stand-in of the leaderboard service (not a real one): it keeps the reported scores and shows
// them as a log line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FenneRa.Services
{
	public class ProgressService
	{
		private readonly List<int> scores = new List<int>();

		public void ReportScore(int score)
		{
			scores.Add(score);
		}

		public void ShowLeaderboard()
		{
			Debug.Log("Leaderboard: " + string.Join(", ", scores.OrderByDescending(s => s)));
		}
	}
}
