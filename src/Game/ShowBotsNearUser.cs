using Game.Ships.NPC;
using Game.Simulation;
using UnityEngine;

namespace Game
{
    namespace Simulation
    {
        namespace Behaviors
        {
            namespace Actions
            {
                using global::BehaviorDesigner.Runtime;
                using global::BehaviorDesigner.Runtime.Tasks;

                /// <summary>
                /// BehaviorDesigner action which is used to manage visibility of npc ships depending on points.
                /// </summary>
                [TaskCategory("Simulation")]
                public class ShowBotsNearUser : Action
                {
                    /// <summary>
                    /// Visible ships which appears near the user ship should have different weapon sizes. The greater value of this
                    /// param leads to a bigger variation.
                    /// </summary>
                    [Tooltip("Visible ships which appears near the user ship should have different weapon sizes. The greater value " +
                        "of this param leads to a bigger variation.")]
                    public SharedInt totalShipsInRange = 10;

                    /// <summary>
                    /// The layers on which obstacles and borders game objects are located to prevent intersections
                    /// between them and spawned ships.
                    /// </summary>
                    [Tooltip("The layers on which obstacles and borders game objects are located to prevent intersections " +
                        "between them and spawned ships.")]
                    public Core.BehaviorDesigner.SharedLayerMask obstaclesLayers;

                    /// <summary>
                    /// Simulator object where current task is performed.
                    /// </summary>
                    private Simulator simulator;

                    /// <summary>
                    /// Camera viewport instance to find areas for interaction between player's ship and spawned ships.
                    /// </summary>
                    private CameraViewport npcViewport;

                    /// <summary>
                    /// Bounds of the level where player's ship can move.
                    /// </summary>
                    private Bounds movingAreaBounds;

                    /// <summary>
                    /// Minimum ship index to get possible shoting ship from the list of level's ships.
                    /// </summary>
                    private int minShipIndex;

                    /// <summary>
                    /// Maximum ship index to get possible shoting ship from the list of level's ships.
                    /// </summary>
                    private int maxShipIndex = 10;

                    public override void OnAwake()
                    {
                        base.OnAwake();

                        simulator = GetComponent<Simulator>();
                        npcViewport = GameObject.Find("NPCViewport").GetComponent<CameraViewport>();
                        InitMovingAreaBounds();
                        minShipIndex = 0;
                        maxShipIndex = totalShipsInRange.Value;
                    }

                    /// <summary>
                    /// Calculations the bounds of the level where the enimies can be spawned.
                    /// </summary>
                    private void InitMovingAreaBounds()
                    {
                        float size = Config.main.levelMovingAreaSize;
                        movingAreaBounds = new Bounds(new Vector3(0, 0), new Vector3(size, size));
                    }

                    public override TaskStatus OnUpdate()
                    {
                        if (Environment.main.userShip != null)
                        {
                            DoUpdate();
                        }

                        return TaskStatus.Success;
                    }

                    private void DoUpdate()
                    {
                        int shipsAmount = CountVisibleShips();
                        int desirableAmount = GetDesirableNumberOfVisible();

                        if (shipsAmount < desirableAmount)
                        {
                            AddVisibleShips(desirableAmount - shipsAmount);
                        }
                    }

                    /// <summary>
                    /// Counts the visible ships on a level.
                    /// </summary>
                    /// <returns>Amount of visible ships.</returns>
                    private int CountVisibleShips()
                    {
                        int amount = 0;
                        int totalShips = simulator.totalShipsOnLevel;

                        for (int i = 0; i < totalShips; i++)
                        {
                            NPCShip ship = simulator.GetShipOnLevel(i);
                            if (ship.visible)
                            {
                                amount++;
                            }
                        }

                        return amount;
                    }

