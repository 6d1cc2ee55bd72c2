namespace Game
{
	/// <summary>
	/// One row of the leaderboard.
	/// </summary>
	public class LeaderData
	{
		public string name;
		public string scores;
	}
}
