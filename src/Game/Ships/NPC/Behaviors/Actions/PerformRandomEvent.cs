using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

using Core.Math;

using Game.Simulation.Events;
using Game.Simulation.BehaviorDesigner;

namespace Game.Ships.NPC.Behaviors.Actions
{
	[TaskCategory("Simulation")]
	public class PerformRandomEvent : Action
	{
		#region Fields

		[Tooltip("The list of possible evetns to make simulation more realistic.")]
		public SharedRandomEventList events;

		[Tooltip("The minimum cooldown between two events.")]
		public SharedFloat minEventCooldown = 1.0f;

		[Tooltip("The maximum cooldown between two events.")]
		public SharedFloat maxEventCooldown = 2.5f;

		// To have access to the simulation level when this task is running.
		private Simulation.Simulator simulator;

		// The sum of the probabilts of all events.
		private float totalProbability;

		// The moment the last event was occured.
		private float lastEventTime;

		// The cooldown time between the events.
		private float eventCooldown;

		#endregion

		#region Methods

		public override void OnAwake()
		{
			base.OnAwake();

			simulator = GetComponent<Simulation.Simulator>();

			totalProbability = 0.0f;
			foreach(RandomEvent evt in events.Value)
			{
				totalProbability += evt.probability;
			}

			eventCooldown = GetRandomCooldown();
		}

		public override TaskStatus OnUpdate()
		{
			if(Time.time - lastEventTime > eventCooldown)
			{
				RandomEvent evt = SelectEvent();
				evt.Perform(simulator);

				lastEventTime = Time.time;
				eventCooldown = GetRandomCooldown();
			}

			return TaskStatus.Success;
		}

		/// <summary>
		/// Gets the event cooldown.
		/// </summary>
		/// <returns>The cooldown.</returns>
		public float GetRandomCooldown()
		{
			return Random.Range(minEventCooldown.Value, maxEventCooldown.Value);
		}

		/// <summary>
		/// Selects the random event from the list using their probability in the current simulator situation.
		/// </summary>
		/// <returns>The event to run.</returns>
		public RandomEvent SelectEvent()
		{
			float random = Random.Range(0, totalProbability);

			float probability = 0;
			foreach(RandomEvent evt in events.Value)
			{
				if(random <= evt.probability + probability)
				{
					return evt;
				}
				else
				{
					probability += evt.probability;
				}
			}

			return null;
		}

		#endregion
	}
}
