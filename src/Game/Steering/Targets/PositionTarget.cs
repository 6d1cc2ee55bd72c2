/*
 * Contract for anything that supplies a target position.
 */
using UnityEngine;

namespace Game.Steering.Targets
{
	public abstract class PositionTarget {
		public abstract Vector3 position { get; }
	}
}
