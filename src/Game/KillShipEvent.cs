using Game.Ships.NPC;
using Game.Simulation;

namespace Game
{
    namespace Simulation
    {
        namespace Events
        {
            /// <summary>
            /// Base code to destroy one particular ship. Element of life simulation.
            /// </summary>
            public abstract class KillShipEvent : RandomEvent
            {
                protected abstract NPCShip GetVictim(Simulator simulator);

                public override void Perform(Simulator simulator)
                {
                    NPCShip victim = GetVictim(simulator);
                    if (!victim.visible)
                    {
                        NPCShip killer = simulator.GetRandomInvisibleShip();
                        while (killer == victim)
                        {
                            killer = simulator.GetRandomInvisibleShip();
                        }

                        PointsSetter setter = new PointsSetter(killer);
                        Environment.main.ProcessShipKilledEvent(victim, killer, setter);
                    }
                }

                private class PointsSetter : IPointsDistributor
                {
                    private NPCShip killer;

                    public PointsSetter(NPCShip killer)
                    {
                        this.killer = killer;
                    }

                    public void DistributePointsFrom(Ships.Ship ship)
                    {
                        killer.AddPoints(ship.totalPoints.value);
                    }
                }
            }
        }
    }

}
