/*
 * Holds a weapon's tuning values as editable fields and finds its launch point, a child named
 * weaponLaunchZone, in Start.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class GenericWeapon : MonoBehaviour 
	{

		private Transform weaponLaunchZone;
		public float dispersionFactor = 1f;
		public float timeBetweenShoots = 0.1f;
		public float damage = 25;
		public float numberOfBullesPerShoot = 25;
		public float actualBullets = 32;
		public float maxBullets = 128;
		public int price = 100;



		// Use this for initialization
		private void Start () 
		{
			

			weaponLaunchZone = BasicFunctions.GetTransformInChildsByName(transform,"weaponLaunchZone");

		

		}
	
		public Transform GetActualWeaponLaunchZone()
		{
			// Null before Start has run, or when no child with that name exists.
			return weaponLaunchZone;
		}

		

		


	
	}
}
