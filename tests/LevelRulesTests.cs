/*
 * Checks level rules below the HUD: who is credited and who dies in ProcessShipKilledEvent, the
 * points-to-weapon-scale table, a game over with no coins, the joint tying the weapon to the last
 * tail section, and the split of the screen between the stick and the fire button. StartLevel
 * returns the user ship, and the Simulator's NPCs are used as killers and victims. Touch input
 * goes through EngineHost, and each touch is followed by frames before its assert.
 */
using System.Linq;
using Core.Security;
using Game;
using Game.Ships;
using Game.Ships.NPC;
using Game.Ships.User;
using Game.Simulation;
using UnityEngine;
using Xunit;
using Environment = Game.Environment;

namespace Tests
{
	public class LevelRulesTests : GameTest
	{
		[Fact]
		public void KillsSpareAGodModeShipAndCreditTheKillerOrTheObstacle()
		{
			var user = StartLevel();
			var npc = Find<Simulator>().GetShipOnLevel(0);

			((UserShip)user).godMode = true;
			// In god mode the kill is ignored: the user ship stays in the environment and the NPC
			// is credited no victim.
			Environment.main.ProcessShipKilledEvent(user, npc, Environment.main.morgue);
			Assert.Same(user, Environment.main.userShip);
			Assert.Equal(0, npc.totalVictims.value);

			// When the user kills the NPC, the user gains a victim while the NPC is hidden and
			// left with 0 points.
			Environment.main.ProcessShipKilledEvent(npc, user, Environment.main.morgue);
			Assert.Equal(1, user.totalVictims.value);
			Assert.False(npc.visible);
			Assert.Equal(0, npc.totalPoints.value);

			((UserShip)user).godMode = false;
			var obstacle = Find<Game.Field.Obstacle>();
			// With god mode off, the two-argument call with an obstacle as killer removes the user
			// ship, so Environment.main.userShip becomes null.
			Environment.main.ProcessShipKilledEvent(user, obstacle);
			Assert.Null(Environment.main.userShip);
			Assert.False(user.visible);
		}

		[Fact]
		public void ThePointsConverterKeepsTheStartingSizeThenGrowsByLevelsUpToTheLast()
		{
			var converter = new GameObject().AddComponent<PointsToWeaponScaleConverter>();
			float Scale(int points) { return converter.GetScale(new EncryptedInt(points)); }

			// With the default levels, 0 points keep scale 1 and each listed step raises it; for
			// example, 100 gives 2 and 4500 gives 6.5. 100000 lies past the last level and gives
			// 9.
			Assert.Equal(1f, Scale(0));
			Assert.Equal(1.5f, Scale(50));
			Assert.Equal(2f, Scale(100));
			Assert.Equal(2.5f, Scale(200));
			Assert.Equal(6.5f, Scale(4500));
			Assert.Equal(7f, Scale(6000));
			Assert.Equal(9f, Scale(100000));

			var levels = Config.main.weaponSizesPoints;
			// Points under the second level still give scale 1. The finally block puts the shared
			// Config levels back even when the assert fails.
			Config.main.weaponSizesPoints = new[] { 0, 50, 100, 300 };
			try { Assert.Equal(1f, Scale(30)); }
			finally { Config.main.weaponSizesPoints = levels; }
		}

		[Fact]
		public void NoCoinsEarnedSkipsTheFlyingCoin()
		{
			var user = StartLevel();
			Environment.main.ProcessShipKilledEvent(user, null, Environment.main.morgue);
			// After 3 seconds the counter stays at 0, no FlyingCoin appears and no coins are
			// saved.
			Wait(3f);
			Assert.Equal("0", TextOf("CoinsForLevel"));
			Assert.Null(GameObject.Find("FlyingCoin"));
			Assert.Equal(0, Game.Profiles.Profile.main.coins.value);
		}

		[Fact]
		public void TheLastSectionLetsTheWeaponGoAndHoldsItAgain()
		{
			var user = StartLevel();
			var last = GameObject.FindObjectOfType<LastTailSection>();
			// The joint whose connected body is the weapon sets the rest distance the weapon must
			// return to.
			var joint = last.GetComponents<DistanceJoint2D>().First(j => j.connectedBody == user.weapon.rigidBody);
			float distance = joint.distance;

			last.DetachWeapon();
			user.weapon.rigidBody.velocity = new Vector2(10, 0);
			Wait(0.5f);
			// Detached and pushed at 10 units per second, the weapon drifts more than 2 units past
			// the joint distance within half a second.
			Assert.True(Vector3.Distance(last.transform.position, user.weapon.position) > distance + 2);

			last.AttachWeapon();
			Wait(0.5f);
			// After AttachWeapon the distance is back to the joint distance, to one decimal place.
			Assert.Equal(distance, Vector3.Distance(last.transform.position, user.weapon.position), 1);
		}

		[Fact]
		public void TheStickTakesOnlyTheLeftHalfAndTheFireButtonOnlyTheRight()
		{
			var user = StartLevel();
			int fired = 0, released = 0;
			var listener = new GameObject().AddComponent<Core.BaseGameEntity>();
			listener.ListenTo(UI.HUD.FireButtonEvent.BUTTON_DOWN, () => fired++);
			listener.ListenTo(UI.HUD.FireButtonEvent.BUTTON_RELEASED, () => released++);

			// A touch at x 100 lands on the stick side, and touches at x 1000 and 1100 land on the
			// fire side. Dragging the stick touch upward does not fire.
			EngineHost.TouchDown(0, new Vector2(100, 100));
			EngineHost.Frame();
			EngineHost.TouchMove(0, new Vector2(100, 200));
			EngineHost.Frame();
			Assert.Equal(0, fired);
			EngineHost.TouchDown(1, new Vector2(1000, 100));
			EngineHost.Frame();
			EngineHost.TouchDown(2, new Vector2(1100, 100));
			EngineHost.Frame();
			// Each fire touch counts one BUTTON_DOWN, but BUTTON_RELEASED comes only when the last
			// fire touch lifts.
			Assert.Equal(2, fired);
			EngineHost.TouchUp(1);
			EngineHost.Frames(2);
			Assert.Equal(0, released);
			EngineHost.TouchUp(2);
			EngineHost.Frames(2);
			Assert.Equal(1, released);
			Wait(0.5f);
			// The stick dragged straight up turns the ship to about 90 degrees.
			Assert.InRange(user.orientation, 85, 95);

			EngineHost.TouchUp(0);
			EngineHost.Frames(2);
			// Once released, the stick returns to its rest position at (160, 160).
			Assert.Equal(new Vector3(160, 160), GameObject.Find("Stick").transform.position);
		}
	}
}
