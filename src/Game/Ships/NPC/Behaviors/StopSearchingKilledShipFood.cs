/*
 * Clears the ship's flag for searching killed-ship food and succeeds on every update.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Game.Ships.NPC.Behaviors
{
	[TaskCategory("Ship")]
	public class StopSearchingKilledShipFood : BaseNPCShipAction
	{
		protected override TaskStatus DoOnUpdate()
		{
			ship.Value.searchingForKilledShipFood = false;
			return TaskStatus.Success;
		}
	}
}
