/*
 * Base ship behaviour: Create builds the tail, weapon and radar from prefabs and wires them
 * together. Fire then detaches the weapon, and ReturnWeapon starts a search that FixedUpdate
 * completes once the weapon is close to the tail end. Points grow the weapon through
 * ConvertPointsToWeaponSize, and Ruin puts the ship back to a hidden, zeroed state. Each ship
 * registers itself in createdShips by its GameObject for as long as it exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Core;
using Core.Security;
using Core.Math;

namespace Game.Ships
{
	[RequireComponent(typeof(HingeJoint2D))]
	[RequireComponent(typeof(ShipTailSection))]
	[RequireComponent(typeof(ShipBirthState))]
	public abstract class Ship : GameEntity2D
	{
		[Tooltip("The ship tail prefab to instantiate the real tail connected to the ship.")]
		public Tail tailPrefab;
		
		[Tooltip("The ship weapon prefab to instantiate the real ship weapon.")]
		public Weapon weaponPrefab;
		
		[Tooltip("The ship radar prefab to instantiate the real ship radar.")]
		public Radar radarPrefab;	
		
		[Tooltip("Used to check if the ship is inside the camera viewport.")]
		public float volumeRadius = 2;

		[Tooltip("Duration of shock effect in seconds.")]
		public float shockDuration = 1f;

		/// <summary>
		/// Maps a point total to a weapon scale; AddPoints resizes the weapon only when a converter
		/// is assigned.
		/// </summary>
		public delegate float ConvertPointsToWeaponScaleDelegate(EncryptedInt points);
		public ConvertPointsToWeaponScaleDelegate ConvertPointsToWeaponSize;

		/// <summary>
		/// Shared by all ships: each ship adds itself in Awake and removes itself in OnDestroy,
		/// keyed by its GameObject.
		/// </summary>
		public static Dictionary<GameObject, Ship> createdShips = new Dictionary<GameObject, Ship>();
	
		private Tail tail;
		protected ShipEngine engine;
		private bool insideCameraViewport;
		private HingeJoint2D hingejoint;
		private Radar radar;
		[HideInInspector]
		public Color color;
		private _2dxFX_LightningBolt[] bolts;
		private Coroutine shockCoroutine;
		
		public Weapon weapon { get; private set; }
		public bool weaponDetached { get; private set; }
		public TailSection tailSection { get; private set; }
		public EncryptedInt totalVictims { get; private set; }
		public bool visible { get; private set; }
		public bool constructed { get; private set; }
		public ShipBirthState birthState { get; private set; }

		public EncryptedInt totalPoints { get; private set; }

		public Vector3 tailEndPosition { get { return tail.endPosition; } }
		public Vector2 tailAnchor { get { return hingejoint.anchor; } }
		public Vector3 velocity { get { return engine.velocity; }}

		/// <summary>
		/// Axis-aligned box covering the square of half-size volumeRadius around the ship and the
		/// one around its weapon. Example: a ship at (0,0) with radius 2 and a weapon at (5,0) with
		/// radius 1 span x from -2 to 6 and y from -2 to 2, giving centre (2,0) and size (8,4).
		/// </summary>
		public Bounds boundingBox
		{
			get
			{
				var leftBorder = position.x - volumeRadius;
				var rightBorder = position.x + volumeRadius;
				var topBorder = position.y + volumeRadius;
				var bottomBorder = position.y - volumeRadius;

				var weaponLeftBorder = weapon.position.x - weapon.volumeRadius;
				var weaponRightBorder = weapon.position.x + weapon.volumeRadius;
				var weaponTopBorder = weapon.position.y + weapon.volumeRadius;
				var weaponBottomBorder = weapon.position.y - weapon.volumeRadius;

				var minX = Mathf.Min(weaponLeftBorder, leftBorder);
				var maxX = Mathf.Max(weaponRightBorder, rightBorder);

				var maxY = Mathf.Max(weaponTopBorder, topBorder);
				var minY = Mathf.Min(weaponBottomBorder, bottomBorder);

				var center = new Vector3((maxX + minX)/ 2,  (maxY + minY) / 2);
				var size = new Vector3(maxX - minX, maxY - minY);
				return new Bounds(center, size);
			}
		}     

		public EncryptedInt mass
		{
			get
			{
				// Example: a scale of 1.5 gives 0.5 * 5 = 2.5, truncated to 2; a scale of 1 gives
				// 0.
				return new EncryptedInt((int)((ConvertPointsToWeaponSize(totalPoints) - 1) * 5));
			}
		}

		protected override void Awake()
		{
			base.Awake();
			tailSection = GetComponent<TailSection>();
			engine = GetComponent<ShipEngine>();
			hingejoint = GetComponent<HingeJoint2D>();
			birthState = GetComponent<ShipBirthState>();

			createdShips[this.gameObject] = this;

			totalPoints = new EncryptedInt(0);
			totalVictims = new EncryptedInt(0);
		}

		private void OnDestroy()
		{
			createdShips.Remove(gameObject);
		}

		public void Create()
		{
			// Tail, weapon and radar are all built before Connect and ConnectTo link them, and
			// colouring follows once every part exists.
			tail = Instantiate<Tail>(tailPrefab);
			tail.MakeChildOf(transform);

			//Instantiate ship weapon and attach it to the ship
			weapon = Instantiate<Weapon>(weaponPrefab);
			weapon.transform.parent = transform;

			radar = Instantiate<Radar>(radarPrefab);
			radar.transform.parent = transform;
	
			tail.Connect(this, weapon, radar);
			weapon.ConnectTo(this);

			Colorize();
			tail.Colorize(color);
			weapon.Colorize(color);
			radar.Colorize(color);

			constructed = true;
			
			// Collected after the parts are parented here so that lightning bolts on child parts
			// are included; Hide below relies on this array.
			bolts = GetComponentsInChildren<_2dxFX_LightningBolt>();

			var text = GetComponentInChildren<ShipNameText>();
			text.Setup(name, color);

			Hide();
		}

		private void Colorize()
		{
			var sr = GetComponentInChildren<SpriteRenderer>();
			sr.color = color;
		}
		
		public void MakeChildOf(Transform parent)
		{
			transform.parent = parent;
		}

		protected void Fire()
		{
			// Firing again is ignored until the weapon is attached again; unparenting lets the
			// weapon move independently of the ship.
			if(weaponDetached == false)
			{
				tail.DetachWeapon();
				weapon.transform.parent = null;

				weaponDetached = true;
			}
		}
		
		protected void ReturnWeapon()
		{
			// Only a detached weapon starts searching, and the radar is activated alongside the
			// search.
			if(weaponDetached == true)
			{
				weapon.SearchForTail();
				radar.Activate();
			}
		}

		protected void CancelWeaponSearchForTail()
		{
			weapon.StopSearchingForTail();
			radar.Deactivate();
		}
		
		private void FixedUpdate()
		{
			// Attachment is checked on each physics step, but only while the weapon is searching
			// for the tail.
			if(weapon.searchingForTail == true)
			{
				TryAttachWeapon();
			}
		}

		private void TryAttachWeapon()
		{
			var vector = weapon.position - tailEndPosition;
			var distance = vector.magnitude;
			// The cast is limited to the weapon's layer; attaching needs the first hit on that
			// layer to be this weapon, within Config.main.weaponAttachDistance of the tail end.
			var layerMask = 1 << weapon.gameObject.layer;
			//Raycast to not detect an object that might be between the ship and the weapon
			var hit = Physics2D.Raycast(tailEndPosition, vector.normalized, distance, layerMask);
			if(hit.collider == null)
			{
				return;
			}

			//If the weapon is detected by the raycast then the ship could attach it to its tail
			if(hit.collider.gameObject == weapon.gameObject && hit.distance < Config.main.weaponAttachDistance)
			{		
				AttachWeapon();
			}
		}

		protected virtual void AttachWeapon()
		{
			// Stopping the search also deactivates the radar, and reparenting makes the weapon
			// follow the ship again.
			tail.AttachWeapon();

			CancelWeaponSearchForTail();

			weapon.transform.parent = transform;
			weaponDetached = false;
		}
		
		protected void SetMovingDirection(Vector2 direction)
		{
			engine.SetMovingDirection(direction);
		}

		protected void StopMoving()
		{
			engine.StopMoving();
		}
		
		public void EnterCameraViewport()
		{
			insideCameraViewport = true;
			MakeVisible();
		}
		
		public void LeaveCameraViewport()
		{
			insideCameraViewport = false;
			MakeInvisible();
		}

		public void MakeVisible()
		{
			gameObject.SetActive(true);
			visible = true;
		}
		
		public void MakeInvisible()
		{
			// The ship stays active while either it or its weapon is still inside the viewport.
			if(insideCameraViewport || weapon.insideCameraViewport)
			{
				return;
			}
			
			Hide();
		}
		
		public void Hide()
		{
			// Deactivating the object stops a running shock coroutine, so the bolts are switched
			// off here rather than left on.
			Array.ForEach(bolts, b => b.enabled = false);
			gameObject.SetActive(false);
			visible = false;
		}

		public void Ruin()
		{
			//Make ship invisible and stop its movements
			Hide();
			engine.StopMoving();

			// The weapon is put back directly, without the distance check that TryAttachWeapon
			// uses.
			if(weaponDetached == true)
			{
				tail.AttachWeapon();
				CancelWeaponSearchForTail();
				weapon.transform.parent = transform;
				weaponDetached = false;
			}

			totalPoints = new EncryptedInt(0);
			weapon.Enlarge(1);
			totalVictims = new EncryptedInt(0);
			orientation = 90;

			tail.ResetAppearance();
		}
		
		public virtual void AddPoints(int points)
		{
		    totalPoints = totalPoints + points;

			//Revert points value to zero if negative integer overflow occurs
			if(totalPoints < 0)
			{
				totalPoints = new EncryptedInt(0);
			}

			if(ConvertPointsToWeaponSize != null)
			{
				// The weapon scale is recomputed from the whole total each time, not added to.
				var scale = ConvertPointsToWeaponSize(totalPoints);
				weapon.Enlarge(scale);
			}
		}
		
		public virtual void KillShipAt(Vector3 position)
		{
			// Subclasses extend this; NPCShip also forwards the position to its behavior tree.
			totalVictims += 1;
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.yellow;
    		Gizmos.DrawWireSphere(transform.position, volumeRadius);

			Gizmos.color = Color.blue;
			var bounds = boundingBox;
			Gizmos.DrawLine(bounds.min, new Vector3(bounds.min.x, bounds.max.y));
			Gizmos.DrawLine(new Vector3(bounds.min.x, bounds.max.y), bounds.max);
			Gizmos.DrawLine(bounds.max, new Vector3(bounds.max.x, bounds.min.y));
			Gizmos.DrawLine(new Vector3(bounds.max.x, bounds.min.y), bounds.min);
		}

		/// <summary>
		/// Switches the ship's own colliders off (so that rays cast from the ship don't start inside it).
		/// </summary>
		public void DisableColliders()
		{
			Array.ForEach(GetComponents<Collider2D>(), c => c.enabled = false);
		}

		/// <summary>
		/// Switches the ship's own colliders on again.
		/// </summary>
		public void EnableColliders()
		{
			Array.ForEach(GetComponents<Collider2D>(), c => c.enabled = true);
		}

		public void Shock()
		{
			// A coroutine cannot be started on an inactive object, so shocks on hidden ships are
			// ignored.
			if(gameObject.activeInHierarchy == false)
			{
				return;
			}

			// A new shock restarts the timer; stopping the previous coroutine keeps it from
			// switching the bolts off early.
			if(shockCoroutine != null)
			{
				StopCoroutine(shockCoroutine);
			}

			Array.ForEach(bolts, b => b.enabled = true);

			shockCoroutine = StartCoroutine(WaitForShockEnd());
		}

		private IEnumerator WaitForShockEnd()
		{
			yield return new WaitForSeconds(shockDuration);
			Array.ForEach(bolts, b => b.enabled = false);
		}
	}
}
