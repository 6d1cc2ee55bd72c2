/*
 * Behavior-tree action that never finishes on its own: it lets the ship move forward for a random
 * time, then turns it by a random angle relative to its current orientation and draws a new
 * forward time. Each interval is drawn anew, so the turns come at irregular moments.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
	[TaskCategory("Ship")]
	public class Wander : BaseNPCShipAction
	{
		private float wanderStartTime;
		private float wanderDuration;

		[Tooltip("Minimum duration in seconds of moving in the forward direction.")]
		public SharedFloat minForwardMovingDuration = 0.5f;

		[Tooltip("Maximum duration in seconds of moving in the forward direction.")]	
		public SharedFloat maxForwardMovingDuration = 2;	

		[Tooltip("Minimum rotation angle in degrees.")]
		public SharedFloat minRotationAngle = 5;

		[Tooltip("Maximum rotation angle in degrees.")]
		public SharedFloat maxRotationAngle = 180;

		protected override void DoOnStart()
		{
			base.DoOnStart();
			SelectWanderDuration();
		}

		protected override TaskStatus DoOnUpdate()
		{
			if(Time.time - wanderStartTime >= wanderDuration)
			{
				ChangeMovingDirection();
			}
			return TaskStatus.Running;
		}

		public override void OnReset()
		{
			base.OnReset();
			minForwardMovingDuration = 0.5f;
			maxForwardMovingDuration = 2;	
			minRotationAngle = 5;
			maxRotationAngle = 180;
		}

		private void ChangeMovingDirection()
		{
			RotateShip();
			SelectWanderDuration();
		}

		private void RotateShip()
		{
			// Example: orientation 90 and a drawn angle of 30 give 120, which is applied to
			// Vector3.right to form the new moving direction.
			var angle = UnityEngine.Random.Range(minRotationAngle.Value, maxRotationAngle.Value);
			angle += ship.Value.orientation;
			var direction = Core.Math.VectorMath2D.RotateAroundOrigin(Vector3.right, angle);
			ship.Value.Rotate(direction);
		}

		private void SelectWanderDuration()
		{
			wanderDuration = UnityEngine.Random.Range(minForwardMovingDuration.Value, maxForwardMovingDuration.Value);
			// The timer restarts with each new interval, so DoOnUpdate measures time since the
			// last turn or since the task started.
			wanderStartTime = Time.time;
		}
	}
}
