/*
 * Casts a central ray the full length of moveAmount. Only if that ray misses does it cast two side
 * rays at plus and minus half of raysAngle. The first hit found is returned, else null.
 */
using UnityEngine;

namespace Game.Steering.Collisions
{
	public class TripleRayCastCollisionDetector : CollisionDetector
	{
		private float raysAngle;
		private float additionalRaysLength;

		public TripleRayCastCollisionDetector(float raysAngle, float additionalRaysLength)
		{
			this.raysAngle = raysAngle;
			this.additionalRaysLength = additionalRaysLength;
		}
		public override Collision GetCollision(Vector3 position, Vector3 moveAmount, LayerMask layerMask)
		{
			SingleRayCastCollisionDetector singleRayCast = new SingleRayCastCollisionDetector();

			Collision col = singleRayCast.GetCollision (position, moveAmount, layerMask);

			if (col == null) {
				DoubleRayCastCollisionDetector doubleRaycast = new DoubleRayCastCollisionDetector (raysAngle);

				// Normalising before scaling makes the side rays always additionalRaysLength long,
				// whatever the entity's speed.
				col = doubleRaycast.GetCollision (position, moveAmount.normalized * additionalRaysLength, layerMask);
			}

			return col;
		}
	}
}
