using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

using Core.BehaviorDesigner;

using Game.Simulation.Events;

namespace Game.Ships.NPC.Behaviors.Actions
{
	[TaskCategory("Simulation")]
	public class HideInvisibleBots : Action
	{
		#region Fields

		[Tooltip("The camera viewport area layer to check if a ship is visible on the screen.")]
		public SharedLayerMask cameraViewportLayer;

		// To access the list of ships to hide invisible ones and to push the new
		// event behavior if needed.
		private Simulation.Simulator simulator;

		#endregion

		#region Methods

		public override void OnAwake()
		{
			base.OnAwake();

			simulator = GetComponent<Simulation.Simulator>();
		}

		public override TaskStatus OnUpdate()
		{
			int totalShipsOnLevel = simulator.totalShipsOnLevel; // A little optimization (prevents too many calls)
			for(int i = 0; i < totalShipsOnLevel; i++)
			{
				NPCShip ship = simulator.GetShipOnLevel(i);

				if(ship.visible && ship.canBeRemovedFromScreen)
				{
					UpdateShipVisibility(ship);
				}
			}

			return TaskStatus.Success;
		}

		// Updates the ship visibility using the camera viewport area.
		private void UpdateShipVisibility(NPCShip ship)
		{
			Collider2D cameraViewportCollider = Physics2D.OverlapCircle(ship.position, ship.volumeRadius, cameraViewportLayer.Value);

			if(cameraViewportCollider == null)
			{
				ship.LeaveCameraViewport();
			}

			cameraViewportCollider = Physics2D.OverlapCircle(ship.weapon.position, ship.weapon.volumeRadius, cameraViewportLayer.Value);

			if(cameraViewportCollider == null)
			{
				ship.weapon.LeaveCameraViewport();
			}

			if(!ship.visible)
			{
				BehaviorTree eventTree = ship.SetBehavior(null);
				if(eventTree != null)
				{
					simulator.PushBehavior(eventTree);
				}
			}
		}

		#endregion
	}
}
