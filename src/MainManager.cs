/*
 * Decides each frame whether the player controls the walking pedestrian or a vehicle, and animates
 * the switch between the two. Update reads the enter/exit button and runs UpdateWalking while the
 * pedestrian is in control, or UpdateInsideAVehicle for any vehicle type. It then points the race
 * camera at whatever is controlled. Each of the two methods advances its own step state at most
 * one step per frame, waiting on door and pedestrian flags, and resets the other's state so the
 * next transition starts from its first step. mainCharacter and lastRealVehicle are shared by
 * both, and the minimap reads mainCharacter through the static instance.
 */
namespace ZENVOVIK
{
	using UnityEngine;
	using UnityStandardAssets.CrossPlatformInput;

	public class MainManager : MonoBehaviour
	{
		public static MainManager MAIN_MANAGER = null;

		/// <summary>
		/// Steps of getting into a vehicle, taken in declared order by UpdateWalking; allDone is
		/// held until control passes to the vehicle.
		/// </summary>
		private enum EnteringVehicleState
		{
			positionateCorrectVehicle,
			positionatePlayer,
			openDoor,
			enterTheCar,
			closeDoor,
			allDone,
		}

		/// <summary>
		/// Steps of getting out, taken in declared order by UpdateInsideAVehicle; allDone matches
		/// no case there, and UpdateWalking sets catchingAction on every walking frame.
		/// </summary>
		private enum LeavingVehicleState
		{
			catchingAction,
			openDoor,
			leaveTheCar,
			closeDoor,
			positionatePlayer,
			allDone,
		}

		/// <summary>
		/// The object under player control; it starts as the pedestrian in Start and changes only
		/// at the end of an enter or exit sequence, or through ForceVehicle.
		/// </summary>
		public GenericControllable mainCharacter = null;
		private GenericControllable MainPedestrian = null;
		private RaceCamera RaceCamera = null;

		/// <summary>
		/// True only on the frame the button goes down, because every Update that runs clears it
		/// first.
		/// </summary>
		private bool actionEnterOrExitVehicle = false;

		private EnteringVehicleState enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;
		private LeavingVehicleState leavingVehicleState = LeavingVehicleState.allDone;
		/// <summary>
		/// Vehicle used by the current or last transition; when an impostor was approached, this is
		/// the real traffic vehicle swapped in for it.
		/// </summary>
		private GenericVehicle lastRealVehicle = null;

		private void Awake()
		{
			MAIN_MANAGER = this;
			// Time scale persists across scene loads in Unity, so it is set back to normal speed
			// here.
			Time.timeScale = 1.0f;
		}

		// Use this for initialization
		private void Start()
		{
			ConfigSaver.LoadIfNotExists();
			AdsManager.LoadIfNotExists();
			// Both objects are looked up by name, so the scene must contain objects named
			// MainPedestrian and RaceCamera carrying these components.
			this.MainPedestrian = GameObject.Find ("MainPedestrian").GetComponent<GenericControllable>();
			this.RaceCamera = GameObject.Find ("RaceCamera").GetComponent<RaceCamera>();
			this.mainCharacter = MainPedestrian;
		}

		public void ForceVehicle(GenericVehicle v)
		{
			// Hands control to a vehicle with no door sequence; lastRealVehicle is set as well, so
			// the exit steps have a vehicle to work on.
			this.mainCharacter = v;
			this.lastRealVehicle = v;
		}

		public void AddNewCash(int prize)
		{
			// Adds the prize to the saved total, shows for example "YOU EARNED 500$" for a prize
			// of 500 when an input manager exists, and writes the config at once.
			ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += prize;
			if(InputManager.INPUT_MANAGER)
			{
				InputManager.INPUT_MANAGER.ShowGenericInformation("YOU EARNED " + prize + "$", 1);
			}
			ConfigSaver.CONFIG_SAVER.SaveConfig();
		}

