using System.Collections.Generic;

using UnityEngine;
using Core.Math;

namespace Game.Ships
{
	/// <summary>
	/// Combines tail sections with line renderer to visually display a tail.
	/// Also the tail class is responsible for connecting the tail with the last section that handles weapon attachment/detachment.
	/// The last tail section can host a radar too.
	/// </summary>
	[RequireComponent(typeof(LineRenderer))]
	public class Tail : MonoBehaviour
	{
		#region Fields

		[Tooltip("The sorting layer order to draw the tail.")]
		public int sortingOrder;

		[Tooltip("The prefab to create first and internal tail sections.")]
		public TailSection tailSectionPrefab;

		[Tooltip("The prefab to create the last tail section connected with the ship weapon.")]
		public LastTailSection lastTailSectionPrefab;

		// The ship the tail is attached to.
		private Ship ship;

		// The weapon holded by the tail.
		private Weapon weapon;

		// The radar holded by the tail.
		private Radar radar;

		// All tail sections without the last one.
		private List<TailSection> sections = new List<TailSection>();

		// The last tail section that hosts the weapon.
		private LastTailSection lastSection;

		// Only for optimization purpose.
		private Vector3[] tailSectionPositions;


		#endregion

		#region Properties

		/// <summary>
		/// Holds the connection between the tail and the ship for the tail.
		/// </summary>
		public LineRenderer tailRenderer { get; private set; }

		/// <summary>
		/// The position of the tail end (weapon's position if it's attached; or last connection point if it's detached weapon).
		/// </summary>
		public Vector3 endPosition { get { return lastSection.transform.position; } }

		#endregion

		#region Methods

		/// <summary>
		/// Binds the tail with specified ship and weapon.
		/// </summary>
		/// <param name="ship">The ship the tail, weapon and radar is connected to.</param>
		public void Connect(Ship ship, Weapon weapon, Radar radar)
		{
			this.ship = ship;
			this.weapon = weapon;
			this.radar = radar;

			CreateTail();
		}

		/// <summary>
		/// Colorizes the tail.
		/// </summary>
		/// <param name="color">Tail color to setup.</param>
		public void Colorize(Color color)
		{
			tailRenderer.materials[0].SetColor("_Color", color);
		}

		#endregion

		#region Unity events

		private void Awake()
		{
			tailRenderer = GetComponent<LineRenderer>();
			tailRenderer.sortingLayerID = 0; // 0 stands for "Default" layer; can't use strings here to support web build
			tailRenderer.sortingOrder = sortingOrder;

			// Setups the tail width.
			float tailWidth = Config.main.tailWidth;
			tailRenderer.startWidth = tailWidth;
			tailRenderer.endWidth = tailWidth;
		}

		#endregion

		#region Methods

		// Creates the tail for specified ship for continuous movement.
		private void CreateTail()
		{
			// The position to start the first segment at.
			Vector3 sectionPosition = ship.position + VectorMath2D.RotateAroundOrigin(ship.tailAnchor, ship.orientation);

			TailSection previousSection = ship.tailSection;

			float currentDistance = 0; // For continious tail

			for(int i = 0; i < Config.main.tailTotalSegments - 1; i++)
			{
				previousSection = CreateSection(tailSectionPrefab, previousSection, sectionPosition, currentDistance);

				// Sets up the rigidbody values specified. They are separated so that the tail appeared in the shape of a cone.
				previousSection.rigidBody.drag = 0.005f * (i - Config.main.tailTotalSegments) * (i - Config.main.tailTotalSegments) + 1.0f;
				previousSection.rigidBody.mass = 0.005f * (i - Config.main.tailTotalSegments) * (i - Config.main.tailTotalSegments) + 1.0f;

				previousSection.speedLimit = 0.5f * (i - Config.main.tailTotalSegments) * (i - Config.main.tailTotalSegments) + 50.0f;

				// Determins parameters to create a next section.
				sectionPosition -= Config.main.tailSectionLength * ship.forward;
				currentDistance = Config.main.tailSectionLength;
			}

			lastSection = CreateSection(lastTailSectionPrefab, previousSection, sectionPosition, currentDistance);
			weapon.position = sectionPosition - ship.forward * weapon.volumeRadius;

			lastSection.ConnectWeapon(weapon, ship.forward);

			radar.position = sectionPosition - ship.forward * radar.radius;

			lastSection.ConnectRadar(radar, ship.forward);

			// Tail sections are part of the ship's parent so that they could be hidden or showed independently.
			foreach(TailSection section in sections)
			{
				section.transform.parent = transform.parent;
			}

			// Sections positions array is only for optimization purpose so that GC wasn't dependent on this heavily used thing.
			tailSectionPositions = new Vector3[sections.Count + 2];			// The first section and the weapon.
		}

