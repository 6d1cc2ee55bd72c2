/*
 * Treats any touch on the right half of the screen as the fire button. It sends BUTTON_DOWN when
 * such a touch begins and BUTTON_RELEASED once no touch remains on that half.
 */
using Core;
using Core.Security;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Core.UI;
using UnityEngine.SceneManagement;
using Game;

namespace UI.HUD
{
	public class FireButton : BaseGameEntity
	{
		private float halfScreenWidth;
		private bool pressed;

		private void Awake()
		{
			halfScreenWidth = Screen.width / 2f;
		}

		private void Update()
		{
			if (ButtonDown())
			{
				this.Notify(FireButtonEvent.BUTTON_DOWN);
				this.pressed = true;
			}
			else if (pressed && ButtonUp())
			{
				// The pressed flag means BUTTON_RELEASED is sent once per press, and only after a
				// BUTTON_DOWN.
				this.Notify(FireButtonEvent.BUTTON_RELEASED);
				this.pressed = false;
			}
		}

		private bool ButtonDown()
		{
			return HasTouches(TouchInput.GetTouchesDown());
		}

		private bool ButtonUp()
		{
			return !HasTouches(TouchInput.GetTouches());
		}

		private bool HasTouches(System.Collections.Generic.List<Vector2> screenTouchesPositions)
		{
			return screenTouchesPositions.Any((p) => p.x >= halfScreenWidth);
		}
	}

	public static class FireButtonEvent
	{
		public static string BUTTON_DOWN = "FireButton.Down";
		public static string BUTTON_RELEASED = "FireButton.Released";
	}
}
