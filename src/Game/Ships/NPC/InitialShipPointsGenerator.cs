/*
 * Gives each new NPC ship a random starting point total from a window that moves down after every
 * call.
 */
using UnityEngine;

namespace Game.Ships.NPC
{
	public class InitialShipPointsGenerator 
	{
		private int maxNumberOfPoints = 5000;
		private int minNumberOfPoints = 4500;
		
		public int GetPoints()
		{
			var points = UnityEngine.Random.Range(minNumberOfPoints, maxNumberOfPoints);
			UpdateLimits(points);
			return points;
		}

		private void UpdateLimits(int lastShipPoints)
		{
			// From the defaults the windows are 4500-5000, 3500-4000 and so on down to 500-1000,
			// then they fall by 100 and later by 50 until clamping holds them at 0-10;
			// Random.Range on ints excludes the upper bound.
			var pointStep = 0;
			if(maxNumberOfPoints > 1000)
			{
				pointStep = 1000;
			}
			else if(maxNumberOfPoints > 500)
			{
				pointStep = 100;
			}
			else
			{
				pointStep = 50;
			}

			minNumberOfPoints -= pointStep;
			maxNumberOfPoints -= pointStep;

			if(minNumberOfPoints < 0)
			{
				minNumberOfPoints = 0;
			}

			if(maxNumberOfPoints < 10)
			{
				maxNumberOfPoints = 10;
			}
		}
	}
}
