/*
 * Orientation target fixed at a constant angle, given in degrees.
 */
namespace Game.Steering.Targets
{
	public class AngleTarget : OrientationTarget {
		private float angle;

		public AngleTarget(float angleInDegrees)
		{
			angle = angleInDegrees;
		}
			
		public override float orientation
		{
			get { return angle; }
		}
	}
}
