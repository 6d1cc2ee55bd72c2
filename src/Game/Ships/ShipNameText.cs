using UnityEngine;

namespace Game.Ships
{
	public class ShipNameText : MonoBehaviour
	{
		// --- PUBLIC AREA ---

		#region Fields

		[Tooltip("Name of the text renderer sorting layer.")]
		public string sortingLayer;

		[Tooltip("Name of the text renderer order within a sorting layer.")]
		public int orderInLayer;

		#endregion

		// --- PRIVATE AREA ---

		#region Fields

		// The text position relative to the ship position.
		private Vector3 initialPosition;

		// The place to change the text.
		private TextMesh textMesh;

		#endregion

		#region Unity events

		private void Start()
		{
			SetupRenderer();

			initialPosition = transform.localPosition;
		}

		#endregion

		#region Methods

		// Sets the text renderer sorting order and layer.
		private void SetupRenderer()
		{
			Renderer renderer = GetComponent<Renderer>();

			renderer.sortingOrder = orderInLayer;
			renderer.sortingLayerName = sortingLayer;
		}

		// Keeps the text upright and at the same place relative to the ship whatever the ship rotation is.
		private void LateUpdate()
		{
			transform.rotation = Quaternion.identity;
			transform.localPosition = Quaternion.Inverse(transform.parent.rotation) * initialPosition;
		}

		/// <summary>
		/// Fills the text bubble with given data.
		/// </summary>
		/// <param name="text">Text of the player's nick.</param>
		/// <param name="color">The text color.</param>
		public void Setup(string text, Color color)
		{
			// The objects is created at the beginning of the level when other objects
			// are not created yet.
			if(textMesh == null)
			{
				textMesh = GetComponent<TextMesh>();
			}

			textMesh.text = text;
			textMesh.color = color;
		}

		#endregion
	}
}
