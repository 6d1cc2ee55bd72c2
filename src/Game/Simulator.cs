using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Game
{
    using Ships;
    using Ships.NPC;
    using Core;

    /// <summary>
    /// Responsible to build simulation world.
    /// </summary>
    namespace Simulation
    {
        using System.Linq;

        /// <summary>
        /// Responsible to generation and behavior of visible in current camera viewport ships.
        /// </summary>
        [RequireComponent(typeof(BehaviorTree))]
        public class Simulator : BaseGameEntity
        {
            /// <summary>
            /// Ship prefabs to create a random npc ship.
            /// </summary>
            [Tooltip("Ship prefabs to create a random npc ship.")]
            public NPCShip[] npcShipsPrefabs;

            /// <summary>
            /// Weapon prefabs to create a random npc ship.
            /// </summary>
            [Tooltip("Weapon prefabs to create a random npc ship.")]
            public Weapon[] npcWeaponPrefabs;

            /// <summary>
            /// The text file with possible names for npc ships.
            /// </summary>
            [Tooltip("The text file with possible names for npc ships.")]
            public TextAsset namesSource;

            /// <summary>
            /// Prefab to instantiate game objects which controls the visible npc ships behavior.
            /// </summary>
            [Tooltip("Prefab to instantiate game objects which controls the visible npc ships behavior.")]
            public BehaviorTree shipBehaviorTreePrefab;

            /// <summary>
            /// The list of available ship names on the level. It is loaded from the specified file.
            /// </summary>
            private List<string> shipNames;

            /// <summary>
            /// Stores dead ships from the previos frame to reassign them in the next frame.
            /// It is needed to avoid collisions with weapon when the weapon object is still alive.
            /// </summary>
            private Queue<NPCShip> deadShips;

            /// <summary>
            /// List of ships on the current level.
            /// </summary>
            private List<NPCShip> shipsOnLevel;

            /// <summary>
            /// Available behaviors to control ships visibility.
            /// </summary>
            private BehaviorTreePool shipBehaviors;

            /// <summary>
            /// Asynchronous task to instantiate ships on the level.
            /// </summary>
            private CreateNpcShipsTask createShipsTask;

            /// <summary>
            /// Amount of ships visible for the player from the beginning of the level.
            /// </summary>
            public int desirableNpcShipsNumber { get; private set; }

            public bool noviceState { get; private set; }

            private void Start()
            {
                shipsOnLevel = new List<NPCShip>(Config.main.maxNpcEnemiesOnLevel);
                deadShips = new Queue<NPCShip>(Config.main.maxNpcEnemiesOnLevel);
                InstantiateShipBehaviors();

                InitShipNames();

                createShipsTask = new CreateNpcShipsTask(this);
                createShipsTask.OnTaskCompleted += OnAllShipCreated;
            }

            private void OnDestroy()
            {
                createShipsTask.OnTaskCompleted -= OnAllShipCreated;
            }

            private void OnAllShipCreated(AsyncTask task)
            {
                GetComponent<BehaviorTree>().EnableBehavior();
                task.OnTaskCompleted -= OnAllShipCreated;
            }

            private void InstantiateShipBehaviors()
            {
                GameObject shipBehaviorsObj = new GameObject("ShipBehaviors");
                shipBehaviors = new BehaviorTreePool(shipBehaviorsObj.transform, Config.main.maxVisibleNpc);
                shipBehaviors.Fill(shipBehaviorTreePrefab);
            }

            private void Update()
            {
                while (deadShips.Count > 0)
                {
                    NPCShip deadShip = deadShips.Dequeue();

                    shipsOnLevel.Add(deadShip);
                    Environment.main.RegisterNewShip(deadShip);
                }
            }

            /// <summary>
            /// Reads the file with possible names for spawned ships.
            /// </summary>
            private void InitShipNames()
            {
                shipNames = namesSource.text.Split('\n').ToList();
            }

            /// <summary>
            /// Selects random ship color in accordance to the colors defined in the config.
            /// </summary>
            /// <returns>The random color for the ship.</returns>
            private static Color GetShipColor()
            {
                int index = Random.Range(0, Config.main.shipsColors.Length);
                return Config.main.shipsColors[index];
            }

            /// <summary>
            /// Selects one random ship name from the list.
            /// </summary>
            private string GetShipName()
            {
                if (shipNames.Count == 0)
                {
                    return string.Empty;
                }

                int index = Random.Range(0, shipNames.Count);
                string selectedName = shipNames[index];
                shipNames.RemoveAt(index);

                return selectedName;
            }

            /// <summary>
            /// Marks the ship as dead.
            /// </summary>
            /// <param name="ship">The <c>NPCShip</c> instance to mark as dead.</param>
            public void MakeDead(NPCShip ship)
            {
                deadShips.Enqueue(ship);

                shipsOnLevel.Remove(ship);
                BehaviorTree unassignedTree = ship.SetBehavior(null);
                if (unassignedTree != null)
                {
                    PushBehavior(unassignedTree);
                }
            }

            /// <summary>
            /// Returns amount of ships which exists on a level.
            /// </summary>
            /// <returns>Total number of ships on a level.</returns>
            public int totalShipsOnLevel
            {
                get { return shipsOnLevel.Count; }
            }

            /// <summary>
            /// Returns the specified ship from the list.
            /// </summary>
            /// <param name="index">Ships list position.</param>
            /// <returns>The <c>NPCShip</c> instance.</returns>
            public NPCShip GetShipOnLevel(int index)
            {
                return shipsOnLevel[index];
            }

            /// <summary>
            /// Gets random ship which is not visible to the player. According to transitivity. If a ship is visible to one of
            /// them it is visible to another too.
            /// </summary>
            /// <returns>An <c>NPCShip</c> instance which is invisible.</returns>
            public NPCShip GetRandomInvisibleShip()
            {
                int index = Random.Range(0, shipsOnLevel.Count);
                while (shipsOnLevel[index].visible)
                {
                    index = Random.Range(0, shipsOnLevel.Count);
                }

                return shipsOnLevel[index];
            }

            /// <summary>
            /// Finds the ship with maximum value of the points.
            /// </summary>
            /// <returns>Ship with maximum points.</returns>
            public NPCShip GetLeaderShip()
            {
                NPCShip leader = shipsOnLevel[0];

                int totalShips = totalShipsOnLevel;
                for (int i = 1; i < totalShips; i++)
                {
                    NPCShip ship = shipsOnLevel[i];
                    if (leader.totalPoints < ship.totalPoints)
                    {
                        leader = ship;
                    }
                }

                return leader;
            }

            /// <summary>
            /// Gets the BehaviorTree instance from the pool.
            /// </summary>
            public BehaviorTree PopBehavior()
            {
                return shipBehaviors.GetObject();
            }

            /// <summary>
            /// Returns the BehaviorTree instance to the pool.
            /// </summary>
            /// <param name="tree">The <c>BehaviorTree</c> instance to return.</param>
            public void PushBehavior(BehaviorTree tree)
            {
                shipBehaviors.ReturnObject(tree);
            }

            /// <summary>
            /// Orders ships list according to the ships points in descending order.
            /// </summary>
            public void SortShipsByPoints()
            {
                shipsOnLevel.Sort(delegate (NPCShip x, NPCShip y) {
                    return y.totalPoints.value - x.totalPoints.value;
                });
            }

            /// <summary>
            /// Gets the random invisible ship which index is greater than minimum limmit and less than the maximum limit.
            /// </summary>
            /// <param name="minIndex">The minimum limit.</param>
            /// <param name="maxIndex">The maximum limit.</param>
            public NPCShip GetRandomInvisibleShipInRange(int minIndex, int maxIndex)
            {
                int index = Random.Range(minIndex, maxIndex);
                while (shipsOnLevel[index].visible)
                {
                    index = Random.Range(minIndex, maxIndex);
                }

                return shipsOnLevel[index];
            }

            /// <summary>
            /// Gets noticed when User's ship successfully enters the level.
            /// </summary>
            public void OnUserShipEnterLevel()
            {
                noviceState = true;
                StartCoroutine(LetUserGetPower());
            }

            /// <summary>
            /// Waits during the specified amount of time and deactivates the
            /// novice state when it is time.
            /// </summary>
            private IEnumerator LetUserGetPower()
            {
                float noviceStateDuration = Random.Range(Config.main.minNoviceStateDuration,
                    Config.main.maxNoviceStateDuration);
                yield return new WaitForSeconds(noviceStateDuration);

                noviceState = false;
            }

            /// <summary>
            /// Gets noticed when User's ship successfully leaves the level.
            /// </summary>
            public void OnUserShipLeaveLevel()
            {
                StopAllCoroutines();
            }

            /// <summary>
            /// Pooling for the behavior tree to avoid instantiation and destruction of BehaviorTrees too often.
            /// </summary>
            public class BehaviorTreePool : ObjectsPoolWithDelayedFill<BehaviorTree>
            {
                /// <summary>
                /// The direct parent in the game objects hierarchy.
                /// </summary>
                private Transform treeParent;

                /// <summary>
                /// Sets the main fields using the passed params.
                /// </summary>
                /// <param name="treeParent">Direct parent in the game objects hierarchy.</param>
                /// <param name="size">Max size of the pool.</param>
                public BehaviorTreePool(Transform treeParent, int size) : base(size, 1)
                {
                    this.treeParent = treeParent;
                }

                protected override void Setup(BehaviorTree tree)
                {
                    tree.transform.parent = treeParent;
                }
            }

            /// <summary>
            /// Task to instantiate ships on the level.
            /// </summary>
            public class CreateNpcShipsTask : AsyncTask
            {
                /// <summary>
                /// The Simulator object to which ships belongs.
                /// </summary>
                private Simulator simulator;

                /// <summary>
                /// The game object which is a direct parent for all ships.
                /// </summary>
                private GameObject shipsParent;

                /// <summary>
                /// The object to generate points for ship.
                /// </summary>
                private InitialShipPointsGenerator pointsGenerator;

                /// <summary>
                /// Total amount of successfully created ships on the level.
                /// </summary>
                private int totalCreatedShips;

                public CreateNpcShipsTask(Simulator simulator)
                {
                    this.simulator = simulator;

                    shipsParent = new GameObject("NPCShips");
                    shipsParent.transform.parent = simulator.transform;

                    pointsGenerator = new InitialShipPointsGenerator();
                }

                protected override void DoTask()
                {
                    if (simulator != null)
                    {
                        int shipIndex = Random.Range(0, simulator.npcShipsPrefabs.Length);
                        NPCShip ship = Object.Instantiate(simulator.npcShipsPrefabs[shipIndex]);
                        ship.MakeChildOf(shipsParent.transform);

                        int weaponIndex = Random.Range(0, simulator.npcWeaponPrefabs.Length);
                        ship.weaponPrefab = simulator.npcWeaponPrefabs[weaponIndex];
                        ship.color = GetShipColor();
                        ship.name = simulator.GetShipName();
                        ship.Create();

                        simulator.shipsOnLevel.Add(ship);
                        Environment.main.RegisterNewShip(ship);
                        ship.AddPoints(pointsGenerator.GetPoints());
                        totalCreatedShips++;
                    }
                }

                protected override bool completed
                {
                    get
                    {
                        return simulator == null || totalCreatedShips == Config.main.maxNpcEnemiesOnLevel;
                    }
                }
            }
        }
    }
}
