/*
 * Plays the Location scene through StartLevel, Load, touches and waits, and checks the user ship,
 * its weapon, its points and the game over flow. Most tests move the ship, its weapon or an
 * obstacle directly, run frames so physics and triggers act, then read points, layers and HUD
 * texts. The points in the asserts follow from the amounts added; for example, 100 points minus 10
 * for an obstacle hit gives 90. Profile values set before Load("Home") are the ones the spawner
 * reads when Location loads.
 */
using System.Linq;
using Core.Security;
using Game;
using Game.Ships;
using Game.Ships.NPC;
using Game.Simulation;
using UnityEngine;
using Xunit;
using Environment = Game.Environment;

namespace Tests
{
	public class LevelTests : GameTest
	{
		/// <summary>
		/// Returns the NPC at the given index in the simulator's list, or index 0 by default.
		/// </summary>
		static NPCShip Npc(int index = 0) { return Find<Simulator>().GetShipOnLevel(index); }

		[Fact]
		public void TheUserShipSpawnsAsChosenWithItsBonusAndBlinksWhileNewborn()
		{
			// Every selection and the 40-point bonus are set before loading so the spawner picks
			// them up.
			var profile = Game.Profiles.Profile.main;
			profile.selectedShipIndex = 1;
			profile.selectedWeaponIndex = 2;
			profile.selectedColorIndex = 3;
			profile.nickname = "Ace";
			profile.pointsBonus = 40;
			Load("Home");
			Load("Location");
			var user = Environment.main.userShip;
			var spawner = Find<Game.Ships.User.UserShipSpawner>();

			Assert.Equal("Ace", user.name);
			Assert.Same(spawner.userShipsPrefabs[1].tailPrefab, user.tailPrefab);
			Assert.Same(spawner.userWeaponPrefabs[2], user.weaponPrefab);
			Assert.Equal(Config.main.shipsColors[3], user.weapon.GetComponent<SpriteRenderer>().color);
			Assert.Equal(40, user.totalPoints.value);
			// The bonus moves onto the ship and the profile's bonus is reset to 0, so it is
			// granted once.
			Assert.Equal(0, profile.pointsBonus);
			// In the first session the ship spawns at the origin, and totalPlayedSessions becomes
			// 1.
			Assert.Equal(Vector3.zero, user.position);
			Assert.Equal(1, profile.totalPlayedSessions);
			// While newborn the ship sits on the NewShip layer and blinks, with its alpha under 1.
			// After about three seconds the birth state ends and the layer is Ship.
			Assert.True(user.birthState.enabled);
			Assert.Equal(LayerMask.NameToLayer("NewShip"), user.gameObject.layer);
			Wait(0.25f);
			Assert.True(user.GetComponent<SpriteRenderer>().color.a < 1);
			Wait(3f);
			Assert.False(user.birthState.enabled);
			Assert.Equal(LayerMask.NameToLayer("Ship"), user.gameObject.layer);
		}

		[Fact]
		public void AfterTheFirstSessionsTheShipSpawnsAtARandomFreePlace()
		{
			// Once totalPlayedSessions reaches totalEnjoyWeaponSizeSessions, the spawn leaves the
			// origin for a place whose bounding box overlaps no Obstacle or Border collider.
			Game.Profiles.Profile.main.totalPlayedSessions = Config.main.totalEnjoyWeaponSizeSessions;
			Load("Home");
			Load("Location");
			var user = Environment.main.userShip;
			var box = user.boundingBox;

			Assert.NotEqual(Vector3.zero, user.position);
			Assert.Null(Physics2D.OverlapBox(box.center, box.size, 0, LayerMask.GetMask("Obstacle", "Border")));
		}

