/*
 * Contract for a target that reports position, orientation and velocity.
 */
using UnityEngine;

namespace Game.Steering.Targets
{
	public abstract class MovingTarget
	{
		public abstract Vector3 position { get; }
		public abstract float orientation { get; }
		public abstract Vector3 velocity { get; }
	}
}
