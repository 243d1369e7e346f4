/*
 * A base vehicle component that registers itself with VehicleManager, caches its named child
 * transforms, and holds position, traffic and impostor state that other classes read and write.
 * Physics callbacks refresh short countdown timers for pedestrian proximity and water contact, and
 * Update drains them, so each flag stays true only briefly after its last contact. Door helpers
 * move the door one step per call and report when it has finished. Subclasses extend the behaviour
 * through StartExtended, which runs once from GetBasics, UpdateExtended, which runs at the start
 * of every Update, and OnTriggerStayExtended.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class GenericVehicle : GenericControllable 
	{
		private GenericVehicle replacedImpostor = null;
		protected bool impostor = false;
		protected PedestrianKiller pedestrianKiller;
		/// <summary>
		/// Seconds left during which the main pedestrian counts as near; it is set to 0.25 on
		/// contact and reduced by the frame time in Update.
		/// </summary>
		private float mainPedestrianNearCounter = 0;
		private bool replacedByReal = false;
		private TrafficContainer trafficContainer = null;

		private float splineCounter = 0;

		private Vector3 realPosition;
		private Quaternion realRotation = new Quaternion();
		private Vector3 previousPosition;

		private Transform PlayerTransformToOpenDoor;
		private Transform PlayerTransformToSitInsideTheCar;
		private Transform PlayerTransformToLeaveTheCar;
		private Transform doorTransform;

		public float floorOffset = 0.6f;

		private float lastFloorYPosition = 9999;
		private Vector3 lastFloorNormal = Vector3.up;

		/// <summary>
		/// Guards GetBasics so the child lookups and StartExtended run only once, whether GetBasics
		/// is first called from Start or from outside.
		/// </summary>
		private bool hasToGetBasics = true;

		/// <summary>
		/// Seconds left during which the vehicle counts as in water; it is refreshed to 0.1 while
		/// touching a WaterDetector collider.
		/// </summary>
		private float swimmingCounter = 0;
		protected bool canSwim = true;

		private Transform lightSiren;


		
		// Use this for initialization
		private void Start () 
		{

			VehicleManager.AddCar(this);

			GetBasics();
		
			// Syncs RealPosition and RealRotation with the transform as it is placed in the scene.
			this.Resurrect(transform.position);

		}



		private void AddOutfitControllerIItsPossible()
		{
			Transform PedBase = BasicFunctions.GetTransformInChildsByName(transform,"PedBase");

			if(PedBase)
			{
				PedBase.gameObject.AddComponent<OutfitController>();

			}


				
		}


		public void GetBasics()
		{

		

			if(hasToGetBasics)
			{
				hasToGetBasics = false;
			

				AddOutfitControllerIItsPossible();

				// This lookup is dereferenced directly, so the vehicle needs a child named
				// PedestrianKiller.
				pedestrianKiller = BasicFunctions.GetTransformInChildsByName(transform,"PedestrianKiller").gameObject.GetComponent<PedestrianKiller>();

				PlayerTransformToOpenDoor = BasicFunctions.GetTransformInChildsByName(transform,"PlayerTransformToOpenDoor");
				// Marker transforms may carry a MeshRenderer; it is hidden so that only their pose
				// is used.
				if(PlayerTransformToOpenDoor && PlayerTransformToOpenDoor.GetComponent<MeshRenderer>())
					PlayerTransformToOpenDoor.GetComponent<MeshRenderer>().enabled = false;

				PlayerTransformToSitInsideTheCar = BasicFunctions.GetTransformInChildsByName(transform,"PlayerTransformToSitInsideTheCar");
				if(PlayerTransformToSitInsideTheCar && PlayerTransformToSitInsideTheCar.GetComponent<MeshRenderer>())
					PlayerTransformToSitInsideTheCar.GetComponent<MeshRenderer>().enabled = false;


				PlayerTransformToLeaveTheCar = BasicFunctions.GetTransformInChildsByName(transform,"PlayerTransformToLeaveTheCar");
				if(PlayerTransformToLeaveTheCar && PlayerTransformToLeaveTheCar.GetComponent<MeshRenderer>())
					PlayerTransformToLeaveTheCar.GetComponent<MeshRenderer>().enabled = false;

				lightSiren =  BasicFunctions.GetTransformInChildsByName(transform,"LightSiren");

				doorTransform = BasicFunctions.GetTransformInChildsByName(transform,"Door");

				// Runs inside the guard, so subclass setup happens exactly once, after all child
				// references are cached.
				StartExtended();
			}

		}


		private void OnCollisionStay(Collision col)
		{

			if(col.collider.name == "WaterDetector")
			{
				swimmingCounter = 0.1f;
			}


		}

		public override bool Swimming
		{
			get
			{
				// Stays true for up to 0.1 s after the last WaterDetector contact, and is always
				// false when canSwim is off.
				return swimmingCounter>0 && canSwim;
			}

		}

	

		public bool Impostor
		{
			get
			{
				return impostor;
			}
			
		}

		public GenericVehicle ReplacedImpostor
		{
			get
			{
				return replacedImpostor;
			}
			set
			{
				replacedImpostor = value;

			}

		}

		public float SplineCounter
		{
			get
			{
				return splineCounter;
			}
			set
			{
				splineCounter = value;
				
			}
			

		}

		public Vector3 RealPosition
		{
			get
			{
				return realPosition;
			}
			set
			{
				realPosition = value;
			}

		}

		public Quaternion RealRotation
		{
			get
			{
				return realRotation;
			}
			set
			{
				realRotation = value;
			}
			
		}

		public Vector3 PreviousPosition
		{
			
			get
			{
				return previousPosition;
			}
			set
			{
				previousPosition = value;
				
			}
		}

		

		public Vector3 LastFloorNormal
		{
			
			get
			{
				return lastFloorNormal;
			}
			set
			{
				lastFloorNormal = value;
				
			}
		}


		public bool GetHasDoors()
		{
			return doorTransform != null;
		}

		public Transform GetPlayerTransformToOpenDoor()
		{
			return PlayerTransformToOpenDoor;
		}

		public Transform GetPlayerTransformToSitInsideTheCar()
		{
			return PlayerTransformToSitInsideTheCar;
		}

		public Transform GetPlayerTransformToLeaveTheCar()
		{
			return PlayerTransformToLeaveTheCar;
		}
	

		public bool OpenCarDoor()
		{

			if(doorTransform)
			{

				float value = doorTransform.localRotation.eulerAngles.y;

				

				// Eases the angle toward 110 and clamps it at 90, so the door reaches 90 in finite
				// time. For example, at a deltaTime of 0.016 the step factor is 0.144, so 0
				// becomes 15.84 in the first frame.
				value = Mathf.Lerp(value,110,9*Time.deltaTime);

				if(value>=90)
					value = 90;

				doorTransform.localRotation = Quaternion.Euler(value*Vector3.up);

				// Returns true only once fully open, so callers can call this every frame until it
				// returns true.
				return value>=90;

			}


			// A vehicle without a Door child counts as already open.
			return true;
		}

		public bool CloseCarDoor()
		{
			
			if(doorTransform)
			{
				
				float value = doorTransform.localRotation.eulerAngles.y;
				
				
				
				// Mirrors OpenCarDoor by easing toward -20 and clamping at 0. For example, 90
				// becomes 90 - 110*0.144 = 74.16 at a deltaTime of 0.016.
				value = Mathf.Lerp(value,-20,9*Time.deltaTime);
				
				if(value<=0)
					value = 0;
				
				doorTransform.localRotation = Quaternion.Euler(value*Vector3.up);
				
				return value<=0;
				
			}
			
			
			return true;
		}
		
		

		public float LastFloorYPosition
		{
			get
			{
				return lastFloorYPosition;
			}
			set
			{
				lastFloorYPosition = value;
			}
		}

		public float MainPedestrianNearCounter
		{
			get
			{
				return mainPedestrianNearCounter;
			}
			set
			{
				mainPedestrianNearCounter = value;
			}

		}


		public virtual Vector3 GetFloorPosition()
		{
			Debug.Log("ERROR -> GetFloorPosition not overrided");
			// Fallback for subclasses that do not override this method: it logs an error and
			// returns a point one unit above RealPosition.
			return (realPosition+Vector3.up);
		}


		public bool ReplacedByReal
		{
			get
			{
				return replacedByReal;
			}
			set
			{
				replacedByReal = value;
			}
		}
		

		public TrafficContainer TrafficContainer
		{
			set
			{
				trafficContainer = value;
			}
			get
			{
				return trafficContainer;
			}
		}
		


		private void OnTriggerStay(Collider col)
		{
			
			

			if(debug)
			{
				Debug.Log(col.name);

			}
			
			if(col.name == "MainPedestrian")
			{
				
				WarnThereIsAPedesitrianNear();
			}


			// Subclass handling runs for every collider, including MainPedestrian.
			OnTriggerStayExtended(col);
			
		}

		protected virtual void OnTriggerStayExtended(Collider col)
		{
	
		}

		public void WarnThereIsAPedesitrianNear()
		{
			
			mainPedestrianNearCounter = 0.25f;
			
			
		}
		
		
		
		/// <summary>
		/// Virtual, so subclasses can change how nearness is judged; the base version reads the
		/// countdown.
		/// </summary>
		public virtual bool GetMainPedestrianNear()
		{
			
			return mainPedestrianNearCounter>0;
		}
		


	



		protected virtual void StartExtended()
		{
			
		}

		public virtual void EnableManualDriving(bool yes)
		{
			
		}

		protected virtual void UpdateExtended()
		{
			
		}


		/// <summary>
		/// Moves the vehicle to p and keeps its current rotation as RealRotation.
		/// </summary>
		public void Resurrect(Vector3 p)
		{

		

			realPosition = p;

			realRotation = transform.rotation;

			transform.position = realPosition;

			

		}


		public Vector3 GetDirection()
		{
			
			// Unit vector from the current position toward PreviousPosition, or the zero vector
			// when the two positions coincide.
			return (previousPosition-transform.position).normalized;
			
		}

		public override bool LightSiren
		{
			get
			{
				return lightSiren!=null;
			}
		}


		private void UpdateLightSiren()
		{
			
			if(LightSiren)
			{

				// The siren is only controllable while this vehicle is the main character, matched
				// by SpecialIndex, and no pause mode is active; in every other case it is hidden.
				if(MainManager.MAIN_MANAGER.mainCharacter.SpecialIndex == this.SpecialIndex && !SceneConnector.STORE_PAUSE && !SceneConnector.PAUSE_MODE && !SceneConnector.SPECIAL_PAUSE)
				{
					// A single button press flips the state, and the light then follows
					// lightSirenEnabled every frame.
					if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("LightSirenButton"))
						lightSirenEnabled = !lightSirenEnabled;
					lightSiren.gameObject.SetActive(lightSirenEnabled);
				}
				else
				{
					lightSiren.gameObject.SetActive(false);
				}

				
			}

		}

		// Update is called once per frame
		void Update () 
		{


			// Subclass logic runs before the timers are decremented, so it sees this frame's
			// values from the physics callbacks.
			UpdateExtended();
			
			UpdateLightSiren();


			mainPedestrianNearCounter-=Time.deltaTime;
			swimmingCounter-=Time.deltaTime;


		}



		
	}

}
