/*
 * Lets a LayerMask be assigned directly where a SharedLayerMask is expected, by wrapping it in a
 * new shared variable.
 */
using System;

using BehaviorDesigner.Runtime;

using UnityEngine;

namespace Core.BehaviorDesigner
{
	[Serializable]
	public class SharedLayerMask : SharedVariable<LayerMask>
	{
		#region Methods

		public static implicit operator SharedLayerMask(LayerMask value)
		{
			return new SharedLayerMask { Value = value };
		}

		#endregion
	}
}
