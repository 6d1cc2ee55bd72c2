using System;
using UnityEngine;
using Core;
using Game.Ships;

namespace Game.Foods
{
	/// <summary>
	/// Food on the level: a weapon that touches it eats it, and its points go to the weapon's ship.
	/// </summary>
	[RequireComponent(typeof(CircleCollider2D))]
	public abstract class Food : BaseGameEntity
	{
		[Tooltip("The points the food gives.")]
		public int points = 1;

		/// <summary>
		/// Gives the eaten food back to its pool.
		/// </summary>
		public Action<Food> OnEaten;

		private void OnTriggerEnter2D(Collider2D other)
		{
			Weapon weapon;

			if (Weapon.createdWeapons.TryGetValue(other.gameObject, out weapon))
			{
				weapon.AddPoints(points);

				if (OnEaten != null)
				{
					OnEaten(this);
				}
			}
		}
	}
}
