/*
 * Marker component: a sea vehicle keeps its speed when it bumps colliders that carry it.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class SolidGroundForSeaVehicles : MonoBehaviour
	{
		public SolidGroundForSeaVehicles ()
		{
		}
	}
}
