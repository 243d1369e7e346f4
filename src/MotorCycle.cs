/*
 * Shows the rider model under PedBase only while this object's GenericCar is the main character,
 * holding the rider in the Idle-b animation.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class MotorCycle : MonoBehaviour 
	{


		private Transform PedBase;

		private Animator mainAnimator;


		private GenericCar genericCar;



		private void Start()
		{
			PedBase = BasicFunctions.GetTransformInChildsByName(transform,"PedBase");

			if(PedBase)
			{
			
				mainAnimator = PedBase.GetComponent<Animator>();


				genericCar = this.gameObject.GetComponent<GenericCar>();


				BasicFunctions.DesactivateChildsRigidBody(PedBase.transform);
			

			}
			else
			{
				
				// Without a PedBase child the component has nothing to drive, so it turns itself
				// off.
				enabled = false;
				
			}

		}



	
	
		private void Update () 
		{


			if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter && PedBase)
			{

				PedBase.gameObject.SetActive((MainManager.MAIN_MANAGER.mainCharacter == genericCar));

				// Crossfade time 0 snaps to Idle-b every frame, which keeps the rider in that
				// pose.
				mainAnimator.CrossFade("Idle-b",0);	



			}


		}
	}
}
