/*
 * Pairs a linear acceleration vector with an angular acceleration scalar, with value equality,
 * addition and scaling so behaviors can be blended. The static none instance is a shared zero
 * output.
 */
using UnityEngine;

namespace Game.Steering
{
	public class SteeringOutput
	{
		public static SteeringOutput none { get; private set; }

		static SteeringOutput()
		{
			// none is one shared instance with public fields, so writing to its fields affects
			// every place that holds it.
			none = new SteeringOutput();
		}

		public Vector3 linear;
		public float angular;

		public SteeringOutput()
			: this(Vector3.zero, 0)
		{
		}

		public SteeringOutput(Vector3 linear)
			: this(linear, 0)
		{
		}

		public SteeringOutput(float angular)
			: this(Vector3.zero, angular)
		{
		}

		public SteeringOutput(Vector3 linear, float angular)
		{
			this.linear = linear;
			this.angular = angular;
		}

		/// <summary>
		/// Because == compares values, isNone is true for any zero output, not only for the none
		/// instance itself.
		/// </summary>
		public bool isNone
		{
			get{ return this == none; }
		}

		public override int GetHashCode ()
		{
			int hashCode = 17;
			// Mixes both parts with the 17/31 multiply-add scheme.
			hashCode = hashCode * 31 + linear.GetHashCode ();
			hashCode = hashCode * 31 + angular.GetHashCode ();
			return hashCode;
		}

		public override bool Equals (object obj)
		{
			if (obj == null)
				return false;
			var other = obj as SteeringOutput;
			if (ReferenceEquals(other, null))
				return false;
			// Vector3 == compares within Unity's small tolerance, while angular is compared
			// exactly.
			return linear == other.linear && angular == other.angular;
		}

		public static SteeringOutput operator+(SteeringOutput lhs, SteeringOutput rhs)
		{
			// Returns a new instance and leaves both operands unchanged.
			return new SteeringOutput(lhs.linear + rhs.linear, lhs.angular + rhs.angular);
		}

		public static SteeringOutput operator*(SteeringOutput so, float weight)
		{
			return new SteeringOutput(so.linear * weight, so.angular * weight);
		}

		public static SteeringOutput operator*(float weight, SteeringOutput so)
		{
			return so * weight;
		}

		public static bool operator ==(SteeringOutput lhs, SteeringOutput rhs)
		{
			// Static object.Equals treats two nulls as equal and a single null as unequal before
			// it calls the override.
			return Equals(lhs, rhs);
		}

		public static bool operator !=(SteeringOutput lhs, SteeringOutput rhs)
		{
			return !Equals(lhs, rhs);
		}
	}
}
