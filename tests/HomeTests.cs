/*
 * Drives the Home scene end to end through clicks, keys and typed text sent with Do, and checks
 * both the widgets on screen and what Profile.main holds. Values changed before Save or by a click
 * are read back after Restart and a new Load("Home"), so each persistence test follows the order:
 * act, restart, assert. EngineHost records sounds, GUI lines, log lines, the active scene and quit
 * requests, and the asserts read those records. Several tests set userPassTutorial before loading,
 * while the help test leaves it unset and sees the help on the first play.
 */
using System.Linq;
using Core.Audio;
using Core.Security;
using Core.UI;
using FenneRa;
using Game;
using Game.Profiles;
using UI.Home;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Environment = Game.Environment;

namespace Tests
{
	public class HomeTests : GameTest
	{
		/// <summary>
		/// Shortcut to the shared profile that Save and Restart act on.
		/// </summary>
		static Profile profile { get { return Profile.main; } }
		/// <summary>
		/// A widget counts as shown only while GameObject.Find returns it, so hidden or destroyed
		/// objects read as not shown.
		/// </summary>
		static bool Shown(string name) { return GameObject.Find(name) != null; }
		/// <summary>
		/// Returns the name of the Image sprite, which is how the sound and settings buttons expose
		/// their state.
		/// </summary>
		static string SpriteOf(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }

		[Fact]
		public void HomeOpensWithTheSavedNicknameCoinsAndSoundAndOffersStartBiggerWhileAVideoIsReady()
		{
			profile.nickname = "Ace";
			profile.coins = new EncryptedInt(42);
			profile.soundOn = false;
			profile.Save();
			Restart();
			Load("Home");

			// The "show" command dumps the screen, and the saved nickname appears in it as
			// Nickname='Ace'.
			Assert.Contains("Nickname='Ace'", Do("show"));
			Assert.Equal("42", TextOf("Coins"));
			Assert.Equal("SoundOff", SpriteOf("SoundButton"));
			// StartBiggerButton is on screen here, while the reward video counts as ready.
			Assert.True(Shown("StartBiggerButton"));
		}

		[Fact]
		public void ATypedNicknameIsSavedForTheNextRun()
		{
			Load("Home");
			Do("type Nickname Comet");
			Restart();
			Load("Home");

			Assert.Equal("Comet", Find<HomeWidget>().nickname.text);
		}

		[Fact]
		public void TheSoundButtonSwitchesTheSoundItsSpritesAndTheSavedChoice()
		{
			Load("Home");
			// Sound is on by default, so the first click turns it off and swaps both the normal
			// sprite and the pressed sprite.
			Do("click SoundButton");
			Assert.Equal("SoundOff", SpriteOf("SoundButton"));
			Assert.Equal("SoundOffPressed", Find<SoundButton>().GetComponent<Button>().spriteState.pressedSprite.name);
			SimpleSoundPlayer.main.PlaySound("shoot");
			// With sound off, PlaySound records nothing in soundsPlayed.
			Assert.Empty(EngineHost.soundsPlayed);

			Do("click SoundButton");
			Assert.Equal("SoundOn", SpriteOf("SoundButton"));
			SimpleSoundPlayer.main.PlaySound("shoot");
			Assert.Equal(new[] { "shoot" }, EngineHost.soundsPlayed);

			// A third click turns sound off again, and that choice must survive Restart.
			Do("click SoundButton");
			Restart();
			Assert.False(Profile.main.soundOn);
		}

		[Fact]
		public void SettingsSaveTheControlsOnOkAndDropThemOnCloseOrEscape()
		{
			Load("Home");
			Do("click SettingsButton");
			// FixedControls is kept only because OK is pressed.
			Do("click FixedControls");
			Do("click OkButton");
			Assert.True(profile.fixedControls);
			Assert.True(Shown("Home"));

			Do("click SettingsButton");
			Assert.Equal("Selected", SpriteOf("FixedControls"));
			// Both later choices of FlexibleControls are dropped, one by CloseButton and one by
			// Escape, so fixedControls stays true in the profile and after Restart.
			Do("click FlexibleControls");
			Do("click CloseButton");
			Do("click SettingsButton");
			Do("click FlexibleControls");
			Do("key Escape");
			Assert.True(profile.fixedControls);
			Assert.True(Shown("Home"));
			Restart();
			Assert.True(Profile.main.fixedControls);
		}

