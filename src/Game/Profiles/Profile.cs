/*
 * Keeps one player profile per device. The first read of main parses the JSON that Save last wrote
 * under one PlayerPrefs key, or starts a fresh profile when that key is absent, and every later
 * read returns the same cached object. Changes stay in memory until Save writes the whole object
 * back and flushes PlayerPrefs. The unlock lists only grow and never hold an index twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Core.Security;

namespace Game.Profiles
{
	/// <summary>
	/// The player's saved profile, loaded from PlayerPrefs on first use.
	/// </summary>
	[Serializable]
	public class Profile
	{
		private const string PREFS_KEY = "Profile";

		private static Profile loaded;

		#region Fields

		public EncryptedInt coins = new EncryptedInt(0);
		public string nickname = "Player";
		public int selectedShipIndex;
		public int selectedWeaponIndex;
		public int selectedColorIndex;
		public bool soundOn = true;
		public bool fixedControls;
		public int pointsBonus;
		public int totalPlayedSessions;
		public bool userPassTutorial;

		/// <summary>
		/// The unlock lists are private but marked [SerializeField], so JsonUtility writes and
		/// reads the unlocked indexes along with the public fields.
		/// </summary>
		[SerializeField]
		private List<int> unlockedShips = new List<int>();

		[SerializeField]
		private List<int> unlockedWeapons = new List<int>();

		#endregion

		#region Properties

		public static Profile main
		{
			get
			{
				if (loaded == null)
				{
					loaded = PlayerPrefs.HasKey(PREFS_KEY)
						? JsonUtility.FromJson<Profile>(PlayerPrefs.GetString(PREFS_KEY))
						: new Profile();
				}
				return loaded;
			}
		}

		#endregion

		#region Methods

		public void Save()
		{
			PlayerPrefs.SetString(PREFS_KEY, JsonUtility.ToJson(this));
			PlayerPrefs.Save();
		}

		public bool IsShipUnlocked(int index)
		{
			return unlockedShips.Contains(index);
		}

		public void UnlockShip(int index)
		{
			if (!unlockedShips.Contains(index))
			{
				unlockedShips.Add(index);
			}
		}

		public bool IsWeaponUnlocked(int index)
		{
			return unlockedWeapons.Contains(index);
		}

		public void UnlockWeapon(int index)
		{
			if (!unlockedWeapons.Contains(index))
			{
				unlockedWeapons.Add(index);
			}
		}

		#endregion
	}
}
