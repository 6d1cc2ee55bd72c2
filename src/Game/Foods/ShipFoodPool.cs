/*
 * Pool of ShipFood with no extra setup.
 */
using UnityEngine;

namespace Game.Foods
{
    public class ShipFoodPool : FoodPool<ShipFood>
    {
        public ShipFoodPool(Transform foodParent, int size) : base(foodParent, size)
        {
        }
    }
}
