/*
 * Holds the string keys for game events, which are passed to Notify. Obstacle does this with
 * NEW_OBSTACLE_APPEARED and its position. Each value is a dotted name grouped by area, such as
 * ships, ads, coins and obstacles.
 */
namespace Game
{
    /// <summary>
    /// Все существующие игровые события.
    /// </summary>
    public static class GameEvent
    {
        public static string GAME_OVER = "Game.Over";
        public static string NPC_SHIPS_AMOUNT_CHANGED = "Game.NpcShipsAmountChanged";
        public static string NPC_SHIPS_DESIRABLE_AMOUNT_CHANGED = "Game.NpcShipsDesirableAmountChanged";
        public static string LEADERS_LIST_UPDATED = "Game.LeadersListUpdated";
        public static string USER_SHIP_LOSING_POINTS = "Game.UserShip.LosingPoints";
        public static string USER_SHIP_STOP_LOSING_POINTS = "Game.UserShip.StopLosingPoints";
        /// <summary>
        /// The value spells "UseShip" rather than "UserShip", as written.
        /// </summary>
        public static string USER_SHIP_POINTS_UPDATED = "Game.UseShip.PointsUpdated";
        public static string USER_SHIP_RESPAWN = "Game.UserShip.Respawn";
        public static string ADS_REMOVED = "Game.Ads.Removed";
        public static string COINS_AMOUNT_CHANGED = "Game.Coins.AmountChanged";
        public static string NEW_OBSTACLE_APPEARED = "Game.Obstacle.Appeared";
    }
}
