/*
 * Checks the NPC side of a level: how the Simulator creates, shows, hides, sorts and respawns its
 * ships, the random events it performs, the behaviour tree tasks a visible ship runs, and the
 * starting points generator. NPC ships are looked up among EngineHost.sceneObjects, so a ship
 * counts as visible only while its object is in that list. Each visible ship is matched to its
 * BehaviorTree through the tree's Ship variable. Several tests put the user in godMode so that NPC
 * attacks on the user do not end the level.
 */
using System.IO;
using System.Linq;
using System.Threading;
using BehaviorDesigner.Runtime;
using Game;
using Game.Ships;
using Game.Ships.NPC;
using Game.Ships.NPC.Behaviors;
using Game.Simulation;
using Game.Simulation.Events;
using UnityEngine;
using Xunit;
using Environment = Game.Environment;

namespace Tests
{
	public class NpcTests : GameTest
	{
		/// <summary>
		/// Looked up on each use, so it refers to the current level's simulator.
		/// </summary>
		static Simulator simulator { get { return Find<Simulator>(); } }

		/// <summary>
		/// Visible ships are the NPCShip components among the scene objects EngineHost holds.
		/// </summary>
		static NPCShip[] Visible() { return EngineHost.sceneObjects.Select(g => g.GetComponent<NPCShip>()).Where(s => s != null).ToArray(); }

		/// <summary>
		/// Finds the tree whose Ship variable holds the given ship; First throws if no tree holds
		/// it.
		/// </summary>
		static BehaviorTree TreeOf(NPCShip ship)
		{
			return EngineHost.sceneObjects.Select(g => g.GetComponent<BehaviorTree>())
				.First(t => t != null && t.GetVariable("Ship") != null && (NPCShip)t.GetVariable("Ship").GetValue() == ship);
		}

