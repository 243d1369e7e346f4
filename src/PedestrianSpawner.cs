/*
 * Marker component holding a linked pedestrian; it runs no logic of its own.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class PedestrianSpawner : MonoBehaviour 
	{
		public Pedestrian linkedPedestrian;

		void Start() 
		{

		}
	}
}
