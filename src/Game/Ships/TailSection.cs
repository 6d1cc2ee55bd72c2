using UnityEngine;

namespace Game.Ships
{
	/// <summary>
	/// A single tail section which is connected to other sections in the group by a DistanceJoint2D.
	/// All sections combine the ship tail.
	/// </summary>
	public class TailSection : MonoBehaviour
	{
		#region Properties

		/// <summary>
		/// The rigidbody of the section.
		/// </summary>
		public Rigidbody2D rigidBody { get; private set; }

		/// <summary>
		/// Maximum speed of the section.
		/// </summary>
		public float speedLimit { get; set; }

		#endregion

		#region Methods

		#region Unity events

		protected virtual void Awake()
		{
			rigidBody = GetComponent<Rigidbody2D>();
			speedLimit = 1000.0f;
		}

		// Clamps rigidbody speed to speedLimit value.
		private void FixedUpdate()
		{
			rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, speedLimit);
		}

		#endregion

		/// <summary>
		/// Connects this section with another one. The given rigidbody is for connection with it.
		/// </summary>
		/// <param name="section">Section to be connected with.</param>
		public virtual void ConnectWith(Rigidbody2D section, float distance)
		{
			DistanceJoint2D joint = gameObject.AddComponent<DistanceJoint2D>();
			joint.connectedBody = section;

			// Determines the distance and anchors of DistanceJoint2D so if it stretches
			// (when the ship speeds up), it returns to the normal position.
			joint.distance = distance;
			joint.autoConfigureDistance = false;

			joint.anchor = Vector2.zero;
			joint.connectedAnchor = Vector2.zero;
		}

		#endregion
	}
}
