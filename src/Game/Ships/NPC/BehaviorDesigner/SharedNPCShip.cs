/*
 * Lets the tasks of a behaviour tree share one NPCShip; any ship converts implicitly into a new
 * wrapper holding it.
 */
using System;

using BehaviorDesigner.Runtime;

namespace Game.Ships.NPC.BehaviorDesigner
{
	[Serializable]
	public class SharedNPCShip : SharedVariable<NPCShip>
	{
		#region Methods

		public static implicit operator SharedNPCShip(NPCShip value)
		{
			return new SharedNPCShip { Value = value };
		}

		#endregion
	}
}
