/*
 * Maps a ship's points to a weapon scale using the point thresholds in Config.
 */
using UnityEngine;

namespace Game.Ships
{
	public class PointsToWeaponScaleConverter : MonoBehaviour
	{
		public float GetScale(Core.Security.EncryptedInt points)
		{
			var scales = Config.main.weaponSizesPoints;
			
			var i = 0;
			for(; i < scales.Length; i++)
			{
				if(points <= scales[i])
				{
					break;
				}
			}

			//Maximum level approached
			if(i >= scales.Length - 1)
			{
				return i;
			}
			
			//Starting size until 2 first levels
			if(i == 0 || i == 1)
			{
				return 1f; 
			}

			// Example with thresholds {100, 200, 400, 800}: 300 points stops at i = 2 and gives 1
			// + 100 / 200 = 1.5.
			points -= scales[i - 1];
			var diff = scales[i] - scales[i - 1];
			return (i - 1) + points.value / (float)diff;
		}
	}
}
