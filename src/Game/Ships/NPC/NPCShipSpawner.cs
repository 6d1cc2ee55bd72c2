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
            shipToSpawn = null;
        }
    }
}
