/*
 * Base for physics-driven 2D entities. Each FixedUpdate it asks the subclass's steering group for
 * an output, applies it to the Rigidbody2D as force and torque, then caps linear and angular
 * speed. Subclasses supply the limits and the group; with no group, the linear velocity is zeroed.
 */
using UnityEngine;

namespace Game.Steering
{
	[RequireComponent(typeof(Rigidbody2D))]
	public abstract class MovingEntity : Core.GameEntity2D
	{
		private Rigidbody2D rigidBody;

		public abstract float maxSpeed { get; }
		public abstract float maxAcceleration { get; }
		public abstract float maxAngularSpeed { get; }
		public abstract float maxAngularAcceleration { get; }
		public abstract SteeringGroup steering { get; }
    
		void Start()
		{
			rigidBody = GetComponent<Rigidbody2D>();
		}

		void FixedUpdate()
		{
			if (steering != null)
			{
				var kinematic = steering.Calculate(this);

				// Scaling by mass turns the acceleration into the force that produces it.
				rigidBody.AddForce(kinematic.linear * rigidBody.mass);
				rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, maxSpeed);

				rigidBody.AddTorque(kinematic.angular * rigidBody.mass);
				rigidBody.angularVelocity = Mathf.Clamp(rigidBody.angularVelocity, -maxAngularSpeed, maxAngularSpeed);
			}
			else
			{
				// Angular velocity is left as it is in this branch.
				rigidBody.velocity = Vector3.zero;
			}
		}

		public Vector3 velocity
		{
			get{ return rigidBody.velocity; }
		}

		public float angularVelocity
		{
			get { return rigidBody.angularVelocity; }
		}
	}
}
