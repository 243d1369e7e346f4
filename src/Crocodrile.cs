/*
 * Makes a rideable animal vehicle move, animate and eat pedestrians. StartExtended finds child
 * transforms by name and makes one hidden copy of each pedestrian prefab under PlaceToEat. Each
 * FixedUpdate reads the animal buttons, but only while this is the main character and the rider is
 * alive. It turns them into a forward speed, a yaw on MainBody and an animation clip, and it
 * switches the pedestrian-killing object on or off. Two countdown fields carry state between
 * callbacks: weAreOnOcean, refreshed by the ocean trigger, and eatingCounter, set by a kill. Both
 * are lowered at the end of every FixedUpdate.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

namespace ZENVOVIK
{
	public class Crocodrile : GenericVehicle
	{
		private Rigidbody mainRigidbody;
		private Transform WaterSplashBig;
		private Transform BloodSplashBig;
		private AudioSource WaterSound;
		/// <summary>
		/// Speed in units per second along MainBody's forward axis: 10 when running, 4 when
		/// walking, -3 when reversing and 0 when idle; a collision with a non-solid object while
		/// driven sets it to 0.
		/// </summary>
		private float forwardSpeed;
		/// <summary>
		/// Countdown in seconds, not a flag: each trigger-stay tick under water sets it to 0.5, so
		/// water effects last about half a second after leaving the water.
		/// </summary>
		private float weAreOnOcean;
		/// <summary>
		/// When true, the pedestrian killer stays active on every step, whatever the attack input.
		/// </summary>
		public bool automaticEating=true;
		private AudioSource actualAudio;

		private Transform PedBase;
		private Transform MainBody;
		private Transform PlaceToEat;
		/// <summary>
		/// One copy per pedestrian prefab; a copy is shown by matching its name against the last
		/// killed pedestrian.
		/// </summary>
		private List<EatablePedestrian> eatablePedestrianList=new List<EatablePedestrian>();

		private bool driveAllowed;
		/// <summary>
		/// Yaw in degrees applied to MainBody on every physics step; it builds up while a turn key
		/// is held, so turning speeds up the longer the key is held.
		/// </summary>
		private float mainRotation;

		private Animation actualAnimation;
		/// <summary>
		/// Seconds of eating left; each kill sets it to 2 and FixedUpdate counts it down.
		/// </summary>
		private float eatingCounter;

		protected override void StartExtended()
		{
			canSwim=false;

			// Get main references
			mainRigidbody = GetComponent<Rigidbody> ();
			WaterSplashBig = BasicFunctions.GetTransformInChildsByName (transform, "WaterSplashBig");
			WaterSound = BasicFunctions.GetTransformInChildsByName (transform, "WaterSound").GetComponent<AudioSource> ();
			BloodSplashBig = BasicFunctions.GetTransformInChildsByName (transform, "BloodSplashBig");
			actualAudio = gameObject.GetComponent<AudioSource> ();
			PedBase = BasicFunctions.GetTransformInChildsByName (transform, "PedBase");
			MainBody = BasicFunctions.GetTransformInChildsByName (transform, "MainBody");
			PlaceToEat = BasicFunctions.GetTransformInChildsByName (transform, "PlaceToEat");

			actualAnimation=BasicFunctions.GetTransformInChildsByName(transform,"Model").GetComponent<Animation>();


			if (PedBase) {
				// We need to desactivate rigidbody on childs
				BasicFunctions.DesactivateChildsRigidBody(PedBase.transform);
			}

			// We instatiate ped prefabs to eat
			if (PedestrianManager.PEDESTRIAN_MANAGER && eatablePedestrianList.Count <= 0) {
				for(int i=0; i<PedestrianManager.PEDESTRIAN_MANAGER.pedestrianPrefabList.Count; i++)
				{
					GameObject newPed = Instantiate (PedestrianManager.PEDESTRIAN_MANAGER.pedestrianPrefabList [i].gameObject);
					// Parenting under PlaceToEat makes a copy, once activated, follow the mouth.
					newPed.transform.parent = PlaceToEat.transform;

					// We must load the configuration
					Pedestrian loadedPed = newPed.GetComponent<Pedestrian>();
					loadedPed.Load (BasicDefines.TOO_FAR_POSITION);
					loadedPed.gameObject.SetActive (false);

					// The component is added while the object is inactive, so
					// EatablePedestrian.Start runs only when a kill first activates this copy.
					EatablePedestrian eatablePedestrian = loadedPed.gameObject.AddComponent<EatablePedestrian> ();

					loadedPed.enabled = false;

					// Instantiate adds "(Clone)" to names; the name is reset to the prefab's so
					// the kill handler's name comparison can match.
					loadedPed.name = PedestrianManager.PEDESTRIAN_MANAGER.pedestrianPrefabList [i].gameObject.name;
					eatablePedestrianList.Add (eatablePedestrian);
				}
			}

			cameraFOV = 45;
			cameraLookAtOffset=new Vector3(0,-1,0);
		}

		public override bool WeCanLeaveIt()
		{
			// The rider can never get off this vehicle.
			return false;
		}

		public override Vector3 GetBasicLeavingPosition()
		{
			// Places the rider 3.5 units to the left and 0.5 down, wider than the base class's
			// 2.5.
			return transform.position - 3.5f*transform.right - 0.5f*Vector3.up;
		}

		protected override void OnTriggerStayExtended(Collider col)
		{
			if (col.name == "Ocean" && Ocean.MAIN_OCEAN) {

				// We are in the water
				if (transform.position.y < Ocean.MAIN_OCEAN.Height - 0.6f) {
					weAreOnOcean = 0.5f;
				}
			}
		}

		void OnCollisionEnter(Collision col)
		{
			// Hitting an object without SolidGroundForSeaVehicles stops forward motion only while
			// the player is driving.
			if (driveAllowed) {

				// This param is here to avoid walk up on boxes or skates
				SolidGroundForSeaVehicles mySolidGroundForSeaVehicles = col.collider.GetComponent<SolidGroundForSeaVehicles> ();
		
				if (!mySolidGroundForSeaVehicles) {

					// We are touching a not Solid object, so we must cut all speed to simulate the blocking
					forwardSpeed = 0;
				}
			}

			// Avoid car rolling
			mainRigidbody.angularVelocity = Vector3.zero;
		}

		protected override void UpdateExtended()
		{
			// In case of running the game from any scenario, we need that the first driving vehicle would be this
			if (MainManager.MAIN_MANAGER && Pedestrian.MAIN_PEDESTRIAN) {
			
				// Called on every update while both singletons exist.
				MainManager.MAIN_MANAGER.ForceVehicle(this);
			}
		}

		private bool WeAreEating()
		{
			return eatingCounter > 0;
		}

		void FixedUpdate()
		{
			bool forward = false;
			bool backward = false;
			bool run = false;

			bool left = false;
			bool right = false;
			bool attack = false;

			Vector3 velocidad = mainRigidbody.velocity;
			// Default clip; the movement rules below may replace it, and being in water replaces
			// it last with "swim".
			string actualCommand="idleStand";

			if (MainManager.MAIN_MANAGER && Pedestrian.MAIN_PEDESTRIAN) {

				if (MainManager.MAIN_MANAGER.mainCharacter && PedBase) {

					// The rider is only shown while this is the main character
					PedBase.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.SpecialIndex == this.SpecialIndex);
				}

				// When this is false every input stays false, so speed and rotation drop to 0.
				driveAllowed = (MainManager.MAIN_MANAGER.mainCharacter.gameObject == this.gameObject) && Pedestrian.MAIN_PEDESTRIAN.GetAlive ();

				if (driveAllowed) {

					forward = CrossPlatformInputManager.GetButton ("AnimalForward") || forward;
					backward = CrossPlatformInputManager.GetButton ("AnimalBackward") || backward;
					right = CrossPlatformInputManager.GetButton ("AnimalRight") || right;
					left = CrossPlatformInputManager.GetButton ("AnimalLeft") || left;
					run = CrossPlatformInputManager.GetButton ("AnimalRun") || run;
					attack = CrossPlatformInputManager.GetButton ("AnimalAttack") || attack;
				}

				// While eating, attack input is ignored, but WeAreEating still picks the bite
				// variants of the clips below.
				if (eatingCounter > 0) {
					attack = false;
				}

				if (attack || WeAreEating ()) {
					// We take care of attack, in other case idle
					actualCommand = "biteHigh";

				}

				if (forward || run) {
					if (run) {
						if (attack || WeAreEating ()) {
							// We take care of attack, in other case run
							actualCommand = "runBite";
						} else {
							actualCommand = "run";
						}
						forwardSpeed = 10;

					} else {
						if (attack || WeAreEating ()) {
							// We take care of attack, in other case walk
							actualCommand = "walkBite";
						} else {
							actualCommand = "walk";
						}
						forwardSpeed = 4;
					}
				} else if (backward) {
					if (attack || WeAreEating ()) {
						// We take care of attack, in other case walk
						actualCommand = "walkBite";
					} else {
						actualCommand = "walk";
					}
					forwardSpeed = -3;
				} else {
					forwardSpeed = 0;
				}

				// Steering only works while moving. Sign mirrors the turn when reversing, and a
				// turn in the opposite direction first resets the accumulated yaw to 0. Example:
				// forward+left from mainRotation 0.3 resets to 0, then goes -0.6*dt per step;
				// right adds only 0.4*dt.
				if (forward || run || backward) {
					int Sign=1;
					if (backward) {
						Sign=-1;
					}

					if (left) {

						// This is to avoid continuity in the rotation
						if (backward) {
							if (mainRotation <= 0) {
								mainRotation = 0;
							}
						} else {
							if (mainRotation >= 0) {
								mainRotation = 0;
							}
						}
						mainRotation -= Sign*0.6f * Time.deltaTime;
					} else if (right) {

						// This is to avoid continuity in the rotation
						if (backward) {
							if (mainRotation >= 0) {
								mainRotation = 0;
							}
						} else {
							if (mainRotation <= 0) {
								mainRotation = 0;
							}
						}
						mainRotation += Sign*0.4f * Time.deltaTime;
					} else {
						mainRotation = 0;
					}
				} else {
					mainRotation = 0;
				}
			} else {

				// With no manager or main pedestrian, speed eases toward 0 instead of stopping at
				// once.
				forwardSpeed = Mathf.Lerp (forwardSpeed, 0, Time.deltaTime);
			}

			// We walk over the ground
			RaycastHit hit;
			// The downward ray has no length limit; on a hit the up axis blends toward the ground
			// normal at 2*dt per step.
			if (Physics.Raycast (transform.position, -Vector3.up, out hit)) {
				transform.up = Vector3.Lerp (transform.up, hit.normal, 2.0f * Time.deltaTime);
			}	

			// Only MainBody turns, which is why velocity is later taken from MainBody's forward
			// and not from the root.
			MainBody.transform.Rotate(mainRotation*Vector3.up);
				
			pedestrianKiller.freeCashGivers = false;
			pedestrianKiller.showBlood=false;
			pedestrianKiller.hidePedestrianOnDiying = true;

			// We only activate on attack
			pedestrianKiller.gameObject.SetActive(automaticEating||(attack && !WeAreEating()));

			velocidad = forwardSpeed * MainBody.transform.forward;
				// Vertical velocity is kept from the rigidbody, so gravity still acts while the
				// horizontal velocity is replaced.
				velocidad.y = mainRigidbody.velocity.y;

			mainRigidbody.velocity = velocidad;

			WaterSplashBig.gameObject.SetActive (weAreOnOcean > 0 && (forward || run));
			if (WaterSound) {
				if (weAreOnOcean > 0 && (forward || run)) {
					// Starting only when not already playing stops the clip from restarting on
					// every physics step.
					if (!WaterSound.isPlaying) {
						Debug.Log("Play WaterSound");
						WaterSound.Play ();
					}
				} else {
					WaterSound.Stop ();
				}
			}

			Vector3 swimDesiredPos = Vector3.zero;

			// Playback speed for all animation states: 1 by default, and in water 2 when moving
			// forward or 4 when running.
			float swimVel = 1;
			if (weAreOnOcean > 0) {
				if (forward || run) {
					swimVel = 2;

					if (run) {
						swimVel = 4;
					}
				} 
				actualCommand = "swim";
				// PingPong(0.1t, 0.2) swings between 0 and 0.2 over a 4 second cycle, so the body
				// bobs between 0.5 and 0.3 units up.
				swimDesiredPos = (0.5f - Mathf.PingPong (0.1f * Time.time, 0.2f)) * Vector3.up;
			} else {
				swimDesiredPos = Vector3.zero;
			}

			MainBody.transform.localPosition = swimDesiredPos;

			foreach (AnimationState state in actualAnimation)
			{
				state.speed = swimVel;
			}
	
			actualAnimation.CrossFade (actualCommand, 0.25f);

			if (pedestrianKiller.LastKilledPedestrian) {

				// A kill starts a 2 second eating window. Every copy whose name matches is shown,
				// a random scream for that visual type plays, and the reference is cleared so the
				// kill is handled once.
				eatingCounter = 2.0f;

				for(int i=0; i<eatablePedestrianList.Count; i++)
				{
					if ( pedestrianKiller.LastKilledPedestrian.name == eatablePedestrianList[i].name) {
						eatablePedestrianList [i].gameObject.SetActive (true);
					}
				}

				// We play a sound depending of the ped type
				Pedestrian.cVisualType loadedType=pedestrianKiller.LastKilledPedestrian.visualType;

				AudioClip screamAudio=PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio(loadedType);
				GetComponent<AudioSource>().PlayOneShot(screamAudio);

				pedestrianKiller.LastKilledPedestrian = null;
			}

			// Once the window ends, every copy is hidden again; if the name matched no copy, only
			// the blood splash shows.
			if (eatingCounter <= 0) {
				for(int i=0; i<eatablePedestrianList.Count; i++)
				{
					eatablePedestrianList [i].gameObject.SetActive (false);
				}
			}
		
			BloodSplashBig.gameObject.SetActive (eatingCounter > 0);
			
			// Sounds
			if (actualAudio) {
				if (driveAllowed) {

					// The looping sound restarts whenever it stops while the player drives, and
					// stops when not driven.
					if (!actualAudio.isPlaying) {
						actualAudio.Stop ();
						actualAudio.Play ();
					}
				} else {
					actualAudio.Stop ();
				}
			}

			// Both counters go below zero, which is harmless because they are only compared with
			// 0.
			weAreOnOcean -= Time.deltaTime;
			eatingCounter -= Time.deltaTime;
		}

	}


}