		[Fact]
		public void TheStickSteersFromItsFixedCentre()
		{
			Game.Profiles.Profile.main.fixedControls = true;
			var user = StartLevel();
			// With fixed controls the stick centre stays put, and a touch 100 above it steers the
			// ship to about 90 degrees.
			Do("touch 160 260");
			Do("wait 20");
			Assert.InRange(user.orientation, 85, 95);
			float speed = user.velocity.magnitude;
			// Moving the touch to 100 below the centre points the other way, so speed drops under
			// half. Releasing lets the ship slow almost to a stop.
			Do("move 160 60");
			Assert.True(user.velocity.magnitude < speed / 2);
			Do("release");
			Do("wait 60");
			Assert.True(user.velocity.magnitude < 0.5f);
		}

		[Fact]
		public void TheFireTouchShootsTheWeaponAndPullsItBackUntilItRejoinsTheTail()
		{
			var user = StartLevel();
			// A touch on the right side fires: the weapon is detached, loses its parent, and the
			// shoot sound plays.
			Do("touch 1000 300");
			Assert.True(user.weaponDetached);
			Assert.Null(user.weapon.transform.parent);
			Assert.Contains("shoot", EngineHost.soundsPlayed);
			Do("release");
			// The weapon is put 6 units from the tail end so that a second held touch starts
			// searchingForTail, which stops on release.
			user.weapon.position = user.tailEndPosition + new Vector3(6, 0);

			Do("touch 1000 300");
			Assert.True(user.weapon.searchingForTail);
			Do("release");
			Assert.False(user.weapon.searchingForTail);

			Do("touch 1000 300");
			// Holding the touch long enough brings the weapon back, parented to the ship again,
			// with the weapon_back sound.
			Do("wait 90");
			Assert.False(user.weaponDetached);
			Assert.Same(user.transform, user.weapon.transform.parent);
			Assert.Contains("weapon_back", EngineHost.soundsPlayed);
		}

		[Fact]
		public void TheWeaponKillsAShipItHitsAndItsPointsLieAsFoodWhereItDied()
		{
			var user = StartLevel();
			var npc = Npc(3);
			int points = npc.totalPoints.value;
			// The NPC must be in the camera viewport and overlap the weapon for the hit to count
			// within two frames.
			npc.EnterCameraViewport();
			npc.position = user.weapon.position;
			EngineHost.Frames(2);

			Assert.Equal(1, user.totalVictims.value);
			Assert.False(npc.gameObject.activeSelf);
			Assert.Equal(0, npc.totalPoints.value);
			// Food with points lies within the NPC's volume radius plus 2 of the hit and holds
			// exactly the points the NPC had. The search includes inactive children.
			var food = GameObject.Find("Food").GetComponentsInChildren<Game.Foods.ShipFood>(true).Where(f => f.points > 0).ToList();
			Assert.Equal(points, food.Sum(f => f.points));
			Assert.All(food, f => Assert.True(Vector3.Distance(f.transform.position, user.weapon.position) < npc.volumeRadius + 2));
		}

		[Fact]
		public void FoodTouchedByTheWeaponIsEatenAndTheWeaponGrows()
		{
			var user = StartLevel();
			user.AddPoints(99);
			var food = EngineHost.sceneObjects.Select(g => g.GetComponent<Game.Foods.MovingFood>()).First(f => f != null);
			food.transform.position = user.weapon.position;
			EngineHost.Frames(2);

			// The food held 5 points: 99 added plus 5 gives 104, and 104 points give a weapon
			// scale of 2.02.
			Assert.Equal(104, user.totalPoints.value);
			Assert.Equal(2.02f, user.weapon.transform.localScale.x, 3);
			// The eaten food is moved off the weapon's position.
			Assert.NotEqual(user.weapon.position, food.transform.position);
		}

