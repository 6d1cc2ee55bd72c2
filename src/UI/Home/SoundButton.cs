/*
 * Switches a Button between sound-on and sound-off looks by setting both the image's normal sprite
 * and the pressed sprite in its SpriteState.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
	[RequireComponent(typeof(Button))]
	public class SoundButton : MonoBehaviour
	{
		[Tooltip("Normal state sprite when the sound is on.")]
		public Sprite normalSoundOnSprite;

		[Tooltip("Pressed state sprite when the sound is on.")]
		public Sprite pressedSoundOnSprite;

		[Tooltip("Normal state sprite when the sound is off.")]
		public Sprite normalSoundOffSprite;

		[Tooltip("Pressed state sprite when the sound is off.")]
		public Sprite pressedSoundOffSprite;

		private Button button;

		private void Awake()
		{
			button = GetComponent<Button>();
		}

		public void EnterSoundOnState()
		{
			button.image.sprite = normalSoundOnSprite;

			// SpriteState is a struct, so the copy is edited and then assigned back; editing the
			// copy alone would not change the button.
			SpriteState state = button.spriteState;
			state.pressedSprite = pressedSoundOnSprite;
			button.spriteState = state;
		}

		public void EnterSoundOffState()
		{
			button.image.sprite = normalSoundOffSprite;

			SpriteState state = button.spriteState;
			state.pressedSprite = pressedSoundOffSprite;
			button.spriteState = state;
		}
	}
}
