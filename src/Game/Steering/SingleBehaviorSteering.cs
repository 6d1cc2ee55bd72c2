/*
 * Adapts one behavior to the steering-group interface, passing its output straight through, or the
 * shared SteeringOutput.none when the behavior is null.
 */
using UnityEngine;
using Game.Steering.Behaviors;

namespace Game.Steering
{
	public class SingleBehaviorSteering : SteeringGroup
	{
		private SteeringBehavior behavior;

		public SingleBehaviorSteering(SteeringBehavior behavior)
		{
			this.behavior = behavior;
		}

		public override SteeringOutput Calculate(MovingEntity entity)
		{
			return behavior != null ? behavior.GetSteering(entity) : SteeringOutput.none;
		}
	}
}
