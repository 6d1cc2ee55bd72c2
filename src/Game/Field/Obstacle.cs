/*
 * Obstacle announces its spawn position and penalises ships or weapons that hit it. It then knocks
 * the hitting body away from its centre.
 */
using UnityEngine;
using Game.Ships;

namespace Game.Field
{
	public class Obstacle : Core.BaseGameEntity
	{
		void Start()
		{
			Notify (GameEvent.NEW_OBSTACLE_APPEARED, transform.position);
		}

		void OnCollisionEnter2D(Collision2D collision)
		{
			Rigidbody2D rbToBePushed = null;

			if (collision.collider.CompareTag("Ship"))
			{
				var ship = collision.collider.GetComponent<Ship>();

				rbToBePushed = RemovePointsFrom(ship);
			}
			else if (collision.collider.CompareTag("Weapon"))
			{
				var weapon = collision.collider.GetComponent<Weapon>();

				weapon.AddPoints(-Config.main.obstacleShipPointsPenalty);
				weapon.ship.Shock();

				rbToBePushed = weapon.GetComponent<Rigidbody2D>();
			}
			else
			{
				// Other colliders count only if they belong to a ship further up the hierarchy.
				var ship = collision.collider.GetComponentInParent<Ship>();

				if (ship != null)
				{
					rbToBePushed = RemovePointsFrom(ship);
				}
			}

			if (rbToBePushed != null)
			{
				var direction = (rbToBePushed.position - (Vector2)transform.position).normalized;

				// Scaling the impulse by mass gives every body the same change in speed.
				rbToBePushed.AddForce(direction * Config.main.obstacleHitForce * rbToBePushed.mass, ForceMode2D.Impulse);
			}
		}

		Rigidbody2D RemovePointsFrom(Ship ship)
		{
			// A ship without its weapon is killed instead of losing points.
			if (ship.weaponDetached)
			{
				Environment.main.ProcessShipKilledEvent(ship, this);
			}
			else
			{
				ship.AddPoints(-Config.main.obstacleShipPointsPenalty);
			}

			ship.Shock();

			return ship.GetComponent<Rigidbody2D>();
		}
	}
}
