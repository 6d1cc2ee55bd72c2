/*
 * Orientation target built from a stored rotation, reporting its Z Euler angle in degrees, in the
 * range 0 to 360.
 */
using UnityEngine;

namespace Game.Steering.Targets
{
	public class QuaternionTarget : OrientationTarget {
		private Quaternion quaternion;

		public QuaternionTarget(Quaternion quaternion){
			this.quaternion = quaternion;
		}
	
		public override float orientation{
			get
			{
				return quaternion.eulerAngles.z;
			}
		}

	}
}
