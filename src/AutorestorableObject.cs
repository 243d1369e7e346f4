/*
 * Holds a prop still until a vehicle hits it, then lets physics move it and snaps it back once the
 * main character is far enough away. Start saves the pose and makes the body kinematic. A
 * collision with anything under a GenericVehicle clears kinematic, and Update restores the pose
 * when the distance reaches the activation limit.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class AutorestorableObject : MonoBehaviour 
	{
		private Vector3
		basePosition;
		private Quaternion
		baseRotation;
		private Rigidbody
		mainRigidbody;
		
		void Start () 
		{
			this.basePosition = this.transform.position;
			this.baseRotation = this.transform.rotation;
			this.mainRigidbody = this.gameObject.GetComponent<Rigidbody> ();
			this.mainRigidbody.isKinematic = true;
			if (MainDefines.AUTORESTORABLE_OBJECTS_ALLOWED == false)
				this.enabled = false;
		}

		void OnCollisionEnter(Collision col)
		{
			if (MainDefines.AUTORESTORABLE_OBJECTS_ALLOWED == true) 
			{
				GenericVehicle auxGenericVehicle = BasicFunctions.GetParentGenericVehicle (col.transform);
				if (auxGenericVehicle != null) 
				{
					this.mainRigidbody.isKinematic = false;
				}
			}
		}

		void Update () 
		{
			// Non-kinematic means the prop has been hit and not yet restored.
			if (!this.mainRigidbody.isKinematic) 
			{
				float dist = Vector3.Distance (
					MainManager.MAIN_MANAGER.mainCharacter.transform.position,
					this.transform.position
				);
				if (dist >= MainDefines.AUTORESTORABLE_OBJECTS_ACTIVATION_DISTANCE) 
				{
					this.transform.position = this.basePosition;
					this.transform.rotation = this.baseRotation;
					this.mainRigidbody.isKinematic = true;
				}
			}
		}
	}
}
