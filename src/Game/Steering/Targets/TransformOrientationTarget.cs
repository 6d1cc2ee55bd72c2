/*
 * Orientation target that follows a Transform, reading its Z Euler angle in degrees on each query
 * so it tracks the live rotation.
 */
using UnityEngine;

namespace Game.Steering.Targets
{
	public class TransformOrientationTarget : OrientationTarget {
		private Transform transform;

		public TransformOrientationTarget(Transform transform)
		{
			this.transform = transform;
		}

		public override float orientation{
			get
			{
				return transform.rotation.eulerAngles.z;
			}
		}

	}
}
