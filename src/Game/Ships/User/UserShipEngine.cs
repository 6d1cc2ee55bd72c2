using UnityEngine;

using Core.Audio;

namespace Game.Ships.User
{
	/// <summary>
	/// Contains all available changes of ship behavior.
	/// </summary>
	public class UserShipEngine : ShipEngine
	{
		#region Fields

		[Tooltip("The minimum change direction amount in degrees when to play the rotation sound.")]
		public float minRotationAngleToPlaySound = 10.0f;

		// Indicates that we are now in the process of changing ship rotation direction.
		private bool rotationSoundPlaying; 

		#endregion

		#region Properties

		protected override float rotationCooldown { get { return Config.main.shipRotationCooldown; } }

		#endregion

		#region Methods

		protected override void OnMovingDirectionChanged(float changeAmount)
		{
			if(rotationSoundPlaying || changeAmount <= minRotationAngleToPlaySound)
				return;

			rotationSoundPlaying = true;
			SimpleSoundPlayer.main.PlaySound("rotation", OnRotationSoundFinished, 0.1f);
		}

		private void OnRotationSoundFinished()
		{
			rotationSoundPlaying = false;
		}

		#endregion
	}
}
