using UnityEngine;

namespace Game.Ships.User
{
	/// <summary>
	/// Shows the weapon position sign when the weapon is out of the screen.
	/// </summary>
    public class WeaponMarker : MonoBehaviour
    {
		#region Methods

		/// <summary>
		/// Colorizes the sign.
		/// </summary>
		/// <param name="color">Sign color to be.</param>
		public void Colorize(Color color)
		{
			SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
			for(int i = 0; i < renderers.Length; i++)
			{
				renderers[i].color = color;
			}
		}

		#endregion
    }
}
