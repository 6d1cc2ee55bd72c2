/*
 * Makes the single player ship once in Start from the prefab, weapon, color and nickname chosen in
 * the profile. The base Update polls GetShipToSpawn every frame and gets this same instance until
 * PostProcessSpawnedShip sets shipCreated. The respawn event clears that flag, so the same object
 * goes through the spawn sequence again.
 */
using UnityEngine;

using Game.Profiles;

namespace Game.Ships.User
{
    public class UserShipSpawner : ShipSpawner
    {
        #region Fields

        [Tooltip("Ship prefabs to create a user ship.")]
        public UserShip[] userShipsPrefabs;

        [Tooltip("Weapon prefabs to create a user ship.")]
        public UserWeapon[] userWeaponPrefabs;

        // The new user ship object to spawn on Update. 
        private UserShip userShip;

        // Flag ship was created.
        private bool shipCreated;

        #endregion

        #region Unity events

        private void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy, so respawns are still heard while the
            // object is disabled.
            ListenTo(GameEvent.USER_SHIP_RESPAWN, OnUserShipRespawn);
        }

        private void OnDestroy()
        {
            Ignore(GameEvent.USER_SHIP_RESPAWN, OnUserShipRespawn);
        }

        // Creates the user ship from the chosen in the ship selection view prefabs.
        private void Start()
        {
            UserShip shipPrefab = userShipsPrefabs[Profiles.Profile.main.selectedShipIndex];
            userShip = Instantiate(shipPrefab);
            userShip.MakeChildOf(transform);

            userShip.name = GetShipName();

            // The weapon prefab and color are assigned before Create is called.
            userShip.weaponPrefab = userWeaponPrefabs[Profiles.Profile.main.selectedWeaponIndex];
            userShip.color = GetShipColor();

            userShip.Create();
        }

        private static Color GetShipColor()
        {
            return Config.main.shipsColors[Profile.main.selectedColorIndex];
        }

        private void OnUserShipRespawn()
        {
            shipCreated = false;
        }

        #endregion

        #region Methods

        protected override Ship GetShipToSpawn()
        {
            return shipCreated ? null : userShip;
        }

        protected override void PostProcessSpawnedShip(Ship ship)
        {
            // The profile's stored bonus is added and then zeroed, so it is granted only once.
            shipCreated = true;

            ship.AddPoints(Profiles.Profile.main.pointsBonus);
            Profiles.Profile.main.pointsBonus = 0;
        }

        private string GetShipName()
        {
            return Profiles.Profile.main.nickname;
        }

        protected override Vector3 GetNewShipPosition()
        {
            // In early sessions the ship starts at the origin. Each call also raises and saves the
            // session count, including retries the base makes when the origin overlaps an
            // obstacle.
            if(Profiles.Profile.main.totalPlayedSessions < Config.main.totalEnjoyWeaponSizeSessions)
            {
                Profiles.Profile.main.totalPlayedSessions++;

                Profiles.Profile.main.Save();

                return Vector3.zero;
            }

            // A normalized random direction scaled by a uniform distance; an area size of 100
            // gives 0 to 50 units from the centre.
            Vector3 point = Random.insideUnitCircle;
            float distance = Random.Range(0.0f, Config.main.levelMovingAreaSize / 2.0f);
            return point.normalized * distance;
        }

        #endregion
    }
}
