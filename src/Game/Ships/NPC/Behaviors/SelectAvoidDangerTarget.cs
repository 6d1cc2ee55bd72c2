/*
 * Behavior-tree action that picks a point to steer away from another ship ahead. Each update casts
 * rays from the ship: one forward, then one each side at plus and minus half of angleBetweenRays.
 * It stops at the first ray that hits a collider tagged Ship other than this ship's own weapon,
 * and pushes that hit point out along the surface normal. It succeeds only when no Border collider
 * lies on the way to that point.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using SharedLayerMask = Core.BehaviorDesigner.SharedLayerMask;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
	[TaskCategory("Ship")]
	public class SelectAvoidDangerTarget : BaseNPCShipAction
	{
		[Tooltip("The position to move the ship to avoid obstcle.")]
		public SharedVector3 targetPosition;

		[Tooltip("The collision layer the food located at.")]
		public SharedLayerMask dangerLayer;

		[Tooltip("The forward ray length to predict collision with a dangerous object.")]
		public SharedFloat mainRayLength = 7;

		[Tooltip("The length of two rays to predict collision with a dangerous object which originates from a ship center under the cirtain angle.")]
		public SharedFloat additionalRaysLength = 5;

		[Tooltip("The angle betwee additional rays that predict collisions with the ship sides.")]
		public SharedFloat angleBetweenRays = 90;

		[Tooltip("The distance to the ship should go away from a dangerous object.")]
		public SharedFloat avoidDistance = 10;

		protected override void DoOnStart()
		{
			base.DoOnStart();
			ResetTargetPosition();
		}

		/// <summary>
		/// Both infinite components mark that no avoid target is currently chosen; z stays 0.
		/// </summary>
		private void ResetTargetPosition()
		{
			targetPosition.Value = new Vector3(Single.PositiveInfinity, Single.PositiveInfinity);
		}

		protected override TaskStatus DoOnUpdate()
		{
			// Own colliders are off only while the rays are cast, since every ray starts at the
			// ship's centre.
			ship.Value.DisableColliders();
			var hit = GetDanger();
			ship.Value.EnableColliders();

			// GetDanger returns the last side ray even when it misses or hits something harmless,
			// so the hit is checked again here.
			if(HitWithDangerousObject(hit) == false)
			{
				return TaskStatus.Running;
			}
			
			// Example: a hit at (3,0) with normal (-1,0) and avoidDistance 10 gives a target of
			// (-7,0).
			targetPosition.Value = hit.point + hit.normal * avoidDistance.Value;

			if(TargetPositionOutOfMovingArea())
			{
				ResetTargetPosition();
				return TaskStatus.Running;
			}

			return TaskStatus.Success;
		}

		private RaycastHit2D GetDanger()
		{
			var hit = Physics2D.Raycast(ship.Value.position, ship.Value.forward, mainRayLength.Value, dangerLayer.Value);
			if(HitWithDangerousObject(hit))
			{	
				return hit;
			}

			// With the default 90 degrees, the side rays point 45 degrees to each side of forward.
			var leftRayAngle = angleBetweenRays.Value / 2f;
			var leftDirection = Quaternion.Euler(new Vector3(0, 0, leftRayAngle)) * ship.Value.forward;

			hit = Physics2D.Raycast(ship.Value.position, leftDirection, additionalRaysLength.Value, dangerLayer.Value);
			if(HitWithDangerousObject(hit))
			{
				return hit;
			}

			var rightDirection = Quaternion.Euler(new Vector3(0, 0, -leftRayAngle)) * ship.Value.forward;
			return Physics2D.Raycast(ship.Value.position, rightDirection, additionalRaysLength.Value, dangerLayer.Value);
		}

		private bool HitWithDangerousObject(RaycastHit2D hit)
		{		
			return (hit.collider != null) 
			       	&& hit.collider.CompareTag("Ship") 
				    && (hit.collider.gameObject != ship.Value.weapon.gameObject);
		}

		private bool TargetPositionOutOfMovingArea()
		{
			var direction = targetPosition.Value - ship.Value.position;
			// Only the Border layer is tested, along the straight segment from the ship to the
			// target.
			var hit = Physics2D.Raycast(ship.Value.position, direction.normalized, direction.magnitude, (1 << LayerMask.NameToLayer("Border")) );
			return hit.collider != null;
		}

		public override void OnReset()
		{
			base.OnReset();
			targetPosition = Vector3.zero;
			mainRayLength = 7;
			additionalRaysLength = 5;
			angleBetweenRays = 90;
		}
	}
}