		public bool GetEnterOrExitVehicleButtonPosible()
		{
			// True when the controlled object allows leaving and is either already a vehicle
			// (exit) or a pedestrian with a vehicle close by (enter).
			if(this.mainCharacter.WeCanLeaveIt())
			{
				if(this.mainCharacter.controllableType != GenericControllable.cControllableType.pedestrian)
				{
					return true;
				}
				else
				{
					if(VehicleManager.VEHICLE_MANAGER && VehicleManager.VEHICLE_MANAGER.GetVehicleNearMainPedestrian())
					{
						return true;
					}
				}
			}
			return false;
		}

		private void UpdateInsideAVehicle()
		{
			// Keeps the entering sequence at its first step while driving, so the next walking
			// phase waits for a fresh button press.
			this.enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;

			switch(this.leavingVehicleState)
			{
			case(LeavingVehicleState.catchingAction)://Esperando pulsar para salir del vehículo
				// Swimming of the stored vehicle starts the exit without a button press; the
				// stored vehicle is then re-read from the controlled object.
				if(this.actionEnterOrExitVehicle || this.lastRealVehicle.Swimming)
				{
					this.lastRealVehicle = this.mainCharacter.GetComponent<GenericVehicle>();
					// Leaving a real vehicle that replaced an impostor marks the impostor as
					// replaced, zeroes both near-counters and drops the link.
					if(this.lastRealVehicle.ReplacedImpostor)
					{
						this.lastRealVehicle.ReplacedImpostor.ReplacedByReal = true;
						this.lastRealVehicle.MainPedestrianNearCounter = 0f;
						this.lastRealVehicle.ReplacedImpostor.MainPedestrianNearCounter = 0f;
						this.lastRealVehicle.ReplacedImpostor = null;
					}
					// The animated exit needs animations enabled, doors, a leavable vehicle and no
					// swimming; otherwise the pedestrian appears at the basic leaving position and
					// takes control in this same frame.
					if(MainDefines.ENTERING_CAR_ANIMATIONS && !this.lastRealVehicle.Swimming && this.lastRealVehicle.GetHasDoors() && this.lastRealVehicle.WeCanLeaveIt())
					{
						//También se activa la camara especial del peatón y del vehículo
						Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = true;
						this.lastRealVehicle.EnableSpecialCamera = true;

						//Activamos el peatón
						this.MainPedestrian.gameObject.SetActive(true);

						this.leavingVehicleState = LeavingVehicleState.openDoor;
					}
					else
					{
						//Colocamos el peatón en la posición de salida del vehículo y activamos dicho peatón
						this.MainPedestrian.transform.position = this.mainCharacter.GetBasicLeavingPosition();

						this.MainPedestrian.gameObject.SetActive(true);

						this.mainCharacter = this.MainPedestrian;
					}
				}
				break;

			case(LeavingVehicleState.openDoor)://Escucha para saber si se ha abierto la puerta
				// Proceeds once the pedestrian has cleared its own door flag and the vehicle's
				// OpenCarDoor returns true; the pedestrian is then seated inside to start walking
				// out.
				if(!Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor && this.lastRealVehicle.OpenCarDoor())
				{
					//Se coloca el peatón sentado dentro del vehículo
					Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar = true;
					Pedestrian.MAIN_PEDESTRIAN.transform.position = this.lastRealVehicle.GetPlayerTransformToSitInsideTheCar().position;
					Pedestrian.MAIN_PEDESTRIAN.transform.rotation = this.lastRealVehicle.GetPlayerTransformToSitInsideTheCar().rotation;

					this.leavingVehicleState = LeavingVehicleState.leaveTheCar;
				}
				break;

			case(LeavingVehicleState.leaveTheCar)://Se mueve el peatón hacia fuera hasta que termina de salir
				Vector3 posToGo = Pedestrian.MAIN_PEDESTRIAN.transform.position;
				// The target defaults to 2.5 units to the vehicle's left and 0.5 below its origin,
				// unless the vehicle provides a leaving transform.
				Vector3 finalPos = this.lastRealVehicle.transform.position - 2.5f * this.lastRealVehicle.transform.right - 0.5f * Vector3.up;
				if(this.lastRealVehicle.GetPlayerTransformToLeaveTheCar())
				{
					finalPos = this.lastRealVehicle.GetPlayerTransformToLeaveTheCar().position;
				}
				// A factor of 2*deltaTime eases the pedestrian toward the target; at 60 fps t is
				// about 0.033, so each frame covers about 3.3% of the remaining gap. The step ends
				// when LeavingTheCar clears, not when the position is reached.
				posToGo = Vector3.Lerp (posToGo, finalPos, 2f * Time.deltaTime);
				Pedestrian.MAIN_PEDESTRIAN.transform.position = posToGo;

				if(!Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar)
				{
					this.leavingVehicleState = LeavingVehicleState.closeDoor;
				}
				break;

			case(LeavingVehicleState.closeDoor)://Escucha para saber si se ha cerrado la puerta
				if(this.lastRealVehicle.CloseCarDoor())
				{
					this.leavingVehicleState = LeavingVehicleState.positionatePlayer;
				}
				break;

			case(LeavingVehicleState.positionatePlayer)://El peatón pasa a ser el mainCharacter
				Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = false;
				this.lastRealVehicle.EnableSpecialCamera = false;

				// Control returns to the pedestrian only here, after the door closes; until then
				// mainCharacter stays the vehicle, so this method keeps running each frame.
				this.mainCharacter = this.MainPedestrian;
				this.leavingVehicleState = LeavingVehicleState.allDone;
				break;
			}
		}

