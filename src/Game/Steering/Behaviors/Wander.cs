/*
 * Produces a wandering steering force: each call nudges a stored heading by a random amount,
 * places a point on a circle of wanderRadius centred wanderOffset ahead of the entity, and returns
 * full maxAcceleration toward that point. The heading carries over between calls, so the motion
 * drifts instead of jittering.
 */
using Game.Steering.Behaviors;
using UnityEngine;

namespace Game.Steering.Behaviors
{
	public class Wander : SteeringBehavior
	{
		private float wanderOffset;
		private float wanderRadius;
		private float wanderRate;
		private float wanderOrientation;

		public Wander (float wanderOffset, float wanderRadius, float wanderRate, float wanderOrientation)
		{
			this.wanderOffset = wanderOffset;
			this.wanderRadius = wanderRadius;
			this.wanderRate = wanderRate;
			this.wanderOrientation = wanderOrientation;
		}

		public override SteeringOutput GetSteering (MovingEntity entity)
		{
			// Random.Range on floats includes both ends, so each call moves the heading by at most
			// wanderRate degrees; the field keeps accumulating with no wrap.
			wanderOrientation += ( Random.Range(-1f, 1f) * wanderRate );

			float targetOrientation = wanderOrientation;
			Vector3 targetPosition = entity.position + wanderOffset * entity.forward;
			targetPosition += wanderRadius * GetOrientationAsVector(targetOrientation);
			return new SteeringOutput () { linear = entity.maxAcceleration * (targetPosition - entity.position).normalized };
		}

		public Vector3 GetOrientationAsVector(float orientation){
			Vector3 vector = Vector3.zero;
			// The angle is in degrees, measured from +Y toward +X: 0 gives (0,1) and 90 gives
			// (1,0).
			vector.x = Mathf.Sin(orientation * Mathf.Deg2Rad);
			vector.y = Mathf.Cos(orientation * Mathf.Deg2Rad);
			return vector.normalized;
		}
	}
}
