using BehaviorDesigner.Runtime;
using Game.Simulation;
using UnityEngine;

namespace Game
{
    namespace Simulation
    {
        namespace Events
        {
            using Ships.NPC;
            using Core.Audio;

            /// <summary>
            /// Shoots in the user ship. It is an element of life simulation among ships.
            /// </summary>
            public class ShootInUserEvent : RandomEvent
            {
                /// <summary>
                /// The factor used to increase initial speed of a npc weapon.
                /// </summary>
                [Tooltip("The factor used to increase initial speed of a npc weapon.")]
                public float shootAccelerationFactor = 2;

                /// <summary>
                /// The layers on which obstacles and borders game objects are located to prevent intersections
                /// between them and spawned ships.
                /// </summary>
                [Tooltip("The layers on which obstacles and borders game objects are located to prevent intersections " +
                    "between them and spawned ships.")]
                public LayerMask obstaclesLayers;

                /// <summary>
                /// Camera viewport instance to find areas for interaction between player's ship and spawned ships.
                /// </summary>
                private CameraViewport npcViewport;

                public override void Perform(Simulator simulator)
                {
                    if (npcViewport == null)
                    {
                        npcViewport = GameObject.Find("NPCViewport").GetComponent<CameraViewport>();
                    }

                    if (Environment.main.userShip != null && !simulator.noviceState)
                    {
                        NPCShip ship = simulator.GetRandomInvisibleShip();
                        BehaviorTree tree = simulator.PopBehavior();
                        if (tree != null)
                        {
                            BehaviorTree unassignedTree = ship.SetBehavior(tree);
                            if (unassignedTree != null)
                            {
                                simulator.PushBehavior(unassignedTree);
                            }

                            ShootFromShip(ship);
                        }
                    }
                }

                /// <summary>
                /// Makes the ship to shoot.
                /// </summary>
                /// <param name="ship">Ship to shoot from it.</param>
                private void ShootFromShip(NPCShip ship)
                {
                    LocateShipOnLevel(ship);
                    ship.EnterCameraViewport();
                    ship.PerformAttack();

                    // Change initial direction of the weapon to make arcade game more excited.
                    Vector3 difference = Environment.main.userShip.position - ship.weapon.position;
                    ship.weapon.rigidBody.AddForce(
                        difference * ship.weapon.rigidBody.mass * shootAccelerationFactor,
                        ForceMode2D.Impulse
                    );

                    SimpleSoundPlayer.main.PlaySound("alarm", null, 1f);
                }

                /// <summary>
                /// Locates the ship on a level in such a way to ensure player to get the ship sight.
                /// </summary>
                /// <param name="ship">The <c>Ship</c> instance to be located.</param>
                private void LocateShipOnLevel(NPCShip ship)
                {
                    ship.position = GetShipPosition();

                    float movingAreaSize = Config.main.levelMovingAreaSize;
                    Bounds movingAreaBounds = new Bounds(new Vector3(0, 0), new Vector3(movingAreaSize, movingAreaSize));

                    Bounds shipBounds = ship.boundingBox;
                    while (!movingAreaBounds.Contains(ship.position) || Physics2D.OverlapBox(shipBounds.center, shipBounds.size, 0,
                        obstaclesLayers) != null)
                    {
                        ship.position = GetShipPosition();

                        shipBounds = ship.boundingBox;
                    }
                }

                private Vector3 GetShipPosition()
                {
                    bool variation = Random.Range(0, 2) == 0;

                    float x, y;
                    if (variation)
                    {
                        x = Random.Range(npcViewport.bounds.min.x, npcViewport.bounds.max.x);
                        if (Random.Range(0, 2) == 0)
                        {
                            y = npcViewport.bounds.min.y;
                        }
                        else
                        {
                            y = npcViewport.bounds.max.y;
                        }
                    } else
                    {
                        y = Random.Range(npcViewport.bounds.min.y, npcViewport.bounds.max.y);
                        if (Random.Range(0, 2) == 0)
                        {
                            x = npcViewport.bounds.min.x;
                        } else
                        {
                            x = npcViewport.bounds.max.x;
                        }
                    }

                    return new Vector3(x, y);
                }
            }
        }
    }

}
