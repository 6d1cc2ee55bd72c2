/*
 * Blends several steering behaviors into one output by weighted sum, then clamps the linear part
 * to the entity's maxAcceleration and the angular part to plus or minus maxAngularAcceleration.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Steering.Behaviors;

namespace Game.Steering
{
	public class BlendedSteering : SteeringGroup
	{
		private struct WeightedBehavior{
			public SteeringBehavior behavior;
			public float weight;

			public WeightedBehavior(SteeringBehavior behavior, float weight)
			{
				this.behavior = behavior;
				this.weight = weight;
			}
		}

		private List<WeightedBehavior> behaviors;

		public BlendedSteering()
		{
			behaviors = new List<WeightedBehavior>();
		}

		public void AddBehavior(SteeringBehavior behavior, float weight){
			behaviors.Add(new WeightedBehavior(behavior, weight));
		}

		public override SteeringOutput Calculate(MovingEntity entity)
		{
			SteeringOutput steering = new SteeringOutput();
			foreach(var behavior in behaviors){
				// Weights are not normalised, and behaviors run in the order they were added.
				steering += behavior.weight * behavior.behavior.GetSteering(entity);
			}
			// Clamping after the sum keeps the blend's direction: a sum of length 10 with
			// maxAcceleration 4 becomes length 4.
			steering.linear = Vector3.ClampMagnitude(steering.linear, entity.maxAcceleration);
			steering.angular = Mathf.Clamp(steering.angular, -entity.maxAngularAcceleration, entity.maxAngularAcceleration);
			return steering;
		}
	}
}
