/*
 * Base for every controllable object. In AwakeExtended it finds named camera-anchor and focus
 * children and measures the collider's half height for ground checks. Its virtual members give
 * defaults that subclasses override: the rider can leave, not swimming, no nitro, unarmed and no
 * crosshair. GetControlType maps the specific controllable type to a broader control category.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericControllable : GenericObject
	{
		public cControllableType controllableType;

		private Transform frontalCameraTransform;
		private Transform interiorCameraTransform;
		private Transform wheelCameraTransform;
		private Transform inverseFrontalCameraTransform;

		protected Transform mainFocus;
		protected Transform mainFocusNormal;
		protected Transform mainFocusShooting;

		/// <summary>
		/// These camera values are hidden from the inspector and set in code; the crocodile, for
		/// instance, uses FOV 45 and a look-at offset of (0,-1,0).
		/// </summary>
		[HideInInspector]
		public Vector3 cameraPositionOffset=Vector3.zero;

		[HideInInspector]
		public Vector3 cameraLookAtOffset=new Vector3(0,1.48f,0);

		[HideInInspector]
		public Vector3 cameraLookAtExtraOffset=Vector3.zero;

		[HideInInspector]
		public int cameraFOV=60;

		private bool enableSpecialCamera;

		protected Vector3 focusOffset=Vector3.zero;

		/// <summary>
		/// Reported through GetAlive; the crocodile allows driving only while the main pedestrian's
		/// value is true.
		/// </summary>
		protected bool alive=true;

		private float distToGround;

		protected bool lightSirenEnabled;

		protected override void AwakeExtended()
		{
			frontalCameraTransform = BasicFunctions.GetTransformInChildsByName (transform, "frontalCameraTransform");
			interiorCameraTransform = BasicFunctions.GetTransformInChildsByName (transform, "interiorCameraTransform");
			wheelCameraTransform = BasicFunctions.GetTransformInChildsByName (transform, "wheelCameraTransform");
			inverseFrontalCameraTransform = BasicFunctions.GetTransformInChildsByName (transform, "inverseFrontalCameraTransform");
		
			mainFocus = BasicFunctions.GetTransformInChildsByName (transform, "mainFocus");
			mainFocusNormal = BasicFunctions.GetTransformInChildsByName (transform, "mainFocusNormal");
			mainFocusShooting = BasicFunctions.GetTransformInChildsByName (transform, "mainFocusShooting");

			// Half the collider's world-space height; needs a Collider on this object, and
			// IsGrounded uses this value.
			distToGround = GetComponent<Collider>().bounds.extents.y;
		}

		public virtual Vector3 GetBasicLeavingPosition()
		{
			// Default spot for the rider to get out: 2.5 units to the left and 0.5 down.
			return this.transform.position - 2.5f*transform.right - 0.5f*Vector3.up;
		}

		public virtual bool Swimming
		{
			get{ 
				return false; 
			}
		}

		/// <summary>
		/// Stored flag kept apart from the LightSiren property, which returns false here unless
		/// overridden.
		/// </summary>
		public bool LightSirenEnabled
		{
			get{ 
				return lightSirenEnabled; 
			}
			set{ 
				lightSirenEnabled = value; 
			}
		}

		public virtual bool LightSiren
		{
			get{ 
				return false; 
			}
		}

		public virtual bool WeCanLeaveIt()
		{
			return true;
		}
		
		public bool IsGrounded() 
		{
			// The ray starts at the pivot and reaches half the height plus 0.1; with extents.y = 1
			// it checks 1.1 units down, which fits a pivot at the collider's center.
			return Physics.Raycast (transform.position, -Vector3.up, distToGround + 0.1f);
		}

		public cControlType GetControlType()
		{
			switch (controllableType) {
			case cControllableType.pedestrian:
				return cControlType.people;
			case cControllableType.car:
			// Cars and motorcycles share the earth category; planes and helicopters share air.
			case cControllableType.motorcycle:
				return cControlType.earth;
			case cControllableType.plane:
			case cControllableType.helicopter:
				return cControlType.air;
			case cControllableType.boat:
				return cControlType.sea;
			case cControllableType.animal:
				return cControlType.animal;
			}

			// Any value not listed above falls back to people.
			return cControlType.people;
		}

		public Transform FrontalCameraTransform
		{
			get{ return frontalCameraTransform; }
		}

		public Transform InteriorCameraTransform
		{
			get{ return interiorCameraTransform; }
		}

		public Transform WheelCameraTransform
		{
			get{ return wheelCameraTransform; }
		}

		public Transform InverseFrontalCameraTransform
		{
			get{ return inverseFrontalCameraTransform; }
		}

		public bool GetAlive()
		{
			return alive;
		}

		/// <summary>
		/// Call this to enable special camera management for airplanes and boats
		/// </summary>
		public bool EnableSpecialCamera
		{
			get{ return enableSpecialCamera; }
			set{ enableSpecialCamera = value; }
		}

		public virtual bool GetHasNitro()
		{
			return false;
		}

		public virtual void CheckActivation()
		{}

		public enum cControlType
		{
			people,
			earth,
			air,
			sea,
			animal
		}

		public enum cControllableType
		{
			pedestrian,
			car,
			motorcycle,
			plane,
			helicopter,
			boat,
			animal
		}

		public virtual bool GetArmed()
		{
			return false;
		}

		public virtual bool GetCrossHairEnabled()
		{
			return false;
		}

		public Transform GetMainFocus()
		{
			// Falls back to the root transform when there is no "mainFocus" child.
			if (mainFocus) {
				return mainFocus;
			} else {
				return transform;
			}
		}

	}
}
