/*
 * Shows a level's result and animates the coins it earns. Setup takes the points, kills and mass,
 * reports the score, and computes the coin award. It adds the award to Profile.main.coins and
 * saves at once, so everything afterwards is display only. When the widget is enabled, the mass
 * coins count up first, then the kill and level totals. A flying coin then travels and the game
 * total counts up to the new balance.
 */
using Core;
using Core.Security;
using Core.UI;
using Core.UI.Effects;
using Game;
using Game.Profiles;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.HUD
{
    public class GameOverWidget : Widget
    {
        [Tooltip("The text ui element which displays the total amount of points a user get on the level.")]
		public Text totalPoints;

		[Tooltip("The text ui element which displays the total number of ships a user has killed on the level.")]
		public Text totalKilled;

		[Tooltip("The text ui element which displays the total number of coins the a user has earned for killed ships.")]
		public CountUpText coinsForKilled;

		[Tooltip("The text ui element which displays the mass of the user ship weapon which it has received on the level.")]
		public Text totalMass;

		[Tooltip("The text ui element which displays the total number of coins the a user has earned for the weapon mass.")]
		public CountUpText coinsForMass;

		[Tooltip("The text ui element which displays the total number of coins the a user has earned on the level.")]
		public CountUpText totalCoinsForLevel;

		[Tooltip("The reference to the coins text ui element to show the current user coins earned for the whole game.")]
		public CountUpText totalCoinsForGame;

		[Tooltip("The ui element which is used for flying coin animation.")]
		public FlyingCoin flyingCoin;

        /// <summary>
        /// Coin amounts set by Setup and read later by the count-up callbacks, so Setup must run
        /// before the widget is enabled.
        /// </summary>
        EncryptedInt killedCoins;
        EncryptedInt massCoins;
        EncryptedInt coinsForLevel;

        public void OnRestartButtonClicked()
		{
			this.Notify(GameEvent.USER_SHIP_RESPAWN);
        }

        public void OnCloseButtonClick()
        {
            this.Close();
            SceneManager.LoadScene("Home");
        }

        public void Setup(EncryptedInt points, EncryptedInt killed, EncryptedInt mass)
        {
            FenneRa.FenneRaInstance.main.progress.ReportScore(points.value);

            totalPoints.text = points.ToString();
            totalKilled.text = killed.ToString();
            totalMass.text = mass.ToString();

            // Each kill pays 3 coins and each unit of mass pays 1. For example, killed 5 and mass
            // 12 give 15 + 12 = 27 coins for the level.
            killedCoins = killed * 3;
            coinsForKilled.value = 0;
            massCoins = mass;
            coinsForMass.value = 0;

            coinsForLevel = killedCoins + massCoins;
            totalCoinsForLevel.value = 0;

            // The game total starts from the balance before the award. With 100 coins it later
            // counts from 100 to 127.
            totalCoinsForGame.value = Profile.main.coins.value;
            Profile.main.coins += coinsForLevel;
            Profile.main.Save();
        }

        private void OnEnable()
        {
            coinsForMass.StartCountUp(massCoins.value, OnCoinsForMassCountUpFinished);
        }

        public void Close()
        {
            flyingCoin.gameObject.SetActive(false);
            flyingCoin.OnFlightFinished -= OnFlyingCoinReachedTarget;
            WidgetManager.main.CloseTopWidget();
        }

        void OnCoinsForMassCountUpFinished()
        {
            coinsForKilled.StartCountUp(killedCoins.value, null);
            totalCoinsForLevel.StartCountUp(coinsForLevel.value, OnCoinsForLevelCountUpFinished);
        }

        void OnCoinsForLevelCountUpFinished()
        {
            // When no coins were earned, the flying coin and the final count-up are skipped.
            if (coinsForLevel > 0)
            {
                flyingCoin.gameObject.SetActive(true);
                flyingCoin.OnFlightFinished += OnFlyingCoinReachedTarget;
            }
        }

        void OnFlyingCoinReachedTarget()
        {
            // Unsubscribing keeps handlers from piling up when the widget is shown again after a
            // restart.
            flyingCoin.OnFlightFinished -= OnFlyingCoinReachedTarget;
            totalCoinsForGame.StartCountUp(Profile.main.coins.value, null);
        }
        
        public override void ProcessKeyEvents()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCloseButtonClick();
            }
        }
    }
}
