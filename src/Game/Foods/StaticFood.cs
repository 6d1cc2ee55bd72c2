using UnityEngine;

namespace Game.Foods
{
	/// <summary>
	/// Food that lies still.
	/// </summary>
	public class StaticFood : Food
	{
		public void Colorize(Color color)
		{
			GetComponent<SpriteRenderer>().color = color;
		}
	}
}
