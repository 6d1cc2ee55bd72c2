using System.Collections.Generic;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// Screen positions of the touches; the mouse's left button counts as a touch where there are none.
	/// </summary>
	public static class TouchInput
	{
		/// <summary>
		/// The touches begun this frame.
		/// </summary>
		public static List<Vector2> GetTouchesDown()
		{
			return Collect(true);
		}

		/// <summary>
		/// The touches held now.
		/// </summary>
		public static List<Vector2> GetTouches()
		{
			return Collect(false);
		}

		private static List<Vector2> Collect(bool begunOnly)
		{
			var positions = new List<Vector2>();

			if (Input.touchCount == 0)
			{
				if (begunOnly ? Input.GetMouseButtonDown(0) : Input.GetMouseButton(0))
				{
					positions.Add(Input.mousePosition);
				}
				return positions;
			}

			foreach (Touch touch in Input.touches)
			{
				bool held = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;

				if (begunOnly ? touch.phase == TouchPhase.Began : held)
				{
					positions.Add(touch.position);
				}
			}
			return positions;
		}
	}
}
