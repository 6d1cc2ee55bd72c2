/*
 * Removes one ship picked by a subclass and hands all its points to a different invisible ship.
 * Perform asks GetVictim for the victim and acts only when that victim is invisible and some other
 * invisible ship exists. It then draws a killer and passes victim, killer and a PointsSetter to
 * Environment.main.ProcessShipKilledEvent.
 */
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
                    // A visible victim is left untouched, so the event does nothing for it.
                    if (!victim.visible && HasOtherInvisibleShip(simulator, victim))
                    {
                        NPCShip killer = simulator.GetRandomInvisibleShip();
                        // Retries until the draw differs from the victim; the check above ensures
                        // such a ship exists, otherwise this loop could never end.
                        while (killer == victim)
                        {
                            killer = simulator.GetRandomInvisibleShip();
                        }

                        PointsSetter setter = new PointsSetter(killer);
                        Environment.main.ProcessShipKilledEvent(victim, killer, setter);
                    }
                }

                // The killer is drawn among the other invisible ships, so there must be one.
                private static bool HasOtherInvisibleShip(Simulator simulator, NPCShip victim)
                {
                    for (int i = 0; i < simulator.totalShipsOnLevel; i++)
                    {
                        NPCShip ship = simulator.GetShipOnLevel(i);
                        if (ship != victim && !ship.visible)
                        {
                            return true;
                        }
                    }

                    return false;
                }

                private class PointsSetter : IPointsDistributor
                {
                    private NPCShip killer;

                    public PointsSetter(NPCShip killer)
                    {
                        this.killer = killer;
                    }

                    /// <summary>
                    /// Credits the killer with the passed ship's whole total, e.g. a victim holding
                    /// 40 points gives the killer 40 more.
                    /// </summary>
                    public void DistributePointsFrom(Ships.Ship ship)
                    {
                        killer.AddPoints(ship.totalPoints.value);
                    }
                }
            }
        }
    }

}
