/*
 * A child trigger that forwards main pedestrian contacts to the GenericVehicle on its parent,
 * keeping that vehicle's nearness countdown alive.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class ImpostorDetectorForPedestrians : MonoBehaviour 
	{

		private GenericVehicle parentGenericVehicle;

		// Use this for initialization
		private void Start () 
		{
		
			// Requires the direct parent to hold a GenericVehicle.
			parentGenericVehicle = transform.parent.GetComponent<GenericVehicle>();

		}


		private void OnTriggerStay(Collider col)
		{
			
			
			
			if(col.name == "MainPedestrian")
			{
				
				parentGenericVehicle.WarnThereIsAPedesitrianNear();
			}
		}


	}
}
