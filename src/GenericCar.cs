/*
 * Fits a car built from VehicleParent, VehicleAssist, BasicInput and FollowAI to the
 * GenericVehicle interface. StartExtended caches those components and turns the AI off.
 * UpdateExtended brakes cars that have no player input, feeds the current speed to the pedestrian
 * killer and registers a minimap marker once. CheckActivation keeps physics on, and reactivates
 * the object, only within 50 units of the main character.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericCar : GenericVehicle
	{
		private VehicleParent vehicleParent;
		private VehicleAssist vehicleAssist;
		private BasicInput basicInput;
		private FollowAI followAI;

		public bool hasNitro;

		public bool automaticReactivation=true;

		/// <summary>
		/// One-shot flag, so AddSpecialCarIndicator is called once and only after the minimap
		/// manager exists.
		/// </summary>
		private bool addIndicatorToMinimap=true;

		protected override void StartExtended()
		{
			vehicleParent=GetComponent<VehicleParent>();
			vehicleAssist=GetComponent<VehicleAssist>();
			basicInput=GetComponent<BasicInput>();
			followAI=GetComponent<FollowAI>();

			if (followAI) {
				followAI.enabled=false;
			}
		}

		protected override void UpdateExtended()
		{
			if (!basicInput.enabled) {
				// A car with no player input holds the full e-brake.
				vehicleParent.SetEbrake(1.0f);
			}

			pedestrianKiller.damage=100.0f;
			// The killer's speed tracks the car's current velocity magnitude on every update.
			pedestrianKiller.speed=vehicleParent.velMag;

			if (addIndicatorToMinimap && MiniMapManager.MINIMAP_MANAGER) {
				addIndicatorToMinimap=false;
				MiniMapManager.MINIMAP_MANAGER.AddSpecialCarIndicator(this);
			}
		}

		public override bool GetMainPedestrianNear()
		{
			// The "near" prompt appears only when getting out is also allowed.
			return (MainPedestrianNearCounter > 0) && WeCanLeaveIt ();
		}

		public override bool GetHasNitro()
		{
			return hasNitro;
		}

		public override bool WeCanLeaveIt()
		{
			// We can leave the vehicle if we are on the ground, in case of falling in water, not
			if (Pedestrian.MAIN_PEDESTRIAN && Pedestrian.MAIN_PEDESTRIAN.Swimming) {
			
				return false;
			}

			// Getting out needs at least two grounded wheels.
			return vehicleParent.groundedWheels >= 2;
		}

		public override void EnableManualDriving(bool yes)
		{
			GetComponent<BasicInput>().enabled = yes;
			// Manual and AI driving are exclusive: turning one on turns the other off.
			GetComponent<FollowAI>().enabled = !yes;
		}

		public override void CheckActivation()
		{
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter) {
				float distToMainCharacter = Vector3.Distance (MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);

				if (controllableType == cControllableType.car) {
					// Physics runs only within 50 units; farther cars become kinematic so the
					// rigidbody stops simulating.
					vehicleParent.enabled = (distToMainCharacter < 50);
					vehicleAssist.enabled = vehicleParent.enabled;
					GetComponent<Rigidbody> ().isKinematic = !vehicleParent.enabled;
				}

				// Player input is enabled only on the car that is the main character.
				basicInput.enabled = (MainManager.MAIN_MANAGER.mainCharacter.gameObject == this.gameObject);

				if (distToMainCharacter < 50) {
					// Reactivation within range depends on automaticReactivation; beyond 50 units
					// the object is always deactivated.
					if (automaticReactivation && !this.gameObject.activeSelf) {
						this.gameObject.SetActive (true);
					}
				} else {
					this.gameObject.SetActive (false);
				}
			}
		}
		
	}
}
