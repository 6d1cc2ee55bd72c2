/*
 * Behavior-tree action that waits until the tree receives an EatFoodAt event, which NPCShip sends
 * from KillShipAt with the kill position. The handler is registered on start and removed on end;
 * it stores the position and raises hasFoodToEat. The next update then marks the ship as searching
 * for food and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
	[TaskCategory("Ship")]
	public class WaitForKilledShipFood : BaseNPCShipAction
	{
		[Tooltip("The position to move the ship to eat a killed ship food.")]
		public SharedVector3 killedShipFoodPosition;

		[Tooltip("Used by following tasks to determing if a ship should move to a position specified by the KilledShipFoodPosition variable.")]
		public SharedBool hasFoodToEat;

		private BehaviorTree behaviorTree;

		public override void OnAwake()
		{
			base.OnAwake();
			behaviorTree = GetComponent<BehaviorTree>();		
		}

		protected override void DoOnStart()
		{
			base.DoOnStart();
			// Cleared on every start so that only an EatFoodAt event received after this start
			// lets the task succeed.
			hasFoodToEat.Value = false;
			behaviorTree.RegisterEvent<Vector3>("EatFoodAt", OnNewKilledShipFoodAppearOnLevel);
		}

		public override void OnEnd()
		{
			base.OnEnd();
			behaviorTree.UnregisterEvent<Vector3>("EatFoodAt", OnNewKilledShipFoodAppearOnLevel);
		}

		private void OnNewKilledShipFoodAppearOnLevel(Vector3 foodPosition)
		{
			hasFoodToEat.Value = true;
			killedShipFoodPosition.Value = foodPosition;
		}

		protected override TaskStatus DoOnUpdate()
		{
			if(hasFoodToEat.Value)
			{
				ship.Value.searchingForKilledShipFood = true;
				return TaskStatus.Success;
			}
			return TaskStatus.Running;
		}
	}
}
