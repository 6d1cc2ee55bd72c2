/*
 * Circular radar that rides with a ship. Switching it on or off sets the Active animator flag and
 * moves its object between the Radar and InactiveRadar layers.
 */
using UnityEngine;
using Core;

namespace Game.Ships
{
	[RequireComponent(typeof(Rigidbody2D))]
	[RequireComponent(typeof(CircleCollider2D))]
	[RequireComponent(typeof(Animator))]
	public class Radar : GameEntity2D
	{
		private CircleCollider2D radarCollider;
		private Animator animator;

		public Rigidbody2D rigidBody { get; private set; }
		public float radius { get { return radarCollider.radius; }}

		protected override void Awake()
		{
			base.Awake();

			rigidBody = GetComponent<Rigidbody2D>();
			radarCollider = GetComponent<CircleCollider2D>();
			animator = GetComponent<Animator>();
		}

		public void Colorize(Color color)
		{
			var renderers = GetComponentsInChildren<SpriteRenderer>();
			foreach(var sr in renderers)
			{
				sr.color = color;
			}
		}

		public void Activate()
		{
			animator.SetBool("Active", true);
			gameObject.layer = LayerMask.NameToLayer("Radar");
		}

		public void Deactivate()
		{			
			// SetBool is sent only once the animator is initialized; the layer change below
			// happens in either case.
			if(animator.isInitialized == true)
			{
				animator.SetBool("Active", false);
			}
			gameObject.layer = LayerMask.NameToLayer("InactiveRadar");
		}
	}
}
