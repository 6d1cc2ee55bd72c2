using Game.Ships.NPC;
using Game.Simulation;

namespace Game
{
    namespace Simulation
    {
        namespace Events
        {
            /// <summary>
            /// Destroys one random ship and redistributes its points among selected ship. Element of life simulation.
            /// </summary>
            public class KillRandomShipEvent : KillShipEvent
            {
                protected override NPCShip GetVictim(Simulator simulator)
                {
                    return simulator.GetRandomInvisibleShip();
                }
            }
        }
    }

}
