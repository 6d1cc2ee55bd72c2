/*
 * Switches its Image between a selected and an unselected sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
	[RequireComponent(typeof(Image))]
	public class ControlSetting : MonoBehaviour
	{
		[Tooltip("The sprite which indicates that the current settings is selected.")]
		public Sprite selectedSprite;
		[Tooltip("The sprite which indicates that the current settings is not selected.")]
		public Sprite unselectedSprite;

		private Image image;

		/// <summary>
		/// The Image is looked up lazily on the first Select or Deselect, so either one works even
		/// when called before this component's Awake.
		/// </summary>
		private void InitImageComponent()
		{
			image = GetComponent<Image>();
		}

		public void Select()
		{
			if (image == null) {
				InitImageComponent();
			}
			image.sprite = selectedSprite;
		}

		public void Deselect()
		{
			if (image == null) {
				InitImageComponent();
			}
			image.sprite = unselectedSprite;
		}
	}
}
