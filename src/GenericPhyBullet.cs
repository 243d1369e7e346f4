using UnityEngine;

namespace ZENVOVIK
{
	public class GenericPhyBullet : MonoBehaviour
	{
		private float lifeTime;

		// Use this for initialization
		void Start ()
		{	
		}

		public void Shoot (bool AIShoot,GameObject shooter, GenericWeapon weapon, float lifeTime)
		{
			PedestrianKiller pk = GetComponent<PedestrianKiller> ();
			pk.killer = shooter;
			this.lifeTime = lifeTime;

			// We launch the bullet
			Transform launchZone=null;

			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter) {
				launchZone = weapon.GetActualWeaponLaunchZone ();
			}

			pk.speed = 20;
			pk.damage = Random.Range (50, 100);
			pk.weAreABullet=true;

			if (launchZone) {
				Vector3 dispersionVector = (-weapon.dispersionFactor +  ( 2*weapon.dispersionFactor) * Random.Range(0,1000)/1000f) * Vector3.one;

				Vector3 rotationVector = launchZone.transform.up - 0.35f*Vector3.up;

				if (AIShoot) {
					rotationVector = ((MainManager.MAIN_MANAGER.mainCharacter.transform.position + 1.25f * Vector3.up + dispersionVector) - launchZone.transform.position).normalized;
				} else {
					Ray mray=Camera.main.ScreenPointToRay(new Vector2(0.5f*Screen.width,0.5f*Screen.height));
					RaycastHit mHit;
					if (Physics.Raycast(mray,out mHit,10000)) {
						rotationVector = ((mHit.point + dispersionVector) - launchZone.transform.position).normalized;
					}
				}

				transform.position = launchZone.position;
				GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
				GetComponent<Rigidbody> ().velocity = 40 * rotationVector;
				pk.bulletDirection = GetComponent<Rigidbody> ().velocity;
				transform.rotation = launchZone.rotation;

				GetComponent<TrailRenderer> ().ResetMissingScriptsFinderVariables (this);

			} else {
				print ("NOTE -> no launchZone defined, you have to add it");
			}
		}
		
		void OnCollisionEnter (Collision col)
		{
			// We can desaper the bullet
			if (lifeTime > 0) {
				lifeTime = 0.25f;
			}
		}

		void FixedUpdate ()
		{	
			GetComponent<TrailRenderer> ().enabled = false;

			lifeTime -= Time.deltaTime;
			if (lifeTime <= 0) {
				lifeTime = 0;
				this.gameObject.SetActive (false);
			}
		}
		
	}
}
