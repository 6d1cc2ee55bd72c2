/*
 * Uses the steering, collision detection, obstacle scheme, native dialog and NPC spawner code
 * directly, outside a played level, and checks their answers. Mover gives a plain GameObject speed
 * and turn limits plus a steering group. NewMover wraps one behaviour in a SingleBehaviorSteering,
 * and a test may swap the group afterwards. EngineHost frames advance the movement, so positions
 * and orientations are checked with tolerances.
 */
using System.Linq;
using FenneRa.UI;
using Game;
using Game.Field;
using Game.Ships.NPC;
using Game.Simulation;
using Game.Steering;
using Game.Steering.Behaviors;
using Game.Steering.Collisions;
using Game.Steering.Targets;
using UnityEngine;
using Xunit;
using Environment = Game.Environment;

namespace Tests
{
	public class LibraryTests : GameTest
	{
		// A caller's moving entity, as the README shows.
		class Mover : MovingEntity
		{
			/// <summary>
			/// Set by NewMover or by a test and returned by the steering property.
			/// </summary>
			public SteeringGroup group;
			/// <summary>
			/// Speed is capped at 5, which is why the seek test expects a final speed near 5.
			/// </summary>
			public override float maxSpeed { get { return 5; } }
			public override float maxAcceleration { get { return 10; } }
			public override float maxAngularSpeed { get { return 180; } }
			public override float maxAngularAcceleration { get { return 360; } }
			public override SteeringGroup steering { get { return group; } }
		}

		static Mover NewMover(SteeringBehavior behavior)
		{
			var mover = new GameObject("Mover").AddComponent<Mover>();
			mover.group = new SingleBehaviorSteering(behavior);
			return mover;
		}

		[Fact]
		public void SteeringMovesAnEntityToItsTargetOverFixedSteps()
		{
			// Seeking a point 10 units along x for 120 frames brings the mover to between 7 and
			// 10, with no drift in y.
			var mover = NewMover(new Seek(new VectorTarget(new Vector3(10, 0))));
			EngineHost.Frames(120);
			Assert.InRange(mover.position.x, 7, 10);
			Assert.Equal(0, mover.position.y, 2);
			Assert.InRange(mover.velocity.magnitude, 4.9f, 5.25f);

			var blended = new BlendedSteering();
			// Fleeing a point below while facing a point above moves the mover upward and turns it
			// to about 90 degrees.
			blended.AddBehavior(new Flee(new VectorTarget(new Vector3(0, -10))), 1);
			blended.AddBehavior(new Face(new VectorTarget(new Vector3(0, 10)), 1, 30, 0.1f), 1);
			var fleeing = NewMover(null);
			fleeing.group = blended;
			EngineHost.Frames(90);
			Assert.True(fleeing.position.y > 2);
			Assert.InRange(fleeing.orientation, 80, 100);

			// A 20 by 2 box at y 20 spans y 19 to 21, straight ahead of the mover placed at y 16
			// facing up, so avoidance steers back with a negative y.
			var wall = new GameObject("Wall");
			wall.transform.position = new Vector3(0, 20);
			wall.AddComponent<BoxCollider2D>().size = new Vector2(20, 2);
			var avoid = new ObstacleAvoidance(new TripleRayCastCollisionDetector(60, 3), 5, 10, -1);
			fleeing.position = new Vector3(0, 16);
			Assert.True(avoid.GetSteering(fleeing).linear.y < 0);
			// From (0, 15), a ray along (0, 10) reaches the wall, while a ray along (10, 0) passes
			// beside it and finds nothing.
			Assert.NotNull(new DoubleRayCastCollisionDetector(30).GetCollision(new Vector3(0, 15), new Vector3(0, 10), -1));
			Assert.Null(new SingleRayCastCollisionDetector().GetCollision(new Vector3(0, 15), new Vector3(10, 0), -1));
		}

		[Fact]
		public void AlignTurnsTheShortestWay()
		{
			var mover = NewMover(null);
			// From 170 degrees, -170 is 20 degrees away through 180, so the turn is positive
			// rather than going 340 degrees the other way.
			mover.orientation = 170;
			EngineHost.Frame();
			Assert.True(new Align(new AngleTarget(-170), 1, 10, 0.1f).GetSteering(mover).angular > 0);
			Assert.True(new Align(new AngleTarget(150), 1, 10, 0.1f).GetSteering(mover).angular < 0);
			// A target half a degree off gives no angular steering.
			Assert.Equal(0, new Align(new AngleTarget(170.5f), 1, 10, 0.1f).GetSteering(mover).angular);
			// Velocity (5, -1) heads about -11 degrees. From 170 that is about +179 the short way,
			// so LookWhereGoing turns positive.
			mover.GetComponent<Rigidbody2D>().velocity = new Vector2(5, -1);
			Assert.True(new LookWhereGoing(1, 10, 0.1f).GetSteering(mover).angular > 0);
		}

