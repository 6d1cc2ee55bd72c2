// Stand-in of the ad service (not a real ad network): ads run, a reward video is ready, and a shown
// video ends on a later frame, rewarding and then closing, as a real one would.
using System.Collections;
using UnityEngine;

namespace FenneRa.Services
{
	public class AdService : MonoBehaviour
	{
		[Tooltip("True while ads are shown (nothing removes them: billing answers unpaid).")]
		public bool running = true;

		[Tooltip("How long a reward video plays, and how long the next one takes to load, in seconds.")]
		public float videoDuration = 1f;

		public System.Action OnVideoLoaded;
		public System.Action OnVideoRewarded;
		public System.Action OnVideoClosed;

		public bool rewardVideoAdReady { get; private set; } = true;

		/// <summary>Plays the reward video when one is ready.</summary>
		public bool ShowRewardVideo()
		{
			if (!rewardVideoAdReady)
			{
				return false;
			}
			rewardVideoAdReady = false;
			StartCoroutine(PlayVideo());
			return true;
		}

		private IEnumerator PlayVideo()
		{
			Debug.Log("Ads: reward video playing");
			yield return new WaitForSeconds(videoDuration);
			if (OnVideoRewarded != null) OnVideoRewarded();
			if (OnVideoClosed != null) OnVideoClosed();
			yield return new WaitForSeconds(videoDuration);
			rewardVideoAdReady = true;
			if (OnVideoLoaded != null) OnVideoLoaded();
		}

		public void ShowCrossLevelInterstitial()
		{
			if (running)
			{
				Debug.Log("Ads: interstitial shown");
			}
		}
	}
}
