using UnityEngine;
using Core;

namespace Game.Ships
{
	/// <summary>
	/// Creates ships using ship prefabs given.
	/// </summary>
	public abstract class ShipSpawner : BaseGameEntity
	{
		#region Fields

		[Tooltip("Layers to check for collision when a new ship is spawned.")]
		public LayerMask obstaclesLayers;

		[Tooltip("Used to spawn a new ship at least crowded posigion.")]
		public LayerMask shipLayers;

		#endregion

		#region Unity events

		private void Update()
		{
			Ship ship = GetShipToSpawn();

			if(ship != null)
			{
				SpawnShip(ship);
			}
		}

		#endregion

		#region Methods

		// Spawns specified ship.
		private void SpawnShip(Ship ship)
		{
			ship.orientation = 90;

			Environment.main.RegisterNewShip(ship);

			PostProcessSpawnedShip(ship);

			LocateShipOnLevel(ship);

			ship.MakeVisible();
			ship.birthState.enabled = true;
		}

		// Finds the free spot for the ship on the level. 
		private void LocateShipOnLevel(Ship ship)
		{
			ship.position = GetNewShipPosition();

			Bounds boundingBox = ship.boundingBox;

			while(Physics2D.OverlapBox(boundingBox.center, boundingBox.size, 0.0f, obstaclesLayers) != null)
			{
				ship.position = GetNewShipPosition();
				boundingBox = ship.boundingBox;
			}
		}

		/// <summary>
		/// Gets the ship for spawning.
		/// </summary>
		/// <returns>The ship to spawn.</returns>
		protected abstract Ship GetShipToSpawn();

		/// <summary>
		/// Does extra prcoessing on ship before spawn.
		/// </summary>
		/// <param name="ship">Ship to do things with.</param>
		protected abstract void PostProcessSpawnedShip(Ship ship);

		/// <summary>
		/// Gets the position for new ship.
		/// </summary>
		/// <returns>The position for new ship.</returns>
		protected abstract Vector3 GetNewShipPosition();

		#endregion
	}
}
