// Test helpers: each test starts the engine stand-in afresh, with its own saved preferences, and
// builds the scenes as the start does.
using System.IO;
using System.Linq;
using Game.Profiles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class GameTest
	{
		protected GameTest()
		{
			Restart(Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid() + ".json"));
			Random.InitState(7);
		}

		/// <summary>Starts the engine afresh on the saved preferences, as a new run of the game does.</summary>
		protected static void Restart(string prefs = null)
		{
			prefs = prefs ?? EngineHost.prefsPath;
			EngineHost.Reset();
			EngineHost.throwScriptExceptions = true;
			EngineHost.prefsPath = prefs;
			typeof(Profile).GetField("loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			Player.Scenes.Register();
		}

		/// <summary>Loads the scene as the start does and lets its objects start.</summary>
		protected static void Load(string scene)
		{
			EngineHost.LoadScene(scene);
			EngineHost.Frame();
		}

		/// <summary>Goes from Home into the level and runs it (past the user's ship's birth by default).</summary>
		protected static Game.Ships.Ship StartLevel(float seconds = 3.5f)
		{
			Load("Home");
			Load("Location");
			Wait(seconds);
			return Game.Environment.main.userShip;
		}

		/// <summary>Runs the seconds of game time at the frame rate the game asks for.</summary>
		protected static void Wait(float seconds)
		{
			EngineHost.Frames((int)System.Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60)));
		}

		/// <summary>A typed command of the start.</summary>
		protected static string Do(string command) { return Player.Program.Run(command); }

		protected static T Find<T>() where T : Component
		{
			return EngineHost.sceneObjects.Select(g => g.GetComponent<T>()).First(c => c != null);
		}

		protected static string TextOf(string objectName) { return GameObject.Find(objectName).GetComponent<Text>().text; }
	}
}
