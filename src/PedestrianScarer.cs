/*
 * Trigger that calls Scare on any pedestrian that enters it.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class PedestrianScarer : MonoBehaviour 
	{
		void OnTriggerEnter(Collider col) 
		{
			Pedestrian pedestrian = col.GetComponent<Pedestrian>();
			if (pedestrian) {
				pedestrian.Scare();
			}
		}
	}
}