		[Fact]
		public void AWeaponFarFromTheShipCostsPointsAndShowsTheWarning()
		{
			var user = StartLevel();
			user.AddPoints(50);
			Do("touch 1000 300");
			Do("release");
			// Left 5 units beyond maxSafeDistanceToWeapon for just over a second, the weapon costs
			// 5 of the 50 points and shows LosingPointsWarning. Back beside the ship, the warning
			// goes away.
			user.weapon.position = user.position + new Vector3(Config.main.maxSafeDistanceToWeapon + 5, 0);
			user.weapon.rigidBody.velocity = Vector2.zero;
			Wait(1.05f);
			Assert.Equal(45, user.totalPoints.value);
			Assert.NotNull(GameObject.Find("LosingPointsWarning"));

			user.weapon.position = user.position;
			Wait(1.05f);
			Assert.Null(GameObject.Find("LosingPointsWarning"));
		}

		[Fact]
		public void AnObstacleHitCostsPointsShocksAndPushesAndKillsAShipWithoutItsWeapon()
		{
			var user = StartLevel();
			user.AddPoints(100);
			var obstacle = Find<Game.Field.Obstacle>();
			// An obstacle 3.5 units above the ship hits it: 10 of the 100 points are lost, every
			// lightning bolt effect is enabled, and the ship is pushed down.
			obstacle.transform.position = user.position + new Vector3(0, 3.5f);
			EngineHost.Frames(2);

			Assert.Equal(90, user.totalPoints.value);
			Assert.True(user.GetComponentsInChildren<_2dxFX_LightningBolt>().All(b => b.enabled));
			Assert.True(user.velocity.y < 0);

			// The obstacle is moved away so it does not hit during the fire touch. After that, the
			// same hit with the weapon detached kills the ship.
			obstacle.transform.position = user.position + new Vector3(0, 20);
			Do("touch 1000 300");
			obstacle.transform.position = user.position + new Vector3(0, 3.5f);
			EngineHost.Frames(2);
			Assert.Null(Environment.main.userShip);
		}

		[Fact]
		public void TheHudScoreAndLeaderboardFollowThePoints()
		{
			var user = StartLevel();
			user.AddPoints(6000);
			// The score text mirrors totalPoints at once, while the leaderboard updates after a
			// delay and may lag behind the total.
			Assert.Equal(user.totalPoints.ToString(), TextOf("Score"));
			Wait(1.1f);
			Assert.InRange(int.Parse(Find<UI.HUD.LeaderBoard>().userRecord.scores.text), 6000, user.totalPoints.value);
			// With over 6000 points the user's ship, still named Player, heads the leader list.
			Assert.Equal("Player", Find<UI.HUD.LeaderBoard>().leaderRecords[0].shipName.text);
		}

		[Fact]
		public void GameOverCountsUpTheSavedCoinAwardAfterAnInterstitial()
		{
			var user = StartLevel();
			user.AddPoints(700);
			user.KillShipAt(Vector3.zero);
			user.KillShipAt(Vector3.zero);
			// Two kills at 3 coins each plus the ship's mass make the award: 2 * 3 + 15 = 21.
			int coins = 2 * 3 + user.mass.value;
			Environment.main.ProcessShipKilledEvent(user, null, Environment.main.morgue);

			Assert.Equal(21, coins);
			// The award is saved at game over, before the counter shows it. The interstitial is
			// logged and the Coins text starts at 0.
			Assert.Equal(21, Game.Profiles.Profile.main.coins.value);
			Assert.Contains("Ads: interstitial shown", EngineHost.log);
			Assert.Equal("0", TextOf("Coins"));
			Wait(5f);
			// After 5 seconds the screen shows 15 for mass, 6 for kills and 21 in total, and
			// Restart reads 21 back from the profile.
			Assert.Equal("15", TextOf("CoinsForMass"));
			Assert.Equal("6", TextOf("CoinsForKilled"));
			Assert.Equal("21", TextOf("CoinsForLevel"));
			Assert.Equal("21", TextOf("Coins"));
			Restart();
			Assert.Equal(21, Game.Profiles.Profile.main.coins.value);
		}

