/*
 * Checks the rules under the Home screen: EncryptedInt arithmetic, comparisons and JSON form, the
 * profile surviving Save and Restart, Escape reaching only the topmost widget, the clamped store
 * scroll view, and which weapon picks start unlocked. The profile test asserts the nickname
 * "Player" and sound on before it changes anything, so each test starts from the defaults of the
 * GameTest base. Store tests reach their widgets through Load("Home") and clicks sent with Do, so
 * the names in those strings must match the scene objects.
 */
using Core.Security;
using Core.UI;
using Game.Profiles;
using UI.Home;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HomeRulesTests : GameTest
	{
		[Fact]
		public void EncryptedIntCountsComparesAndIsSavedEncrypted()
		{
			var seven = new EncryptedInt(7);
			var three = new EncryptedInt(3);
			// Operators mix EncryptedInt with EncryptedInt and with plain int, and each result is
			// read back through value; for example, 7 * 3 gives 21.
			Assert.Equal(10, (seven + three).value);
			Assert.Equal(4, (seven - three).value);
			Assert.Equal(21, (seven * three).value);
			Assert.Equal(9, (seven + 2).value);
			Assert.Equal(5, (seven - 2).value);
			Assert.Equal(14, (seven * 2).value);
			Assert.True(three < seven && seven > three && three <= 3 && seven >= 7 && seven > 6 && !(seven < 7));
			// Subtraction may go below zero: 3 - 7 prints as "-4", so ToString shows the plain
			// value and not the stored form.
			Assert.Equal("-4", (three - seven).ToString());

			// The JSON may not hold 7 as a bare field value in either a middle or a last position,
			// yet FromJson must restore 7, so the stored form round-trips through JsonUtility.
			var json = JsonUtility.ToJson(seven);
			Assert.DoesNotContain(":7,", json);
			Assert.DoesNotContain(":7}", json);
			Assert.Equal(7, JsonUtility.FromJson<EncryptedInt>(json).value);
		}

		[Fact]
		public void TheProfileIsSavedAndLoadedWhole()
		{
			Assert.Equal("Player", Profile.main.nickname);
			Assert.True(Profile.main.soundOn);
			Profile.main.coins = new EncryptedInt(123);
			Profile.main.nickname = "Nova";
			Profile.main.selectedColorIndex = 2;
			Profile.main.UnlockShip(3);
			Profile.main.UnlockWeapon(2);
			Profile.main.Save();
			// Restart drops the in-memory state, so the asserts after it pass only if Save wrote
			// every field.
			Restart();

			Assert.Equal(123, Profile.main.coins.value);
			Assert.Equal("Nova", Profile.main.nickname);
			Assert.Equal(2, Profile.main.selectedColorIndex);
			Assert.True(Profile.main.IsShipUnlocked(3) && Profile.main.IsWeaponUnlocked(2));
			// Unlocking ship 3 and weapon 2 must not unlock their neighbours, so unlocks are kept
			// per index.
			Assert.False(Profile.main.IsShipUnlocked(2) || Profile.main.IsWeaponUnlocked(1));
		}

		[Fact]
		public void OnlyTheTopWidgetTakesTheKeys()
		{
			Load("Home");
			Do("click StoreButton");
			Do("click ShipsLeftButton");
			Do("click BuyButton");
			// BuyButton opens a ConfirmPopup over the ships widget. The first Escape must close
			// only the popup, and the second only the ships widget.
			Assert.IsType<ConfirmPopup>(WidgetManager.main.topWidget);
			Do("key Escape");
			Assert.IsType<ShipsWidget>(WidgetManager.main.topWidget);
			Assert.Null(GameObject.Find("ConfirmPopup"));
			Assert.NotNull(GameObject.Find("Ships"));
			Do("key Escape");
			Assert.IsType<HomeWidget>(WidgetManager.main.topWidget);
			Assert.Null(GameObject.Find("Ships"));
		}

		[Fact]
		public void TheScrollViewStaysWithinItsItemsAndDrawsTheSelectedOneLargest()
		{
			Load("Home");
			Do("click StoreButton");
			var view = GameObject.Find("ShipsScroll").GetComponent<FishEyeScrollViewEffect>();
			int changes = 0;
			view.OnSelectedItemChanged += i => changes++;
			view.MovePreviousItem();
			Assert.Equal(0, view.selectedItem);
			// 99 lies past the last of the four items and is clamped to index 3. The moves at
			// either end change nothing, so only this call raises OnSelectedItemChanged, which
			// gives one change.
			view.SetSelectedItem(99);
			Assert.Equal(3, view.selectedItem);
			view.MoveNextItem();
			Assert.Equal(3, view.selectedItem);
			Assert.Equal(1, changes);
			// The selected item is drawn at scale 1 and the scale falls off with distance, so item
			// 2 beside it is larger than item 1.
			Assert.Equal(1f, view.content.GetChild(3).localScale.x);
			Assert.True(view.content.GetChild(2).localScale.x > view.content.GetChild(1).localScale.x);
		}

		[Fact]
		public void FreePicksAreUnlockedAndAPickIsBoughtOnlyOnce()
		{
			Load("Home");
			Do("click StoreButton");
			var free = GameObject.Find("Weapon0").GetComponent<WeaponStoreElement>();
			var locked = GameObject.Find("Weapon2").GetComponent<WeaponStoreElement>();
			// Weapon0 shows as unlocked although the profile holds no unlock for it, so free picks
			// are unlocked by the store element without being saved.
			Assert.True(free.unlocked);
			Assert.False(Profile.main.IsWeaponUnlocked(0));
			Assert.False(locked.unlocked);
			Assert.Equal("400", locked.priceText.text);

			// Unlock on a locked pick hides its lock icon and writes the unlock to the profile,
			// which the check after Restart reads back.
			locked.Unlock();
			Assert.True(locked.unlocked);
			Assert.False(locked.lockIcon.gameObject.activeSelf);
			Restart();
			Assert.True(Profile.main.IsWeaponUnlocked(2));
		}
	}
}
