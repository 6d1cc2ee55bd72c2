namespace Game.Foods
{
	/// <summary>
	/// Food a killed ship leaves where it died: it holds the ship's points.
	/// </summary>
	public class ShipFood : Food
	{
	}
}
