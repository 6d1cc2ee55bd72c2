using Game.Steering.Behaviors;
using Game.Steering.Collisions;
using Game.Steering.Targets;
using UnityEngine;

namespace Game
{
    namespace Steering
    {
        namespace Behaviors
        {
            /// <summary>
            /// <c>SteeringBehavior</c> is the basic interface for all types of steering behavior.
            /// 
            /// It incapsulates the steering calculation algorithms.
            /// 
            /// Variations include seek, flee, pursue, evade, face etc.
            /// </summary>
            public abstract class SteeringBehavior
            {
                /// <summary>
                /// This abstract method returns the calculated steering linear and angular acceleration for the <c>MovingEntity</c> instance.
                /// </summary>
                /// <param name="entity">The <c>MovingEntity</c> instance for which the steering will be calculated.</param>
                /// <returns>Returns an instance of <c>SteeringOutput</c>.</returns>
                public abstract SteeringOutput GetSteering(MovingEntity entity);
            }

            /// <summary>
            /// Align attempts to match the target's orientation.
            /// </summary>
            public class Align : SteeringBehavior
            {
                /// <summary>
                /// The target to move to.
                /// </summary>
                private OrientationTarget target;

                /// <summary>
                /// Defines a range in which the entity is considered has reached its objective.
                /// </summary>
                private float targetRadius;

                /// <summary>
                /// Within the slowRadius, the entity will scale linearly its desired acceleration to try and hit the exact angle between the
                /// entity’s orientation and its goal’s orientation.
                /// </summary>
                private float slowRadius;

                /// <summary>
                /// The time the entity has to reach its objective.
                /// </summary>
                /// <remarks>
                /// In doubt, leave it to 0.1f
                /// </remarks>
                private float timeToTarget;

                /// <summary>
                /// Initialize an instance of <c>Align</c>.
                /// </summary>
                /// <param name="target">The target the entity must reach.</param>
                /// <param name="targetRadius">A range defining once the target is reached.</param>
                /// <param name="slowRadius">A range defining once the target is approach and the movement scaled down.</param>
                /// <param name="timeToTarget">The time the entity has to reach its target.</param>
                public Align(OrientationTarget target, float targetRadius, float slowRadius, float timeToTarget)
                {
                    this.target = target;
                    this.targetRadius = targetRadius;
                    this.slowRadius = slowRadius;
                    this.timeToTarget = timeToTarget;
                }

                /// <summary>
                /// Gets the steering calculated based on the <c>target</c>.
                /// </summary>
                /// <param name="entity">The entity</param>
                /// <returns>Returns an instance of <c>SteeringOutput</c>.</returns>
                public override SteeringOutput GetSteering(MovingEntity entity)
                {
                    SteeringOutput result = new SteeringOutput();

                    // Get the naive direction to the target
                    float rotation = target.orientation - entity.orientation;

                    // Map the result to the (-180, 180) interval so we roll the rotation the shortest way
                    rotation = MapToRange(rotation);
                    float rotationSize = Mathf.Abs(rotation);

                    // Check if we are there, or should we smooth the movement
                    if (rotationSize < targetRadius)
                    {
                        // Set the rotation the slowest we can
                        result.angular = - entity.angularVelocity;
                    }
                    else
                    {
                        // Otherwise, calculate the angular velocity we aim for
                        float targetAngularVelocity = entity.maxAngularSpeed;

                        // In case we are within the slow down radius...
                        if (rotationSize <= slowRadius)
                        {
                            // the angular velocity should be slowed in proportion
                            targetAngularVelocity = entity.maxAngularSpeed * rotationSize / slowRadius;
                        }

                        // Give the target speed the correct sign
                        targetAngularVelocity *= rotation / rotationSize;

                        // We then need to apply the correct acceleration
                        result.angular = targetAngularVelocity - entity.angularVelocity;

                        // Apply the dear time variable, to ensure we hit the target as expected
                        result.angular /= timeToTarget;
                    }

                    // Check if we come too close to the max acceleration
                    float angularAcceleration = Mathf.Abs(result.angular);
                    if (angularAcceleration > entity.maxAngularAcceleration)
                    {
                        result.angular /= angularAcceleration;
                        result.angular *= entity.maxAngularAcceleration;
                    }

                    return result;
                }

