/*
 * A trigger on a traffic vehicle that halts its TrafficContainer when something is in the way. The
 * main pedestrian always causes a 2 s stop. The main character's vehicle causes a 1 s stop only
 * while it is getting closer between frames.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class ObstacleDetector : MonoBehaviour 
	{

		private GenericVehicle parentGenericVehicle;

		private GenericVehicle lastDetectedVehicle;
		private float lastDetectedDistance = 0;


		private void Start()
		{

			parentGenericVehicle = transform.parent.GetComponent<GenericVehicle>();

			if(!parentGenericVehicle)
			{
				Debug.Log("ERROR -> No parentGenericVehicle found in "+this.name);
				// Deactivates itself because the trigger logic needs the parent vehicle.
				gameObject.SetActive(false);
			}
			
		}


		private void OnTriggerStay(Collider col)
		{
			
			if(col.name == "MainPedestrian")
			{

				if(parentGenericVehicle.TrafficContainer != null)
				{
					parentGenericVehicle.TrafficContainer.Stop(2f);
				}

			}
			else
			if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
			{

				GenericVehicle detectedVehicle = BasicFunctions.GetParentGenericVehicle(col.transform);
			
				if(detectedVehicle)
				{

					if(detectedVehicle.gameObject == MainManager.MAIN_MANAGER.mainCharacter.gameObject)
					{

					// The distance is compared only when the same vehicle was seen on an earlier
					// trigger frame; the first contact just records it. For example, a distance of
					// 5.0 followed by 4.2 is closing in and triggers Stop(1).
					if(lastDetectedVehicle && lastDetectedVehicle.gameObject == detectedVehicle.gameObject)
					{

							float actualDistance = Vector3.Distance(transform.position,detectedVehicle.gameObject.transform.position);

							if(actualDistance<lastDetectedDistance)
							{
								if(parentGenericVehicle.TrafficContainer != null)
								{
										parentGenericVehicle.TrafficContainer.Stop(1f);
								}

							}
							

							lastDetectedDistance = actualDistance;


						}


				
					lastDetectedVehicle = detectedVehicle;

			

					}

				}
				


			}
			
		}

		


		
		

	}
}
