using Game.Ships.NPC;
using Game.Simulation;

namespace Game
{
    namespace Simulation
    {
        namespace Events
        {
            /// <summary>
            /// Destroys the leader ship and redistributes its points among random ships. Element of life simulation.
            /// </summary>
            public class KillLeaderShipEvent : KillShipEvent
            {
                protected override NPCShip GetVictim(Simulator simulator)
                {
                    return simulator.GetLeaderShip();
                }
            }
        }
    }

}
