/*
 * Detects obstacles with two rays splayed around the movement direction, each as long as
 * moveAmount. It checks the positive-angle ray first and casts the negative-angle ray only if the
 * first one misses.
 */
using Game.Steering.Collisions;
using UnityEngine;

namespace Game.Steering.Collisions
{
	public class DoubleRayCastCollisionDetector : CollisionDetector
	{
		private float angleBetweenRays;

		public DoubleRayCastCollisionDetector(float angleBetweenRays)
		{
			this.angleBetweenRays = angleBetweenRays;
		}

		public override Collision GetCollision(Vector3 position, Vector3 moveAmount, LayerMask layerMask)
		{
			// Each ray sits half the gap from the centre: angleBetweenRays 30 casts at +15 and -15
			// degrees.
			float halfAngle = angleBetweenRays / 2;
			Collision collision = GetCollision(position, moveAmount, halfAngle, layerMask);
			if (collision == null) {
				collision = GetCollision(position, moveAmount, -halfAngle, layerMask);
			}
			return collision;
		}

		private Collision GetCollision(Vector3 position, Vector3 moveAmount, float angle, LayerMask layerMask){
			// The rotation is about the Z axis, which suits the 2D plane, and rescaling the
			// rotated unit vector restores the original ray length.
			Vector3 newMoveAmount = Quaternion.Euler(new Vector3(0,0,angle)) * moveAmount.normalized;
			newMoveAmount *= moveAmount.magnitude;
			SingleRayCastCollisionDetector singleRayCast = new SingleRayCastCollisionDetector();
			return singleRayCast.GetCollision(position, newMoveAmount, layerMask);
		}
	}
}
