using Game.Ships.NPC;
using Game.Simulation;
using UnityEngine;

namespace Game
{
    namespace Simulation
    {
        namespace Events
        {
            /// <summary>
            /// Base class for different random event which can be performed during program work.
            /// </summary>
            public abstract class RandomEvent : MonoBehaviour
            {
                /// <summary>
                /// Probability that event occures.
                /// </summary>
                [Tooltip("Probability that event occures.")]
                [Range(0, 100)]
                public float probability;

                public abstract void Perform(Simulator simulator);
            }
        }
    }

}
