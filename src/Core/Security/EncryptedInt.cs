/*
 * Stores an int as its XOR with a random key of its own, so the plain number is not held in the
 * serialized fields. Reading value applies the XOR again. Every arithmetic operator decodes its
 * operands, computes on plain ints and builds a fresh instance with a new key. The comparison
 * operators decode and compare without making a new instance.
 */
using System;
using UnityEngine;

namespace Core.Security
{
	/// <summary>
	/// An integer kept encrypted in memory and in saved data, with a random key of its own.
	/// </summary>
	[Serializable]
	public struct EncryptedInt
	{
		/// <summary>
		/// One generator is shared by all instances; the lock in the constructor serializes access
		/// to it because System.Random is not thread-safe.
		/// </summary>
		private static readonly System.Random keys = new System.Random();

		[SerializeField]
		private int encryptedValue;

		[SerializeField]
		private int key;

		public EncryptedInt(int value)
		{
			lock (keys)
			{
				// Next excludes its upper bound, so keys fall between 1 and int.MaxValue - 1.
				key = keys.Next(1, int.MaxValue);
			}
			// Example: value 5 with key 3 stores 6, and reading 6 ^ 3 gives 5 back.
			encryptedValue = value ^ key;
		}

		public int value { get { return encryptedValue ^ key; } }

		public static EncryptedInt operator +(EncryptedInt a, int b) { return new EncryptedInt(a.value + b); }
		public static EncryptedInt operator -(EncryptedInt a, int b) { return new EncryptedInt(a.value - b); }
		public static EncryptedInt operator *(EncryptedInt a, int b) { return new EncryptedInt(a.value * b); }
		public static EncryptedInt operator +(EncryptedInt a, EncryptedInt b) { return new EncryptedInt(a.value + b.value); }
		public static EncryptedInt operator -(EncryptedInt a, EncryptedInt b) { return new EncryptedInt(a.value - b.value); }
		public static EncryptedInt operator *(EncryptedInt a, EncryptedInt b) { return new EncryptedInt(a.value * b.value); }

		public static bool operator <(EncryptedInt a, int b) { return a.value < b; }
		public static bool operator >(EncryptedInt a, int b) { return a.value > b; }
		public static bool operator <=(EncryptedInt a, int b) { return a.value <= b; }
		public static bool operator >=(EncryptedInt a, int b) { return a.value >= b; }
		public static bool operator <(EncryptedInt a, EncryptedInt b) { return a.value < b.value; }
		public static bool operator >(EncryptedInt a, EncryptedInt b) { return a.value > b.value; }
		public static bool operator <=(EncryptedInt a, EncryptedInt b) { return a.value <= b.value; }
		public static bool operator >=(EncryptedInt a, EncryptedInt b) { return a.value >= b.value; }

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
