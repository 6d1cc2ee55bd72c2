/*
 * Contract for producing an entity's combined steering output, which MovingEntity requests every
 * physics step.
 */
namespace Game.Steering
{
	public abstract class SteeringGroup
	{
		public abstract SteeringOutput Calculate(MovingEntity entity);
	}
}
