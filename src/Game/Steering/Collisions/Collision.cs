/*
 * Holds an immutable hit result: the contact point and the surface normal there.
 */
using UnityEngine;

namespace Game.Steering.Collisions
{
	public class Collision
	{
		public Vector3 position { get; private set;}
		public Vector3 normal { get; private set;}

		public Collision(Vector3 position, Vector3 normal)
		{
			this.position = position;
			this.normal = normal;
		}
	}
}
