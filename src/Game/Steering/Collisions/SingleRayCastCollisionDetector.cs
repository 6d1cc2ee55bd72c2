/*
 * Casts one 2D physics ray from position along moveAmount, as long as its magnitude, and wraps the
 * hit in a Collision, or returns null on a miss.
 */
using UnityEngine;

namespace Game.Steering.Collisions
{
	public class SingleRayCastCollisionDetector : CollisionDetector
	{
		public override Collision GetCollision(Vector3 position, Vector3 moveAmount, LayerMask layerMask)
		{
			RaycastHit2D hit = Physics2D.Raycast( position, moveAmount.normalized, moveAmount.magnitude, layerMask );
			if (hit.collider == null)
				return null;

			return new Collision (hit.point, hit.normal);
		}
	}
}
