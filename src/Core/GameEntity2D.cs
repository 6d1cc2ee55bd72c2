using UnityEngine;
using Core.Math;

namespace Core
{
	/// <summary>
	/// An entity on the 2D plane: its position and its orientation in degrees about the z axis.
	/// </summary>
	public class GameEntity2D : BaseGameEntity
	{
		#region Properties

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// The orientation in degrees about the z axis (0 looks along the x axis).
		/// </summary>
		public float orientation
		{
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0, 0, value); }
		}

		/// <summary>
		/// The unit vector the entity looks along.
		/// </summary>
		public Vector3 forward { get { return VectorMath2D.RotateAroundOrigin(Vector3.right, orientation); } }

		public Quaternion rotation { get { return transform.rotation; } }

		#endregion

		#region Unity events

		protected virtual void Awake()
		{
		}

		#endregion
	}
}
