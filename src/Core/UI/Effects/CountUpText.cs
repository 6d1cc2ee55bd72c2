using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Core.UI.Effects
{
	/// <summary>
	/// Shows a number on its Text and counts it up to a new one over a short time.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class CountUpText : MonoBehaviour
	{
		#region Fields

		[Tooltip("How long a count up lasts, in seconds.")]
		public float duration = 1f;

		private int shownValue;

		#endregion

		#region Properties

		/// <summary>
		/// The number shown; setting it shows it at once.
		/// </summary>
		public int value
		{
			get { return shownValue; }
			set
			{
				StopAllCoroutines();
				Show(value);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Counts the shown number up to the target, then calls onFinished (which may be null).
		/// </summary>
		public void StartCountUp(int target, Action onFinished)
		{
			StopAllCoroutines();
			StartCoroutine(CountUp(target, onFinished));
		}

		private IEnumerator CountUp(int target, Action onFinished)
		{
			int from = shownValue;
			float startTime = Time.time;
			float fraction = 0;

			while (fraction < 1)
			{
				Show(from + (int)((target - from) * fraction));
				yield return null;
				fraction = (Time.time - startTime) / duration;
			}

			Show(target);

			if (onFinished != null)
			{
				onFinished();
			}
		}

		private void Show(int number)
		{
			shownValue = number;
			GetComponent<Text>().text = number.ToString();
		}

		#endregion
	}
}
