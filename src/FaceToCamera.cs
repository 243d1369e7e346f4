/*
 * Turns the object to face the main camera each frame when one exists.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class FaceToCamera : MonoBehaviour 
	{
		void Update()
		{
			if(Camera.main)
			{
				this.transform.LookAt(Camera.main.transform);
			}
		}	
	}
}
