using UnityEngine;
using System.Collections.Generic;

namespace ZENVOVIK
{
	public class VehicleImpostor :  GenericVehicle
	{

		public int realTrafficVehicleIndex = 0; //this is auxiliar var to link to real in traffic manager in caseof signleplayer

		private Transform CarFloor;
		private bool hasToBeEnabled = false;
		private float counterToEnableRenderers = 0;
		private List<MeshRenderer> meshRendererList = new List<MeshRenderer>();

		protected override void StartExtended ()
		{
			this.impostor = true;

			CarFloor = BasicFunctions.GetTransformInChildsByName (this.transform,"CarFloor");
			if (CarFloor) {

			} else {
				Debug.Log("ERROR -> No CarFloor for " + this.name);
			}

			//----------PREPARE MESHES TO ENABLE
			MeshRenderer[] meshRenderers = this.GetComponentsInChildren<MeshRenderer> ();
			// Only renderers enabled at start are recorded, so ones hidden in the prefab stay
			// hidden when the list is re-enabled.
			for (int i =0; i<meshRenderers.Length; i++) {
				if(meshRenderers[i].enabled){
					meshRendererList.Add (meshRenderers [i]);
				}
			}

		}

		public override bool WeCanLeaveIt ()
		{
			return true;
		}

		public override Vector3 GetFloorPosition ()
		{
			// The ray starts 40 units above CarFloor so it begins above the ground under the car;
			// without CarFloor it starts one unit above RealPosition.
			if (CarFloor)
				return CarFloor.transform.position + 40 * Vector3.up;
			else			
				return this.RealPosition + UnityEngine.Vector3.up;
		}

		private void OnCollisionStay (Collision col)
		{
			DoOnCollision (col);
		}

		private void OnCollisionEnter (Collision col)
		{
			DoOnCollision (col);
		}

		private void DoOnCollision (Collision col)
		{
		}

		protected override void UpdateExtended ()
		{
			if (hasToBeEnabled) {
				counterToEnableRenderers -= Time.deltaTime;
			}
		}

		public override void CheckActivation ()
		{
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter) {

				float distanceToMainCharacter = Vector3.Distance (MainManager.MAIN_MANAGER.mainCharacter.transform.position, RealPosition);

				if (distanceToMainCharacter < MainDefines.VEHICLES_ACTIVATION_DISTANCE) {
					
					if (!this.gameObject.activeSelf && !ReplacedByReal) {
						this.gameObject.SetActive (true);

						RaycastHit hit;

						if (Physics.Raycast (GetFloorPosition (), -Vector3.up, out hit)) {
							Vector3 pos = transform.position;
							// The offset is scaled by the vertical part of the normal: a hit at y
							// 5 on flat ground with floorOffset 0.5 places the car at 5.5.
							pos.y = hit.point.y + this.floorOffset * hit.normal.y;
							this.transform.position = pos;
						}
					}

					if (hasToBeEnabled && !ReplacedByReal && counterToEnableRenderers <= 0) {
						hasToBeEnabled = false;
						for (int i = 0; i < meshRendererList.Count; i++) {
							meshRendererList [i].enabled = true;
						}
					}
					counterToEnableRenderers -= Time.deltaTime;
				} else {
					ReplacedByReal = false;
					if (this.gameObject.activeSelf) {
						this.gameObject.SetActive (false);

						for (int i = 0; i < meshRendererList.Count; i++) {
							meshRendererList [i].enabled = false;
						}
					}
					hasToBeEnabled = true;
					// Sets a 0.2 second delay before the renderers come back once the character is
					// near again; it is counted down here and in UpdateExtended.
					counterToEnableRenderers = 0.2f;
				}
			}

		}
	}

}
