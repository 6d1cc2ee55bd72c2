using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using Core.Security;
using Game.Foods;
using Game.Ships;
using Game.Ships.NPC;
using Game.Ships.User;
using Game.Simulation;

namespace Game
{
	/// <summary>
	/// The level's hub: the ships on it, their kills, the leaderboard and the food.
	/// </summary>
	public class Environment : BaseGameEntity
	{
		#region Fields

		[Tooltip("Turns a ship's points into its weapon size.")]
		public PointsToWeaponScaleConverter pointsConverter;

		[Tooltip("The simulator of the NPC ships on the level.")]
		public Simulator simulator;

		[Tooltip("The prefab of the food that lies still.")]
		public StaticFood staticFoodPrefab;

		[Tooltip("The prefab of the food that drifts.")]
		public MovingFood movingFoodPrefab;

		[Tooltip("The prefab of the food killed ships leave.")]
		public ShipFood shipFoodPrefab;

		// The ships on the level.
		private readonly List<Ship> ships = new List<Ship>();

		private StaticFoodPool staticFood;
		private MovingFoodPool movingFood;
		private ShipFoodPool shipFood;

		#endregion

		#region Properties

		public static Environment main { get; private set; }

		/// <summary>
		/// The user's ship, or null while it is dead.
		/// </summary>
		public Ship userShip { get; private set; }

		/// <summary>
		/// Turns a killed ship's points into ship food where it died.
		/// </summary>
		public IPointsDistributor morgue { get; private set; }

		#endregion

		#region Unity events

		private void Awake()
		{
			main = this;
			morgue = new Morgue(this);
		}

		private void OnDestroy()
		{
			if (main == this)
			{
				main = null;
			}
		}

		private void Start()
		{
			var foodParent = new GameObject("Food").transform;

			staticFood = new StaticFoodPool(foodParent, Config.main.staticFoodAmount);
			staticFood.Fill(staticFoodPrefab);
			movingFood = new MovingFoodPool(foodParent, Config.main.movingFoodAmount);
			movingFood.Fill(movingFoodPrefab);
			shipFood = new ShipFoodPool(foodParent, Config.main.shipFoodAmount);
			shipFood.Fill(shipFoodPrefab);

			StartCoroutine(UpdateLeaders());
		}

		// Scatters the food that is not on the level (new or eaten) over the moving area.
		private void Update()
		{
			Food food;

			while ((food = staticFood.GetObject()) != null || (food = movingFood.GetObject()) != null)
			{
				float half = Config.main.levelMovingAreaSize / 2f;
				food.transform.position = new Vector3(Random.Range(-half, half), Random.Range(-half, half));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Puts the ship on the level.
		/// </summary>
		public void RegisterNewShip(Ship ship)
		{
			ship.ConvertPointsToWeaponSize = pointsConverter.GetScale;

			if (!ships.Contains(ship))
			{
				ships.Add(ship);
			}

			if (ship is UserShip)
			{
				userShip = ship;
				simulator.OnUserShipEnterLevel();
			}
		}

		/// <summary>
		/// Kills the ship: the distributor takes its points and the killer is credited.
		/// </summary>
		public void ProcessShipKilledEvent(Ship victim, Ship killer, IPointsDistributor distributor)
		{
			var user = victim as UserShip;

			if (user != null && user.godMode)
			{
				return;
			}

			distributor.DistributePointsFrom(victim);

			if (killer != null)
			{
				killer.KillShipAt(victim.position);
			}

			if (victim == userShip)
			{
				Notify<EncryptedInt, EncryptedInt, EncryptedInt>(GameEvent.GAME_OVER, victim.totalPoints, victim.totalVictims, victim.mass);
				simulator.OnUserShipLeaveLevel();
				userShip = null;
			}
			else if (victim is NPCShip)
			{
				simulator.MakeDead((NPCShip)victim);
			}

			victim.Ruin();
		}

		/// <summary>
		/// Kills the ship that hit the obstacle; its points become ship food.
		/// </summary>
		public void ProcessShipKilledEvent(Ship victim, Field.Obstacle obstacle)
		{
			ProcessShipKilledEvent(victim, null, morgue);
		}

		// Sends the top ships and the user's entry about once a second.
		private IEnumerator UpdateLeaders()
		{
			while (true)
			{
				yield return new WaitForSeconds(1f);

				var leaders = ships.OrderByDescending(s => s.totalPoints.value).Take(Config.main.leaderboardSize).Select(ToLeaderData).ToList();

				while (leaders.Count < Config.main.leaderboardSize)
				{
					leaders.Add(new LeaderData { name = string.Empty, scores = string.Empty });
				}

				Notify<LeaderData[], LeaderData>(GameEvent.LEADERS_LIST_UPDATED, leaders.ToArray(), userShip != null ? ToLeaderData(userShip) : null);
			}
		}

		private static LeaderData ToLeaderData(Ship ship)
		{
			return new LeaderData { name = ship.name, scores = ship.totalPoints.ToString() };
		}

		#endregion

		// Leaves a killed ship's points as ship food around the place it died.
		private class Morgue : IPointsDistributor
		{
			private readonly Environment environment;

			public Morgue(Environment environment)
			{
				this.environment = environment;
			}

			public void DistributePointsFrom(Ship ship)
			{
				int points = ship.totalPoints.value;
				int pieces = Mathf.Min(Config.main.maxShipFoodPiecesPerShip, points);

				for (int i = 0; i < pieces; i++)
				{
					ShipFood food = environment.shipFood.GetObject();

					if (food == null)
					{
						return;
					}

					food.Hold(points / pieces + (i < points % pieces ? 1 : 0), ship.position + (Vector3)(Random.insideUnitCircle * ship.volumeRadius));
				}
			}
		}
	}
}
