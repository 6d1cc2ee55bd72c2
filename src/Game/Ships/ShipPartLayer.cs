using UnityEngine;

namespace Game.Ships
{
	/// <summary>
	/// Contains information on the part's rendering layer
	/// to take it later to set it as the the part's owner new layer.
	/// </summary>
	public class ShipPartLayer : MonoBehaviour
	{
		#region Fields

		// Layer number to restore later.
		private int defaultLayer;

		#endregion

		#region Methods

		private void Awake()
		{
			defaultLayer = gameObject.layer;
		}

		/// <summary>
		/// Sets the specified layer to the object.
		/// </summary>
		/// <param name="layer">Layer to set to the object.</param>
 		public void SetLayer(int layer)
		{
			gameObject.layer = layer;
		}

		/// <summary>
		/// Sets the original layer to the object.
		/// </summary>
		public void ResetLayer()
		{
			gameObject.layer = defaultLayer;
		}

		#endregion
	}
}