                /// <summary>
                /// This method is used to ensure the angle is mapped to the (-180, 180) interval.
                /// </summary>
                /// <param name="angle">The current angle</param>
                /// <returns>Returns the mapped angle.</returns>
                private float MapToRange(float angle)
                {
                    // Get the module of the angle (our brain understand -90 == 270 == 90 % 360)
                    angle %= 360;

                    // Check if we are over our max interval, if so remove 360 to get it in our interval
                    if (Mathf.Abs(angle) > 180)
                    {
                        // Check if the angle is negative, if so add 360 to make it positive again...
                        if (angle < 0)
                        {
                            angle += 360;
                        }
                        else
                        {
                            // otherwise remove 360 to make it negative
                            angle -= 360;
                        }
                    }

                    return angle;
                }
            }

            /// <summary>
            /// Evade will escape from another entity who is chasing it and can be used to prevent an entity bumping into another entity.
            /// 
            /// Evade can also be used to prevent an entity bumping into another entity.
            /// </summary>
            public class Evade : SteeringBehavior
            {
                /// <summary>
                /// The entity chasing us.
                /// </summary>
                private MovingTarget target;

                /// <summary>
                /// The prediction must not go all the way the fields.
                /// </summary>
                private float maxPredictionTime;

                /// <summary>
                /// Initialize an instance of <c>Evade</c>.
                /// </summary>
                /// <param name="target">The entity chasing.</param>
                /// <param name="maxPredictionTime">The prediction time.</param>
                public Evade(MovingTarget target, float maxPredictionTime)
                {
                    this.target = target;
                    this.maxPredictionTime = maxPredictionTime;
                }

                public override SteeringOutput GetSteering(MovingEntity entity)
                {
                    // Get the distance between us and our target
                    Vector3 distance = target.position - entity.position;
                    float distanceSize = distance.magnitude;
                    float entitySize = entity.velocity.magnitude;

                    float prediction = maxPredictionTime;
                    // Check if we are too far away in the future
                    if (entitySize > distanceSize / maxPredictionTime)
                    {
                        prediction = distanceSize / entitySize;
                    }
                    // Get the predicted position
                    Vector3 predictedTarget = target.position + target.velocity * prediction;

                    // Return a calculated flee behavior based on the predicted position
                    Flee flee = new Flee(new VectorTarget(predictedTarget));
                    return flee.GetSteering(entity);
                }
            }

            /// <summary>
            /// Face will orientate entity so the provided target.
            /// </summary>
            public class Face : SteeringBehavior
            {
                /// <summary>
                /// The entity the entity must be oriented to.
                /// </summary>
                private PositionTarget target;

                /// <summary>
                /// Defines a range in which the entity is considered has reached its objective.
                /// </summary>
                private float targetRadius;

                /// <summary>
                /// Within the slowRadius, the entity will scale linearly its desired acceleration to try and hit the exact angle between the
                /// entity’s orientation and its goal’s orientation.
                /// </summary>
                private float slowRadius;

                /// <summary>
                /// The time the entity has to reach its target.
                /// </summary>
                /// <remarks>
                /// In doubt, give it a minimum of 0.1f
                /// </remarks>
                private float timeToTarget;

                /// <summary>
                /// Initialize an instance of <c>Face</c>.
                /// </summary>
                /// <param name="target">The target the entity must orientate to.</param>
                /// <param name="targetRadius">A range defining once the target is reached.</param>
                /// <param name="slowRadius">A range defining once the target is approach and the movement scaled down.</param>
                /// <param name="timeToTarget">The time the entity has to reach its target.</param>
                public Face(PositionTarget target, float targetRadius, float slowRadius, float timeToTarget)
                {
                    this.target = target;
                    this.targetRadius = targetRadius;
                    this.slowRadius = slowRadius;
                    this.timeToTarget = timeToTarget;
                }

