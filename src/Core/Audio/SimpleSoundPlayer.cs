using System;
using System.Collections;
using UnityEngine;
using Game.Profiles;

namespace Core.Audio
{
	/// <summary>
	/// Plays the game's sounds by their names while the sound is on. Kept across scenes.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class SimpleSoundPlayer : MonoBehaviour
	{
		#region Fields

		[Tooltip("The sounds to play, found by their names.")]
		public AudioClip[] sounds;

		private AudioSource audioSource;

		#endregion

		#region Properties

		public static SimpleSoundPlayer main { get; private set; }

		#endregion

		#region Unity events

		private void Awake()
		{
			if (main != null)
			{
				Destroy(gameObject);
				return;
			}

			main = this;
			DontDestroyOnLoad(gameObject);
			audioSource = GetComponent<AudioSource>();
		}

		private void OnDestroy()
		{
			if (main == this)
			{
				main = null;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Plays the sound once and calls back when it has played; nothing plays while the sound is off.
		/// </summary>
		/// <param name="soundName">The name of the sound to play.</param>
		/// <param name="onFinished">Called when the sound has played.</param>
		/// <param name="volume">The volume of the sound, from 0 to 1.</param>
		public void PlaySound(string soundName, Action onFinished = null, float volume = 1f)
		{
			AudioClip clip = Array.Find(sounds, s => s.name == soundName);

			if (clip == null || !Profile.main.soundOn)
			{
				if (onFinished != null)
				{
					onFinished();
				}
				return;
			}

			audioSource.PlayOneShot(clip, volume);

			if (onFinished != null)
			{
				StartCoroutine(WaitForSoundEnd(clip.length, onFinished));
			}
		}

		private IEnumerator WaitForSoundEnd(float duration, Action onFinished)
		{
			yield return new WaitForSeconds(duration);
			onFinished();
		}

		#endregion
	}
}