		[Fact]
		public void TheObstaclesSchemeReadsItsZonesWithBlankLinesBetweenRows()
		{
			// After the header lines, each text row holds one row of every zone in a band, with
			// zones split by spaces. A blank line starts the next band, so 111 and 333 form zone
			// 2, and 222 and 444 form zone 3.
			var scheme = new MovingAreaObstaclesScheme("2\n2\n3\n2\n123 456\n789 012\n\n111 222\n333 444\n");
			Assert.Equal(4, scheme.schemes.Count);
			Assert.Equal(new[] { 1, 2, 3 }, scheme.GetSchemeForZone(0).scheme[0]);
			Assert.Equal(new[] { 7, 8, 9 }, scheme.GetSchemeForZone(0).scheme[1]);
			Assert.Equal(new[] { 0, 1, 2 }, scheme.GetSchemeForZone(1).scheme[1]);
			Assert.Equal(new[] { 4, 4, 4 }, scheme.GetSchemeForZone(3).scheme[1]);
		}

		[Fact]
		public void NativeDialogsAnswerWithThePressedButtonHereAndOnTheDevice()
		{
			string pressed = null;
			var ui = new GameObject("Dialogs").AddComponent<NativeUI>();
			// On the default platform the dialog is drawn with GUI calls, and the empty and null
			// button labels appear as OK, Cancel and Skip.
			ui.ShowAlertDialogWithThreeButtons("Title", "Text", "", null, "", b => pressed = b);
			EngineHost.Frame();
			Assert.Equal(new[] { "Box: Title", "Label: Text", "Button: OK", "Button: Cancel", "Button: Skip" }, EngineHost.guiDrawn);
			EngineHost.PressGuiButton("Skip");
			EngineHost.Frames(2);
			// Pressing Skip reports its label, and the dialog stops drawing.
			Assert.Equal("Skip", pressed);
			Assert.Empty(EngineHost.guiDrawn);

			Application.platform = RuntimePlatform.Android;
			var android = new GameObject("AndroidDialogs").AddComponent<NativeUI>();
			android.ShowAlertDialogWithTwoButtons("Quit", "Exit?", "YES", "NO", b => pressed = b);
			// On Android one native call is made, with the object name, the callback method and a
			// tag as its third argument.
			var call = Assert.Single(EngineHost.nativeCalls);
			Assert.Contains("showAlertDialog(AndroidDialogs, OnAlertDialogClosed, ", call);
			Assert.EndsWith("Quit, Exit?, YES, NO, )", call);
			var tag = call.Split(", ")[2];
			// The answer comes back through UnitySendMessage as JSON carrying the same tag and the
			// pressed button.
			EngineHost.UnitySendMessage("AndroidDialogs", "OnAlertDialogClosed", "{\"tag\":\"" + tag + "\",\"button\":\"NO\"}");
			Assert.Equal("NO", pressed);
		}

		[Fact]
		public void TheNpcSpawnerPutsTheGivenShipAtAFreePlaceInTheMovingArea()
		{
			Load("Home");
			Load("Location");
			// The wait lets the simulator create its ships before one of them is handed to a new
			// spawner.
			Wait(1.5f);
			var spawner = new GameObject("NPCShipSpawner").AddComponent<NPCShipSpawner>();
			spawner.obstaclesLayers = LayerMask.GetMask("Obstacle", "Border");
			var ship = Find<Simulator>().GetShipOnLevel(5);
			// The converter is cleared so the assert can see that the spawner sets it again.
			ship.ConvertPointsToWeaponSize = null;
			spawner.shipToSpawn = ship;
			EngineHost.Frame();

			// One frame is enough: the spawner takes the ship, shows it as newborn, and places it
			// within half the moving area size, clear of obstacles and borders.
			Assert.Null(spawner.shipToSpawn);
			Assert.True(ship.visible && ship.birthState.enabled);
			Assert.NotNull(ship.ConvertPointsToWeaponSize);
			Assert.True(ship.position.magnitude <= Config.main.levelMovingAreaSize / 2);
			var box = ship.boundingBox;
			Assert.Null(Physics2D.OverlapBox(box.center, box.size, 0, spawner.obstaclesLayers));
		}
	}
}
