using UnityEngine;

namespace Game.Ships
{
	/// <summary>
	/// The tail's last section: it holds the weapon and the radar so that they swing with the tail,
	/// and lets the weapon go when the ship fires.
	/// </summary>
	public class LastTailSection : TailSection
	{
		#region Fields

		// Holds the weapon at the tail end.
		private DistanceJoint2D weaponJoint;

		#endregion

		#region Methods

		/// <summary>
		/// Joins the weapon to this section.
		/// </summary>
		/// <param name="weapon">The weapon to hold.</param>
		/// <param name="forward">The ship's direction; the weapon hangs behind the section.</param>
		public void ConnectWeapon(Weapon weapon, Vector3 forward)
		{
			weaponJoint = Join(weapon.rigidBody, forward);
		}

		/// <summary>
		/// Joins the radar to this section.
		/// </summary>
		/// <param name="radar">The radar to hold.</param>
		/// <param name="forward">The ship's direction; the radar hangs behind the section.</param>
		public void ConnectRadar(Radar radar, Vector3 forward)
		{
			Join(radar.rigidBody, forward);
		}

		/// <summary>
		/// Lets the weapon fly on with its own velocity.
		/// </summary>
		public void DetachWeapon()
		{
			weaponJoint.enabled = false;
		}

		/// <summary>
		/// Joins the weapon to the section again.
		/// </summary>
		public void AttachWeapon()
		{
			weaponJoint.enabled = true;
		}

		// Keeps the body at its distance behind this section.
		private DistanceJoint2D Join(Rigidbody2D body, Vector3 forward)
		{
			var joint = gameObject.AddComponent<DistanceJoint2D>();
			joint.connectedBody = body;
			joint.autoConfigureDistance = false;
			joint.distance = Vector3.Dot(transform.position - (Vector3)body.position, forward);
			return joint;
		}

		#endregion
	}
}
