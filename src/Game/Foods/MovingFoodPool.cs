/*
 * Pool of MovingFood with no extra setup.
 */
using UnityEngine;

namespace Game.Foods
{
    public class MovingFoodPool : FoodPool<MovingFood>
    {
        public MovingFoodPool(Transform foodParent, int size) : base(foodParent, size)
        {

        }
    }
}
