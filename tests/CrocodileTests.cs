// J14: the crocodile (--crocodile) as the main character: moving, its animations, eating, swimming.
using UnityEngine;
using Xunit;
using ZENVOVIK;

namespace Tests
{
	/// <summary>
	/// The single test drives one continuous crocodile run, so each step starts from the position,
	/// prey and animation that the step before it left.
	/// </summary>
	public class CrocodileTests
	{
		/// <summary>
		/// Zeroing y before taking the magnitude counts only ground or water movement, so falling
		/// or bobbing adds nothing; a velocity of (3, -2, 4) gives 5.
		/// </summary>
		static float Speed (GameObject croc)
		{
			Vector3 v = croc.GetComponent<Rigidbody> ().velocity;
			v.y = 0;
			return v.magnitude;
		}

		[Fact]
		public void J14_CrocodileMovesEatsAPedestrianAndSwims ()
		{
			Play.Start (3, crocodile: true);
			GameObject croc = Play.Find ("Crocodile");
			Animation anim = BasicFunctions.GetTransformInChildsByName (croc.transform, "Model").GetComponent<Animation> ();
			Transform jaws = BasicFunctions.GetTransformInChildsByName (croc.transform, "PlaceToEat");
			Assert.Same (croc, MainManager.MAIN_MANAGER.mainCharacter.gameObject);
			// The bite is released before moving, so the forward walk that follows starts with no
			// attack held.
			Play.Do ("hold AnimalAttack");
			Assert.Equal ("biteHigh", anim.CurrentState);
			Play.Do ("release AnimalAttack");

			// The spawner's pedestrian stands ahead: walking forward bites it.
			Pedestrian victim = Play.Find ("Pedestrian_Male").GetComponent<Pedestrian> ();
			Play.Do ("hold AnimalForward", "wait 0.1");
			// The precision of 2 compares both speeds rounded to two decimals, so the walk must
			// come out at 4.00.
			Assert.Equal (4f, Speed (croc), 2);
			Assert.Equal ("walk", anim.CurrentState);
			// Half a second more of walking reaches the pedestrian ahead: the pedestrian's own
			// object is then inactive and dead, while the child of the same name under PlaceToEat
			// is active.
			Play.Do ("wait 0.5");
			Assert.False (victim.GetAlive ());
			Assert.False (victim.gameObject.activeSelf);
			Assert.True (BasicFunctions.GetTransformInChildsByName (jaws, "Pedestrian_Male").gameObject.activeSelf);
			Assert.True (BasicFunctions.GetTransformInChildsByName (croc.transform, "BloodSplashBig").gameObject.activeSelf);
			Assert.True (Play.Logged ("[sound] Crocodile: male_scream"));
			Assert.Equal ("walkBite", anim.CurrentState);
			// Running while carrying prey gives the bite variant of the run at a speed of 10.
			Play.Do ("release AnimalForward", "hold AnimalRun", "wait 0.1");
			Assert.Equal (10f, Speed (croc), 2);
			Assert.Equal ("runBite", anim.CurrentState);
			// After two seconds without input, running again shows the plain run, and the carried
			// body under the jaws is no longer active.
			Play.Do ("release AnimalRun", "wait 2", "hold AnimalRun");
			Assert.Equal ("run", anim.CurrentState);
			Assert.False (BasicFunctions.GetTransformInChildsByName (jaws, "Pedestrian_Male").gameObject.activeSelf);
			Assert.Same (croc, MainManager.MAIN_MANAGER.mainCharacter.gameObject);

			// Backing up at 3 takes it into the pool behind it, where it swims.
			Play.Do ("release AnimalRun", "hold AnimalBackward", "wait 0.1");
			// Backing up moves at 3 but plays the same walk state as going forward.
			Assert.Equal (3f, Speed (croc), 2);
			Assert.Equal ("walk", anim.CurrentState);
			// Thirteen seconds at 3 covers up to 39 units, enough to pass x = 32 into the pool,
			// where the state switches to swim.
			Play.Do ("wait 13");
			Assert.True (croc.transform.position.x > 32);
			Assert.Equal ("swim", anim.CurrentState);

			// Turning: MainBody turns while it moves; swimming forward splashes.
			Transform body = BasicFunctions.GetTransformInChildsByName (croc.transform, "MainBody");
			// The heading is stored before turning; DeltaAngle takes the shortest signed
			// difference, so 355 to 5 counts as 10 degrees rather than 350.
			float heading = body.eulerAngles.y;
			Play.Do ("release AnimalBackward", "hold AnimalForward", "hold AnimalRight", "wait 1");
			Assert.True (Mathf.Abs (Mathf.DeltaAngle (heading, body.eulerAngles.y)) > 5);
			Assert.True (BasicFunctions.GetTransformInChildsByName (croc.transform, "WaterSplashBig").gameObject.activeSelf);
			Assert.True (Play.Logged ("Play WaterSound"));
		}
	}
}
