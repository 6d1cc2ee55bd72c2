/*
 * Connects player input to the ship while it is enabled. The fire button either shoots or calls a
 * detached weapon back, and the stick steers or stops the ship. A coroutine checks once per second
 * and takes points away while the weapon is far from the ship and not flying back to it. Every
 * change to the points is broadcast with the new total.
 */
using System.Collections;

using UnityEngine;
using UI.HUD;

namespace Game.Ships.User
{
	/// <summary>
	/// Concrete logic for user ship.
	/// </summary>
	[RequireComponent(typeof(UserShipEngine))]
	public class UserShip : Ship
	{
		#region Fields

		[Tooltip("Indicates that nobody can kill the user ship.")]
		public bool godMode;

		#endregion

		#region Unity events

		private void OnEnable()
		{
			ListenTo(FireButtonEvent.BUTTON_DOWN, OnFireButtonDown);
			ListenTo(FireButtonEvent.BUTTON_RELEASED, CancelWeaponSearchForTail);

			// Stick handlers take a Vector2 direction, so the generic overloads are used;
			// OnDisable removes exactly these same pairs.
			this.ListenTo<Vector2>("Stick.Direction.Changed", SetMovingDirection);
			ListenTo("Stick.Released", StopMoving);

			StartCoroutine(ApplyDistancePenalties());
		}

		private void OnDisable()
		{
			this.Ignore<Vector2>("Stick.Direction.Changed", SetMovingDirection);
			Ignore("Stick.Released", StopMoving);

			Ignore(FireButtonEvent.BUTTON_RELEASED, CancelWeaponSearchForTail);
			Ignore(FireButtonEvent.BUTTON_DOWN, OnFireButtonDown);
		}

		#endregion

		#region Methods

		// Removes points when the weapon is too far - you are leaving yourself vulnerable.
		private IEnumerator ApplyDistancePenalties()
		{
			while(true)
			{
				yield return new WaitForSeconds(1.0f);

				// A weapon flying back to the tail never costs points, however far away it is.
				// With a limit of 10 and the weapon 12 units away, the penalty is taken again on
				// every one-second tick; any other tick sends the stop notification.
				if(!weapon.searchingForTail && Vector3.Distance(position, weapon.position) > Config.main.maxSafeDistanceToWeapon)
				{
					AddPoints(-Config.main.shipPenaltyTooFarFromWeapon);
					Notify(GameEvent.USER_SHIP_LOSING_POINTS);
				}
				else
				{
					Notify(GameEvent.USER_SHIP_STOP_LOSING_POINTS);
				}
			}
		}

		// Shoots when the fire button is pressed.
		private void OnFireButtonDown()
		{
			// An attached weapon fires with a sound; while the weapon is detached, the same press
			// calls it back instead.
			if(!weaponDetached)
			{
				Core.Audio.SimpleSoundPlayer.main.PlaySound("shoot");
				Fire();
			}
			else
			{
				ReturnWeapon();
			}
		}

		public override void AddPoints(int points)
		{
			base.AddPoints(points);

			// The base call runs first, so the broadcast carries the total that already includes
			// this change.
			Notify(GameEvent.USER_SHIP_POINTS_UPDATED, totalPoints.value);
		}

		protected override void AttachWeapon()
		{
			base.AttachWeapon();

			Core.Audio.SimpleSoundPlayer.main.PlaySound("weapon_back");
		}

		#endregion
	}
}
