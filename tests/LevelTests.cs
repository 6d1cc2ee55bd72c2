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
		// The level running, the user's ship past its birth, the NPC ships made.
		static Ship StartLevel()
		{
			Load("Home");
			Load("Location");
			Wait(3.5f);
			return Environment.main.userShip;
		}

		static NPCShip Npc(int index = 0) { return Find<Simulator>().GetShipOnLevel(index); }

		[Fact]
		public void UserShipHitByNpcWeaponEndsInGameOverWithItsPointsVictimsAndMass()
		{
			var user = StartLevel();
			user.AddPoints(250);
			user.KillShipAt(Vector3.zero);
			var npc = Npc();
			npc.EnterCameraViewport();
			npc.PerfromAttack();
			npc.weapon.position = user.position;
			EngineHost.Frames(2);

			Assert.Null(Environment.main.userShip);
			Assert.True(Find<UI.HUD.GameOverWidget>().gameObject.activeInHierarchy);
			Assert.Equal("250", TextOf("TotalPoints"));
			Assert.Equal("1", TextOf("TotalKilled"));
			Assert.Equal("8", TextOf("TotalMass"));
		}
	}
}
