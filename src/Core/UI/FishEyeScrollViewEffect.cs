using System;
using UnityEngine;

namespace Core.UI
{
	/// <summary>
	/// A row of items (the content's children) with one selected: the selected item is drawn
	/// largest and in the middle, the others smaller the farther they are from it.
	/// </summary>
	public class FishEyeScrollViewEffect : MonoBehaviour
	{
		#region Fields

		[Tooltip("The parent of the items.")]
		public Transform content;

		[Tooltip("How much smaller each step away from the selected item draws an item.")]
		public float scaleStep = 0.25f;

		[Tooltip("The smallest scale an item is drawn with.")]
		public float minScale = 0.5f;

		public Action<int> OnSelectedItemChanged;

		#endregion

		#region Properties

		public int selectedItem { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Selects the item with that index (kept within the items).
		/// </summary>
		public void SetSelectedItem(int index)
		{
			selectedItem = Mathf.Clamp(index, 0, content.childCount - 1);

			for (int i = 0; i < content.childCount; i++)
			{
				float scale = Mathf.Max(minScale, 1f - scaleStep * Mathf.Abs(i - selectedItem));
				content.GetChild(i).localScale = new Vector3(scale, scale, 1f);
			}

			Vector3 selectedPosition = content.GetChild(selectedItem).localPosition;
			content.localPosition = new Vector3(-selectedPosition.x, content.localPosition.y);

			if (OnSelectedItemChanged != null)
			{
				OnSelectedItemChanged(selectedItem);
			}
		}

		public void MoveNextItem()
		{
			if (selectedItem < content.childCount - 1)
			{
				SetSelectedItem(selectedItem + 1);
			}
		}

		public void MovePreviousItem()
		{
			if (selectedItem > 0)
			{
				SetSelectedItem(selectedItem - 1);
			}
		}

		#endregion
	}
}
