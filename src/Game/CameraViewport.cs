using UnityEngine;
using Game.Ships;

namespace Game
{
	/// <summary>
	/// The part of the level on the screen: a trigger box on the camera-viewport layer that follows
	/// the user's ship and shows the ships and weapons that come into it.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class CameraViewport : MonoBehaviour
	{
		private BoxCollider2D box;

		/// <summary>
		/// The viewport's rectangle in the world.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(box.size.x * scale.x, box.size.y * scale.y));
			}
		}

		private void Awake()
		{
			box = GetComponent<BoxCollider2D>();
		}

		private void LateUpdate()
		{
			if (Environment.main != null && Environment.main.userShip != null)
			{
				transform.position = Environment.main.userShip.position;
			}
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			Ship ship;
			Weapon weapon;

			if (Ship.createdShips.TryGetValue(other.gameObject, out ship))
			{
				ship.EnterCameraViewport();
			}
			else if (Weapon.createdWeapons.TryGetValue(other.gameObject, out weapon))
			{
				weapon.EnterCameraViewport();
			}
		}
	}
}