		[Fact]
		public void TheShipsStoreScrollsColoursAndSellsLockedPicksForCoins()
		{
			Load("Home");
			Do("click StoreButton");
			Do("click ShipsLeftButton");
			Do("click WeaponsLeftButton");
			// After one step left on each carousel, the ship costs 100 and the total is 250, so
			// the weapon adds 150.
			Assert.Equal("100", TextOf("Price"));
			Assert.Equal("250", TextOf("TotalPrice"));
			Do("click ColorButton");
			Assert.Equal(Config.main.shipsColors[1], GameObject.Find("Ship1").GetComponent<ShipStoreElement>().imageIcon.color);

			// With no coins the purchase cannot go through, and a GUI button labelled STORE is
			// drawn that leads to the coins store.
			Do("click BuyButton");
			Do("click ConfirmButton");
			Assert.Contains("Button: STORE", EngineHost.guiDrawn);
			Do("click STORE");
			Assert.True(Shown("Coins"));

			// With 300 coins the same picks cost 250 and leave 50. Both unlocks are saved and the
			// buy panel closes.
			profile.coins = new EncryptedInt(300);
			Do("click ShipsButton");
			Do("click ShipsLeftButton");
			Do("click WeaponsLeftButton");
			Do("click BuyButton");
			Do("click ConfirmButton");
			Assert.Equal(50, profile.coins.value);
			Assert.True(profile.IsShipUnlocked(1) && profile.IsWeaponUnlocked(1));
			Assert.False(Shown("BuyPanel"));
			Do("click CloseButton");
			// Closing the store selects the ship and weapon just bought.
			Assert.Equal(1, profile.selectedShipIndex);
			Assert.Equal(1, profile.selectedWeaponIndex);
		}

		[Fact]
		public void TheCoinsStoreReachesBillingWhichAnswersUnpaid()
		{
			Load("Home");
			Do("click CoinsPanel");
			Assert.True(Shown("RemoveAdsButton"));
			// On the default platform the restore button is hidden. After switching to
			// IPhonePlayer, it appears on the next opening.
			Assert.False(Shown("RestorePurchasesButton"));
			Do("click BuyCoins1Button");
			Do("click RemoveAdsButton");
			// Billing answers unpaid, so neither click adds coins or stops AdMob, and product 1 is
			// logged as not bought.
			Assert.Equal(0, profile.coins.value);
			Assert.True(FenneRaInstance.main.adMob.running);
			Assert.Contains("Billing: product 1 not bought (unpaid)", EngineHost.log);

			Application.platform = RuntimePlatform.IPhonePlayer;
			Do("click CloseButton");
			Do("click CoinsPanel");
			Do("click RestorePurchasesButton");
			Assert.Contains("Billing: no purchases to restore", EngineHost.log);
		}

		[Fact]
		public void StartBiggerPlaysTheVideoAndStartsTheLevelWithItsAward()
		{
			profile.userPassTutorial = true;
			Load("Home");
			Do("click StartBiggerButton");
			Assert.False(Shown("Home"));
			// The two waits let the video play and the level load. The user ship then starts with
			// rewardVideoAdAward points.
			Wait(1.2f);
			Wait(0.2f);

			Assert.Equal("Location", EngineHost.activeScene);
			Assert.Equal(Config.main.rewardVideoAdAward, Environment.main.userShip.totalPoints.value);
		}

		[Fact]
		public void TheLeaderboardShowsTheScoresReportedAtGameOver()
		{
			profile.userPassTutorial = true;
			Load("Home");
			Do("click PlayButton");
			Wait(0.5f);
			var ship = Environment.main.userShip;
			ship.AddPoints(77);
			// Killing the ship with no killer ends the game and reports its 77 points, which the
			// leaderboard later logs.
			Environment.main.ProcessShipKilledEvent(ship, null, Environment.main.morgue);
			Wait(0.5f);
			Do("click CloseButton");
			Do("click LeaderboardButton");

			Assert.Contains("Leaderboard: 77", EngineHost.log);
		}

		[Fact]
		public void TheFirstPlayShowsTheHelpOnceAndTheHelpButtonAnyTime()
		{
			Load("Home");
			Do("click PlayButton");
			// The first Play shows the help, and Escape from the help still starts the level.
			Assert.True(Shown("Help"));
			Do("key Escape");
			Assert.Equal("Location", EngineHost.activeScene);

			Wait(0.1f);
			Load("Home");
			// Help opened by its button closes back to Home without starting the level, and the
			// next Play skips the help.
			Do("click HelpButton");
			Do("click CloseButton");
			Assert.True(Shown("Home"));
			Assert.Equal("Home", EngineHost.activeScene);
			Do("click PlayButton");
			Assert.Equal("Location", EngineHost.activeScene);
		}

		[Fact]
		public void EscapeOnHomeAsksToQuit()
		{
			Load("Home");
			Do("key Escape");
			// NO keeps the game running on the Home screen; only YES sets quitRequested.
			Do("click NO");
			Assert.False(EngineHost.quitRequested);
			Assert.True(Shown("Home"));
			Do("key Escape");
			Do("click YES");
			Assert.True(EngineHost.quitRequested);
		}
	}
}