                /// <summary>
                /// Gets the steering calculated based on the <c>target</c>.
                /// </summary>
                /// <param name="entity">The entity</param>
                /// <returns>Returns an instance of <c>SteeringOutput</c>.</returns>
                public override SteeringOutput GetSteering(MovingEntity entity)
                {
                    Vector3 distance = target.position - entity.position;

                    // Check for a zero direction, and make no change if so.
                    if (Mathf.Abs(distance.magnitude) <= 0.01f)
                    {
                        return SteeringOutput.none;
                    }

                    // If we get there we can calculate the target angle
                    float targetAngle = Mathf.Rad2Deg * Mathf.Atan2(distance.y, distance.x);

                    // Time to use our Align behavior, to turn the orientation we want...
                    Align align = new Align(new AngleTarget(targetAngle), targetRadius, slowRadius, timeToTarget);

                    return align.GetSteering(entity);
                }
            }

            /// <summary>
            /// Opossite of <c>Seek</c> whtas used to run away from the current target.
            /// </summary>
            public class Flee : SteeringBehavior
            {
                /// <summary>
                /// The position the entity is running away from.
                /// </summary>
                private PositionTarget target;

                /// <summary>
                /// Initialize an instance of <c>Flee</c>.
                /// </summary>
                /// <param name="target">The position the entity is running away from.</param>
                public Flee(PositionTarget target)
                {
                    this.target = target;
                }

                public override SteeringOutput GetSteering(MovingEntity entity)
                {
                    SteeringOutput result = new SteeringOutput();

                    result.linear = entity.position - target.position;
                    result.linear = result.linear.normalized;
                    result.linear *= entity.maxAcceleration;

                    return result;
                }
            }

            /// <summary>
            /// Uses the same algorithm as the <c>Align</c> steering behavior except that instead of aligning with a the target’s orientation
            /// we do so with our current orientation, based on the entity’s velocity.
            /// </summary>
            public class LookWhereGoing : SteeringBehavior
            {
                /// <summary>
                /// Defines a range in which the entity is considered has reached its objective.
                /// </summary>
                private float targetRadius;

                /// <summary>
                /// Within the slowRadius, the entity will scale linearly its desired acceleration to try and hit the exact angle between the
                /// entity’s orientation and its goal’s orientation.
                /// </summary>
                private float slowRadius;

                /// <summary>
                /// The time the entity has to reach its target.
                /// </summary>
                /// <remarks>
                /// In doubt, give it a minimum of 0.1f
                /// </remarks>
                private float timeToTarget;

                /// <summary>
                /// Initialize an instance of <c>LookWhereGoing</c>.
                /// </summary>
                /// <param name="targetRadius">A range defining once the target is reached.</param>
                /// <param name="slowRadius">A range defining once the target is approach and the movement scaled down.</param>
                /// <param name="timeToTarget">The time the entity has to reach its target.</param>
                public LookWhereGoing(float targetRadius, float slowRadius, float timeToTarget)
                {
                    this.targetRadius = targetRadius;
                    this.slowRadius = slowRadius;
                    this.timeToTarget = timeToTarget;
                }

                public override SteeringOutput GetSteering(MovingEntity entity)
                {
                    // Check for a zero direction, and make no change if so
                    if (Mathf.Abs(entity.velocity.magnitude) <= 0.01f)
                    {
                        return new SteeringOutput(-entity.angularVelocity);
                    }

                    // Calculate a target angle from the entities velocity
                    float targetAngle = Mathf.Rad2Deg * Mathf.Atan2(entity.velocity.y, entity.velocity.x);

                    // Align immitates aligning with this algorithm
                    Align align = new Align(new AngleTarget(targetAngle), targetRadius, slowRadius, timeToTarget);

                    return align.GetSteering(entity);
                }
            }

