/*
 * A tree task that turns the ship toward a position each frame. It stops with success once the
 * ship is within the arrive distance or the time limit has run out, so running out of time is not
 * a failure. The clock starts on the first frame the tree has a ship, not when the task starts.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
	[TaskCategory("Ship")]
	public class MoveToPosition : BaseNPCShipAction
	{
		private float moveStartTime;

		[Tooltip("The position to move the ship to.")]
		public SharedVector3 targetPosition;

		[Tooltip("The distance to the position at which the ship has reached it.")]
		public SharedFloat arriveDistance = 2;

		[Tooltip("Maximum duration in seconds of moving to the position.")]
		public SharedFloat maxMoveDuration = 3;

		[Tooltip("Whether the ship keeps to its way to a killed ship's food instead of turning to the position.")]
		public SharedBool yieldToKilledShipFood = false;

		protected override void DoOnStart()
		{
			base.DoOnStart();
			moveStartTime = Time.time;
		}

		protected override TaskStatus DoOnUpdate()
		{
			var direction = targetPosition.Value - ship.Value.position;
			if(direction.magnitude <= arriveDistance.Value || Time.time - moveStartTime > maxMoveDuration.Value)
			{
				return TaskStatus.Success;
			}

			// With the yield flag set, the task skips turning while the ship searches for a killed
			// ship's food, and it only waits out its distance or time.
			if(yieldToKilledShipFood.Value == false || ship.Value.searchingForKilledShipFood == false)
			{
				ship.Value.Rotate(direction);
			}
			return TaskStatus.Running;
		}

		public override void OnReset()
		{
			base.OnReset();
			targetPosition = Vector3.zero;
			arriveDistance = 2;
			maxMoveDuration = 3;
			yieldToKilledShipFood = false;
		}
	}
}
