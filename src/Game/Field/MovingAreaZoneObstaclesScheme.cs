namespace Game.Field
{
	/// <summary>
	/// The obstacles of one zone of the moving area, by diagonal and column.
	/// </summary>
	public class MovingAreaZoneObstaclesScheme
	{
		public int[][] scheme;

		public MovingAreaZoneObstaclesScheme(int[][] scheme)
		{
			this.scheme = scheme;
		}
	}
}
