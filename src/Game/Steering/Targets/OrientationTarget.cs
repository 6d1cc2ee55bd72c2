/*
 * Contract for anything that supplies a single orientation angle.
 */
namespace Game.Steering.Targets
{
	public abstract class OrientationTarget {
		public abstract float orientation { get; }
	}
}
