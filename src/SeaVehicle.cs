/*
 * Drivable boat built on GenericVehicle. Each FixedUpdate it applies a buoyancy force under a
 * slowly bobbing water surface. While the player drives it inside an "Ocean" trigger, it reads
 * four water buttons into a forward speed that replaces the rigidbody's horizontal velocity. It
 * also rolls the visible MainBody during turns. The weAreOnOcean timer is set to 0.5 on every
 * trigger stay and counted down each step, so ocean-only behaviour continues for about half a
 * second after the boat leaves the trigger.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
	public class SeaVehicle : GenericVehicle
	{
		public float waterLevel;
		public float floatHeight;
		public Vector3 buoyancyCentreOffset;
		public float bounceDamp;
		public float maxLateralRotation = 15.0f;

		private Rigidbody mainRigidbody;
		private Transform WaterSplashBig;
		private float forwardSpeed = 0;
		private float weAreOnOcean = 0f;
		private AudioSource actualAudio;
		private Transform PedBase;
		private Transform MainBody;
		private bool driveAllowed = false;
		private float lateralRotation = 0;
		private float backRotation = 0;
        
		protected override void StartExtended()
		{
			// StartExtended fetches the rigidbody and the named child parts that FixedUpdate uses
			// every step.
			this.canSwim = false;
			
			this.mainRigidbody = this.GetComponent<Rigidbody>();
			
			this.WaterSplashBig = BasicFunctions.GetTransformInChildsByName(this.transform, "WaterSplashBig");
			this.actualAudio = this.gameObject.GetComponent<AudioSource>(); 
			this.PedBase = BasicFunctions.GetTransformInChildsByName (this.transform, "PedBase");
			this.MainBody = BasicFunctions.GetTransformInChildsByName (this.transform, "MainBody");
			
			// Rigidbodies under PedBase are deactivated so the seated pedestrian figure does not
			// take part in the physics.
			BasicFunctions.DesactivateChildsRigidBody (this.PedBase.transform);

			this.cameraFOV = 45;
		}
		
		public override bool WeCanLeaveIt()
		{
			return true;
		}
		
		public override Vector3 GetBasicLeavingPosition()
		{
			// The exit point is 3.5 units to the boat's left and 0.5 below its origin.
			return this.transform.position - 3.5f * this.transform.right - Vector3.up * 0.5f;
		}
		
		protected override void OnTriggerStayExtended(Collider col) 
		{
			if (col.name == "Ocean") {
				this.weAreOnOcean = 0.5f;
			}
		}

		void OnCollisionEnter(Collision col) 
		{
			// While driving, hitting any collider without a SolidGroundForSeaVehicles component
			// stops the boat dead; marked colliders leave its speed unchanged.
			if (driveAllowed) {
				SolidGroundForSeaVehicles solidGround = col.collider.GetComponent<SolidGroundForSeaVehicles>();
				if (!solidGround) {
					this.forwardSpeed = 0;
				}

			}

			// Angular velocity is cleared on every collision, so impacts never set the hull
			// spinning.
			this.mainRigidbody.angularVelocity = Vector3.zero;
		}
		
		void FixedUpdate()
		{
			
			bool w = false;
			bool s = false;
			bool a = false;
			bool d = false;
			Vector3 velocity = this.mainRigidbody.velocity;
			
			if (MainManager.MAIN_MANAGER && Pedestrian.MAIN_PEDESTRIAN) {
				if (MainManager.MAIN_MANAGER.mainCharacter) {
					// The seated figure is shown only when the main character's SpecialIndex
					// matches this boat's.
					this.PedBase.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.SpecialIndex == this.SpecialIndex);
				}
                
				// Only the player's own, living character can steer. Every other boat keeps
				// floating but receives no input.
				this.driveAllowed = MainManager.MAIN_MANAGER.mainCharacter.gameObject == this.gameObject && Pedestrian.MAIN_PEDESTRIAN.GetAlive();
				
				// The surface oscillates between waterLevel and waterLevel + 0.2, taking 0.4 s
				// each way.
				float waterSurface = waterLevel + Mathf.PingPong(0.5f * Time.time, 0.2f);
				Vector3 actionpoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
				
				// Buoyancy grows as the centre point sinks. With a floatHeight of 2, a point 1
				// above the surface gives 0.5, a point exactly on the surface gives 1, and at
				// floatHeight above the surface or higher no force is applied.
				float nonFloating = 1.0f - (actionpoint.y - waterSurface) / floatHeight;
				if (nonFloating > 0.0f) {
					
					// Subtracting vertical velocity times bounceDamp reduces the force while the
					// hull rises, which damps bobbing.
					Vector3 floatForce = -Physics.gravity * this.GetComponent<Rigidbody>().mass * (nonFloating - this.GetComponent<Rigidbody>().velocity.y * bounceDamp);
						
					if (!float.IsNaN(floatForce.x) && !float.IsNaN(actionpoint.x)) {
						GetComponent<Rigidbody>().AddForceAtPosition(floatForce, actionpoint);
					}
				}
				
				if (this.weAreOnOcean > 0f) {
					// On the ocean, pitch and roll are frozen so the hull stays level; elsewhere
					// the rigidbody rotates freely.
					mainRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
				} else {
					mainRigidbody.constraints = RigidbodyConstraints.None;
				}
				
				if (driveAllowed && weAreOnOcean > 0f) {
					w = CrossPlatformInputManager.GetButton ("WaterUp") || w;
					s = CrossPlatformInputManager.GetButton ("WaterBack") || s;
					d = CrossPlatformInputManager.GetButton ("WaterRight") || d;
					a = CrossPlatformInputManager.GetButton ("WaterLeft") || a;
				}
				
				if (w) {
					// Forward speed grows 9 per second up to 40, so it reaches full speed after
					// about 4.4 s. Reverse builds 5 per second down to -10, and with no input the
					// speed eases toward 0.
					forwardSpeed += 9f * Time.deltaTime;
					if (forwardSpeed > 40f) {
						forwardSpeed = 40f;
					}
				}else if (s) {
					forwardSpeed -= 5f * Time.deltaTime;
					if (forwardSpeed < -10f) {
						forwardSpeed = -10f;
					}
				} else {
					forwardSpeed = Mathf.Lerp(forwardSpeed, 0f, Time.deltaTime);
				}
				
				// Holding back flips the steering, so turning in reverse turns the other way and
				// leans the body the other way.
				int revIndex = 1;
				if (s) {
					revIndex = -1;
				}
				
				if (a) {
					transform.Rotate(-revIndex * 20 * Time.deltaTime * Vector3.up);
					// Lean builds with speed while turning and is clamped below to
					// ±maxLateralRotation.
					lateralRotation += revIndex * forwardSpeed * Time.deltaTime;
				} else if (d) {
					transform.Rotate(revIndex * 20 * Time.deltaTime * Vector3.up);
					lateralRotation -= revIndex * forwardSpeed * Time.deltaTime;
				} else {
					lateralRotation = Mathf.Lerp (lateralRotation, 0, Time.deltaTime);
				}
			} else {
				forwardSpeed = Mathf.Lerp(forwardSpeed, 0f, Time.deltaTime);
				lateralRotation = Mathf.Lerp(lateralRotation, 0f, Time.deltaTime);
			}
			
			// Only the horizontal velocity is driven; the vertical part comes from gravity and
			// buoyancy.
			velocity = forwardSpeed * mainRigidbody.transform.forward;
			velocity.y = mainRigidbody.velocity.y;
			mainRigidbody.velocity = velocity;
			
			WaterSplashBig.gameObject.SetActive(w);

			if (lateralRotation < -this.maxLateralRotation) {
				lateralRotation = -this.maxLateralRotation;
			}

			if (lateralRotation > this.maxLateralRotation) {
				lateralRotation = this.maxLateralRotation;
			}

			// The lean is applied as a roll on MainBody alone, so the collider and rigidbody never
			// tilt from it.
			MainBody.transform.localRotation = Quaternion.identity;
			MainBody.transform.Rotate(new Vector3(0, 0, lateralRotation), Space.Self);

			if (this.actualAudio) {
				if (driveAllowed) {
					// While driving, the engine sound restarts whenever it stops playing;
					// otherwise it is kept silent.
					if (!this.actualAudio.isPlaying) {
						this.actualAudio.Stop();
						this.actualAudio.Play();
					}
				} else {
					this.actualAudio.Stop();
				}
			}
		    
			this.weAreOnOcean -= Time.deltaTime;
		}
	}
}
