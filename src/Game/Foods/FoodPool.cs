using UnityEngine;
using Core;

namespace Game.Foods
{
	/// <summary>
	/// A pool of food under one parent; eaten food goes back to it.
	/// </summary>
	public class FoodPool<T> : ObjectsPoolWithDelayedFill<T> where T : Food
	{
		// The parent of the food in the objects hierarchy.
		private Transform foodParent;

		public FoodPool(Transform foodParent, int size) : base(size, 20)
		{
			this.foodParent = foodParent;
		}

		protected override void Setup(T food)
		{
			food.transform.parent = foodParent;
			food.OnEaten = eaten => ReturnObject((T)eaten);
		}
	}
}
