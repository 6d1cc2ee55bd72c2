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
            /// Distributes points to one or more visible ships. Element of life simulation.
            /// </summary>
            public class AddPointsToShipsEvent : RandomEvent
            {
                /// <summary>
                /// The minimum number of ships which can receive points when an event is performed.
                /// </summary>
                [Tooltip("The minimum number of ships which can receive points when an event is performed.")]
                public int minShipsToAddPoints = 1;

                /// <summary>
                /// The maximum number of ships which can receive points when an event is performed.
                /// </summary>
                [Tooltip("The maximum number of ships which can receive points when an event is performed.")]
                public int maxShipsToAddPoints = 10;

                /// <summary>
                /// The minimum number of points which can be distributed among the ships.
                /// </summary>
                [Tooltip("The minimum number of points which can be distributed among the ships.")]
                public int minPointsAmountToDistribute = 10;

                /// <summary>
                /// The maximum number of points which can be distributed among the ships.
                /// </summary>
                [Tooltip("The maximum number of points which can be distributed among the ships.")]
                public int maxPointsAmountToDistribute = 50;

                public override void Perform(Simulator simulator)
                {
                    int shipsAmount = Random.Range(minShipsToAddPoints, maxShipsToAddPoints + 1);
                    int totalPoints = Random.Range(minPointsAmountToDistribute, maxPointsAmountToDistribute + 1);

                    int pointsPerShip = totalPoints / shipsAmount;
                    int remainedPoints = totalPoints - pointsPerShip * shipsAmount;

                    NPCShip ship = null;
                    for (int i = 0; i < shipsAmount; i++)
                    {
                        ship = simulator.GetRandomInvisibleShip();
                        ship.AddPoints(pointsPerShip);
                    }

                    // Put remained points on a last ship.
                    ship.AddPoints(remainedPoints);
                }
            }
        }
    }

}
