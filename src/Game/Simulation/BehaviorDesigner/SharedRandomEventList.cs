/*
 * A behavior tree shared variable holding an array of random events; the implicit operator wraps a
 * plain array in a new instance.
 */
using System;

using Game.Simulation.Events;

using BehaviorDesigner.Runtime;


namespace Game.Simulation.BehaviorDesigner
{
	[Serializable]
	public class SharedRandomEventList : SharedVariable<RandomEvent[]>
	{
		#region Methods

		public static implicit operator SharedRandomEventList(RandomEvent[] value) 
		{ 
			return new SharedRandomEventList { Value = value }; 
		}

		#endregion
	}
}
