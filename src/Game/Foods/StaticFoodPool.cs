/*
 * Pool of StaticFood that gives each item set up a random colour from the configured palette.
 */
using System;
using UnityEngine;

namespace Game.Foods
{
    public class StaticFoodPool : FoodPool<StaticFood>
    {
        public StaticFoodPool(Transform foodParent, int size) : base(foodParent, size)
        {

        }

        protected override void Setup(StaticFood food)
        {
            // Base setup runs first, then the colour is applied.
            base.Setup(food);

            food.Colorize(GetFoodColor());
        }

        static Color GetFoodColor()
        {
            // Picks any index; the max bound is exclusive for integers.
            var index = UnityEngine.Random.Range(0, Config.main.foodColors.Length);

            return Config.main.foodColors[index];
        }
    }
}
