/*
 * Ship subclass driven by a Behavior Designer tree: the tree's tasks call the public wrappers to
 * fire, recall the weapon, turn and stop, and kills are reported back to the tree as EatFoodAt
 * events.
 */
using BehaviorDesigner.Runtime;
using Game.Ships.NPC.BehaviorDesigner;
using UnityEngine;

namespace Game.Ships.NPC
{
	[RequireComponent(typeof(NPCShipEngine))]
	public class NPCShip : Ship
	{
		private BehaviorTree behaviorTree;

		public bool searchingForKilledShipFood;
		
		/// <summary>
		/// True only while the weapon is attached and the ship is not heading for killed-ship food.
		/// </summary>
		public bool canBeRemovedFromScreen
		{
			get
			{
				return base.weaponDetached == false
				    && searchingForKilledShipFood == false;
			}
		}

		private void OnDisable()
		{
			searchingForKilledShipFood = false;
		}

		public void PerformAttack()
		{
			Fire();
		}

		public void AttachWeaponToTail()
		{
			ReturnWeapon();
		}

		public void LeaveWeaponDetached()
		{
			CancelWeaponSearchForTail();
		}

		public void Rotate(Vector3 direction)
		{
			SetMovingDirection(direction);
		}

		public void Stop()
		{
			StopMoving();
		}

		public void MovePosition(Vector3 position)
		{
			engine.MovePosition(position);
		}

		public override void KillShipAt(Vector3 position)
		{
			base.KillShipAt(position);

			if(behaviorTree != null)
			{
				behaviorTree.SendEvent("EatFoodAt", position);
			}
		}

		/// <summary>
		/// The old tree's Ship variable is nulled before the swap so it no longer drives this ship,
		/// and the new tree's variable is pointed at this ship; the old tree is returned to the
		/// caller.
		/// </summary>
		public BehaviorTree SetBehavior(BehaviorTree behavior)
		{	
			var oldBehavior = behaviorTree;
			
			if(oldBehavior != null)
			{
				var thisShip = (SharedNPCShip)oldBehavior.GetVariable("Ship");
				thisShip.Value = null;
			}

			behaviorTree = behavior;

			if(behaviorTree != null)
			{
				var newShip = (SharedNPCShip)behaviorTree.GetVariable("Ship");
				newShip.Value = this;
			}

			return oldBehavior;
		}
	}
}