		private void UpdateWalking()
		{
			this.leavingVehicleState = LeavingVehicleState.catchingAction;

			switch(this.enteringVehicleState)
			{
			case(EnteringVehicleState.positionateCorrectVehicle):

				if(this.actionEnterOrExitVehicle)
				{
					GenericVehicle nearVehicle = VehicleManager.VEHICLE_MANAGER.GetVehicleNearMainPedestrian();
					if(nearVehicle)
					{
						this.lastRealVehicle = nearVehicle;
						// An impostor is swapped for the real traffic vehicle at its index, which
						// is placed at the impostor's pose, shown, and initialised by GetBasics
						// while the impostor is hidden.
						if(nearVehicle.Impostor)
						{
							nearVehicle.ReplacedByReal = true;
							int index = nearVehicle.GetComponent<VehicleImpostor>().realTrafficVehicleIndex;
							this.lastRealVehicle = VehicleManager.VEHICLE_MANAGER.GetRealVehicleByIndex(index).GetComponent<GenericVehicle>();
							this.lastRealVehicle.ReplacedImpostor = nearVehicle;
							this.lastRealVehicle.transform.position = nearVehicle.transform.position;
							this.lastRealVehicle.transform.rotation = nearVehicle.transform.rotation;
							nearVehicle.gameObject.SetActive(false);
							this.lastRealVehicle.gameObject.SetActive(true);

							this.lastRealVehicle.GetBasics();
						}

						if(MainDefines.ENTERING_CAR_ANIMATIONS && this.lastRealVehicle.GetHasDoors())
						{
							// Animated entry runs for leavable vehicles, impostors and
							// helicopters; any other vehicle is entered at once by hiding the
							// pedestrian.
							if(this.lastRealVehicle.WeCanLeaveIt() || nearVehicle.Impostor || nearVehicle.controllableType == GenericControllable.cControllableType.helicopter)
							{
								//También se activa la camara especial del peatón y del vehículo
								Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = true;
								this.lastRealVehicle.EnableSpecialCamera = true;

								this.enteringVehicleState = EnteringVehicleState.positionatePlayer;
							}
							else
							{
								this.MainPedestrian.gameObject.SetActive(false);
								this.mainCharacter = this.lastRealVehicle;
							}
						}
						else
						{
							this.MainPedestrian.gameObject.SetActive(false);
							this.mainCharacter = this.lastRealVehicle;
						}
					}
				}
				break;

			case(EnteringVehicleState.positionatePlayer)://Se posiciona al peatón en la posición de la puerta del coche al cual queremos entrar
				// Snaps the pedestrian to the door transform and raises its OpenCarDoor flag,
				// which the next step waits to see cleared.
				Pedestrian.MAIN_PEDESTRIAN.transform.position = this.lastRealVehicle.GetPlayerTransformToOpenDoor().position;
				Pedestrian.MAIN_PEDESTRIAN.transform.rotation = this.lastRealVehicle.GetPlayerTransformToOpenDoor().rotation;
				Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor = true;
				this.enteringVehicleState = EnteringVehicleState.openDoor;
				break;

			case(EnteringVehicleState.openDoor)://Se espera a que se abra la puerta
				if(!Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor && this.lastRealVehicle.OpenCarDoor())
				{
					Pedestrian.MAIN_PEDESTRIAN.EnteringTheCar = true;
					this.enteringVehicleState = EnteringVehicleState.enterTheCar;
				}
				break;

			case(EnteringVehicleState.enterTheCar)://Se mueve el peatón hacia el asiento del vehículo
				Vector3 posToGo = Pedestrian.MAIN_PEDESTRIAN.transform.position;
				// Uses the same 2*deltaTime easing toward the seat; the step finishes when the
				// pedestrian clears EnteringTheCar.
				posToGo = Vector3.Lerp (posToGo, this.lastRealVehicle.GetPlayerTransformToSitInsideTheCar().position, 2f * Time.deltaTime);
				Pedestrian.MAIN_PEDESTRIAN.transform.position = posToGo;

				if(!Pedestrian.MAIN_PEDESTRIAN.EnteringTheCar)
				{
					this.enteringVehicleState = EnteringVehicleState.closeDoor;
				}
				break;

			case(EnteringVehicleState.closeDoor)://Se espera a que se cierra la puerta para finalizar
				if(this.lastRealVehicle.CloseCarDoor())
				{
					// Control passes to the vehicle only after the door closes, and the camera's
					// FixedUpdate runs immediately so it follows the new target in this frame.
					this.enteringVehicleState = EnteringVehicleState.allDone;
					Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = false;
					this.lastRealVehicle.EnableSpecialCamera = false;

					this.MainPedestrian.gameObject.SetActive(false);
					this.mainCharacter = this.lastRealVehicle;
					ZENVOVIK.RaceCamera.RACE_CAMERA.FixedUpdate();
				}
				break;
			}
		}