		[Fact]
		public void TheSimulatorCreatesItsShipsOverFramesThenStartsItsTree()
		{
			StartLevel(0);
			// Ships are created over several frames, so right after the start fewer than 3 exist
			// and the tree is not running yet.
			Assert.True(simulator.totalShipsOnLevel < 3);
			Assert.False(simulator.GetComponent<BehaviorTree>().isRunning);
			Wait(1f);

			Assert.Equal(Config.main.maxNpcEnemiesOnLevel, simulator.totalShipsOnLevel);
			Assert.True(simulator.GetComponent<BehaviorTree>().isRunning);
			var names = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "ShipNames.txt"));
			var ships = Enumerable.Range(0, simulator.totalShipsOnLevel).Select(simulator.GetShipOnLevel).ToList();
			// Names come from ShipNames.txt without repeats and colours come from shipsColors,
			// while the richest ship starts with 4000 to 5000 points.
			Assert.All(ships, s => Assert.Contains(s.name, names));
			Assert.Equal(ships.Count, ships.Select(s => s.name).Distinct().Count());
			Assert.All(ships, s => Assert.Contains(s.color, Config.main.shipsColors));
			Assert.InRange(ships.Max(s => s.totalPoints.value), 4000, 5000);
			Assert.All(ships, s => Assert.True(s.constructed && s.weapon != null && s.ConvertPointsToWeaponSize != null));
		}

		[Fact]
		public void ShipsComeIntoViewAtTheNpcViewportAsTheUserWeaponAsksAndLeaveWhenOutOfView()
		{
			StartLevel(2f);
			// In the novice state one ship is shown, taken from outside the stronger half of the
			// list sorted by points.
			Assert.True(simulator.noviceState);
			var visible = Assert.Single(Visible());
			simulator.SortShipsByPoints();
			var strongerHalf = Enumerable.Range(0, Config.main.maxNpcEnemiesOnLevel / 2).Select(simulator.GetShipOnLevel);
			Assert.DoesNotContain(visible, strongerHalf);
			var tree = TreeOf(visible);

			// Moved 100 units away with its weapon, the ship leaves view: it is hidden, its tree
			// is deactivated, and the tree's Ship variable is cleared.
			visible.position = Environment.main.userShip.position + new Vector3(100, 0);
			visible.weapon.position = visible.position;
			EngineHost.Frame();
			Assert.False(visible.visible);
			Assert.False(tree.gameObject.activeSelf);
			Assert.Null(tree.GetVariable("Ship").GetValue());

			var bounds = GameObject.Find("NPCViewport").GetComponent<CameraViewport>().bounds;
			EngineHost.Frame();
			var shown = Assert.Single(Visible());
			// The replacement ship sits on the NPCViewport edge, within 0.5 of either vertical
			// edge or either horizontal edge.
			bool onEdge = Mathf.Abs(Mathf.Abs(shown.position.x - bounds.center.x) - bounds.extents.x) < 0.5f
				|| Mathf.Abs(Mathf.Abs(shown.position.y - bounds.center.y) - bounds.extents.y) < 0.5f;
			Assert.True(onEdge);
		}

		[Fact]
		public void TheRandomEventsAddPointsKillShipsAndShootAtTheUser()
		{
			var user = StartLevel();
			((Game.Ships.User.UserShip)user).godMode = true;
			// Sums the points of the ships now on the level.
			int Total() { return Enumerable.Range(0, simulator.totalShipsOnLevel).Sum(i => simulator.GetShipOnLevel(i).totalPoints.value); }

			int before = Total();
			simulator.GetComponent<AddPointsToShipsEvent>().Perform(simulator);
			// AddPointsToShipsEvent adds between 10 and 50 points in all.
			Assert.InRange(Total() - before, 10, 50);

			var leader = simulator.GetLeaderShip();
			before = Total();
			// Killing the leader zeroes its points, but the sum over the level is unchanged, and
			// the same holds for a random kill. The next frame fills the level back up.
			simulator.GetComponent<KillLeaderShipEvent>().Perform(simulator);
			Assert.Equal(0, leader.totalPoints.value);
			Assert.Equal(before, Total());
			simulator.GetComponent<KillRandomShipEvent>().Perform(simulator);
			Assert.Equal(before, Total());
			EngineHost.Frame();
			Assert.Equal(Config.main.maxNpcEnemiesOnLevel, simulator.totalShipsOnLevel);

			// Waiting out the novice state lets ShootInUserEvent bring in a new ship whose
			// detached weapon moves toward the user, with the alarm sound.
			Wait(Config.main.maxNoviceStateDuration - 3f);
			Assert.False(simulator.noviceState);
			var shown = Visible();
			simulator.GetComponent<ShootInUserEvent>().Perform(simulator);
			var shooter = Visible().Except(shown).Single();
			Assert.True(shooter.weaponDetached);
			// A positive dot product means the weapon's velocity points at the user ship.
			Assert.True(Vector2.Dot(shooter.weapon.rigidBody.velocity, user.position - shooter.weapon.position) > 0);
			Assert.Contains("alarm", EngineHost.soundsPlayed);

			leader = simulator.GetLeaderShip();
			// Every ship but the leader is made visible, which leaves the leader hidden.
			foreach (var ship in Enumerable.Range(0, simulator.totalShipsOnLevel).Select(simulator.GetShipOnLevel).Where(s => s != leader)) ship.MakeVisible();
			int leaderPoints = leader.totalPoints.value;
			Assert.False(leader.visible);
			// The event runs on a background thread joined with a 5-second limit, so a hang fails
			// the test instead of blocking it. The leader's points stay as they were.
			var kill = new Thread(() => simulator.GetComponent<KillLeaderShipEvent>().Perform(simulator)) { IsBackground = true };
			kill.Start();
			Assert.True(kill.Join(5000));
			Assert.Equal(leaderPoints, leader.totalPoints.value);
		}

		[Fact]
		public void TheShipTasksWanderAvoidDangerEatKilledShipFoodAndTakeTheWeaponBack()
		{
			var user = StartLevel(2f);
			((Game.Ships.User.UserShip)user).godMode = true;
			var npc = Visible().Single();
			var tree = TreeOf(npc);
			float heading = npc.orientation;
			Wait(2.5f);
			// The wander task changes the heading within 2.5 seconds.
			Assert.NotEqual(heading, npc.orientation);

			var target = (SharedVector3)tree.GetVariable("TargetPosition");
			// The way to a killed ship's food passes the user's ship, close enough for the avoid rays to see it;
			// the food still wins, and the killer reaches it well within its time and eats most of it.
			var right = new Vector3(user.forward.y, -user.forward.x);
			// right is the user's forward turned 90 degrees clockwise. The NPC starts 2.5 ahead of
			// the user and 4 to its left, facing right, with the victim 18 further right.
			npc.position = user.position + user.forward * 2.5f - right * 4;
			npc.orientation = user.orientation - 90;
			// The victim must have under 300 points. Its points and the killer's are summed, and
			// the killer must end with more than half of that sum.
			var blockedVictim = Enumerable.Range(0, simulator.totalShipsOnLevel).Select(simulator.GetShipOnLevel).First(s => s != npc && s.totalPoints.value < 300);
			blockedVictim.position = npc.position + right * 18;
			int blockedPoints = npc.totalPoints.value + blockedVictim.totalPoints.value;
			Environment.main.ProcessShipKilledEvent(blockedVictim, npc, Environment.main.morgue);
			EngineHost.Frames(10);
			// TargetPosition must stay finite while the avoid rays see the user ship.
			Assert.True(float.IsFinite(target.Value.x));
			Wait(4f);
			Assert.False(npc.searchingForKilledShipFood);
			Assert.True(npc.totalPoints.value > blockedPoints / 2);

			// With the user 4 units straight ahead, the avoid task moves the target more than 5
			// units from the user, and the NPC turns to within 10 degrees of the target.
			user.position = npc.position + npc.forward * 4;
			EngineHost.Frames(2);
			Assert.True(float.IsFinite(target.Value.x));
			Assert.True(Vector3.Distance(target.Value, user.position) > 5);
			Wait(0.6f);
			Assert.True(Vector3.Angle(npc.forward, target.Value - npc.position) < 10);

			var victim = Enumerable.Range(0, simulator.totalShipsOnLevel).Select(simulator.GetShipOnLevel).First(s => s != npc);
			victim.position = npc.position + new Vector3(0, 25);
			user.position = victim.position + new Vector3(6, 5);
			int points = npc.totalPoints.value + victim.totalPoints.value;
			// The kill sets HasFoodToEat and KilledShipFoodPosition at once. The next frame starts
			// the search, which ends within 8 seconds with at least the combined points.
			Environment.main.ProcessShipKilledEvent(victim, npc, Environment.main.morgue);
			Assert.True(((SharedBool)tree.GetVariable("HasFoodToEat")).Value);
			Assert.Equal(victim.position, ((SharedVector3)tree.GetVariable("KilledShipFoodPosition")).Value);
			EngineHost.Frame();
			Assert.True(npc.searchingForKilledShipFood);
			Wait(8f);
			Assert.False(npc.searchingForKilledShipFood);
			Assert.True(npc.totalPoints.value >= points);

			// After an attack the weapon is back within 3 seconds. Moving the ship away then hides
			// it and deactivates its tree.
			npc.PerformAttack();
			Wait(3f);
			Assert.False(npc.weaponDetached);
			npc.position = user.position + new Vector3(100, 0);
			npc.weapon.position = npc.position;
			EngineHost.Frame();
			Assert.False(npc.visible);
			Assert.False(tree.gameObject.activeSelf);
		}

		[Fact]
		public void AKilledNpcIsBackOnTheLevelTheNextFrameWithNoPoints()
		{
			var user = StartLevel();
			var npc = simulator.GetShipOnLevel(0);
			Environment.main.ProcessShipKilledEvent(npc, user, Environment.main.morgue);
			// A killed NPC leaves the level count one short until the next frame.
			Assert.Equal(Config.main.maxNpcEnemiesOnLevel - 1, simulator.totalShipsOnLevel);
			// The tail anchor is rotated by the ship's orientation and added to its position.
			// Section i lies tailSectionLength * i behind the anchor along the ship's forward,
			// within 0.01.
			var anchor = npc.position + (Vector3)Core.Math.VectorMath2D.RotateAroundOrigin(npc.tailAnchor, npc.orientation);
			var sections = npc.GetComponentsInChildren<TailSection>(true).Where(s => s.gameObject != npc.gameObject).ToArray();
			Assert.Equal(Config.main.tailTotalSegments, sections.Length);
			Assert.All(sections.Select((s, i) => Vector3.Distance(s.transform.position, anchor - Config.main.tailSectionLength * i * npc.forward)), d => Assert.True(d < 0.01f));
			EngineHost.Frame();

			Assert.Equal(Config.main.maxNpcEnemiesOnLevel, simulator.totalShipsOnLevel);
			// Back on the level, the ship has 0 points and a weapon of scale 1.
			Assert.Equal(0, npc.totalPoints.value);
			Assert.Equal(1f, npc.weapon.transform.localScale.x);
		}

		[Fact]
		public void TheStartingPointsFallInStepsAndNeverBelowTheirLimits()
		{
			var generator = new InitialShipPointsGenerator();
			// Sixty draws in order: the first falls in 4500 to 4999, the second in 3500 to 3999,
			// the fifth in 500 to 999 and the sixth in 400 to 899. Every draw from the
			// twenty-first on falls in 0 to 9.
			var points = Enumerable.Range(0, 60).Select(i => generator.GetPoints()).ToList();
			Assert.InRange(points[0], 4500, 4999);
			Assert.InRange(points[1], 3500, 3999);
			Assert.InRange(points[4], 500, 999);
			Assert.InRange(points[5], 400, 899);
			Assert.All(points.Skip(20), p => Assert.InRange(p, 0, 9));
		}

		[Fact]
		public void EventsAreChosenByTheirProbability()
		{
			StartLevel(1.5f);
			// The third task of the root sequence is the PerformRandomEvent action.
			var task = (Game.Ships.NPC.Behaviors.Actions.PerformRandomEvent)((BehaviorDesigner.Runtime.Tasks.Sequence)simulator.GetComponent<BehaviorTree>().rootTask).tasks[2];
			// Out of 2000 picks, about 800 are AddPoints, 200 KillLeaderShip and 600 ShootInUser,
			// and a fourth type takes the rest. The ranges allow for chance.
			var counts = Enumerable.Range(0, 2000).Select(i => task.SelectEvent()).GroupBy(e => e.GetType().Name).ToDictionary(g => g.Key, g => g.Count());
			Assert.Equal(4, counts.Count);
			Assert.InRange(counts["AddPointsToShipsEvent"], 700, 900);
			Assert.InRange(counts["KillLeaderShipEvent"], 140, 260);
			Assert.InRange(counts["ShootInUserEvent"], 500, 700);
		}

		[Fact]
		public void TheSimulatorSortsItsShipsByPointsAndKnowsTheLeader()
		{
			StartLevel(1.5f);
			// Ship 10 gets 100000 points, so it is the leader both before and after sorting, and
			// the sort leaves points in descending order.
			simulator.GetShipOnLevel(10).AddPoints(100000);
			var leader = simulator.GetShipOnLevel(10);
			Assert.Same(leader, simulator.GetLeaderShip());
			simulator.SortShipsByPoints();
			Assert.Same(leader, simulator.GetShipOnLevel(0));
			var points = Enumerable.Range(0, simulator.totalShipsOnLevel).Select(i => simulator.GetShipOnLevel(i).totalPoints.value).ToList();
			Assert.Equal(points.OrderByDescending(p => p), points);
		}
	}
}
