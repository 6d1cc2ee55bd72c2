/*
 * Spawns the NPC ship assigned to the public field, clears the field after spawning, and places
 * the ship at a random point on the XY plane around the origin.
 */
using UnityEngine;

namespace Game.Ships.NPC
{
    public class NPCShipSpawner : ShipSpawner
    {
        public NPCShip shipToSpawn;
        protected override Ship GetShipToSpawn()
        {
            return shipToSpawn;
        }

        protected override void PostProcessSpawnedShip(Ship ship)
        {
            // The field is cleared, so a new ship must be assigned before the next spawn.
            shipToSpawn = null;
        }

        protected override Vector3 GetNewShipPosition()
        {
            Vector3 point = Random.insideUnitCircle;
            float distance = Random.Range(0.0f, Config.main.levelMovingAreaSize / 2.0f);
            // Normalizing discards the sample's length, so the uniform distance alone sets the
            // radius: up to half the moving area size (50 for a size of 100), with z left at 0.
            return point.normalized * distance;
        }
    }
}