		[Fact]
		public void WhenItIsTimeTheRateMePopupComesBeforeTheDialog()
		{
			// Three game overs in a row bring up the rate popup in place of the GameOver dialog.
			for (int i = 0; i < 3; i++)
			{
				var user = StartLevel();
				Environment.main.ProcessShipKilledEvent(user, null, Environment.main.morgue);
				EngineHost.Frame();
			}
			Assert.NotNull(GameObject.Find("RateMePopup"));
			Assert.Null(GameObject.Find("GameOver"));
			Do("touch 700 360");
			Do("release");
			Do("click RateButton");
			// RateButton opens a market URL, and OK then lets the GameOver dialog appear.
			Assert.Contains("market://details", EngineHost.openedUrls);
			Do("click OkButton");
			Assert.NotNull(GameObject.Find("GameOver"));
		}

		[Fact]
		public void RestartRespawnsTheShipAndCloseGoesHomeWithTheNewCoins()
		{
			var user = StartLevel();
			user.AddPoints(300);
			Environment.main.ProcessShipKilledEvent(user, null, Environment.main.morgue);
			// RestartButton revives the same ship object and brings back the stick while closing
			// the dialog.
			Do("click RestartButton");
			Do("wait 2");
			Assert.Same(user, Environment.main.userShip);
			Assert.True(user.gameObject.activeSelf);
			Assert.NotNull(GameObject.Find("Stick"));
			Assert.Null(GameObject.Find("GameOver"));

			Environment.main.ProcessShipKilledEvent(user, null, Environment.main.morgue);
			// Escape at the second game over returns to Home, where the coin counter shows 10.
			Do("key Escape");
			Assert.Equal("Home", EngineHost.activeScene);
			Assert.Equal("10", TextOf("Coins"));
		}

		[Fact]
		public void EscapeWhilePlayingPausesAndAsksToQuit()
		{
			StartLevel();
			// Escape pauses by setting timeScale to 0. NO restores 1 and stays in Location, while
			// YES goes Home.
			Do("key Escape");
			Assert.Equal(0, Time.timeScale);
			Do("click NO");
			Assert.Equal(1, Time.timeScale);
			Assert.Equal("Location", EngineHost.activeScene);
			Do("key Escape");
			Do("click YES");
			Assert.Equal("Home", EngineHost.activeScene);
		}

		[Fact]
		public void AWeaponOffScreenIsMarkedAtTheScreenEdge()
		{
			var user = StartLevel();
			Do("touch 1000 300");
			Do("release");
			user.weapon.position = user.position + new Vector3(40, 0);
			user.weapon.rigidBody.velocity = Vector2.zero;
			EngineHost.Frame();
			var marker = Find<Game.Ships.User.WeaponMarker>();
			// A weapon 40 units to the right of the ship is out of view, and its marker sits on
			// the right edge of the camera viewport.
			Assert.Equal(Find<CameraViewport>().bounds.max.x, marker.transform.position.x, 1);
			user.weapon.position = user.position;
			EngineHost.Frame();
			// Back beside the ship the weapon is in view, and the marker object is gone.
			Assert.Null(GameObject.Find(marker.name));
		}

		[Fact]
		public void UserShipHitByNpcWeaponEndsInGameOverWithItsPointsVictimsAndMass()
		{
			var user = StartLevel();
			user.AddPoints(250);
			user.KillShipAt(Vector3.zero);
			var npc = Npc();
			npc.EnterCameraViewport();
			// The NPC attacks and its weapon is put on the user ship, which dies within two
			// frames.
			npc.PerformAttack();
			npc.weapon.position = user.position;
			EngineHost.Frames(2);

			Assert.Null(Environment.main.userShip);
			Assert.True(Find<UI.HUD.GameOverWidget>().gameObject.activeInHierarchy);
			// The game over totals show the 250 points, the one kill and a mass of 8.
			Assert.Equal("250", TextOf("TotalPoints"));
			Assert.Equal("1", TextOf("TotalKilled"));
			Assert.Equal("8", TextOf("TotalMass"));
		}
	}
}
