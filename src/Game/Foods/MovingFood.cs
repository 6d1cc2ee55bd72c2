using UnityEngine;

namespace Game.Foods
{
	/// <summary>
	/// Food that drifts, turning back at the edges of the moving area.
	/// </summary>
	public class MovingFood : Food
	{
		[Tooltip("How fast the food drifts.")]
		public float speed = 2f;

		private Vector3 direction;

		private void OnEnable()
		{
			direction = Random.insideUnitCircle.normalized;
		}

		private void Update()
		{
			Vector3 next = transform.position + direction * speed * Time.deltaTime;
			float half = Config.main.levelMovingAreaSize / 2f;

			if (Mathf.Abs(next.x) > half)
			{
				direction.x = -direction.x;
			}
			if (Mathf.Abs(next.y) > half)
			{
				direction.y = -direction.y;
			}

			transform.position += direction * speed * Time.deltaTime;
		}
	}
}