            /// <summary>
            /// Complete obstacle avoidance algorithm.
            /// </summary>
            public class ObstacleAvoidance : SteeringBehavior
            {
                /// <summary>
                /// Used to check the collisions with the obstacle.
                /// </summary>
                private CollisionDetector detector;

                /// <summary>
                /// Minimum distance from the obstacle.
                /// </summary>
                private float avoidDistance;

                /// <summary>
                /// The collision detection work based on a ray, hereby the min distance to collision.
                /// </summary>
                private float lookahead;

                /// <summary>
                /// Layers on which collision detector should check intersections.
                /// </summary>
                private LayerMask layers;

                /// <summary>
                /// Initialize an instance of <c>ObstacleAvoidance</c>.
                /// </summary>
                /// <param name="detector">Used to check the collisions with the obstacle.</param>
                /// <param name="avoidDistance">Minimum distance from the obstacle.</param>
                /// <param name="lookahead">The collision detection work based on a ray, hereby the min distance to collision.</param>
                public ObstacleAvoidance(CollisionDetector detector, float avoidDistance, float lookahead)
                    : this(detector, avoidDistance, lookahead, new LayerMask())
                { }

                /// <summary>
                /// Initialize an instance of <c>ObstacleAvoidance</c>.
                /// </summary>
                /// <param name="detector">Used to check the collisions with the obstacle.</param>
                /// <param name="avoidDistance">Minimum distance from the obstacle.</param>
                /// <param name="lookahead">The collision detection work based on a ray, hereby the min distance to collision.</param>
                /// <param name="layers">Layers on which collision detector should check intersections.</param>
                public ObstacleAvoidance(CollisionDetector detector, float avoidDistance, float lookahead, LayerMask layers)
                {
                    this.detector = detector;
                    this.avoidDistance = avoidDistance;
                    this.lookahead = lookahead;
                    this.layers = layers;
                }

                public override SteeringOutput GetSteering(MovingEntity entity)
                {
                    // Retrieve the velocity
                    Vector3 velocity = entity.velocity;

                    // Normalise the velocity
                    velocity = velocity.normalized;

                    // Adopt it to the max lookahead
                    velocity *= lookahead;

                    // Find the first colling with any wall
                    Collisions.Collision collision = detector.GetCollision(entity.position, velocity, layers);

                    // Check if a collision was found
                    if (collision == null)
                    {
                        // No collision found, nothing to do :)
                        return SteeringOutput.none;
                    }

                    // We found a collision, use the wall to get the target position
                    Vector3 target = collision.position + collision.normal * avoidDistance;

                    // verify it by using Seek on the new found target
                    Seek seek = new Seek(new VectorTarget(target));

                    return seek.GetSteering(entity);
                }
            }

            /// <summary>
            /// The inverse of <c>Flee</c> : Makes the entity chase the target.
            /// </summary>
            public class Seek : SteeringBehavior
            {
                /// <summary>
                /// The position to chase.
                /// </summary>
                private PositionTarget target;

                /// <summary>
                /// Initialize an instance of <c>Seek</c>.
                /// </summary>
                /// <param name="target">The position to chase.</param>
                public Seek(PositionTarget target)
                {
                    this.target = target;
                }

                /// <summary>
                /// Gets the steering calculated based on the <c>target</c>.
                /// </summary>
                /// <param name="entity">The entity</param>
                /// <returns>Returns an instance of <c>SteeringOutput</c>.</returns>
                public override SteeringOutput GetSteering(MovingEntity entity)
                {
                    SteeringOutput result = new SteeringOutput();

                    result.linear = target.position - entity.position;
                    result.linear = result.linear.normalized;
                    result.linear *= entity.maxAcceleration;

                    return result;
                }
            }
        }
    }
}
