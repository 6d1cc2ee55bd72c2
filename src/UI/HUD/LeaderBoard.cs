/*
 * Fills the on-screen leaderboard each time a LEADERS_LIST_UPDATED event arrives with the top
 * entries and the user's own entry.
 */
using Core;
using Game;
using UnityEngine;

namespace UI.HUD
{
    public class LeaderBoard : BaseGameEntity
    {
        [Tooltip("The leader board field to show the data of first ships in the top of the leader board.")]
        public LeaderBoardRecord[] leaderRecords;

        [Tooltip("The leader board field to show the user data.")]
        public LeaderBoardRecord userRecord;

        void Awake()
        {
            this.ListenTo<LeaderData[], LeaderData>(GameEvent.LEADERS_LIST_UPDATED, OnLeaderListUpdated);
        }

        void OnDestroy()
        {
            this.Ignore<LeaderData[], LeaderData>(GameEvent.LEADERS_LIST_UPDATED, OnLeaderListUpdated);
        }

        void OnLeaderListUpdated(LeaderData[] leadersData, LeaderData userData)
        {
            // Copies entries by slot index, so leadersData needs at least as many entries as
            // leaderRecords or the loop throws. Names and scores are written in the given order
            // without sorting. The position texts are never changed here.
            for (int i = 0; i < leaderRecords.Length; i++)
            {
                leaderRecords[i].shipName.text = leadersData[i].name;
                leaderRecords[i].scores.text = leadersData[i].scores;
            }

            if (userData != null)
            {
                userRecord.shipName.text = userData.name;
                userRecord.scores.text = userData.scores;
            }
            else
            {
                userRecord.shipName.text = string.Empty;
                userRecord.scores.text = string.Empty;
            }
        }
    }
}