		// Creates a new tail section from specified prefab and connects the with a previous one.
		private T CreateSection<T>(T prefab, TailSection previousSection, Vector3 sectionPosition, float distance) where T : TailSection
		{
			T newSection = Instantiate(prefab, sectionPosition, ship.rotation);

			previousSection.ConnectWith(newSection.rigidBody, distance);

			sections.Add(newSection);

			return newSection;
		}

		/// <summary>
		/// Resets the tail to starting position (when the ship respawns).
		/// </summary>
		public void ResetAppearance()
		{
			Vector3 sectionPosition = ship.position + VectorMath2D.RotateAroundOrigin(ship.tailAnchor, ship.orientation);

			for(int i = 0; i < Config.main.tailTotalSegments; i++)
			{
				sections[i].transform.position = sectionPosition;
				sections[i].transform.rotation = ship.rotation;

				sectionPosition -= Config.main.tailSectionLength * ship.forward;

			}

			weapon.position = lastSection.transform.position - ship.forward * weapon.volumeRadius;
			radar.position = lastSection.transform.position - ship.forward * radar.radius;
		}

		private void OnEnable()
		{
			// Sometimes positions are defined at Awake. So, the positions could be lost
			// after enabling the object. Calling this here solves the issue.
			if(sections.Count > 0)
			{
				DrawTail();
			}
		}

		// Draws the tail from the ship position connecting all sections with the weapon.
		private void Update()
		{
			DrawTail();
		}


		// Draws tail using it's connection points.
		private void DrawTail()
		{
			// The total line connection points count in two modes: when the weapon is attached and when it's detached.
			int totalEntities = sections.Count;

			// Non-detachable parts only matters after birth; till that moment the main ship is detached.
			if(!ship.birthState.enabled)
			{
				if(ship.weaponDetached)
				{
					totalEntities += 1;
				}
				else
				{
					totalEntities += 2; // The last section and the weapon
				}
			}

			int positionCountIndexer = 0;

			// The ship may be still in a birth state so that there is no ship part but only a tail.
			if(!ship.birthState.enabled)
			{
				tailSectionPositions[positionCountIndexer++] = ship.position;
			}

			for(int i = 0; i < sections.Count; i++)
			{
				tailSectionPositions[positionCountIndexer] = sections[i].transform.position;

				positionCountIndexer++;
			}

			// Attaches the weapon if needed.
			if(!ship.birthState.enabled && !ship.weaponDetached)
			{
				tailSectionPositions[positionCountIndexer] = weapon.position;
			}

			tailRenderer.positionCount = totalEntities;
			tailRenderer.SetPositions(tailSectionPositions);
		}

		/// <summary>
		/// Assigns the tail to be under the specified object.
		/// </summary>
		/// <param name="parent">The new parent of the tail.</param>
		public void MakeChildOf(Transform parent)
		{
			transform.parent = parent;
		}

		/// <summary>
		/// Detaches the weapon.
		/// </summary>
		public void DetachWeapon()
		{
			lastSection.DetachWeapon();
		}

		/// <summary>
		/// Attaches the weapon.
		/// </summary>
		public void AttachWeapon()
		{
			lastSection.AttachWeapon();
		}

		#endregion
	}
}
