using System.Linq;
using UnityEngine;

namespace Core.UI.Controllers
{
	/// <summary>
	/// A virtual stick: a touch held on the left half of the screen steers. It notifies
	/// "Stick.Direction.Changed" with the unit direction from the stick's centre to the touch, and
	/// "Stick.Released" when the touch ends.
	/// </summary>
	public class Stick : BaseGameEntity
	{
		#region Fields

		[Tooltip("Keeps the stick's centre in place; otherwise the centre moves to where the touch began.")]
		public bool fixPosition;

		// The centre the stick has when no touch holds it.
		private Vector3 initialCenter;

		// The centre the direction is measured from.
		private Vector2 center;

		private bool held;

		#endregion

		#region Unity events

		private void Awake()
		{
			initialCenter = transform.position;
		}

		private void Update()
		{
			var touches = TouchInput.GetTouches().Where(t => t.x < Screen.width / 2f).ToList();

			if (touches.Count == 0)
			{
				if (held)
				{
					held = false;
					transform.position = initialCenter;
					Notify("Stick.Released");
				}
				return;
			}

			Vector2 touch = touches[0];

			if (!held)
			{
				held = true;
				center = fixPosition ? (Vector2)initialCenter : touch;
				transform.position = center;
			}

			Vector2 direction = touch - center;

			if (direction.sqrMagnitude > 0)
			{
				Notify<Vector2>("Stick.Direction.Changed", direction.normalized);
			}
		}

		private void OnDisable()
		{
			held = false;
		}

		#endregion
	}
}
