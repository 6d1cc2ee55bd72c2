/*
 * Switches the in-game HUD between play and game over in response to game events. On GAME_OVER it
 * hides the controls, scores and warning, and fills the game-over widget. It then either lets the
 * rate-me popup run first, or shows an interstitial and the game-over dialog at once. When the
 * popup closes, OnRateMePopupClosed opens the dialog. A respawn event restores the controls and
 * closes the dialog. Escape pauses time and asks whether to quit to the Home scene.
 */
using Core;
using Core.UI;
using Core.UI.Controllers;
using Core.Security;
using Game;
using Game.Profiles;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.HUD
{
	public class HeadUpDisplay : RateMePopupParent
	{
        [Tooltip("The reference to the stick ui element to hide it when the game is over and setup its properties (fixed or flexible).")]
		public Stick stick;

        [Tooltip("The reference to the fire button ui element to hide it when the game is over.")]
        public GameObject fireButton;

        [Tooltip("The reference to the game over ui element to show it when the game is over.")]
		public GameOverWidget gameOverWidget;

        [Tooltip("The reference to the losing point panel ui element to show the warning when the ship losing points.")]
        public GameObject losingPointsWarning;

        [Tooltip("The reference to the scores panel ui element to hide it when the game is over.")]
        public GameObject scoresPanel;

        [Tooltip("The reference to the coins panel ui element to show it when the game is over.")]
        public GameObject coinsPanel;

        /// <summary>
        /// Listeners are added in Awake and removed in OnDestroy. They stay active while the object
        /// is disabled, and none reach a destroyed HUD.
        /// </summary>
        void Awake()
        {
            this.ListenTo(GameEvent.USER_SHIP_RESPAWN, ContinueGame);
            this.ListenTo<EncryptedInt, EncryptedInt, EncryptedInt>(GameEvent.GAME_OVER, GameOver);
            this.ListenTo(GameEvent.USER_SHIP_LOSING_POINTS, OnUserShipLosingPoints);
            this.ListenTo(GameEvent.USER_SHIP_STOP_LOSING_POINTS, OnUserShipStopLosingPoints);
        }

        void Start()
        {
            stick.fixPosition = Profile.main.fixedControls;
            WidgetManager.main.OpenWidget(this);
        }

        void OnDestroy()
        {
            this.Ignore(GameEvent.USER_SHIP_RESPAWN, ContinueGame);
            this.Ignore<EncryptedInt, EncryptedInt, EncryptedInt>(GameEvent.GAME_OVER, GameOver);
            this.Ignore(GameEvent.USER_SHIP_LOSING_POINTS, OnUserShipLosingPoints);
            this.Ignore(GameEvent.USER_SHIP_STOP_LOSING_POINTS, OnUserShipStopLosingPoints);

            // Closes the widget opened in Start; this is skipped when no WidgetManager.main
            // exists.
            if (WidgetManager.main != null)
            {
                WidgetManager.main.CloseTopWidget();
            }
        }

		void ContinueGame()
        {
            stick.gameObject.SetActive(true);
            fireButton.SetActive(true);
            scoresPanel.SetActive(true);
            coinsPanel.SetActive(false);
            gameOverWidget.Close();
        }

        void GameOver(EncryptedInt userShipPoints, EncryptedInt userShipVictims, EncryptedInt userShipMass)
        {
            stick.gameObject.SetActive(false);
            fireButton.SetActive(false);
            losingPointsWarning.SetActive(false);
            scoresPanel.SetActive(false);
            // Setup must run before the dialog opens, because the game-over widget's OnEnable
            // reads the coin amounts Setup computes.
            gameOverWidget.Setup(userShipPoints, userShipVictims, userShipMass);

            // A false result means the rate-me popup is not shown this time, so the dialog opens
            // directly. Otherwise the dialog waits for OnRateMePopupClosed.
            if (!ShowRateMePopup(false))
            {
                // Show cross level interstitial ad.
                FenneRa.FenneRaInstance.main.adMob.ShowCrossLevelInterstitial();               

                ShowGameOverDialog();
            }
        }

        public void ShowGameOverDialog()
        {
            coinsPanel.SetActive(true);
            WidgetManager.main.OpenWidget(gameOverWidget);
        }

        public override void OnRateMePopupClosed()
        {
            base.OnRateMePopupClosed();
            ShowGameOverDialog();
        }

        void OnUserShipLosingPoints()
        {
            this.losingPointsWarning.SetActive(true);
        }

        void OnUserShipStopLosingPoints()
        {
            this.losingPointsWarning.SetActive(false);
        }

        public override void ProcessKeyEvents()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // A time scale of 0 freezes time-scaled gameplay while the alert is up.
                // OnQuitPopupClosed sets it back to 1 for either answer.
                Time.timeScale = 0f;
                FenneRa.FenneRaInstance.main.ui.ShowAlertDialogWithTwoButtons("Quit", "Exit the game?", "YES", "NO", OnQuitPopupClosed);
            }
        }

        void OnQuitPopupClosed(string button)
        {
            if (button == "YES")
                SceneManager.LoadScene("Home");

            Time.timeScale = 1f;
        }
    }
}
