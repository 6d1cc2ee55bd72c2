/*
 * Holds the three text fields of one leaderboard row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.HUD
{
    public class LeaderBoardRecord : MonoBehaviour
    {
        public Text position;
        public Text shipName;
        public Text scores;
    }
}