                    /// <summary>
                    /// Calculates desirable amount of visible ships depending on user's ship points.
                    /// </summary>
                    /// <returns>Desirable amount of visible ships.</returns>
                    private int GetDesirableNumberOfVisible()
                    {
                        int userWeaponScale = (int)Environment.main.userShip.weapon.transform.localScale.x;

                        if (userWeaponScale <= Config.main.minVisibleNpc)
                        {
                            return userWeaponScale;
                        }

                        int desirableMax = Config.main.maxVisibleNpc;
                        if (userWeaponScale < desirableMax)
                        {
                            desirableMax = userWeaponScale;
                        }

                        return Random.Range(Config.main.minVisibleNpc, desirableMax + 1);
                    }

                    /// <summary>
                    /// Defines suitable place on the layer and makes the specified amount of ships visible.
                    /// </summary>
                    /// <param name="amount">Amount of ships to make visible.</param>
                    private void AddVisibleShips(int amount)
                    {
                        simulator.SortShipsByPoints();

                        for (int i = 0; i < amount; i++)
                        {
                            LimitRangeIndices();

                            NPCShip ship = simulator.GetRandomInvisibleShipInRange(minShipIndex, maxShipIndex);

                            BehaviorTree tree = simulator.PopBehavior();
                            if (tree != null)
                            {
                                BehaviorTree unassignedTree = ship.SetBehavior(tree);
                                if (unassignedTree != null)
                                {
                                    simulator.PushBehavior(unassignedTree);
                                }

                                LocateShipOnLevel(ship);
                                ship.EnterCameraViewport();
                                ship.Rotate(ship.forward);
                            }

                            minShipIndex = maxShipIndex;
                            maxShipIndex += totalShipsInRange.Value;
                        }
                    }

                    /// <summary>
                    /// Checks the limits of the passed indices and resets them if out of range.
                    /// </summary>
                    private void LimitRangeIndices()
                    {
                        if (simulator.noviceState)
                        {
                            maxShipIndex = simulator.totalShipsOnLevel;
                            minShipIndex = Config.main.maxNpcEnemiesOnLevel / 2;

                            return;
                        }

                        if (maxShipIndex > simulator.totalShipsOnLevel)
                        {
                            minShipIndex = 0;
                            maxShipIndex = totalShipsInRange.Value;
                        }
                    }

                    /// <summary>
                    /// Locates the ship on a level in such a way to ensure the ship sight.
                    /// </summary>
                    /// <param name="ship">The <c>Ship</c> instance to be located.</param>
                    private void LocateShipOnLevel(NPCShip ship)
                    {
                        Location newLocation = GetNewShipLocation();
                        ship.position = newLocation.position;
                        ship.orientation = newLocation.orientation;

                        Bounds shipBounds = ship.boundingBox;
                        while (! movingAreaBounds.Contains(ship.position) || Physics2D.OverlapBox(shipBounds.center, shipBounds.size, 0,
                            obstaclesLayers.Value) != null)
                        {
                            newLocation = GetNewShipLocation();
                            ship.position = newLocation.position;
                            ship.orientation = newLocation.orientation;

                            shipBounds = ship.boundingBox;
                        }
                    }

                    /// <summary>
                    /// Calculates new location of the ship.
                    /// </summary>
                    private Location GetNewShipLocation()
                    {
                        bool variation = Random.Range(0, 2) == 0;

                        float x, y, orientation;
                        if (variation)
                        {
                            x = Random.Range(npcViewport.bounds.min.x, npcViewport.bounds.max.x);
                            if (Random.Range(0, 2) == 0)
                            {
                                y = npcViewport.bounds.min.y;
                                orientation = 90;
                            }
                            else
                            {
                                y = npcViewport.bounds.max.y;
                                orientation = 270;
                            }
                        } else
                        {
                            y = Random.Range(npcViewport.bounds.min.y, npcViewport.bounds.max.y);
                            if (Random.Range(0, 2) == 0)
                            {
                                x = npcViewport.bounds.min.x;
                                orientation = 0;
                            } else
                            {
                                x = npcViewport.bounds.max.x;
                                orientation = 180;
                            }
                        }

                        return new Location { position = new Vector3(x, y), orientation = orientation };
                    }

                    private struct Location
                    {
                        public Vector3 position;
                        public float orientation;
                    }
                }
            }
        }
    }

}
