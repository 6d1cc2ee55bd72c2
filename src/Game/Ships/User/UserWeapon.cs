using UnityEngine;
using Game.Ships;

namespace Game.Ships.User
{
	public class UserWeapon : Weapon
	{
		#region Fields

		[Tooltip("The weapon marker prefab to instantiate the real weapon marker.")]
		public WeaponMarker markerPrefab;

		[Tooltip("The layer mask of the camera viewport to indicate when the weapon is out of the screen and the marker should be shown.")]
		public LayerMask cameraViewportLayer;

		// The marker to show when the weapon is out of camera viewport area.
		private WeaponMarker marker;

		#endregion


		#region Unity events

		private void Start()
		{
			marker = Instantiate(markerPrefab);
			marker.Colorize(GetComponent<SpriteRenderer>().color);
			marker.gameObject.SetActive(false);

			marker.transform.parent = transform.parent;
		}

		// Checks the weapon position to know when it's visible.
		private void LateUpdate()
		{
			// Only the camera viewport area we are interested in.
			Collider2D cameraViewportCollider = Physics2D.OverlapCircle(position, volumeRadius, cameraViewportLayer);

			if(cameraViewportCollider != null)
			{
				marker.gameObject.SetActive(false);

				return;
			}

			marker.gameObject.SetActive(true);

			Vector3 position2Ship = ship.position - position;

			RaycastHit2D hit = Physics2D.Raycast(position, position2Ship.normalized, position2Ship.magnitude, cameraViewportLayer);

			marker.transform.position = hit.point;
			position2Ship = -position2Ship;
			marker.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(position2Ship.y, position2Ship.x) * Mathf.Rad2Deg);
		}

		#endregion
	}
}
