using UnityEngine;


namespace Game.Ships
{
	/// <summary>
	/// Controller to change ship weapon orientation and move the ship.
	/// It uses the inertia to change the ship direction.
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public abstract class ShipEngine : Core.GameEntity2D
	{
		// --- PUBLIC AREA ---

		#region Properties

		/// <summary>
		/// The ship's velocity vector.
		/// </summary>
		public Vector3 velocity { get { return rigidBody.velocity; } }

		#endregion

		// --- PROTECTED AREA ---

		#region Properties

		/// <summary>
		/// Gets the rotation cooldown.
		/// </summary>
		protected abstract float rotationCooldown { get; }

		#endregion

		// --- PRIVATE AREA ---

		#region Fields

		// A RigidBody2D component to move the ship.
		private Rigidbody2D rigidBody;

		// Direction to set new weapon orientation to.
		private Vector2 targetMovingDirection;

		// If the ship is in moving state now.
		private bool moving;

		// How much the linear velocity of the ship changes.
		private float linearAcceleration;

		// How much the angular velocity of the ship changes.
		private float angularAcceleration;

		#endregion

		#region Unity events

		protected override void Awake()
		{
			base.Awake();

			rigidBody = GetComponent<Rigidbody2D>();

			linearAcceleration = Config.main.shipAcceleration * Time.fixedDeltaTime;
			angularAcceleration = Config.main.shipAngularAcceleration * Time.fixedDeltaTime;
		}

		private void Start()
		{
			// No turns are allowed when the ship keeps position after spawning
			targetMovingDirection = forward;
		}

		private void OnEnable()
		{
			targetMovingDirection = forward;
		}

		private void FixedUpdate()
		{
			Rotate();
			Move();
		}

		#endregion

		#region Methods

		// Rotates the ship by engine power.
		private void Rotate()
		{
			float angle = Vector3.Angle(targetMovingDirection, forward);

			if(angle <= 0)
			{
				return;
			}

			if(Vector3.Cross(targetMovingDirection, forward).z > 0.0f) 
			{
				angle = -angle;
			}

			// How much the ship can rotate at every frame.
			float maxAngularSpeed = Config.main.shipMaxAngularSpeed;

			// New rotation speed.
			float newAngularSpeed = rigidBody.angularVelocity;

			newAngularSpeed += angularAcceleration * Mathf.Sign(angle);

			if(newAngularSpeed < -maxAngularSpeed)
			{
				newAngularSpeed = -maxAngularSpeed;
			}
			else if(newAngularSpeed > maxAngularSpeed)
			{
				newAngularSpeed = maxAngularSpeed;
			}

			// If the ship is close enough to the needed orientation, it sets nesessary orientation.
			if(Mathf.Abs(angle) < Mathf.Abs(newAngularSpeed) * Time.fixedDeltaTime)
			{
				rigidBody.MoveRotation(Mathf.Atan2(targetMovingDirection.y, targetMovingDirection.x) * Mathf.Rad2Deg);
				rigidBody.angularVelocity = 0.0f;
			}
			else
			{
				rigidBody.angularVelocity = newAngularSpeed;
			}
		}

		// Moves the ship by engine power.
		private void Move()
		{
			// How much power we'll be changing the ship's moving speed.
			float newMovingSpeed = rigidBody.velocity.magnitude;

			if(moving)
			{
				newMovingSpeed += linearAcceleration;
			}
			else
			{
				newMovingSpeed -= linearAcceleration;
			}

			if(newMovingSpeed < 0)
			{
				newMovingSpeed = 0.0f;
			}
			else if(newMovingSpeed > Config.main.shipMaxSpeed)
			{
				newMovingSpeed = Config.main.shipMaxSpeed;
			}

			rigidBody.AddForce(forward * newMovingSpeed * rigidBody.mass, ForceMode2D.Impulse);
			rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, newMovingSpeed);
		}

		/// <summary>
		/// Points the ship in specified direction.
		/// </summary>
		/// <param name="direction">World space direction to move ship in.</param>
		public void SetMovingDirection(Vector2 direction)
		{
			float changeAmount = Vector3.Angle(targetMovingDirection, direction);

			// Updates the targetMovingDirection only if the direction changed significantly.
			if(changeAmount > 1.0f || !moving)
			{
				targetMovingDirection = direction;

				OnMovingDirectionChanged(changeAmount);

				// If the movement direction changed too much, the ship is loosing his speed.
				if(Vector3.Angle(forward, targetMovingDirection) > 1)
				{
					rigidBody.velocity -= rigidBody.velocity * Vector3.Angle(forward, targetMovingDirection) / 180;
				}

				moving = true;
			}
		}

		/// <summary>
		/// Called when the ship rotation direction is changed.
		/// </summary>
		/// <param name="changeAmount">The amount how much the rotation direction was changed.</param>
		protected virtual void OnMovingDirectionChanged(float changeAmount)
		{
		}

		/// <summary>
		/// Stops the ship.
		/// </summary>
		public void StopMoving()
		{
			moving = false;
		}

		/// <summary>
		/// Turns ship to position and gives additional speed to it.
		/// It can be used when a ship is spawned to make it moving towards the level center. 
		/// </summary>
		/// <param name="position">The position to look at and to move.</param>
		public void MovePosition(Vector3 position)
		{
			Vector3 movingDirection = position - this.position;

			// More hard turn
			orientation = Mathf.Atan2(movingDirection.y, movingDirection.x) * Mathf.Rad2Deg;

			// Immediately changes position, so there is no way to load position
			// without interpolation.
			this.position = position;

			targetMovingDirection = movingDirection.normalized;
			rigidBody.velocity = forward * Config.main.shipMaxSpeed;
			moving = true;
		}

		#endregion
	}
}
