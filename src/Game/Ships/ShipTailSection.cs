using UnityEngine;

namespace Game.Ships
{
	[RequireComponent(typeof(HingeJoint2D))]
	public class ShipTailSection : TailSection
	{
		#region Fields

		protected HingeJoint2D hingejoint; // for ship tail the hinge joint shuld be attached to another component

		#endregion

		#region Methods

		#region Unity events

		protected override void Awake()
		{
			base.Awake();

			hingejoint = GetComponent<HingeJoint2D>();
		}

		#endregion

		/// <summary>
		/// Connects this section with another one. The given rigidbody is for connection with it.
		/// </summary>
		/// <param name="section">Section to be connected with.</param>
		public override void ConnectWith(Rigidbody2D section, float distance)
		{
			base.ConnectWith(section, distance);

			hingejoint.connectedBody = section;
		}

		#endregion
	}
}
