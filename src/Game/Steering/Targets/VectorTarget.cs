/*
 * Position target fixed at the vector given on construction, which never changes.
 */
using UnityEngine;

namespace Game.Steering.Targets
{
	public class VectorTarget : PositionTarget {
		private Vector3 targetPosition;
	
		public VectorTarget(Vector3 pos){
			targetPosition = pos;
		}

		public override Vector3 position {
			get {
				return targetPosition;
			}
		}
	}
}
