/*
 * Holds the game's tunable numbers in one shared instance, built from these field defaults before
 * first use. Game code reads them through Config.main. The level, food, obstacle, ship, and tail
 * and weapon settings are grouped in regions.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// The game's settings.
	/// </summary>
	public class Config
	{
		/// <summary>
		/// The setter is private, so only Config itself can replace the shared instance.
		/// </summary>
		public static Config main { get; private set; } = new Config();

		#region Level

		/// <summary>
		/// Food is scattered with each coordinate drawn between minus and plus half of this size,
		/// so 200 gives -100 to 100.
		/// </summary>
		[Tooltip("The side of the square area, centred on the origin, that ships move in.")]
		public float levelMovingAreaSize = 200f;

		[Tooltip("How many NPC ships the level holds.")]
		public int maxNpcEnemiesOnLevel = 30;

		[Tooltip("The fewest NPC ships shown near the user's ship.")]
		public int minVisibleNpc = 1;

		[Tooltip("The most NPC ships shown near the user's ship.")]
		public int maxVisibleNpc = 5;

		[Tooltip("The shortest time in seconds that new user ships meet weaker NPC ships.")]
		public float minNoviceStateDuration = 10f;

		[Tooltip("The longest time in seconds that new user ships meet weaker NPC ships.")]
		public float maxNoviceStateDuration = 20f;

		[Tooltip("How many first sessions start the user's ship at the centre.")]
		public int totalEnjoyWeaponSizeSessions = 3;

		/// <summary>
		/// When fewer ships are on the level, the leaders list is padded with empty entries up to
		/// this count, so every update sends exactly this many rows.
		/// </summary>
		[Tooltip("How many rows the leaderboard shows.")]
		public int leaderboardSize = 5;

		#endregion

		#region Food

		[Tooltip("The colours of the static food.")]
		public Color[] foodColors = { new Color(1f, 0.8f, 0.2f), new Color(0.4f, 1f, 0.4f), new Color(0.4f, 0.8f, 1f), new Color(1f, 0.5f, 0.8f) };

		[Tooltip("How much static food lies on the level.")]
		public int staticFoodAmount = 300;

		[Tooltip("How much moving food drifts on the level.")]
		public int movingFoodAmount = 30;

		/// <summary>
		/// This is the size of the ship food pool; once the pool is empty, a killed ship leaves no
		/// further pieces.
		/// </summary>
		[Tooltip("How many pieces of food killed ships can leave on the level.")]
		public int shipFoodAmount = 100;

		/// <summary>
		/// A killed ship splits its points over min(this, points) pieces, and the first points %
		/// pieces of them get one extra. For example, 23 points make 10 pieces: three of 3 and
		/// seven of 2. A ship with zero points leaves no pieces.
		/// </summary>
		[Tooltip("The most pieces of food one killed ship leaves.")]
		public int maxShipFoodPiecesPerShip = 10;

		#endregion

		#region Obstacles

		[Tooltip("The points a ship loses when it or its weapon hits an obstacle.")]
		public int obstacleShipPointsPenalty = 10;

		[Tooltip("How hard an obstacle pushes what hits it.")]
		public float obstacleHitForce = 10f;

		#endregion

		#region Ships

		[Tooltip("The colours a ship can have.")]
		public Color[] shipsColors = { new Color(1f, 0.3f, 0.3f), new Color(0.3f, 1f, 0.3f), new Color(0.3f, 0.6f, 1f), new Color(1f, 1f, 0.3f), new Color(1f, 0.5f, 1f) };

		[Tooltip("The prices of the ships in coins (0: free).")]
		public int[] shipPrices = { 0, 100, 250, 500 };

		[Tooltip("The prices of the weapons in coins (0: free).")]
		public int[] weaponPrices = { 0, 150, 400 };

		[Tooltip("How fast a ship speeds up, per second.")]
		public float shipAcceleration = 20f;

		[Tooltip("How fast a ship's turn speeds up, in degrees per second, per second.")]
		public float shipAngularAcceleration = 3600f;

		[Tooltip("The highest speed of a ship.")]
		public float shipMaxSpeed = 10f;

		[Tooltip("The highest turn speed of a ship in degrees per second.")]
		public float shipMaxAngularSpeed = 360f;

		[Tooltip("The time in seconds between two turns of the user's ship.")]
		public float shipRotationCooldown = 0.1f;

		[Tooltip("How long a new ship blinks and cannot be hit, in seconds.")]
		public float shipBirthDuration = 3f;

		[Tooltip("How long one blink of a new ship lasts, in seconds.")]
		public float shipBlinkingDuration = 0.5f;

		[Tooltip("How far the weapon may be from the user's ship before the ship loses points.")]
		public float maxSafeDistanceToWeapon = 15f;

		[Tooltip("The points the user's ship loses each second its weapon is too far.")]
		public int shipPenaltyTooFarFromWeapon = 5;

		[Tooltip("The points a reward video gives the user's next ship.")]
		public int rewardVideoAdAward = 100;

		#endregion

		#region Tail and weapon

		[Tooltip("How many sections a tail has.")]
		public int tailTotalSegments = 10;

		[Tooltip("The length of one tail section.")]
		public float tailSectionLength = 0.5f;

		[Tooltip("The width of the tail line.")]
		public float tailWidth = 0.3f;

		[Tooltip("The highest speed of a weapon going back to its tail.")]
		public float weaponMaxSpeed = 20f;

		[Tooltip("How near the tail end a returning weapon joins it again.")]
		public float weaponAttachDistance = 1.5f;

		[Tooltip("The points at which the weapon reaches each size; the first two levels keep the starting size.")]
		public int[] weaponSizesPoints = { 0, 0, 100, 300, 700, 1500, 3000, 6000, 12000 };

		#endregion
	}
}
