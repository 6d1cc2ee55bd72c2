/*
 * Plays through the start of the game with text commands sent to Do: Home, then Help, then the
 * Location scene, then steering, firing and NPC ships.
 */
using System.Linq;
using Game.Ships.NPC;
using UnityEngine;
using Xunit;
using Environment = Game.Environment;

namespace Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TypedCommandsTakeANewPlayerThroughTheHelpIntoTheLevelToSteerFireAndMeetNpcShips()
		{
			Load("Home");
			Assert.Contains("[Home]", Do("show"));
			Do("click PlayButton");
			Assert.Contains("[Help]", Do("show"));
			Do("click CloseButton");
			Assert.Equal("Location", EngineHost.activeScene);

			Do("wait 30");
			var ship = Environment.main.userShip;
			Do("touch 160 160");
			Do("move 160 60");
			Do("wait 30");
			// A drag changing only y, by -100, must leave orientation within 265 to 275.
			Assert.InRange(ship.orientation, 265, 275);
			Assert.True(ship.velocity.magnitude > 0);

			Do("release");
			Do("touch 1000 300");
			Assert.True(ship.weaponDetached);
			Do("release");

			Do("wait 30");
			Assert.Contains(EngineHost.sceneObjects, g => g.GetComponent<NPCShip>() != null);
			Assert.Contains("NPC:", Do("show"));
			// Unrecognised commands return text starting with Unknown command.
			Assert.StartsWith("Unknown command", Do("jump"));
		}
	}
}
