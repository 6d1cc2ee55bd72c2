// The start: does the host's part that Unity does on a phone. It starts the engine stand-in,
// registers the scenes, loads Home and runs frames while it reads one command a line from standard
// input, until the input ends or the game quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Game;
using Game.Ships;
using Game.Ships.NPC;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Holds no state of its own; every command acts on EngineHost's scene and input, so each
	/// command sees what earlier ones left behind.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// GAME_PREFS, when set, names the prefs file outright; otherwise prefs go to
			// ship-game/prefs.json under the user's local application data.
			EngineHost.prefsPath = System.Environment.GetEnvironmentVariable("GAME_PREFS")
				?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "ship-game", "prefs.json");
			// Scenes are registered before the first LoadScene, which looks the builder up by the
			// name "Home".
			Scenes.Register();
			EngineHost.LoadScene("Home");
			// One frame runs before the prompt, so the first command meets a scene that has
			// already had a frame.
			EngineHost.Frame();
			Console.WriteLine("Home is open. Commands: click NAME, type NAME TEXT, key Escape, touch X Y, move X Y, release, wait N, show.");
			string line;
			// The quit flag is checked before each read, so a command that quits the game ends the
			// loop without waiting for another line.
			while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
			{
				// Blank lines are skipped; every other line gets exactly one reply.
				if (line.Trim().Length > 0) Console.WriteLine(Run(line.Trim()));
			}
			Console.WriteLine(EngineHost.quitRequested ? "The game quit." : "Input ended.");
			return 0;
		}

		/// <summary>Carries out one command and says what happened.</summary>
		public static string Run(string line)
		{
			// At most three parts, the third keeping the rest of the line, so "type Nickname Red
			// Fox" gives the name Nickname and the text Red Fox.
			var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			// Invariant culture, so "touch 1.5 2" reads 1.5 whatever the machine's locale is.
			float Number(int i) => float.Parse(parts[i], CultureInfo.InvariantCulture);
			// Missing arguments, unparsable numbers and a bare "click" (Substring(6) past the end
			// of "click") all land in the catch below as Bad command.
			try
			{
				switch (parts[0])
				{
					// The whole rest of the line is the name, so names with spaces work here,
					// unlike in type.
					case "click": return Click(line.Substring(6).Trim());
					case "type": return Type(parts[1], parts.Length > 2 ? parts[2] : "");
					case "key":
						// The word must match a KeyCode member, such as Escape.
						if (!Enum.TryParse(parts[1], out KeyCode key)) return "Unknown key " + parts[1];
						EngineHost.PressKey(key);
						return Step(1, "Pressed " + key);
					case "touch": return Touch(new Vector2(Number(1), Number(2)), true);
					case "move": return Touch(new Vector2(Number(1), Number(2)), false);
					case "release":
						EngineHost.TouchUp(0);
						// Release reaches the stars panel, when it exists, wherever the finger
						// was.
						Pointer(p => p.OnStarsPanelPointerUp());
						return Step(1, "Released");
					// "wait 0" runs no frame and still reports.
					case "wait": return Step(int.Parse(parts[1]), "Waited " + parts[1] + " frames");
					case "show": return Show();
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				return "Bad command: " + line;
			}
			// Reached only when the first word matches no case above.
			return "Unknown command: " + parts[0];
		}

		/// <summary>
		/// Runs up to the given number of frames, stopping early once the game asks to quit; the
		/// message is returned either way.
		/// </summary>
		static string Step(int frames, string said)
		{
			for (int i = 0; i < frames && !EngineHost.quitRequested; i++) EngineHost.Frame();
			return said;
		}

		static string Click(string name)
		{
			// Buttons of the immediate-mode dialog are listed in guiDrawn as "Button: NAME" and
			// are tried before scene buttons of the same name.
			if (EngineHost.guiDrawn.Contains("Button: " + name))
			{
				EngineHost.PressGuiButton(name);
				return Step(2, "Clicked the dialog's " + name);
			}
			// Only name and interactable are tested, so where several widgets hold a button of
			// that name (CloseButton is one) the first in sceneObjects order is clicked.
			var button = EngineHost.sceneObjects.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == name && b.interactable);
			if (button == null) return "No button " + name + " on the screen";
			button.onClick.Invoke();
			return Step(1, "Clicked " + name);
		}

		static string Type(string name, string text)
		{
			var field = EngineHost.sceneObjects.Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null && f.name == name);
			if (field == null) return "No input field " + name + " on the screen";
			field.text = text;
			// Setting text raises no end-edit by itself; invoking onEndEdit stands in for
			// finishing the edit, which Home's nickname listener waits for.
			field.onEndEdit.Invoke(text);
			return Step(1, "Typed into " + name);
		}

		// One finger; inside the rate-me stars panel it sends that panel's pointer events.
		static string Touch(Vector2 position, bool down)
		{
			// A new touch while one is down lifts the old one and runs a frame first, so the new
			// one begins as a fresh touch.
			if (down && Input.touchCount > 0)
			{
				EngineHost.TouchUp(0);
				EngineHost.Frame();
			}
			if (down) EngineHost.TouchDown(0, position);
			else EngineHost.TouchMove(0, position);
			// The frame runs before the stars panel's pointer events are sent.
			var said = Step(1, (down ? "Touched " : "Moved to ") + position);
			Pointer(p => { if (down) p.OnStarsPanelPointerDown(); else p.OnStarsPanelPointerDrag(); }, position);
			return said;
		}

		static void Pointer(Action<RateMePopup> send, Vector2? position = null)
		{
			var panel = GameObject.Find("StarsPanel");
			if (panel == null) return;
			// Without a position, as on release, the mouse position is used, though the test below
			// then passes regardless.
			var local = panel.transform.InverseTransformPoint(position ?? (Vector2)Input.mousePosition);
			// Down and drag reach the popup only inside the panel's rect, 300 by 60 as Scenes
			// builds it; the popup is looked up among the panel's parents.
			if (((RectTransform)panel.transform).rect.Contains(local) || position == null) send(panel.GetComponentInParent<RateMePopup>());
		}

		/// <summary>What the screen holds now.</summary>
		public static string Show()
		{
			var screen = new System.Text.StringBuilder("Scene " + EngineHost.activeScene + "\n");
			// Every Widget on the scene's objects is listed with its non-empty texts, its input
			// fields in quotes and its buttons with their sprite names.
			foreach (var widget in EngineHost.sceneObjects.SelectMany(g => g.GetComponents<Core.UI.Widget>()))
			{
				screen.Append("[" + widget.name + "]");
				foreach (var text in widget.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0)) screen.Append(" " + text.name + "=" + text.text);
				foreach (var field in widget.GetComponentsInChildren<InputField>()) screen.Append(" " + field.name + "='" + field.text + "'");
				var buttons = widget.GetComponentsInChildren<Button>().Select(b => b.name + (b.image.sprite != null ? "(" + b.image.sprite.name + ")" : "")).ToList();
				screen.Append(buttons.Count > 0 ? "\n  buttons: " + string.Join(", ", buttons) + "\n" : "\n");
			}
			if (EngineHost.guiDrawn.Count > 0) screen.Append("Dialog: " + string.Join(" | ", EngineHost.guiDrawn) + "\n");
			// Game details appear only when Game.Environment.main is set; the Home builder makes
			// no Environment.
			var environment = Game.Environment.main;
			if (environment != null)
			{
				var board = UnityEngine.Object.FindObjectOfType<UI.HUD.LeaderBoard>();
				if (board != null)
				{
					// Score and the leaderboard labels are found by the names BuildHud gives them.
					screen.Append("Score: " + GameObject.Find("Score").GetComponent<Text>().text + "\nLeaders: ");
					// The user's own record is appended after the leaders.
					screen.Append(string.Join(", ", board.leaderRecords.Concat(new[] { board.userRecord }).Select(r => r.position.text + " " + r.shipName.text + " " + r.scores.text)) + "\n");
				}
				var warning = GameObject.Find("LosingPointsWarning");
				if (warning != null) screen.Append("Warning: " + warning.GetComponent<Text>().text + "\n");
				var user = environment.userShip;
				if (user != null)
				{
					screen.Append(string.Format(CultureInfo.InvariantCulture, "You: {0} at {1} heading {2:F0}, points {3}, weapon size {4:F2}, weapon {5}\n",
						user.name, user.position, user.orientation, user.totalPoints, user.weapon.transform.localScale.x,
						user.weaponDetached ? "off the tail at " + user.weapon.position : "on the tail"));
					// Any WeaponMarker present is reported as the weapon being off screen.
					var marker = EngineHost.sceneObjects.Select(g => g.GetComponent<Game.Ships.User.WeaponMarker>()).FirstOrDefault(m => m != null);
					if (marker != null) screen.Append("Weapon off screen, marked at " + marker.transform.position + "\n");
				}
				else screen.Append("You: dead\n");
				foreach (var npc in EngineHost.sceneObjects.Select(g => g.GetComponent<NPCShip>()).Where(s => s != null))
				{
					screen.Append(string.Format(CultureInfo.InvariantCulture, "NPC: {0} at {1}, points {2}, weapon size {3:F2}\n",
						npc.name, npc.position, npc.totalPoints, npc.weapon.transform.localScale.x));
				}
			}
			// TrimEnd drops the final newline.
			return screen.ToString().TrimEnd();
		}
	}
}
