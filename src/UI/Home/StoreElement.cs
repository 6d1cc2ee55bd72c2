/*
 * Runs one store tile. On start it shows the price, or hides the price and lock icon when the item
 * is already unlocked. Subclasses supply the price, the unlock state and how a purchase is saved.
 * WeaponStoreElement reads prices from Config.main and unlock state from Profile.main. Unlock
 * hides the lock elements and saves the purchase. It then plays a two-phase animation that scales
 * the icon up to purchaseAnimationScale and back down.
 */
using Core;
using Game;
using Game.Profiles;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
	public abstract class StoreElement : MonoBehaviour
	{
		[Tooltip("The unique element index used to identify prefab to create the corresponding object on the level.")]
		public int elementIndex;
		[Tooltip("The text field to display the price of the element.")]
		public Text priceText;
		[Tooltip("The lock icon to hide it when the element is unlocked.")]
		public Image lockIcon;
		[Tooltip("The image icon to colorize the element.")]
		public Image imageIcon;
		
		public abstract int price { get; }
		public abstract bool unlocked { get; }

		protected abstract void SavePurchase();

		#region Purchase Animation
		[Header("Purchase Animation")]
		[Tooltip("The speed of the purchase scale animation.")]
		public float purchaseAnimationSpeed = 2f; 
		[Tooltip("The duration in seconds of the purchase scale animation.")]
		public float purchaseAnimationDuration = 1f;
		[Tooltip("The maximum scale the item image should get during the purchase scale animation.")]
		public float purchaseAnimationScale = 1.5f;

		#endregion

		private void Start()
		{
			if (unlocked)
			{
				HideLockElements();
			}
			else
			{
				priceText.text = price.ToString();
			}
		}

		private void HideLockElements()
		{
			priceText.gameObject.SetActive(false);
			lockIcon.gameObject.SetActive(false);
		}

		/// <summary>
		/// The unlocked guard turns repeat calls into no-ops, so each item is saved and animated at
		/// most once.
		/// </summary>
		public void Unlock()
		{
			if (!unlocked)
			{
				HideLockElements();
				SavePurchase();
				StartCoroutine(Animate());
			}
		}

		private System.Collections.IEnumerator Animate()
		{
			var initialScale = imageIcon.transform.localScale.x;
			var minScale = new Vector3(initialScale, initialScale, 1f);
			var maxScale = new Vector3(purchaseAnimationScale, purchaseAnimationScale, 1f);
			// With the defaults, 2 / 1 * 2 gives 4, so each Scale phase ends after 0.25 s and the
			// whole animation lasts about half a second.
			var animationRate = purchaseAnimationSpeed / purchaseAnimationDuration * 2f;

			yield return Scale(minScale, maxScale, animationRate);
			yield return Scale(maxScale, minScale, animationRate);
		}

		private System.Collections.IEnumerator Scale(Vector3 from, Vector3 to, float animationRate)
		{
			var startTime = Time.time;

			// Vector3.Lerp clamps the fraction to 1, so the scale lands exactly on the target and
			// the loop ends. If x already equals to.x, no frame is spent.
			while (Mathf.Abs(imageIcon.transform.localScale.x - to.x) > 0.001)
			{
				var fraction = (Time.time - startTime) * animationRate;
				imageIcon.transform.localScale = Vector3.Lerp(from, to, fraction);
				yield return new WaitForEndOfFrame();
			}
		}

		public void Colorize(Color color)
		{
			imageIcon.color = color;
		}
	}

	public class WeaponStoreElement : StoreElement
	{
		public override int price
		{
			get
			{
				return Config.main.weaponPrices[this.elementIndex];
			}
		}

		public override bool unlocked
		{
			get
			{
				// A zero price counts as unlocked even when the profile has no entry for the
				// weapon.
				return this.price == 0 || Profile.main.IsWeaponUnlocked(elementIndex);
			}
		}

		protected override void SavePurchase()
		{
			Profile.main.UnlockWeapon(elementIndex);
			Profile.main.Save();
		}
	}
}
