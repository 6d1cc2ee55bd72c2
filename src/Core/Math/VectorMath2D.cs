using UnityEngine;

namespace Core.Math
{
	public static class VectorMath2D
	{
		/// <summary>
		/// Rotates the vector about the origin in the xy plane.
		/// </summary>
		/// <param name="vector">The vector to rotate.</param>
		/// <param name="degrees">The angle, counterclockwise.</param>
		public static Vector3 RotateAroundOrigin(Vector3 vector, float degrees)
		{
			float radians = degrees * Mathf.Deg2Rad;
			float cos = Mathf.Cos(radians);
			float sin = Mathf.Sin(radians);
			return new Vector3(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos, vector.z);
		}
	}
}
