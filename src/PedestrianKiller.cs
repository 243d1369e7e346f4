/*
 * Trigger volume that damages any pedestrian entering it, whether it belongs to a bullet, a hand
 * weapon or a vehicle. It ignores the object in killer, the GenericControllable it sits under and,
 * if asked, the main character, then calls Pedestrian.Hit with randomly reduced damage, plays the
 * attached AudioSource when Hit returns true, and remembers the victim in LastKilledPedestrian.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class PedestrianKiller : MonoBehaviour 
	{
		public float speed = 1.0f;
		public float damage = 25.0f;
		public float damageRandomSplitter = 1.0f;
		public bool weAreABullet = false;
		public bool handWeapon = false;
		public Vector3 bulletDirection = Vector3.zero;
		public bool affectsToMainCharacter = true;
		public bool freeCashGivers = true;
		public bool showBlood = true;
		public bool hidePedestrianOnDiying = false;
		public GameObject killer;
		
		private GenericControllable genericControllableParent;
		private Pedestrian lastKilledPedestrian;

		void Start() 
		{
			// Looked up once so the trigger never hurts the controllable it is mounted on.
			genericControllableParent = BasicFunctions.GetParentGenericControllable (this.transform);
		}

		public Pedestrian LastKilledPedestrian {
			get {
				return this.lastKilledPedestrian;
			}
			set {
				lastKilledPedestrian = value;
			}
		}

		void OnCollisionEnter(Collision col) 
		{

		}
		void OnTriggerEnter(Collider col) 
		{
			// No damage is dealt until a main pedestrian exists, because the main-character check
			// below reads it.
			if (Pedestrian.MAIN_PEDESTRIAN) {
				bool applyForce = true;
				if (col.gameObject == killer) { 
					applyForce = false; 
				}
				if (genericControllableParent && col.gameObject == genericControllableParent.gameObject) { 
					applyForce = false;
				}

				if (!affectsToMainCharacter) {
					if (Pedestrian.MAIN_PEDESTRIAN.gameObject == col.gameObject) {
						applyForce = false;
					}
				}

				if (applyForce) {
					Pedestrian pedestrian = col.GetComponent<Pedestrian>();
					if (pedestrian) {
						Vector3 hitOrigin = this.gameObject.transform.position;
						if (weAreABullet) {
							hitOrigin = hitOrigin - (0.1f * this.bulletDirection);
						}
						
						// Damage is divided by a random factor in [1, damageRandomSplitter]. With
						// damage 25 and a splitter of 2, a hit deals between 12.5 and 25, and a
						// splitter of 1 always gives exactly 25.
						float damageDivisor = Random.Range(1.0f, this.damageRandomSplitter);
						float realDamage = this.damage / damageDivisor;
						if (pedestrian.Hit(
							hitOrigin, 
							this.speed, 
							realDamage,
							this.freeCashGivers,
							this.showBlood,
							this.hidePedestrianOnDiying,
							"OnTriggerEnter from " + this.gameObject.name)) {
							if (this.GetComponent<AudioSource>()) {
								this.GetComponent<AudioSource>().Play();
							}
						}

						// Recorded after every hit on a pedestrian, whether or not Hit returned
						// true.
						lastKilledPedestrian = pedestrian;
					}
				}
			}
		}
	}
}
