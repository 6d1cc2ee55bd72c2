using UnityEngine;

namespace Game.Foods
{
	/// <summary>
	/// Food a killed ship leaves where it died: it holds the ship's points.
	/// </summary>
	public class ShipFood : Food
	{
		/// <summary>
		/// Holds points of a killed ship at the place given.
		/// </summary>
		public void Hold(int shipPoints, Vector3 place)
		{
			points = shipPoints;
			transform.position = place;
		}
	}
}
