/*
 * Keeps the attached Text showing the user ship's points on every USER_SHIP_POINTS_UPDATED event.
 * RequireComponent guarantees that GetComponent finds the Text.
 */
using Core;
using UnityEngine.UI;

namespace UI.HUD
{
	[UnityEngine.RequireComponent(typeof(Text))]
	public class ScoreField : BaseGameEntity
	{
		private Text score;

		void Awake()
		{
			this.score = GetComponent<Text>();	
			this.ListenTo<int>(Game.GameEvent.USER_SHIP_POINTS_UPDATED, OnUserPointsUpdated);
		}

		void OnDestroy()
		{
			this.Ignore<int>(Game.GameEvent.USER_SHIP_POINTS_UPDATED, OnUserPointsUpdated);
		}

		void OnUserPointsUpdated(int points)
		{
			score.text = points.ToString();
		}
	}
}
