using UnityEngine;

using System.Collections.Generic;

namespace Game.Ships
{
	/// <summary>
	/// The weapon the ship fires.
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D))]
	[RequireComponent(typeof(SpriteRenderer))]
	public class Weapon : Core.GameEntity2D
	{
		#region Fields

		public static Dictionary<GameObject, Weapon> createdWeapons = new Dictionary<GameObject, Weapon>();

		private CircleCollider2D weaponCollider;

		#endregion

		#region Properties

		/// <summary>
		/// A ship owns this weapon.
		/// </summary>
		public Ship ship { get; private set; }

		/// <summary>
		/// Indicates that the weapon is searching for the tail to land on to also
		/// indicate it's first launch (after spawn).
		/// </summary>
		public bool searchingForTail { get; private set; }

		/// <summary>
		/// A component to determine weapon orientation.
		/// </summary>
		public Rigidbody2D rigidBody { get; private set; }

		/// <summary>
		/// Indicates that the weapon is visible on the screen.
		/// </summary>
		public bool insideCameraViewport { get; private set; }

		public float radius { get { return weaponCollider.radius; } }

		public float volumeRadius { get { return radius * transform.localScale.x; } }

		#endregion

		#region Methods

		/// <summary>
		/// Sets the ship this weapon is attached to.
		/// </summary>
		/// <param name="ship">A ship to attach this weapon to.</param>
		public void ConnectTo(Ship ship)
		{
			this.ship = ship;
		}

		/// <summary>
		/// Colorizes the weapon.
		/// </summary>
		/// <param name="color">Weapon color to be.</param>
		public void Colorize(Color color)
		{
			SpriteRenderer renderer = GetComponent<SpriteRenderer>();

			renderer.color = color;
		}

		#endregion

		#region Unity events

		protected override void Awake()
		{
			base.Awake();

			weaponCollider = GetComponent<CircleCollider2D>();

			// Registers the weapon in the list of created weapons.
			createdWeapons[gameObject] = this;

			rigidBody = GetComponent<Rigidbody2D>();
		}

		private void OnDestroy()
		{
			createdWeapons.Remove(gameObject);
		}

		private void FixedUpdate()
		{
			if(searchingForTail)
			{
				rigidBody.AddForce((ship.tailEndPosition - position).normalized * Config.main.weaponMaxSpeed);

				rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, Config.main.weaponMaxSpeed);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sends the weapon for connection with tail.
		/// </summary>
		public void SearchForTail()
		{
			searchingForTail = true;
		}

		/// <summary>
		/// Stops weapon from searching for the tail.
		/// </summary>
		public void StopSearchingForTail()
		{
			searchingForTail = false;
		}

		#endregion

		#region Unity events

		private void OnCollisionEnter2D(Collision2D collision)
		{
			// If the weapon hits some other active ship, that ship is killed.
			if(IsEnemyShip(collision.gameObject) && collision.gameObject.activeInHierarchy)
			{
				Environment.main.ProcessShipKilledEvent(Ship.createdShips[collision.gameObject], ship, Environment.main.morgue);
			}
		}

		#endregion

		#region Methods

		// Determines if the weapon collieded with enemy ship.
		private bool IsEnemyShip(GameObject gameObject)
		{
			return gameObject.CompareTag("Ship") && gameObject != ship.gameObject;
		}

		/// <summary>
		/// Shows the weapon of the ship.
		/// </summary>
		public void EnterCameraViewport()
		{
			insideCameraViewport = true;

			// Respawn of the ship shows the weapon. So, the ship visibility
			// must be called in the same cases.
			ship.MakeVisible();
		}

		/// <summary>
		/// Hides the weapon of the ship.
		/// </summary>
		public void LeaveCameraViewport()
		{
			insideCameraViewport = false;

			// Respawn of the ship shows the weapon. So, the ship visibility
			// must be called in the same cases.
			ship.MakeInvisible();
		}

		/// <summary>
		/// Adds points to the score of the ship.
		/// </summary>
		/// <param name="points">Points to add.</param>
		public virtual void AddPoints(int points)
		{
			ship.AddPoints(points);
		}

		public void Enlarge(float scale)
		{
			transform.localScale = new Vector3(scale, scale);
		}

		#endregion
	}
}