		// Update is called once per frame
		private void Update()
		{
			// Ads update every frame; all other work is skipped when no vehicle manager exists.
			AdsManager.ADS_MANAGER.Update();
			if(VehicleManager.VEHICLE_MANAGER){

				this.actionEnterOrExitVehicle = false;
				if(CrossPlatformInputManager.GetButtonDown("EnterOrExitVehicle"))
				{
					Debug.Log("EnterOrExitVehicle");
					this.actionEnterOrExitVehicle = true;
				}

				switch (this.mainCharacter.controllableType) {

					case(GenericControllable.cControllableType.car):
					case(GenericControllable.cControllableType.motorcycle):
					case(GenericControllable.cControllableType.plane):
					case(GenericControllable.cControllableType.helicopter):
					case(GenericControllable.cControllableType.boat):
					case(GenericControllable.cControllableType.animal):
						this.UpdateInsideAVehicle ();
						break;
					case(GenericControllable.cControllableType.pedestrian):
						this.UpdateWalking ();
						break;
				}

				// The target is read after the state step, so a switch made this frame is followed
				// at once.
				this.RaceCamera.target = MAIN_MANAGER.mainCharacter.GetMainFocus ();

				if(MainDefines.FPS_CAMERA && MAIN_MANAGER.mainCharacter.controllableType != GenericControllable.cControllableType.pedestrian)
				{
					// With the FPS camera on, the camera is parented to the frontal transform of
					// any non-pedestrian.
					this.RaceCamera.transform.parent = MAIN_MANAGER.mainCharacter.FrontalCameraTransform;
				}
			}
		}
	}
}
