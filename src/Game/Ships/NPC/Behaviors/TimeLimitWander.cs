/*
 * Wander variant that ends: each update runs the base random wandering, and the task succeeds once
 * a random duration, drawn between the min and max at start, has passed.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
	[TaskCategory("Ship")]
	public class TimeLimitWander : Wander
	{
		/// <summary>
		/// These are separate from Wander's own private timer fields, which time single turns
		/// rather than the whole wander.
		/// </summary>
		private float wanderStartTime;
		private float wanderDuration;

		[Tooltip("Minimum wander duration in seconds.")]
		public SharedFloat minWanderDuration = 1;

		[Tooltip("Maximum wander duration in seconds.")]
		public SharedFloat maxWanderDuration = 3;

		protected override void DoOnStart()
		{
			base.DoOnStart();
			wanderStartTime = Time.time;
			wanderDuration = UnityEngine.Random.Range(minWanderDuration.Value, maxWanderDuration.Value);
		}

		protected override TaskStatus DoOnUpdate()
		{
			base.DoOnUpdate();

			if(Time.time - wanderStartTime > wanderDuration)
			{
				return TaskStatus.Success;
			}
			return TaskStatus.Running;
		}

		public override void OnReset()
		{
			base.OnReset();
			minWanderDuration = 1;
			maxWanderDuration = 3;		
		}
	}
}
