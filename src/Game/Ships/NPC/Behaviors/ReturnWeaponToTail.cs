/*
 * A tree task that waits while the ship's weapon is detached and reattaches it once returnDelay
 * seconds have passed since the tree first had a ship. It succeeds on a later frame, the first one
 * on which it finds the weapon attached.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
	[TaskCategory("Ship")]
	public class ReturnWeaponToTail : BaseNPCShipAction
	{
		private float detachedStartTime;

		[Tooltip("The time in seconds the weapon stays detached before the ship takes it back.")]
		public SharedFloat returnDelay = 1;

		protected override void DoOnStart()
		{
			base.DoOnStart();
			detachedStartTime = Time.time;
		}

		protected override TaskStatus DoOnUpdate()
		{
			if(ship.Value.weaponDetached == false)
			{
				return TaskStatus.Success;
			}

			if(Time.time - detachedStartTime > returnDelay.Value)
			{
				ship.Value.AttachWeaponToTail();
			}
			return TaskStatus.Running;
		}

		public override void OnReset()
		{
			base.OnReset();
			returnDelay = 1;
		}
	}
}
