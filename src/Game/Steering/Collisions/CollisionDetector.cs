/*
 * Base contract for detectors that report an obstacle along a movement, or null.
 */
using UnityEngine;

namespace Game.Steering.Collisions
{
	public abstract class CollisionDetector
	{
		public abstract Collision GetCollision(Vector3 position, Vector3 moveAmount, LayerMask layers);
	}
}
