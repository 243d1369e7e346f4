/*
 * Drives one humanoid character, either the player or an AI pedestrian, depending on weAreAI.
 * Start gathers child transforms and components, then Load runs once: it builds splines,
 * instantiates weapons and calls Resurrect. Each Update follows a fixed order. CheckActions clears
 * the action flags, refills them from input or AI rules, runs the weapon state machine and writes
 * the rigidbody velocity. The pedState switch then picks an animation and, for AI, a NavMesh
 * destination through ChangeStateIfNeededForAI. Car, hit, swimming and punch overrides come next,
 * followed by the animator, the agent, weapon visibility, the jetpack and the timers. Hit applies
 * damage from outside callers, and LateUpdate adds spine aiming and jetpack wobble on top of the
 * animated pose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK {
	/// <summary>
	/// A single component serves both the player and AI; the weAreAI flag chooses which input
	/// source, physics mode and camera handling apply.
	/// </summary>
	public class Pedestrian : GenericControllable {
		
		/// <summary>
		/// Passed to the scream lookup when the character dies.
		/// </summary>
		public enum cVisualType {
			male,
			female
		}
		
		/// <summary>
		/// In peace, AI wanders around basePosition or flees when triyingToScape is set; in
		/// killing, it chases and attacks the main character.
		/// </summary>
		public enum cAIState {
			peace,
			killing
		}
		
		/// <summary>
		/// The movement state chooses the animation name in Update; for AI, the idle,
		/// walkingForward, running and runningFromUs states also rerun ChangeStateIfNeededForAI.
		/// </summary>
		private enum cPedState {
			idle,
			walkingForward,
			walkingBackward,
			running,
			runningFromUs,
			strafeLeft,
			strafeRight,
			reloading,
		}
		
		/// <summary>
		/// The usual cycle is notArmed, arming, armed, disarming, notArmed. Arming, disarming and
		/// shooting end once the current animation's normalizedTime passes 0.99.
		/// </summary>
		private enum cWeaponState {
			notArmed,
			armed,
			arming,
			reloading,
			disarming,
			shooting
		}
		
		
		/// <summary>
		/// When false, this is the player: it is registered as MAIN_PEDESTRIAN, reads input, uses a
		/// non-kinematic rigidbody driven by velocity and can use mouse look.
		/// </summary>
		public bool weAreAI = true;
		/// <summary>
		/// When true, LoadWeapons creates no weapons, so AICanShoot stays false and the AI closes
		/// to melee range instead.
		/// </summary>
		public bool forcePunchFight = false;
		
		/// <summary>
		/// Divides incoming damage for AI only; for example, damage 50 with resistance 2 removes 25
		/// life.
		/// </summary>
		public float resistance = 1;
		/// <summary>
		/// A killing AI pursues only while closer than this. Any hit on an AI raises it to 999999,
		/// so a wounded AI chases from anywhere.
		/// </summary>
		public float detectionDistance = 30;		// 30 meteres
		
		public cVisualType visualType = cVisualType.male;
		public cAIState AIState = cAIState.peace;
		private cWeaponState weaponState = cWeaponState.notArmed;
		
		private PedestrianSpawner linkedSpawner = null;
		
		private Transform PedBase;
		private Animator mainAnimator;
		private NavMeshAgent mainAgent;
		private Rigidbody mainRigidBody;
		private Collider mainCollider;
		private SmoothMouseLook smoothMouseLook;
		private Transform H_DDS_CrowdRes;

		private Vector3 basePosition;
		private Vector3 targetPosition;

		/// <summary>
		/// Seconds left before a peaceful AI makes a new wander decision. Update decrements it, and
		/// it is reset to an integer from 2 to 8.
		/// </summary>
		private float counterInStates = 1;
		private cPedState pedState = cPedState.idle;

		/// <summary>
		/// Built up during Update, where later assignments win, then played or crossfaded at the
		/// end of the frame.
		/// </summary>
		private string actualAnimationName = "vincent@idlenormal";
		/// <summary>
		/// Set by the AI rules, forced to 0 during hit reactions and punches, then copied into
		/// mainAgent.speed.
		/// </summary>
		private float actualAgentSpeed;


		/// <summary>
		/// Reset to zero at the start of each Update, changed only by swimming, and written into
		/// PedBase.localPosition near the end of Update.
		/// </summary>
		private Vector3 PedBaseLocalPositionOffset = Vector3.zero;
		
		/// <summary>
		/// Set by Scare or by a hit roll; it makes a peaceful AI flee from the main character. Only
		/// Resurrect clears it.
		/// </summary>
		private bool triyingToScape = false;
		
		/// <summary>
		/// Recomputed on each ChangeStateIfNeededForAI call. It is true only in killing state
		/// within detectionDistance, and CheckAIControls needs it before attacking.
		/// </summary>
		private bool AICanAttack = false;
		
		private Transform Spine2;
		/// <summary>
		/// Aim pitch added to Spine2 in LateUpdate. The z component is kept within ±30 degrees, or
		/// ±15 with the FPS camera.
		/// </summary>
		private Vector3 spine2Rotation = Vector3.zero;
		private Quaternion Spine2OriginalRotation;
		private Transform Spine1;
		/// <summary>
		/// Recoil kick on Spine1 that goes 0 to 15 to 0 degrees on z; it restarts on every shot and
		/// is advanced in UpdateUntilEnd.
		/// </summary>
		private GenericSplineFunction spine1ExtraRotationSpline;
		private Quaternion Spine1OriginalRotation;
		private Transform Hips;
		
		private Transform WaterSplash = null;
		/// <summary>
		/// Set to 0.1 on every contact with WaterDetector. Swimming stays true while it is above
		/// zero, so it holds for about 0.1 s after contact ends.
		/// </summary>
		private float swimmingCounter = 0;
		
		
		//////////////////////////////////////////////
		/// 
		///			STATES
		/// 
		//////////////////////////////////////////////
		
		private float life = 100;
		private int ammo = 100;
		
		private float distanceToMainCharacter = 0;
		/// <summary>
		/// Makes Load a one-time initialisation whether Start or an outside caller reaches it
		/// first.
		/// </summary>
		private bool needToBeLoaded = true;
		/// <summary>
		/// Seconds until the next shot is allowed; it is set to the weapon's timeBetweenShoots and
		/// decremented each Update.
		/// </summary>
		private float weaponAttackTimer = 0;
		/// <summary>
		/// Filled lazily from the WeaponsContainer children; index i is checked against
		/// listOfUnlockedWeapons[i].
		/// </summary>
		private List<GenericWeapon> weaponList = new List<GenericWeapon>();
		private Transform Weapons;
		/// <summary>
		/// Becomes true only when LoadWeapons has instantiated a weapons container.
		/// </summary>
		private bool AICanShoot = false;
		/// <summary>
		/// Marks a hit reaction in progress. For the player, further hits are ignored until the
		/// Rifle_Hit_L_2 animation nearly ends.
		/// </summary>
		private bool receivingShoot = false;
		/// <summary>
		/// Marks a melee attack in progress; it clears when the punch animation's normalizedTime
		/// passes 0.99.
		/// </summary>
		private bool attacking = false;

		/// <summary>
		/// In FPS mode, once this one-second countdown runs out, Update reparents the "Generic"
		/// child under Weapons on every frame.
		/// </summary>
		private float FPSCameraStabilizationCounter = 1;

		/// <summary>
		/// The three car flags are set through their properties. Each one plays its animation and
		/// blocks movement, and all three clear together when the current animation ends.
		/// </summary>
		private bool openCarDoor = false;
		private bool enteringTheCar = false;
		private bool leavingTheCar = false;

		private bool weHaveAHandWeapon;
		/// <summary>
		/// 0 selects the uppercut and the main-hand timer; 1 selects the cross punch and the
		/// secondary-hand timer.
		/// </summary>
		private int actualPunchAnimation = 0;
		private Transform ManualWeaponMain;
		private Transform ManualWeaponSecondary;
		private float counterForManualWeaponMain;
		private float counterForManualWeaponSecondary;
		/// <summary>
		/// Set when a punch starts and cleared by the hand timers: after 1 s for the main hand,
		/// 0.25 s for the secondary hand, or at once when that hand is not punching.
		/// </summary>
		private bool weCanDoManualAttackNow;

		/// <summary>
		/// Drives the culling-mode switch in Update; it only ever holds 0 or 1.
		/// </summary>
		private int cullCounter = 0;
		
		
		//////////////////////////////////////////////
		/// 
		///			JETPACK
		/// 
		//////////////////////////////////////////////

		private Transform JetPack;
		/// <summary>
		/// Toggled by the ChangeJetPackState button and forced off while swimming or dead.
		/// </summary>
		private bool JetPackEnabled = false;
		/// <summary>
		/// Hover wobble path that visits the corners of a unit square; LateUpdate scales it by 0.1
		/// into PedBase's local position.
		/// </summary>
		private GenericSplineFunction jetpackMovementSpline;
		
		
		//////////////////////////////////////////////
		/// 
		///			WEAPONS
		/// 
		//////////////////////////////////////////////

		private int actualWeaponIndex = 0;
		
		
		//////////////////////////////////////////////
		/// 
		///			ACTIONS
		/// 
		//////////////////////////////////////////////
		
		private bool actionForward;
		/// <summary>
		/// The action flags are per-frame intentions. CheckActions clears them, then
		/// CheckManualControls or CheckAIControls sets them again before they are used.
		/// </summary>
		private bool actionBackward;
		private bool actionLeft;
		private bool actionRight;
		private bool actionRun;
		private bool actionChangeWeapon;
		private bool actionUseHands;
		private bool actionAttack1;
		private bool actionJetPackUp;
		private bool actionChangeJetPackState;
		
		
		//////////////////////////////////////////////
		/// 
		///			MAIN_CHARACTERISTICS
		/// 
		//////////////////////////////////////////////

		private float jetpackSpeedMultiplier = 1;
		/// <summary>
		/// The x value is a forward tilt built up in jetpack flight, kept within 0 to 60 degrees.
		/// jetpackSpeedMultiplier scales forward and backward speed and is kept between 1 and 10.
		/// </summary>
		private Vector3 pedBaseRotation = Vector3.zero;
		
		
		//////////////////////////////////////////////
		/// 
		///			AWAKE_START_DESTROY
		/// 
		//////////////////////////////////////////////
		public static Pedestrian MAIN_PEDESTRIAN = null;
		
		/// <summary>
		/// GetBasics must run before mainRigidBody and mainCollider are touched below. Load then
		/// initialises weapons and state at the spawn position.
		/// </summary>
		void Start ()
		{
			if(!weAreAI)
			{
				MAIN_PEDESTRIAN = this;
				
				if(MainDefines.FPS_CAMERA)
				{
					weaponState = cWeaponState.armed;
				}
			}
			
			// Load the CONFIG_SAVER
			ConfigSaver.LoadIfNotExists();

			// Falls back to H_DDS_LowRes. Update reads this transform's Renderer for culling, so
			// one of the two children has to be present.
			H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName(transform, "H_DDS_CrowdRes");
			if(!H_DDS_CrowdRes)
			{
				H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName(transform, "H_DDS_LowRes");
			}
			
			GetBasics();
			
			//////////////////////////////////////////////
			/// 
			///			KILLING
			/// 
			//////////////////////////////////////////////
			
			BasicFunctions.DesactivateChildsRigidBody(transform);
			// The AI is kinematic because the NavMeshAgent moves it; the player is moved by
			// writing rigidbody velocity.
			mainRigidBody.isKinematic = weAreAI;
			mainCollider.enabled = true;
			
			// call load
			Load(transform.position);
		}
		
		/// <summary>
		/// On the first call only, this builds the recoil spline, instantiates weapons and
		/// resurrects at pos. Every later call does nothing.
		/// </summary>
		public void Load(Vector3 pos)
		{
			if(needToBeLoaded)
			{
				needToBeLoaded = false;
				
				spine1ExtraRotationSpline = new GenericSplineFunction();
				// The three points form the recoil curve: rest, a 15-degree z tilt, then rest
				// again.
				spine1ExtraRotationSpline.AddPoint(new Vector3(0, 0, 0), false);
				spine1ExtraRotationSpline.AddPoint(new Vector3(0, 0, 15), false);
				spine1ExtraRotationSpline.AddPoint(new Vector3(0, 0, 0), true);
				
				// The weapons container must exist before RetrieveWeaponList runs in Update,
				// because that method fills weaponList only once.
				LoadWeapons();
				
				GetBasics();
				Resurrect(pos);
			}
		}
		
		/// <summary>
		/// This is called on every physics step of contact, so swimming stays on while the body
		/// touches water.
		/// </summary>
		void OnCollisionStay(Collision col)
		{
			if(col.collider.name == "WaterDetector")
			{
				swimmingCounter = 0.1f;
			}
		}
		
		/// <summary>
		/// Makes a peaceful AI flee on its next state check, until Resurrect clears it.
		/// </summary>
		public void Scare()
		{	
			triyingToScape = true;
		}
		
		//////////////////////////////////////////////
		/// 
		///			SETS_AND_GETS
		/// 
		//////////////////////////////////////////////
		
		public PedestrianSpawner LinkedSpawner
		{
			get{ return linkedSpawner; }
			set{ linkedSpawner = value; }
		}
		
		public bool OpenCarDoor
		{
			get{ return openCarDoor; }
			set{ openCarDoor = value; }
		}
		
		public bool EnteringTheCar
		{
			get{ return enteringTheCar; }
			set{ enteringTheCar = value; }
		}
		
		public bool LeavingTheCar
		{
			get{ return leavingTheCar; }
			set{ leavingTheCar = value; }
		}
		
		/// <summary>
		/// Truncates the float life; for example, 37.9 is reported as 37.
		/// </summary>
		public int Life
		{
			get{
				return (int)life;
			}
			set{ life = value; }
		}
		
		public int Ammo
		{
			get{
				return ammo;
			}
		}
		
		/// <summary>
		/// Runs every Update but fills the list only while it is empty and the Weapons node exists.
		/// </summary>
		private void RetrieveWeaponList()
		{
			if(Weapons != null && weaponList.Count <= 0)
			{
				Transform weaponContainer = BasicFunctions.GetTransformInChildsByName(Weapons,"WeaponsContainer");
				
				foreach(Transform tmpW in weaponContainer.transform)
				{
					weaponList.Add(tmpW.gameObject.GetComponent<GenericWeapon>());
				}
			}
		}

		/// <summary>
		/// Puts a fresh weapons container under the "Weapons" child, unless forcePunchFight is set
		/// or there is no such child.
		/// </summary>
		private void LoadWeapons()
		{
			if(!forcePunchFight)
			{
				Weapons = BasicFunctions.GetTransformInChildsByName(transform, "Weapons");
				
				if(Weapons)
				{
					// The local transform is reset so the container sits exactly on the Weapons
					// node. The name must stay "WeaponsContainer" because RetrieveWeaponList looks
					// it up by that name.
					GameObject weaponsContainer = Instantiate(WeaponManager.WEAPON_MANAGER.weaponsPrefab);
					weaponsContainer.transform.parent = Weapons;
					weaponsContainer.transform.localScale = Vector3.one;
					weaponsContainer.transform.localPosition = Vector3.zero;
					weaponsContainer.transform.localRotation = Quaternion.identity;
					weaponsContainer.name = "WeaponsContainer";
					
					AICanShoot = true;
				}
			}
		}

		/// <summary>
		/// The PedBase null check means the lookups run only once, even though Start, Load and
		/// Resurrect all call this.
		/// </summary>
		private void GetBasics()
		{
			// Get the NPC basic components
			if(PedBase == null)
			{
				PedBase = BasicFunctions.GetTransformInChildsByName(transform,"PedBase");

				if(!weAreAI)
				{
					// Only the player gets an OutfitController.
					PedBase.gameObject.AddComponent<OutfitController>();
				}
				
				mainAnimator = PedBase.GetComponent<Animator>();
				mainAgent = GetComponent<NavMeshAgent>();
				mainRigidBody = GetComponent<Rigidbody>();
				mainCollider = GetComponent<Collider>();
				smoothMouseLook = GetComponent<SmoothMouseLook>();
				
				Spine2 = BasicFunctions.GetTransformInChildsByName(transform, "Spine2");
				// The original spine rotations are kept so Hit can restore them when the player
				// dies.
				Spine2OriginalRotation = Spine2.localRotation;
				Spine1 = BasicFunctions.GetTransformInChildsByName(transform, "Spine1");
				Spine1OriginalRotation = Spine1.localRotation;
				
				Hips = BasicFunctions.GetTransformInChildsByName(transform, "Hips");
				
				WaterSplash = BasicFunctions.GetTransformInChildsByName(transform, "WaterSplash");
				
				if(WaterSplash != null)
					WaterSplash.gameObject.SetActive(false);
				
				
				//////////////////////////////////////////////
				/// 
				///			JETPACK
				/// 
				//////////////////////////////////////////////
				
				JetPack = BasicFunctions.GetTransformInChildsByName(transform, "JetPack");
				
				if(JetPack != null)
				{
					jetpackMovementSpline = new GenericSplineFunction();
					jetpackMovementSpline.AddPoint(new Vector3(0,0,0),false);
					jetpackMovementSpline.AddPoint(new Vector3(1,1,0),false);
					jetpackMovementSpline.AddPoint(new Vector3(-1,-1,0),false);
					jetpackMovementSpline.AddPoint(new Vector3(-1,1,0),false);
					jetpackMovementSpline.AddPoint(new Vector3(1,-1,0),false);
					jetpackMovementSpline.AddPoint(new Vector3(1,1,0),false);
					jetpackMovementSpline.AddPoint(new Vector3(0,0,0),true);
				}
				
				
				//////////////////////////////////////////////
				/// 
				///			ARRMING
				/// 
				//////////////////////////////////////////////
				
				mainAgent.angularSpeed = 200;
				// A stopping distance of 1 also sets two other limits: peaceful arrival is at 1.2
				// m, and melee attack range is 1.5 m.
				mainAgent.stoppingDistance = 1;
				mainAgent.baseOffset = MainDefines.PEDESTRIANS_BASE_OFFSET;

				// If the rig has no ManualWeapon, a fist weapon is created on LeftHand with damage
				// 50, speed 2 and splitter 3. The right hand gets the same treatment for
				// ManualWeaponSecondary.
				ManualWeaponMain = BasicFunctions.GetTransformInChildsByName(transform, "ManualWeapon");
				if(!ManualWeaponMain)
				{
					Transform leftHand = BasicFunctions.GetTransformInChildsByName(transform, "LeftHand");
					
					if(leftHand != null)
					{
						GameObject tmpWeap = Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
						tmpWeap.name = "ManualWeapon";
						
						tmpWeap.transform.parent = leftHand.transform;
						tmpWeap.transform.localPosition = Vector3.zero;
						tmpWeap.transform.localRotation = Quaternion.identity;
						
						tmpWeap.GetComponent<PedestrianKiller>().damageRandomSplitter = 3;
						tmpWeap.GetComponent<PedestrianKiller>().damage = 50;
						tmpWeap.GetComponent<PedestrianKiller>().speed = 2;

						ManualWeaponMain = tmpWeap.transform;
					}
				}

				ManualWeaponSecondary = BasicFunctions.GetTransformInChildsByName(transform, "ManualWeaponSecondary");
				if(!ManualWeaponSecondary)
				{
					Transform rightHand = BasicFunctions.GetTransformInChildsByName(transform, "RightHand");
					
					if(rightHand != null)
					{
						GameObject tmpWeap = Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
						tmpWeap.name = "ManualWeaponSecondary";
						
						tmpWeap.transform.parent = rightHand.transform;
						tmpWeap.transform.localPosition = Vector3.zero;
						tmpWeap.transform.localRotation = Quaternion.identity;
						
						tmpWeap.GetComponent<PedestrianKiller>().damageRandomSplitter = 3;
						tmpWeap.GetComponent<PedestrianKiller>().damage = 50;
						tmpWeap.GetComponent<PedestrianKiller>().speed = 2;

						ManualWeaponSecondary = tmpWeap.transform;
					}
				}
				
				// If either hand's PedestrianKiller is flagged as handWeapon, the punch animation
				// is replaced by a throw.
				if(ManualWeaponMain && ManualWeaponMain.GetComponent<PedestrianKiller>() && ManualWeaponMain.GetComponent<PedestrianKiller>().handWeapon)
				{
					weHaveAHandWeapon = true;
				}
				
				if(ManualWeaponSecondary && ManualWeaponSecondary.GetComponent<PedestrianKiller>() && ManualWeaponSecondary.GetComponent<PedestrianKiller>().handWeapon)
				{
					weHaveAHandWeapon = true;
				}
			}
		}
		
		/// <summary>
		/// Runs after the Animator has written the pose, so the spine rotations add to this frame's
		/// animation instead of piling up across frames.
		/// </summary>
		void LateUpdate()
		{
			if (alive)
			{
				if(!weAreAI)
				{
					
					Spine2.Rotate(spine2Rotation);
		
					Spine1.Rotate(spine1ExtraRotationSpline.GetActualPoint());
					
					if(JetPack != null && JetPackEnabled && !Swimming)
					{
						// The jetpack sound is updated while flying and while the jetpack is off.
						// When it is enabled but the character is swimming, neither call runs.
						MissionManager.MISSION_MANAGER.PlayJetpackSound(actionJetPackUp, JetPackEnabled);
						
						// Overwrites the PedBase offset that Update set earlier in this frame.
						PedBase.localPosition = 0.1f * jetpackMovementSpline.GetActualPoint();
					}
					
					if(!JetPackEnabled)
					{
						MissionManager.MISSION_MANAGER.PlayJetpackSound(actionJetPackUp, JetPackEnabled);
					}
				}
			}
		}
		
		public override void CheckActivation()
		{
			
		}

		/// <summary>
		/// Teleports to p and resets movement, AI and health state, making p the new centre of the
		/// wander area.
		/// </summary>
		public void Resurrect(Vector3 p)
		{
			GetBasics();
			
			// The agent is disabled during the move so it does not pull the transform back to its
			// old spot on the NavMesh.
			mainAgent.enabled = false;
			transform.position = p;
			mainAgent.enabled = true;
			
			basePosition = p;
			targetPosition = p;
			
			// Child rigidbodies are switched off to leave ragdoll mode, and the animator is
			// re-enabled.
			BasicFunctions.DesactivateChildsRigidBody(transform);
			mainRigidBody.isKinematic = weAreAI;
			mainCollider.enabled = true;
			mainAnimator.enabled = true;
			
			pedState = cPedState.idle;
			AIState = cAIState.peace;
			triyingToScape = false;
			
			alive = true;
			life = 100;
		}
		
		/// <summary>
		/// Only a living character can switch into killing state.
		/// </summary>
		public void TurnToKillingState()
		{
			if(GetAlive())
				AIState = cAIState.killing;
		}

		// Returns if this hit has been major (so how to react)
		public bool Hit(Vector3 pos, float speed, float damage, bool freeCashGivers, bool showBlood, bool hideOnDiying, string zone)
		{
			// Returns true when the hit starts a new hit reaction, meaning no reaction was already
			// running.
			bool result = false;
			
			// Hits with an absolute speed below 2 do nothing. A player already in a hit reaction
			// ignores further hits, but AI takes every hit.
			if (alive && Mathf.Abs (speed) >= 2f) {
				result = !receivingShoot;
				
				// si ya estamos reciviendo un impacto ignoramos los proximos
				if (!receivingShoot || weAreAI) {
					// Give Blood
					if (showBlood) {
						PedestrianManager.PEDESTRIAN_MANAGER.FreeNewBlood (pos);
					}
					
					if(weAreAI)
					{
						// Any hit makes the AI chase from any distance.
						detectionDistance = 999999;
						life -= damage / resistance;
					}
					else
					{
						// The player takes a tenth of the damage; for example, damage 50 removes 5
						// life.
						life -= 0.1f * damage;
					}
					
					// Intentamos simular el golpe con la animacion de receive shoot
					if (life > 0) {
						if(weAreAI)
						{
							// The integer range gives 0 to 99, so half of surviving AI hits switch
							// to killing and the other half flee.
							float tmpRand = UnityEngine.Random.Range(0,100);
							if(tmpRand < 50)
							{
								AIState = cAIState.killing;
							}
							else
							{
								triyingToScape = true;
							}
						}
						
						// Update plays Rifle_Hit_L_2 until that animation nearly ends, then clears
						// this flag.
						receivingShoot = true;
						
						if(!weAreAI)
							InputManager.INPUT_MANAGER.NewStroke();
					} else {
						// 0% de vida
						life = 0;
						
						if(weAreAI)
						{
							// Frere our cash givers
							if(freeCashGivers)
							{
								// The cash giver appears 2 units above the body.
								PedestrianManager.PEDESTRIAN_MANAGER.FreeNewCashGiver(transform.position + 2 * Vector3.up);
							}
						}
						else
						{
							// Undoes the aiming rotations and reports the player's death to the
							// input manager.
							Spine2.localRotation = Spine2OriginalRotation;
							Spine1.localRotation = Spine1OriginalRotation;
							InputManager.INPUT_MANAGER.Wasted();
						}
						
						// Desactivamos el Animator
						mainAnimator.enabled = false;
						mainAgent.enabled = false;
						
						if (hideOnDiying) {
							// A hidden corpse is disabled and moved to the far position.
							gameObject.SetActive (false);
							transform.position = BasicDefines.TOO_FAR_POSITION;
							
						} else {
							(pos - transform.position).Normalize();
							
							// Otherwise the body turns into a ragdoll, and child bodies near the
							// hit point are pushed with the hit speed.
							BasicFunctions.ActivateChildsRigidBody(transform);
							BasicFunctions.SetVelocityToAllChildsInRadiusOfScale(transform, pos, transform.position, speed, 10.9f);
						}
						
						// The root body is kinematic and its collider off, so only the ragdoll
						// bones interact from now on.
						mainRigidBody.isKinematic = true;
						mainCollider.enabled = false;
						
						
						// Playamos el sonido de grito
						GetComponent<AudioSource>().PlayOneShot(PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio(visualType));
						
						alive = false;

						// A static count of deaths shared by all pedestrians.
						PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART++;
					}
				}
			}
			
			
			return result;
		}
		
		
		//////////////////////////////////////////////
		/// 
		///			MOVEMENTS_ACTIONS_AND_STATES
		/// 
		//////////////////////////////////////////////
		
		private void ChangeStateIfNeededForAI()
		{
			// Sets pedState, the agent destination and actualAgentSpeed for AI. Update calls it
			// only from the idle, walkingForward, running and runningFromUs states, and only when
			// pathfinding is possible.
			if(weAreAI)
			{
				AICanAttack = false;
				
				// Chequeamos al player ma mas cercano para no hacer muchos raycast
				switch(AIState)
				{
				// For a shooter, the AI runs when more than 5 m away, walks between 2 and 5 m, and
				// keeps its state when closer. A melee AI runs beyond 3 m and walks at any
				// distance above 0. While attacking, no new movement is chosen.
				case cAIState.killing:
					// Lo primero es mirar nuestro objetivo para ver si el jugador esta a la vista
					mainAgent.transform.LookAt(MainManager.MAIN_MANAGER.mainCharacter.transform);
				
					// Aqui es donde nos encargamos de seguir a los jugadores
					if(distanceToMainCharacter < detectionDistance)
					{
						// Indentificamos que podemos atacar
						AICanAttack = true;
						
						float runDistance = 5;
						float walkDistance = 2;
						
						if(AICanShoot == false)
						{
							runDistance = 3;
							walkDistance = 0;
						}
						
						if(!attacking)
						{
							if(distanceToMainCharacter > runDistance)
							{
								pedState = cPedState.running;
								
								targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
								mainAgent.SetDestination(targetPosition);
								actualAgentSpeed = 4;
							}
							else if(distanceToMainCharacter > walkDistance)
							{
								pedState = cPedState.walkingForward;
								
								targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
								mainAgent.SetDestination(targetPosition);
								actualAgentSpeed = 1;
							}
						}
					}
					else
					{
						// Dejamos de buscar al jugador
						pedState = cPedState.idle;
						
						// Out of range the AI stops (speed 0), but the destination still follows
						// the main character.
						targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
						mainAgent.SetDestination(targetPosition);
						actualAgentSpeed = 0;
					}
					break;
				case cAIState.peace:
					// The destination counts as reached only if the AI is not idle and the
					// remaining distance is at most stoppingDistance + 0.2, which is 1.2 m. Idle
					// AI therefore changes its mind only when the timer runs out.
					bool destinationReached = true;
					if(pedState == cPedState.idle)
						destinationReached = false;
					if(mainAgent.remainingDistance > mainAgent.stoppingDistance + 0.2f)
						destinationReached = false;
					
					// Just trying to scape
					if(triyingToScape)
					{
						pedState = cPedState.runningFromUs;
						
						Vector3 directionToMainCharacter = (MainManager.MAIN_MANAGER.mainCharacter.transform.position - transform.position);
						directionToMainCharacter.y = 0;
						directionToMainCharacter.Normalize();
						
						// The flee target is 4 m directly away from the main character on the
						// horizontal plane. It is recomputed on each call, so the AI keeps
						// running.
						targetPosition = transform.position - 4 * directionToMainCharacter;
						mainAgent.SetDestination(targetPosition);
						actualAgentSpeed = 4;
					}
					else
					{
						if(counterInStates <= 0 || destinationReached)
						{
							// The timer gets 2 to 8 s. The AI then either stands still or walks to
							// a point up to 20 m from basePosition on x and z (integer offsets
							// from -20 to 19), with even odds.
							counterInStates = UnityEngine.Random.Range(2,9);
							
							float tmpFloat = UnityEngine.Random.Range(0, 100);
							if(tmpFloat < 50)
							{
								pedState = cPedState.idle;
								
								targetPosition = transform.position;
								mainAgent.SetDestination(targetPosition);
								actualAgentSpeed = 0;
							}
							else
							{
								pedState = cPedState.walkingForward;
								
								targetPosition = basePosition + new Vector3(UnityEngine.Random.Range(-20,20), 0, UnityEngine.Random.Range(-20,20));
								mainAgent.SetDestination(targetPosition);
								actualAgentSpeed = 1;
							}
						}
					}
					break;
				}
			}
		}
		
		private void CheckManualControls()
		{
			// Reads input only for the living, unpaused player who is the main character. pedState
			// is reset to idle here, and CheckActions sets the movement state again.
			if( alive && MainManager.MAIN_MANAGER.mainCharacter == this && !weAreAI &&
				!SceneConnector.PAUSE_MODE && !SceneConnector.SPECIAL_PAUSE && !SceneConnector.STORE_PAUSE)
			{
				pedState = cPedState.idle;

				//////////////////////////////////////////////
				/// 
				///			MOVEMENTS
				/// 
				//////////////////////////////////////////////	
				
				if(CrossPlatformInputManager.GetAxis("Joystick_Vertical") > 0.5f)
					actionForward = true;
				// The stick has to pass 0.5 to walk forward or back and 0.75 to run. The
				// horizontal axis only needs ±0.1 to strafe.
				if(CrossPlatformInputManager.GetAxis("Joystick_Vertical") > 0.75f)
					actionRun = true;
				if(CrossPlatformInputManager.GetAxis("Joystick_Vertical") < -0.5f)
					actionBackward = true;
				if(CrossPlatformInputManager.GetAxis("Joystick_Horizontal") < -0.1f)
					actionLeft = true;
				if(CrossPlatformInputManager.GetAxis("Joystick_Horizontal") > 0.1f)
					actionRight = true;
				
				
				//////////////////////////////////////////////
				/// 
				///			WEAPONS_AND_ATTACKS
				/// 
				//////////////////////////////////////////////
				
				if(CrossPlatformInputManager.GetButtonDown("ChangeWeapon"))
					actionChangeWeapon = true;
				if(CrossPlatformInputManager.GetButtonDown("UseHands"))
					actionUseHands = true;
				if(CrossPlatformInputManager.GetButton("Attack1Button"))
					actionAttack1 = true;
				
				
				//////////////////////////////////////////////
				/// 
				///			JETPACK
				/// 
				//////////////////////////////////////////////
				
				if(JetPack != null)
				{
					if(CrossPlatformInputManager.GetButton("JetPackUPButton"))
						actionJetPackUp = true;
					if(CrossPlatformInputManager.GetButtonDown("ChangeJetPackStateButton"))
						actionChangeJetPackState = true;
					
					
					// GetButtonDown makes one press toggle the jetpack once. Swimming or death
					// then forces it off.
					if(actionChangeJetPackState)
						JetPackEnabled = !JetPackEnabled;
					
					if(Swimming || !GetAlive())
						JetPackEnabled = false;
						
					// While flying unarmed, attacks are blocked, so punches cannot start in the
					// air.
					if(JetPackEnabled && weaponState != cWeaponState.armed)
						actionAttack1 = false;
				}

				if( !weAreAI )
				{
					// Swim sound and splash are on only while swimming forward.
					MissionManager.MISSION_MANAGER.PlaySwimSound(Swimming && actionForward);
					
					if(WaterSplash != null)
						WaterSplash.gameObject.SetActive(Swimming && actionForward);
				}
				
				
				//////////////////////////////////////////////
				/// 
				///			SWIMMING
				/// 
				//////////////////////////////////////////////
				
				if(Swimming)
				{
					// While swimming, forward means run (zForce 6), and every other action is
					// cancelled.
					actionRun		= actionForward;
					
					actionLeft		= false;
					actionRight		= false;
					
					actionChangeWeapon	= false;
					actionUseHands		= false;
					actionAttack1		= false;
					
					actionJetPackUp 	  = false;
					actionChangeJetPackState  = false;
				}
			}
		}
		
		/// <summary>
		/// In killing state with AICanAttack set, the AI attacks if the main character is alive and
		/// it either has guns or is within stoppingDistance + 0.5. Its weapon state is set
		/// directly, with no arming animation.
		/// </summary>
		private void CheckAIControls()
		{
			if( alive && weAreAI )
			{
				switch(AIState)
				{
				case cAIState.peace:
					break;
				case cAIState.killing:
					if(AICanAttack)
					{
						actionAttack1 = MainManager.MAIN_MANAGER.mainCharacter.GetAlive() && (AICanShoot || distanceToMainCharacter <= mainAgent.stoppingDistance + 0.5f);
						
						if(AICanShoot == true)
							weaponState = cWeaponState.armed;
						else
							weaponState = cWeaponState.notArmed;
					}
					break;
				}
			}
		}



		/// <summary>
		/// Checks the first weaponList.Count entries of the saved unlock table for the value 1; an
		/// empty weapon list returns false.
		/// </summary>
		public bool WeHaveUnlockedWeapons()
		{
			for(int i=0;i<weaponList.Count; i++)
			{
				if(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns 0 when nothing is unlocked, the same as for the first slot, so callers check
		/// WeHaveUnlockedWeapons first.
		/// </summary>
		public int GetFirstUnlockedWeaponIndex()
		{
			for(int i=0;i<weaponList.Count; i++)
			{
				if(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
				{
					return i;
				}
			}

			return 0;
		}

		/// <summary>
		/// Handles one frame of actions in a fixed order: clear the flags, fill them, step the
		/// weapon state machine, then set velocity unless an attack, hit, car animation or weapon
		/// swap blocks movement.
		/// </summary>
		private void CheckActions()
		{
			// Guardamos la velocidad en Y del muñeco
			Vector3 velAux = mainRigidBody.velocity;
			// Only the vertical velocity is kept, so a blocked character stops horizontally but
			// still falls.
			velAux.x = 0;
			velAux.z = 0;
			
			int zForce = 0;
			int xForce = 0;
			
			//////////////////////////////////////////////
			/// 
			///			ACTIONS
			/// 
			//////////////////////////////////////////////
			
			// Movements
			actionForward = false;
			actionBackward = false;
			actionLeft = false;
			actionRight = false;
			actionRun = false;
			
			// Weapons and attacks
			actionChangeWeapon = false;
			actionUseHands = false;
			actionAttack1 = false;
			
			// JetPack
			actionJetPackUp = false;
			actionChangeJetPackState = false;
			

			
			CheckManualControls();
			CheckAIControls();
				
			bool pedAttacking = false;
			// && binds before ||, so receivingShoot blocks movement only for AI; attacking and the
			// car flags block it for everyone.
			if( weAreAI && receivingShoot || attacking || openCarDoor || enteringTheCar ||
				leavingTheCar)
			{
				pedAttacking = true;
			}
			
			// JETPACK
			bool tmpJetPackEnabled = false;
			// Running is cancelled in flight; forward speed then comes from
			// jetpackSpeedMultiplier.
			if(JetPack != null && JetPackEnabled && !Swimming)
			{
				tmpJetPackEnabled = true;
				actionRun = false;
			}
				
			// Mandamos al actor a diferentes estados dependiendo de las acciones
			switch(weaponState)
			{
			case(cWeaponState.armed):
				// Vamos por lo de arriba
				if(actionAttack1 && weaponAttackTimer <= 0 && weaponList.Count > 0)
				{
					// We restar the shoot timer
					weaponAttackTimer = weaponList[actualWeaponIndex].timeBetweenShoots;
					
					// Shoot one bullet of the actual selected kind
					WeaponManager.WEAPON_MANAGER.ShootNewPhyBullet(weAreAI, this, weaponList[actualWeaponIndex], "CheckManualControls");
					spine1ExtraRotationSpline.Restart();
				}
				else if(actionChangeWeapon)
				{
					// Steps to the next unlocked index. Going past the end wraps the index to 0
					// and holsters instead. For example, with unlocks [1,0,1], index 0 goes to 2,
					// and index 2 holsters with the index reset to 0.
					bool searching = true;
					bool foundUnlockedWeapon = false;
					while(searching)
					{
						actualWeaponIndex++;

						if(actualWeaponIndex >= weaponList.Count)
						{
							searching = false;
							actualWeaponIndex = 0;
						}
						else if(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[actualWeaponIndex] == 1)
						{
							searching = false;
							foundUnlockedWeapon = true;
						}
					}
					if(foundUnlockedWeapon)
					{
						actualAnimationName = "EquipRifle";
						weaponState = cWeaponState.arming;
					}
					else
					{
						actualAnimationName = "HolsterRifle";
						weaponState = cWeaponState.disarming;
					}
				}
				else if(actionUseHands)
				{
					// Using hands holsters the weapon and resets the selection to slot 0.
					actualWeaponIndex = 0;

					actualAnimationName = "HolsterRifle";
					weaponState = cWeaponState.disarming;
				}
				break;
			case(cWeaponState.shooting):
				// Shooting returns to armed once the current animation nearly ends.
				AnimatorStateInfo tmpInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);
				if(tmpInfo.normalizedTime > 0.99f)
				{
					weaponState = cWeaponState.armed;
				}
				break;
			case(cWeaponState.notArmed):
				// Vamos por lo de arriba

				if(actionAttack1)
				{
					// A new punch starts only when no punch is already running.
					if(!attacking)
					{
						attacking = true;
						
						weCanDoManualAttackNow = true;
					}
				}
				else if(actionChangeWeapon && WeHaveUnlockedWeapons())
				{
					// Drawing from unarmed picks the first unlocked slot, which has just been
					// confirmed to exist.
					actualWeaponIndex = GetFirstUnlockedWeaponIndex();
					
					actualAnimationName = "EquipRifle";
					weaponState = cWeaponState.arming;

				}
				break;
			case(cWeaponState.arming):
				AnimatorStateInfo tmpInfo2 = mainAnimator.GetCurrentAnimatorStateInfo(0);
				if(tmpInfo2.normalizedTime > 0.99f)
				{
					weaponState = cWeaponState.armed;
				}
				// Movement is blocked during arming and disarming, unless flying with the jetpack.
				pedAttacking = !tmpJetPackEnabled;
				break;
			case(cWeaponState.reloading):
				break;
			case(cWeaponState.disarming):
				AnimatorStateInfo tmpInfo3 = mainAnimator.GetCurrentAnimatorStateInfo(0);
				if(tmpInfo3.normalizedTime > 0.99f)
				{
					weaponState = cWeaponState.notArmed;
				}
				pedAttacking = !tmpJetPackEnabled;
				break;
			}

			// Only one direction applies per frame, in the order forward, backward, left, right.
			// Speeds are run 6, walk 2, back -4 and strafe ±2, and the jetpack multiplier scales
			// only forward and back; for example, running at multiplier 10 gives 60.
			if(!pedAttacking)
			{
				// Y miramos que tipo de aceleraciones: RUN o WALK
				if(actionForward)
				{
					if(actionRun)
					{
						zForce = 6;
						pedState = cPedState.running;
					}
					else
					{
						pedState = cPedState.walkingForward;
						zForce = 2;
					}
				}
				else if(actionBackward)
				{
					pedState = cPedState.walkingBackward;
					zForce = -4;
				}
				else if(actionLeft)
				{
					pedState = cPedState.strafeLeft;
					xForce = -2;
				}
				else if(actionRight)
				{
					pedState = cPedState.strafeRight;
					xForce = 2;
				}
				
				// Seteo la velocidad otra vez
				velAux = jetpackSpeedMultiplier * zForce * transform.forward + xForce * transform.right;
				// Vertical velocity is kept so gravity and jetpack thrust still apply.
				velAux.y = mainRigidBody.velocity.y;
			}

			

			// Ponemos este asunto en 0!!!!!!!
			mainRigidBody.angularVelocity = Vector3.zero;



			// Ponemos Mierdas
			mainRigidBody.velocity = velAux;
		}
		
		/// <summary>
		/// Moves the camera focus toward the shooting or normal anchor with a lerp factor of 2 ×
		/// deltaTime, about 0.033 per frame at 60 fps. While armed, the touchpad also pitches
		/// Spine2.
		/// </summary>
		private void UpdateMainFocus()
		{
			float timePassed = 2 * Time.deltaTime;
			
			if(weaponState != cWeaponState.notArmed)
			{
				mainFocus.transform.position = Vector3.Lerp(mainFocus.transform.position,
					mainFocusShooting.transform.position + focusOffset,
					timePassed);
				mainFocus.transform.rotation = Quaternion.Lerp(mainFocus.transform.rotation,
					mainFocusShooting.transform.rotation,
					timePassed);
				
				float touchpadY = CrossPlatformInputManager.GetAxis("MoveTouchpad_Y");
				
				// The touchpad adds 0.01 of height and 1 degree of spine pitch per unit of axis.
				focusOffset.y += 0.01f * touchpadY;
				spine2Rotation.z += 1 * touchpadY;

				float maxSpine2Rotation = 30;
				if(MainDefines.FPS_CAMERA)
				{
					maxSpine2Rotation = 15;
				}

				// A step past the limit is undone instead of clamped. For example, 29.5 plus an
				// input of 1 is 30.5, which is over 30, so the value returns to 29.5.
				if(spine2Rotation.z > maxSpine2Rotation || spine2Rotation.z < -maxSpine2Rotation)
				{
					focusOffset.y -= 0.01f * touchpadY;
					spine2Rotation.z -= 1 * touchpadY;
				}
				
				// The camera look target follows the spine pitch; 30 degrees gives a 0.3 offset.
				cameraLookAtExtraOffset.y = 0.01f * spine2Rotation.z;
				
				// Lo clampeamos bieb
				focusOffset.y = Mathf.Clamp(focusOffset.y,-0.1f,0.1f);
				focusOffset.y = 0.0f;
				
				spine1ExtraRotationSpline.UpdateUntilEnd(10000 * Time.deltaTime);
			}
			else
			{
				mainFocus.transform.position = Vector3.Lerp(mainFocus.transform.position,
					mainFocusNormal.transform.position + focusOffset,
					timePassed);
				mainFocus.transform.rotation = Quaternion.Lerp(mainFocus.transform.rotation,
					mainFocusNormal.transform.rotation,
					timePassed);
				
				
				// When unarmed, the focus offset and spine pitch ease back to zero.
				focusOffset = Vector3.Lerp(focusOffset, Vector3.zero, timePassed);
				spine2Rotation = Vector3.Lerp(spine2Rotation, Vector3.zero, timePassed);
			}
		}
		
		public override bool GetCrossHairEnabled()
		{
			return GetArmed();
		}
		
		/// <summary>
		/// Counts as armed in both the armed and shooting states; the crosshair uses the same test.
		/// </summary>
		public override bool GetArmed()
		{
			return weaponState == cWeaponState.armed || weaponState == cWeaponState.shooting;
		}
		
		public override bool Swimming
		{
			get
			{
				return swimmingCounter > 0;
			}
		}
		
		/// <summary>
		/// Below a height of 220, holding thrust adds 20 units/s² upward. At 220 or above, upward
		/// speed is damped by 1.5 × v × dt, and height is hard-capped at 270 on every frame.
		/// Without a jetpack, the flight multiplier and tilt are reset.
		/// </summary>
		private void UpdateJetPack()
		{
			if(JetPack != null)
			{
				Vector3 tmpPos = transform.position;
				
				if(JetPackEnabled && !Swimming)
				{
					if(actionJetPackUp)
					{
						Vector3 tmpVel = mainRigidBody.velocity;
						
						if(tmpPos.y >= 220)
						{
							if(tmpVel.y > 0)
								tmpVel.y -= 1.5f * tmpVel.y * Time.deltaTime;
						}
						else
						{
							tmpVel.y += 20 * Time.deltaTime;
						}
						
						mainRigidBody.velocity = tmpVel;
					}
					
					JetPack.GetComponent<JetPack>().SetState(true, actionJetPackUp);
					
					// The wobble advances only while the jetpack is enabled and restarts from its
					// first point when it is off.
					jetpackMovementSpline.Update(1000 * Time.deltaTime);
				}
				else
				{
					JetPack.GetComponent<JetPack>().SetState(false,false);
					jetpackMovementSpline.Restart();
				}
				
				if(tmpPos.y >= 270)
				{
					tmpPos.y = 270f;
				}
				
				transform.position = tmpPos;
			}
			else
			{
				jetpackSpeedMultiplier = 1;
				pedBaseRotation.x = 0;
			}
		}
		
		void Update()
		{
			// Nothing runs until a main manager and main character exist.
			if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
			{
				bool tmpCanPathfind = true;
				
				if(weAreAI)
				{
					// The distance is computed before CheckActions and the AI rules, so both use
					// this frame's value.
					distanceToMainCharacter = Vector3.Distance(transform.position, MainManager.MAIN_MANAGER.mainCharacter.transform.position);
					// Without a valid NavMesh position, the state switch below is skipped and the
					// animation name stays as it was.
					tmpCanPathfind = mainAgent.isOnNavMesh && mainAgent.isActiveAndEnabled;
				}
				
				// First check the actions we have to perform
				CheckActions();
				
				// In FPS mode the player is forced back to armed after the weapon state machine
				// has run.
				if(!weAreAI && MainDefines.FPS_CAMERA)
				{
					weaponState = cWeaponState.armed;
				}
				
				// Aqui es donde vamos a ponernos en neutral, cuando no estemos atacando ni nada
				// cambiamos de estado y de animacion en este porque segun el estado haremos una cosa u otra
				
				PedBaseLocalPositionOffset = Vector3.zero;
				
				// Solo cambiamos de estado o preferencias si podemos usar NavMesh
				if(tmpCanPathfind)
				{
					// pedState picks the armed or unarmed loop. The arming, disarming and shooting
					// states set no name here, so the previous one stays.
					switch(pedState)
					{
					case(cPedState.idle):
						// Chequeamos si tenemos que cambiar de estado
						ChangeStateIfNeededForAI();
						
						if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_Idle";
						else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "vincent@idlenormal";
						break;
					case(cPedState.walkingForward):
						// Chequeamos si tenemos que cambiar de estado
						ChangeStateIfNeededForAI();
						
						if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_WalkFwdLoop";
						else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "walking 0";
						break;
					case(cPedState.walkingBackward):
						if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_WalkBwdLoop 0";
						else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "RunBackward";
						break;
					case(cPedState.running):
						// Chequeamos si tenemos que cambiar de estado
						ChangeStateIfNeededForAI();
						
						if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_RunFwdLoop";
						else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "RunForward";
						break;
					case(cPedState.strafeLeft):
						if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_StrafeLeftLoop";
						else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "strafeLeft";
						break;
					case(cPedState.strafeRight):
						if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_StrafeRightLoop";
						else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "strafeRight";
						break;
					case(cPedState.runningFromUs):
						// Chequeamos si tenemos que cambiar de estado
						ChangeStateIfNeededForAI();
						
						if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_StrafeLeftLoop";
						else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "running";
						break;
					}

					//////////////////////////////////////////////
					/// 
					///			JETPACK
					/// 
					//////////////////////////////////////////////
					
					if(JetPack != null)
					{
						// Flying forward while unarmed raises the multiplier by 0.5/s up to 10,
						// which takes 18 s from 1. At 10, the tilt grows 60°/s up to 60. Otherwise
						// backward resets the multiplier to 1 or it decays by 1/s, and the tilt
						// falls 120°/s. With the jetpack off, the multiplier decays by 13/s.
						bool airborne = false;
						if(JetPackEnabled && !Swimming)
						{
							if(actionForward && weaponState != cWeaponState.armed)
							{
								jetpackSpeedMultiplier += 0.5f * Time.deltaTime;
								if(jetpackSpeedMultiplier >= 10)
								{
									jetpackSpeedMultiplier = 10;
								}

								if(jetpackSpeedMultiplier >= 10)
								{
									pedBaseRotation.x += 60 * Time.deltaTime;
									if(pedBaseRotation.x >= 60)
									{
										pedBaseRotation.x = 60;
									}
								}
							}
							else
							{
								if(actionBackward)
								{
									jetpackSpeedMultiplier = 1;
								}
								else
								{
									jetpackSpeedMultiplier -= Time.deltaTime;
									if(jetpackSpeedMultiplier <= 1)
									{
										jetpackSpeedMultiplier = 1;
									}
								}

								pedBaseRotation.x -= 120 * Time.deltaTime;
								if(pedBaseRotation.x <= 0)
								{
									pedBaseRotation.x = 0;
								}
							}
							
							airborne = true;
						}
						else
						{
							pedBaseRotation.x -= 120 * Time.deltaTime;
							if(pedBaseRotation.x <= 0)
							{
								pedBaseRotation.x = 0;
							}

							jetpackSpeedMultiplier -= 13 * Time.deltaTime;
							if(jetpackSpeedMultiplier <= 1)
							{
								jetpackSpeedMultiplier = 1;
							}
						}
						
						// Miramos si estamos tocando suelo
						RaycastHit groundHit;
						// More than 4 m of clearance below the jetpack also counts as airborne,
						// even with the jetpack off, which switches to the idle animation. If the
						// ray hits nothing, the value is left unchanged.
						if(Physics.Raycast(JetPack.transform.position, -Vector3.up, out groundHit))
						{
							if(groundHit.distance > 4)
								airborne = true;
						}
						
						if(airborne)
						{
							if(weaponState == cWeaponState.armed)
							actualAnimationName = "Rifle_Idle";
							else if(weaponState == cWeaponState.notArmed)
							actualAnimationName = "vincent@idlenormal";
						}
					}
				}
				
				// Clampeamos las animaciones y si estamos vivos esta ya funciona independientemene del estado
				mainAnimator.applyRootMotion = false;
				// The animator runs only while alive, so a corpse stays as posed by the ragdoll.
				mainAnimator.enabled = alive;
				
				// While dead and off-screen, the mode alternates every frame between AlwaysAnimate
				// and CullCompletely, because the counter flips between 1 and 0. Otherwise it
				// stays CullCompletely. The H_DDS_CrowdRes child needs a Renderer.
				if(!alive && !H_DDS_CrowdRes.GetComponent<Renderer>().isVisible && cullCounter > 0)
				{
					cullCounter--;
					mainAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
				}
				else
				{
					cullCounter = 1;
					mainAnimator.cullingMode = AnimatorCullingMode.CullCompletely;
				}
				
				// The attack flag is copied before the punch block below can clear it, so the fist
				// colliders stay on for the frame the punch ends.
				bool tmpManualAttack = false;
				if(attacking)
					tmpManualAttack = true;
				
				// Aqui hacemos las comprobaciones pertinentes a las acciones que estamos haciendo
				// o estamos realizando de forma continuada
				//////////////////////////////////////////////
				/// 
				///			INSIDE_CAR_BUSINESS
				/// 
				//////////////////////////////////////////////
				if(openCarDoor || leavingTheCar || enteringTheCar)
				{
					// When several car flags are set, the last one checked wins: leaving, then
					// entering, then opening.
					AnimatorStateInfo tmpState = mainAnimator.GetCurrentAnimatorStateInfo(0);
					if(tmpState.normalizedTime > 0.99f)
					{
						openCarDoor = false;
						enteringTheCar = false;
						leavingTheCar = false;
					}
					if(openCarDoor)
						actualAnimationName = "OpenLeftCar";
					
					if(enteringTheCar)
						actualAnimationName = "InLeftCar";
					
					if(leavingTheCar)
						actualAnimationName = "OutLeftCar";
				}
				else
				{
					//////////////////////////////////////////////
					/// 
					///			RECEIVING_SHOOTS
					/// 
					//////////////////////////////////////////////
					if(receivingShoot)
					{
						// The hit reaction stays on until the current animation nearly ends.
						AnimatorStateInfo tmpState = mainAnimator.GetCurrentAnimatorStateInfo(0);
						if(tmpState.normalizedTime > 0.99f)
						{
							receivingShoot = false;
						}
						actualAnimationName = "Rifle_Hit_L_2";
					}
					//////////////////////////////////////////////
					/// 
					///			SWIMMING
					/// 
					//////////////////////////////////////////////
					if(Swimming)
					{
						// Swimming forces the character unarmed. A forward crawl lifts the model
						// by 1; otherwise it bobs between -0.2 and -0.3, one way per second.
						weaponState = cWeaponState.notArmed;
						if(actionForward)
						{
							actualAnimationName = "Swim_Crawl";
							PedBaseLocalPositionOffset = 1f * Vector3.up;
						}
						else
						{
							PedBaseLocalPositionOffset = (-0.2f - Mathf.PingPong(0.1f * Time.time, 0.1f)) * Vector3.up;
						}
					}
					//////////////////////////////////////////////
					/// 
					///			MANUAL_ATTACKING
					/// 
					//////////////////////////////////////////////
					else if(attacking)
					{
						AnimatorStateInfo tmpState = mainAnimator.GetCurrentAnimatorStateInfo(0);
						if(tmpState.normalizedTime > 0.99f)
						{
							attacking = false;
							
							// Chooses the next punch: integers 0 to 99 give a 10% chance of the
							// uppercut (0) and 90% of the cross (1).
							if(UnityEngine.Random.Range(0,100) < 10)
							{
								actualPunchAnimation = 0;
							}
							else
							{
								actualPunchAnimation = 1;
							}
						}
						
						// Aqui miramos si llevamos un arma de esas
						if(weHaveAHandWeapon)
						{
							actualAnimationName = "Rifle_Grenade_Throw_Far";
						}
						else
						{
							switch(actualPunchAnimation)
							{
							case(0):
								actualAnimationName = "vincent@standing left uppercut punch - loop";
								break;
							case(1):
								actualAnimationName = "vincent@a cross punch - loop";
								break;
							}
						}
					}
				}
				
				// For the FPS player, the animator is slowed to 0.1, and Play is forced every
				// frame, overriding every name chosen above.
				if( MainDefines.FPS_CAMERA && !weAreAI )
				{
					mainAnimator.speed = 0.1f;

					if(Swimming)
					{
						actualAnimationName = "walking";
					}
					else
					{
						actualAnimationName = "Rifle_Idle";
					}

					mainAnimator.Play(actualAnimationName);
				}
				else if(Swimming)
				{
					// While swimming, the switch is instant.
					mainAnimator.CrossFade(actualAnimationName, 0);
				}
				else
				{
					AnimatorStateInfo currentState  = mainAnimator.GetCurrentAnimatorStateInfo(0);
					// A crossfade starts only when no transition is running and the state differs,
					// so repeating the same name does not restart the clip.
					if(!mainAnimator.IsInTransition(0) && !currentState.IsName(actualAnimationName))
					{
						mainAnimator.CrossFade(actualAnimationName, 0.02f);
					}
				}
				
				// Only a living AI uses the agent; the player moves through its rigidbody.
				mainAgent.enabled = weAreAI && alive;
				
				// Hit reactions and punches stop the agent in place.
				if(receivingShoot || attacking)
					actualAgentSpeed = 0;
				
				mainAgent.speed = actualAgentSpeed;


				if(weAreAI)
				{
					smoothMouseLook.enabled = false;
				}
				else
				{
					// Mouse look needs this object to be the main character, alive and not in the
					// special camera.
					bool isMainCharacter = MainManager.MAIN_MANAGER.mainCharacter.gameObject == gameObject;
					bool mouseLookAllowed = !weAreAI && alive && !EnableSpecialCamera;
					
					smoothMouseLook.enabled = isMainCharacter && mouseLookAllowed;
				}
				
				// Vamos con lo del MainFocus
				UpdateMainFocus();
				
				RetrieveWeaponList();
				
				// While disarming, visibility is left alone so the holster animation still shows
				// the gun. Otherwise only the selected weapon shows, and only while armed and
				// alive; the fists show only when unarmed.
				if(weaponState != cWeaponState.disarming)
				{
					// Modificamos el arma que estamos llevando en nuestro caso solo una
					for(int i=0; i<weaponList.Count; i++)
						weaponList[i].gameObject.SetActive((i == actualWeaponIndex) && weaponState != cWeaponState.notArmed && GetAlive());
					
					// Vamos a LLamar los manualWeapons para decir que si o que no
					if(ManualWeaponMain)
					{
						ManualWeaponMain.gameObject.SetActive(weaponState == cWeaponState.notArmed);
						
						// The main hand's timer runs only during uppercuts and clears
						// weCanDoManualAttackNow after 1 s. Its collider stays on for the whole
						// punch.
						if(tmpManualAttack && actualPunchAnimation == 0)
						{
							counterForManualWeaponMain += Time.deltaTime;
							
							if( counterForManualWeaponMain >= 1)
							{
								weCanDoManualAttackNow = false;
							}
						}
						else
						{
							counterForManualWeaponMain = 0;
							weCanDoManualAttackNow = false;
						}

						ManualWeaponMain.gameObject.GetComponent<Collider>().enabled = tmpManualAttack;
					}
					if(ManualWeaponSecondary)
					{
						ManualWeaponSecondary.gameObject.SetActive(weaponState == cWeaponState.notArmed);
						
						// The secondary hand's timer runs only during cross punches and clears the
						// flag after 0.25 s.
						if(tmpManualAttack && actualPunchAnimation == 1)
						{
							counterForManualWeaponSecondary += Time.deltaTime;
							
							if( counterForManualWeaponSecondary >= 0.25f)
							{
								weCanDoManualAttackNow = false;
							}
						}
						else
						{
							counterForManualWeaponSecondary = 0;
							weCanDoManualAttackNow = false;
						}

						ManualWeaponSecondary.gameObject.GetComponent<Collider>().enabled = tmpManualAttack;
					}
				}

				//////////////////////////////////////////////
				/// 
				///			JETPACK
				/// 
				//////////////////////////////////////////////
				
				UpdateJetPack();
				
				
				// Activamos nuestro collider si estamos vivos, en caso contrario lo desactivamos
				mainCollider.enabled = alive && !EnableSpecialCamera;

				// The player's body becomes kinematic when dead or in the special camera, matching
				// the disabled collider.
				if(!weAreAI)
					mainRigidBody.isKinematic = !alive || EnableSpecialCamera;
				
				// LateUpdate may overwrite this offset with the jetpack wobble.
				PedBase.localPosition = PedBaseLocalPositionOffset;
				
				// Counters
				counterInStates -= Time.deltaTime;
				// Timers run down every frame. swimmingCounter goes negative until the next water
				// contact resets it.
				weaponAttackTimer -= Time.deltaTime;
				swimmingCounter -= Time.deltaTime;

				if(!weAreAI && MainDefines.FPS_CAMERA)
				{
					// In FPS mode, once a second has passed, the "Generic" child is reparented
					// under Weapons on every following frame.
					FPSCameraStabilizationCounter -= Time.deltaTime;
					if(FPSCameraStabilizationCounter <= 0)
					{
						Transform genericTransform = BasicFunctions.GetTransformInChildsByName(transform, "Generic");
						genericTransform.parent = Weapons.transform;
					}
				}
			}
		}
	}
}
