using BehaviorDesigner.Runtime.Tasks;
using Game.Ships.NPC.BehaviorDesigner;

namespace Game.Ships.NPC.Behaviors
{
	/// <summary>
	/// A task that drives the ship its tree is assigned to; it waits while the tree has no ship
	/// (a pooled tree has none).
	/// </summary>
	public abstract class BaseNPCShipAction : Action
	{
		[Tooltip("The ship the tree drives (the tree's \"Ship\" variable).")]
		public SharedNPCShip ship = new SharedNPCShip { Name = "Ship" };

		// DoOnStart has run since the task started.
		private bool shipStarted;

		public override void OnStart()
		{
			base.OnStart();
			shipStarted = false;
		}

		public override TaskStatus OnUpdate()
		{
			if (ship.Value == null)
			{
				return TaskStatus.Running;
			}

			if (!shipStarted)
			{
				shipStarted = true;
				DoOnStart();
			}

			return DoOnUpdate();
		}

		protected virtual void DoOnStart()
		{
		}

		protected virtual TaskStatus DoOnUpdate()
		{
			return TaskStatus.Success;
		}
	}
}
