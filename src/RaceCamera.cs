/*
 * Follow camera registered in the static RACE_CAMERA. Each Update, HandleCameraType copies offsets
 * and field of view from the main character, cycles the view on the ChangeCamera button and sets
 * distance, height and damping for the active view. Each FixedUpdate then either parents the
 * camera to one of the character's mount transforms or, in normal and flying views, places it
 * behind the target with damped yaw and height. Both steps depend on MainManager.MAIN_MANAGER and
 * its mainCharacter, and Update runs the tuning only while target is set.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class RaceCamera : MonoBehaviour 
	{
		public static RaceCamera RACE_CAMERA = null;

		/// <summary>
		/// The integer order matters: normal is 0 and inverseFrontal is 5, and HandleCameraType
		/// wraps by index.
		/// </summary>
		public enum CameraType{normal, flying, frontal, interior, wheel, inverseFrontal};
		
		public Transform target;
		public CameraType cameraType = CameraType.normal;
		public Vector3 positionOffset = Vector3.zero;
		public Vector3 lookAtOffset = Vector3.zero;
		public Vector3 lookAtExtraOffset = Vector3.zero;
		
		/// <summary>
		/// Follow-mode tuning, overwritten by HandleCameraType according to the view and the kind
		/// of controllable being driven.
		/// </summary>
		private float minHeight = 0.0f;
		private float lateralDistance = 0.0f;
		private float maxHeight=2.0f;
		private float height= 1.0f;
		private float distance = 7.0f;
		private float heightDamping = 9.0f;
		private float rotationDamping = 9.0f;
		private Vector3 actualRotation = Vector3.zero;
		private Vector3 extraRotationTarget = Vector3.zero;
		private Vector3 extraRotationActual = Vector3.zero;
		private bool rotationAllowed = false;
		/// <summary>
		/// Disabled in Start and switched on only through EnableGrayScale.
		/// </summary>
		UnityStandardAssets.ImageEffects.Grayscale grayScale;

		void Start() 
		{
			RACE_CAMERA = this;
			this.grayScale = this.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();
			this.grayScale.enabled = false;
		}

		public void EnableGrayScale()
		{
			// The effect turns on only when MainDefines.GRAY_WASTED is true.
			this.grayScale.enabled = MainDefines.GRAY_WASTED;
		}

		private void HandleCameraType()
		{
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter) {
				int cameraTypeIndex = (int)this.cameraType;

				// Offsets and FOV are copied every frame, so switching to another controllable
				// changes the framing at once.
				this.positionOffset = MainManager.MAIN_MANAGER.mainCharacter.cameraPositionOffset;
				this.lookAtOffset = MainManager.MAIN_MANAGER.mainCharacter.cameraLookAtOffset;
				this.lookAtExtraOffset = MainManager.MAIN_MANAGER.mainCharacter.cameraLookAtExtraOffset;
				this.GetComponent<Camera>().fieldOfView = MainManager.MAIN_MANAGER.mainCharacter.cameraFOV;

				if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("ChangeCamera")) {
					cameraTypeIndex = cameraTypeIndex + 1;
				}

				// Wraps after the last view: pressing the button in inverseFrontal (5) gives 6,
				// which becomes 0, normal.
				if (cameraTypeIndex > 5) {
					cameraTypeIndex = 0;
				}

				this.cameraType = (CameraType)cameraTypeIndex;

				// The FPS setting overrides any manual choice: pedestrians always get the interior
				// view and every other controllable gets the frontal view.
				if (MainDefines.FPS_CAMERA) {
					this.cameraType = CameraType.normal;
					if (MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.pedestrian) {
						this.cameraType = CameraType.interior;
					} else {
						this.cameraType = CameraType.frontal;
					}
				}

				// Views attached to a mount only need a short near clip plane; their distance and
				// damping values are left untouched.
				if (this.cameraType == CameraType.frontal) {
					this.GetComponent<Camera>().nearClipPlane = 0.1f;
				} else if (this.cameraType == CameraType.interior) {
					this.GetComponent<Camera>().nearClipPlane = 0.1f;
				} else if (this.cameraType == CameraType.wheel) {
					this.GetComponent<Camera>().nearClipPlane = 0.1f;
				} else if (this.cameraType == CameraType.inverseFrontal) {
					this.GetComponent<Camera>().nearClipPlane = 0.1f;
				} else {
					switch (this.cameraType) {
					case CameraType.normal:
						switch (MainManager.MAIN_MANAGER.mainCharacter.controllableType) {
						case GenericControllable.cControllableType.boat:
						case GenericControllable.cControllableType.animal:
							minHeight = 0.0f;
							maxHeight = 2.0f;
							distance = 7.0f;
							heightDamping = 9.0f;
							rotationDamping = 9.0f;
							lateralDistance = 0.0f;
							this.GetComponent<Camera>().nearClipPlane = 0.1f;
							break;
						case GenericControllable.cControllableType.pedestrian:
							// On foot the camera sits 1.5 up and 1.5 back with near-instant height
							// damping, so the height snaps to the target. Only the yaw damping
							// differs: 40 when armed or when INSTANT_RACE_CAMERA is set, otherwise
							// 4.
							if (Pedestrian.MAIN_PEDESTRIAN.GetArmed()) {
								minHeight = 1.5f;
								maxHeight = 1.5f;
								distance = 1.5f;
								heightDamping = 999.0f;
								rotationDamping = 40f;
								lateralDistance = 0.0f;
								this.GetComponent<Camera>().nearClipPlane = 0.1f;
							} else {
								minHeight = 1.5f;
								maxHeight = 1.5f;
								distance = 1.5f;
								heightDamping = 999.0f;
								if (MainDefines.INSTANT_RACE_CAMERA) {
									rotationDamping = 40f;
								} else {
									rotationDamping = 4f;
								}

								lateralDistance = 0.0f;
								this.GetComponent<Camera>().nearClipPlane = 0.1f;
							}
							break;
						case GenericControllable.cControllableType.car:
						case GenericControllable.cControllableType.motorcycle:
							minHeight = 1.5f;
							maxHeight = 1.5f;
							distance = 4.5f;
							heightDamping = 9.0f;
							rotationDamping = 4.0f;
							lateralDistance = 0.0f;
							this.GetComponent<Camera>().nearClipPlane = 0.1f;
							break;
						case GenericControllable.cControllableType.plane:
						case GenericControllable.cControllableType.helicopter:
							minHeight = 1.5f;
							maxHeight = 1.5f;
							distance = 4.5f;
							heightDamping = 9.0f;
							rotationDamping = 4.0f;
							lateralDistance = 0.0f;
							this.GetComponent<Camera>().nearClipPlane = 0.1f;
							break;
						default:
							break;
						}
						break;
					// The overhead view sits 20 above and 10 behind with slow damping and a near
					// plane of 1.
					case CameraType.flying:
						minHeight = 20.0f;
						maxHeight = 20.0f;
						distance = 10.0f;
						heightDamping = 2.0f;
						rotationDamping = 2.0f;
						lateralDistance = 0.0f;
						this.GetComponent<Camera>().nearClipPlane = 1f;
						break;
					case CameraType.frontal:
						break;
					case CameraType.interior:
						break;
					case CameraType.wheel:
						break;
					case CameraType.inverseFrontal:
						break;
					default:
						break;
					}
				}
			}
		}

		void Update() 
		{
			if (this.target) {
				HandleCameraType();
			}
		}

		public virtual void FixedUpdate()
		{
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter) {
				// A special camera request takes precedence over the chosen view and uses the
				// inverse frontal mount, while still looking at the target.
				if (MainManager.MAIN_MANAGER.mainCharacter.EnableSpecialCamera) {
					this.transform.rotation = Quaternion.identity;
					this.transform.position = Vector3.zero;
					
					// The reset is repeated every step, so once the camera is parented the zeroed
					// local pose keeps it exactly on the mount.
					this.transform.localRotation = Quaternion.identity;
					this.transform.localPosition = Vector3.zero;
					
					
					this.transform.parent = MainManager.MAIN_MANAGER.mainCharacter.InverseFrontalCameraTransform;
					
					this.transform.LookAt(this.target.transform);
				} else if (this.cameraType == CameraType.frontal) {
					this.transform.rotation = Quaternion.identity;
					this.transform.position = Vector3.zero;
					
					this.transform.localRotation = Quaternion.identity;
					this.transform.localPosition = Vector3.zero;
					
					
					this.transform.parent = MainManager.MAIN_MANAGER.mainCharacter.FrontalCameraTransform;
				} else if (this.cameraType == CameraType.interior) {
					this.transform.rotation = Quaternion.identity;
					this.transform.position = Vector3.zero;
					
					this.transform.localRotation = Quaternion.identity;
					this.transform.localPosition = Vector3.zero;
					
					
					this.transform.parent = MainManager.MAIN_MANAGER.mainCharacter.InteriorCameraTransform;
				} else if (this.cameraType == CameraType.wheel) {
					this.transform.rotation = Quaternion.identity;
					this.transform.position = Vector3.zero;
					
					this.transform.localRotation = Quaternion.identity;
					this.transform.localPosition = Vector3.zero;
					
					
					this.transform.parent = MainManager.MAIN_MANAGER.mainCharacter.WheelCameraTransform;
				} else if (this.cameraType == CameraType.inverseFrontal) {
					this.transform.rotation = Quaternion.identity;
					this.transform.position = Vector3.zero;
					
					this.transform.localRotation = Quaternion.identity;
					this.transform.localPosition = Vector3.zero;
					
					
					this.transform.parent = MainManager.MAIN_MANAGER.mainCharacter.InverseFrontalCameraTransform;
				} else {
					// Normal and flying views detach from any mount before being placed in world
					// space.
					this.transform.parent = null;
					
					if (this.target) {
						// The extra rotation values built here do not feed into the placement
						// below.
						if (rotationAllowed) {
							float horizontal = Input.GetAxis("Horizontal");
							this.extraRotationTarget.y = 90 * horizontal;
							this.extraRotationActual = Vector3.Lerp(this.extraRotationActual, this.extraRotationTarget, 1.0f * Time.deltaTime);
							this.actualRotation += new Vector3(0, Input.GetAxis("Mouse X"), 0);
						}
						// Clamps height into [minHeight, maxHeight]. With the car values of 1.5
						// and 1.5, the starting height of 1.0 becomes 1.5.
						if (this.height > this.maxHeight) {
							this.height = this.maxHeight;
						}
						
						if (this.height < this.minHeight) {
							this.height = this.minHeight;
						}
						
						if (this.target) {
							float wantedYaw = this.target.eulerAngles.y;
							float wantedHeight = this.target.position.y + this.height + this.positionOffset.y;
							
							float currentYaw = this.transform.eulerAngles.y ;
							float currentHeight = this.transform.position.y;
							
							// Each step closes a fraction of the gap of rotationDamping *
							// deltaTime. With a damping of 4 and a step of 0.02 s, that is 8
							// percent of the remaining yaw difference.
							currentYaw = Mathf.LerpAngle(currentYaw, wantedYaw, this.rotationDamping * Time.deltaTime);
							currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * Time.deltaTime);
							
							Quaternion currentRotation = Quaternion.Euler(0, currentYaw, 0);
							
							// The camera is placed distance units behind the target along the
							// damped yaw, then shifted sideways along world right by
							// lateralDistance.
							this.transform.position = this.target.position + this.positionOffset;
							this.transform.position -= currentRotation * Vector3.forward * this.distance;
							
							this.transform.position += this.lateralDistance * Vector3.right;
							
							// Only the vertical coordinate uses the damped height; x and z follow
							// the target rigidly.
							this.transform.position = new Vector3(this.transform.position.x, currentHeight, this.transform.position.z);
							
							this.transform.LookAt(this.target.position + this.lookAtOffset + this.lookAtExtraOffset);
						}
					}
				}
			}
		}
    }
}
