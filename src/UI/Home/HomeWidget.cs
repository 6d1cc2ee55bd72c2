/*
 * Main menu that shows the nickname, coins, sound state and reward-video button, and launches the
 * game, the other menus or a quit dialog. It opens itself through WidgetManager in Start and
 * subscribes to the ad video events there; LoadLevel unsubscribes them before leaving. On the
 * reward-video path, this object is disabled while the video plays. After a fully watched video,
 * it sets a points bonus and goes straight into LoadLevel on close. Starting the game routes a
 * user who has not passed the tutorial through the help widget first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FenneRa;
using Core;
using Core.UI;
using Game;
using Game.Profiles;

namespace UI.Home
{
	public class HomeWidget : Widget
	{
		[Tooltip("The reference to the settings widget to show it when the corresponding button is clicked.")]
		public SettingsWidget settingsWidget;

		[Tooltip("The reference to the ships widget to show it when the corresponding button is clicked.")]
		public ShipsWidget shipsWidget;

		[Tooltip("The reference to the coins widget to show it when a use clicks on the coins panel.")]
		public CoinsWidget coinsWidget;

		[Tooltip("The reference to the help widget to show it when the corresponding button is clicked.")]
		public HelpWidget helpWidget;

		[Tooltip("The reference to the nickname field to set the current user name when the widget is created.")]
		public InputField nickname;

		[Tooltip("The reference to the coins text ui element to show the current user coins.")]
		public Text coins;

		[Tooltip("The reference to the start bigger ui button to show/hide it when a video add has been loaded/opened.")]
		public GameObject startBiggerButton;

		[Tooltip("The reference to the on/off sound button to switch its sprites.")]
		public SoundButton soundButton;

		/// <summary>
		/// Set by a fully watched reward video. It is read when the video closes to decide between
		/// starting the level and showing this menu again.
		/// </summary>
		private bool runGameAfterVideoAdsClose;

		private void Awake()
		{
			ListenTo(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
			Application.targetFrameRate = 30;
		}

		private void Start()
		{
			FenneRaInstance.main.adMob.OnVideoLoaded += OnRewardVideoAdLoaded;
			FenneRaInstance.main.adMob.OnVideoRewarded += OnRewardVideoAdFullyWatched;
			FenneRaInstance.main.adMob.OnVideoClosed += OnRewardVideoClosed;
			WidgetManager.main.OpenWidget(this);
		}

		private void OnDestroy()
		{
			Ignore(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
		}

		/// <summary>
		/// Runs again whenever the object is reactivated after a video, so the fields and the
		/// reward button reflect the current profile and ad state.
		/// </summary>
		private void OnEnable()
		{
			nickname.text = Profile.main.nickname;
			SyncCoins();
			startBiggerButton.SetActive(FenneRaInstance.main.adMob.rewardVideoAdReady);
			SyncSoundButtonState();
		}

		private void SyncCoins()
		{
			coins.text = Profile.main.coins.ToString();
		}

		private void SyncSoundButtonState()
		{
			if (Profile.main.soundOn) {
				soundButton.EnterSoundOnState();
			} else {
				soundButton.EnterSoundOffState();
			}
		}

		public void OnNickNameEndEdit(string nickname)
		{
			Profile.main.nickname = nickname;
			Profile.main.Save();
		}

		public void OnPlayButtonClick()
		{
			LoadLevel();
		}

		/// <summary>
		/// The ad handlers are removed on both branches, so no video event reaches this widget
		/// after play is pressed. Without a passed tutorial, the help widget opens, and closing it
		/// re-enters this method and repeats the same check.
		/// </summary>
		private void LoadLevel()
		{
			FenneRaInstance.main.adMob.OnVideoRewarded -= OnRewardVideoAdFullyWatched;
			FenneRaInstance.main.adMob.OnVideoLoaded -= OnRewardVideoAdLoaded;
			FenneRaInstance.main.adMob.OnVideoClosed -= OnRewardVideoClosed;

			if (Profile.main.userPassTutorial) {
				WidgetManager.main.CloseTopWidget();
				SceneManager.LoadScene("Location");
			} else {
				helpWidget.OnHelpWidgetClosed += OnHelpWidgetClosed;
				OnHelpButtonClick();
			}
		}

		/// <summary>
		/// Unsubscribing first means the handler runs once for each LoadLevel that subscribed it.
		/// </summary>
		private void OnHelpWidgetClosed()
		{
			helpWidget.OnHelpWidgetClosed -= OnHelpWidgetClosed;

			LoadLevel();
		}

		public void OnSettingsButtonClick()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(settingsWidget);
		}

		public void OnStoreButtonClick()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(shipsWidget);
		}

		public void OnCoinsPanelClick()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(coinsWidget);
		}

		/// <summary>
		/// The menu is hidden only when ShowRewardVideo returns true; on false nothing changes.
		/// </summary>
		public void OnStartBiggerButtonClick()
		{
			if (FenneRaInstance.main.adMob.ShowRewardVideo()) {
				startBiggerButton.SetActive(false);
				this.gameObject.SetActive(false);
			}
		}

		private void OnRewardVideoAdLoaded()
		{
			startBiggerButton.SetActive(true);
		}

		/// <summary>
		/// This only records the reward; the level starts when the video's close event arrives.
		/// </summary>
		private void OnRewardVideoAdFullyWatched()
		{
			Profile.main.pointsBonus = Config.main.rewardVideoAdAward;
			runGameAfterVideoAdsClose = true;
		}

		private void OnRewardVideoClosed()
		{
			if (runGameAfterVideoAdsClose) {
				LoadLevel();
			} else {
				this.gameObject.SetActive(true);
			}
		}

		public void OnHelpButtonClick()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(helpWidget);
		}

		public void OnLeaderboardButtonClick()
		{
			FenneRaInstance.main.progress.ShowLeaderboard();
		}

		/// <summary>
		/// OnQuitPopupClosed compares against "YES", the same label passed here. Changing one
		/// without the other stops the quit from working.
		/// </summary>
		public override void ProcessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) {
				FenneRaInstance.main.ui.ShowAlertDialogWithTwoButtons("Quit", "Exit the game?", "YES", "NO", OnQuitPopupClosed);
			}
		}

		private void OnQuitPopupClosed(string button)
		{
			if(button == "YES") {
				Application.Quit();
			}
		}

		public void OnSoundButtonClicked()
		{
			Profile.main.soundOn = !Profile.main.soundOn;
			Profile.main.Save();

			SyncSoundButtonState();
		}
	}
}
