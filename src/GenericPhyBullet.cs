/*
 * Fires a physics bullet. Shoot sets up the PedestrianKiller as a bullet and aims from the
 * weapon's launch zone. An AI shot aims at the main character; a player shot aims at whatever lies
 * under the screen center. FixedUpdate counts lifeTime down and deactivates the object rather than
 * destroying it, and a collision cuts the remaining life to 0.25 seconds.
 */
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
			PedestrianKiller pedestrianKiller = GetComponent<PedestrianKiller> ();
			pedestrianKiller.killer = shooter;
			this.lifeTime = lifeTime;

			// We launch the bullet
			Transform launchZone=null;

			// The launch zone is looked up only while a main character exists; otherwise nothing
			// is fired and the note below is printed.
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter) {
				launchZone = weapon.GetActualWeaponLaunchZone ();
			}

			pedestrianKiller.speed = 20;
			// The integer overload excludes the upper bound, so damage is 50 to 99.
			pedestrianKiller.damage = Random.Range (50, 100);
			pedestrianKiller.weAreABullet=true;

			if (launchZone) {
				// One random scalar in [-f, f) is used on all three axes. Example: f = 0.5 and a
				// draw of 750 gives -0.5 + 1.0*0.75 = 0.25, so the offset is (0.25, 0.25, 0.25).
				Vector3 dispersionVector = (-weapon.dispersionFactor +  ( 2*weapon.dispersionFactor) * Random.Range(0,1000)/1000f) * Vector3.one;

				// Fallback direction when a player's aim ray hits nothing: the launch zone's up
				// axis tilted downward, not normalized.
				Vector3 shootDirection = launchZone.transform.up - 0.35f*Vector3.up;

				if (AIShoot) {
					// AI shots aim 1.25 units above the main character's position.
					shootDirection = ((MainManager.MAIN_MANAGER.mainCharacter.transform.position + 1.25f * Vector3.up + dispersionVector) - launchZone.transform.position).normalized;
				} else {
					// The aim ray goes through the screen center and reaches 10000 units.
					Ray aimRay=Camera.main.ScreenPointToRay(new Vector2(0.5f*Screen.width,0.5f*Screen.height));
					RaycastHit aimHit;
					if (Physics.Raycast(aimRay,out aimHit,10000)) {
						shootDirection = ((aimHit.point + dispersionVector) - launchZone.transform.position).normalized;
					}
				}

				transform.position = launchZone.position;
				GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
				// Speed is 40 for normalized directions; the fallback direction is not normalized,
				// so its speed can differ.
				GetComponent<Rigidbody> ().velocity = 40 * shootDirection;
				pedestrianKiller.bulletDirection = GetComponent<Rigidbody> ().velocity;
				transform.rotation = launchZone.rotation;

				GetComponent<TrailRenderer> ().ResetTrail (this);

			} else {
				print ("NOTE -> no launchZone defined, you have to add it");
			}
		}
		
		void OnCollisionEnter (Collision col)
		{
			// We can desaper the bullet
			if (lifeTime > 0) {
				// Only a bullet that still has life is shortened; a spent one is not revived.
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
