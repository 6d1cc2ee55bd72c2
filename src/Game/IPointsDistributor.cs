namespace Game
{
	/// <summary>
	/// Takes a killed ship's points and hands them on.
	/// </summary>
	public interface IPointsDistributor
	{
		void DistributePointsFrom(Ships.Ship ship);
	}
}
