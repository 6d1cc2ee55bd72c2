/*
 * Keeps a single persistent instance. The first one to wake registers itself as main and survives
 * scene loads; any later copy destroys its own GameObject. The ad and dialog services are
 * components required on the same object, while the purchase and progress services are created in
 * Awake.
 */
using UnityEngine;
using FenneRa.Rating;
using FenneRa.Services;
using FenneRa.UI;

namespace FenneRa
{
	/// <summary>
	/// The game's access to the ads, billing, leaderboard, rate-me and native dialogs. Kept across scenes.
	/// </summary>
	[RequireComponent(typeof(NativeUI))]
	[RequireComponent(typeof(AdService))]
	public class FenneRaInstance : MonoBehaviour
	{
		[Tooltip("When and how the game asks the player to rate it.")]
		public RateMe rateMe = new RateMe();

		public static FenneRaInstance main { get; private set; }

		public AdService adMob { get; private set; }
		public PurchaseService purchaser { get; private set; }
		public ProgressService progress { get; private set; }
		public NativeUI ui { get; private set; }

		private void Awake()
		{
			if (main != null)
			{
				Destroy(gameObject);
				return;
			}

			main = this;
			DontDestroyOnLoad(gameObject);

			adMob = GetComponent<AdService>();
			purchaser = new PurchaseService();
			progress = new ProgressService();
			ui = GetComponent<NativeUI>();
		}

		private void OnDestroy()
		{
			// Only the registered instance clears main, so destroying a duplicate leaves it in
			// place.
			if (main == this)
			{
				main = null;
			}
		}
	}
}
