// Level 3's crocodile (--crocodile): an animal vehicle that makes itself the main character.
// It waits at (4, 0, 3), right of the pedestrian spawner at (0, 0, 3), its MainBody facing it
// (-x): a few steps forward bite that spawner's pedestrian. The pool lies behind it (x 30 to 90).
using UnityEngine;
using ZENVOVIK;

namespace Example
{
	public static partial class Levels
	{
		static void BuildCrocodile ()
		{
			// The root keeps its heading: MainBody turns and the root moves along MainBody's forward.
			GameObject croc = Build.Obj ("Crocodile", null, new Vector3 (4, 0, 3));
			BoxCollider box = Build.Collider (croc, new Vector3 (1.2f, 0.8f, 1.2f));
			box.center = new Vector3 (0, 0.4f, 0);
			Build.Body (croc).constraints = RigidbodyConstraints.FreezeRotation;
			Build.Sound (croc, "CrocodileBreath").loop = true;
			Crocodrile c = croc.AddComponent<Crocodrile> ();
			c.controllableType = GenericControllable.cControllableType.animal;
			c.floorOffset = 0.4f;

			GameObject body = Build.Obj ("MainBody", croc.transform);
			body.transform.localRotation = Quaternion.Euler (0, -90, 0);
			GameObject model = Build.Obj ("Model", body.transform);
			model.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("Crocodile");
			Animation anim = model.AddComponent<Animation> ();
			foreach (string clip in new[] { "idleStand", "walk", "run", "biteHigh", "walkBite", "runBite", "swim" })
				anim.AddClip (clip);
			// The jaws: where an eaten pedestrian's copy is held, and the trigger that bites.
			Build.Obj ("PlaceToEat", model.transform, new Vector3 (0, 0.5f, 1.8f));
			GameObject killer = Build.Obj ("PedestrianKiller", body.transform, new Vector3 (0, 0.5f, 1.6f));
			Build.Collider (killer, new Vector3 (1.6f, 1, 1.6f), true);
			PedestrianKiller bite = killer.AddComponent<PedestrianKiller> ();
			bite.speed = 5;
			bite.damage = 1000;
			bite.affectsToMainCharacter = false;
			bite.killer = croc;
			Build.Sound (killer, "Bite");

			// The player's figure riding it, shown while it is the main character.
			GameObject pedBase = Build.Obj ("PedBase", body.transform, new Vector3 (0, 0.6f, -0.3f));
			Build.Obj ("H_DDS_CrowdRes", pedBase.transform).AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("Rider");

			Build.Obj ("WaterSplashBig", body.transform, new Vector3 (0, 0.2f, 1)).AddComponent<ParticleSystem> ();
			Build.Obj ("BloodSplashBig", body.transform, new Vector3 (0, 0.5f, 1.8f)).AddComponent<ParticleSystem> ();
			Build.Sound (Build.Obj ("WaterSound", croc.transform), "Swim").loop = true;

			Build.Obj ("mainFocus", croc.transform, new Vector3 (0, 0.8f, 0));
			Build.Obj ("frontalCameraTransform", body.transform, new Vector3 (0, 0.8f, 1.5f));
			Build.Obj ("interiorCameraTransform", body.transform, new Vector3 (0, 1, 0));
			Build.Obj ("wheelCameraTransform", body.transform, new Vector3 (-0.8f, 0.2f, 0.5f));
			Build.Obj ("inverseFrontalCameraTransform", body.transform, new Vector3 (0, 0.8f, 2.5f)).transform.localRotation = Quaternion.Euler (0, 180, 0);
		}
	}
}
