// Level 3's player, HUD and managers, played from the start with the virtual buttons (J4–J6, J8,
// J19–J21, J23, J24).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;

namespace Tests
{
	/// <summary>
	/// Each test plays level 3 from its start; Play.Do turns the typed press, hold, axis and wait
	/// commands into virtual input and time.
	/// </summary>
	public class PlayerTests
	{
		/// <summary>
		/// The player is looked up on each use, so it always refers to the current run's object.
		/// </summary>
		static GameObject Player { get { return Obj ("MainPedestrian"); } }

		// Inactive objects too.
		static GameObject Obj (string name) { return Engine.Objects.First (o => o.name == name); }

		/// <summary>
		/// Reads the current state of the Animator on the player's PedBase child, the name that the
		/// movement checks compare.
		/// </summary>
		static string Anim { get { return Player.transform.Find ("PedBase").GetComponent<Animator> ().CurrentState; } }

		static string Text (string name) { return Obj (name).GetComponent<Text> ().text; }

		/// <summary>
		/// The screen listing puts each shown element on its own line after two spaces, so
		/// requiring that exact form stops one name from matching only part of a longer line.
		/// </summary>
		static bool Shows (string element) { return Play.Do ("screen").Contains ("  " + element + "\n"); }

		/// <summary>
		/// The progress held by the current ConfigSaver singleton, which Play.Start clears and
		/// which each run creates again.
		/// </summary>
		static ConfigParameters Saved { get { return ConfigSaver.CONFIG_SAVER.parameters; } }

		// The AI pedestrian beside the start, set the given distance in front of the player.
		static Pedestrian NearInFront (float distance)
		{
			// Places the pedestrian the given distance along the player's facing; 0.9 keeps it
			// within punch reach, 3 is beyond it.
			GameObject near = Obj ("Pedestrian_Near");
			near.transform.position = Player.transform.position + distance * Player.transform.forward;
			return near.GetComponent<Pedestrian> ();
		}

		// Pause, watch a video for 2000$, unlock the selected weapon, continue.
		static void UnlockWeapon (int button)
		{
			// Setting Ready makes the video pay out; the weapon is unlocked before Continue leaves
			// the pause.
			Advertisement.Ready = true;
			Play.Do ("press Pause", "press WeaponButton_" + button, "press WatchOneVideoButton", "press UnlockButton", "press ContinueButton");
		}

		[Fact]
		public void J4_OnFootWalksRunsBacksStrafesTurnsAndTheCameraFollows ()
		{
			Play.Start ();
			// A stick at 0.6 gives the walking state; a full stick below runs about 6 units a
			// second, and backing up covers about 4, with the camera held behind at a height of
			// about 1.5.
			Play.Do ("axis Joystick_Vertical 0.6", "wait 1");
			Assert.Equal ("walking 0", Anim);
			float z = Player.transform.position.z;
			Assert.InRange (z, 1.5f, 2.5f);
			Transform cam = Obj ("RaceCamera").transform;
			Assert.True (cam.position.z < z - 1 && Math.Abs (cam.position.y - 1.5f) < 0.2f);
			Play.Do ("axis Joystick_Vertical 1", "wait 1");
			Assert.Equal ("RunForward", Anim);
			Assert.InRange (Player.transform.position.z - z, 5.5f, 6.5f);
			z = Player.transform.position.z;
			Play.Do ("axis Joystick_Vertical -1", "wait 1");
			Assert.Equal ("RunBackward", Anim);
			Assert.InRange (z - Player.transform.position.z, 3.5f, 4.5f);
			Play.Do ("axis Joystick_Vertical 0", "axis Joystick_Horizontal -1", "wait 1");
			Assert.Equal ("strafeLeft", Anim);
			Assert.InRange (Player.transform.position.x, -2.5f, -1.5f);
			Play.Do ("axis Joystick_Horizontal 1", "wait 0.5");
			Assert.Equal ("strafeRight", Anim);
			// A second of turning followed by two idle seconds leaves the player facing about 90
			// degrees and idle, with the camera swung round behind it.
			Play.Do ("axis Joystick_Horizontal 0", "axis MoveTouchpad_X 1", "wait 1", "axis MoveTouchpad_X 0", "wait 2");
			Assert.Equal ("vincent@idlenormal", Anim);
			Assert.InRange (Player.transform.eulerAngles.y, 80f, 100f);
			Assert.True (cam.position.x < Player.transform.position.x - 1, "the camera swings round behind");
		}

		[Fact]
		public void J5_MeleePunchesHurtThenKillAPedestrianWhoDropsCash ()
		{
			Play.Start ();
			// The kill counter is static and survives runs, so the check below compares it against
			// this starting value.
			int killed = PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART;
			Pedestrian near = NearInFront (0.9f);
			Play.Do ("hold Attack1Button", "wait 0.3");
			Assert.StartsWith ("vincent@", Anim);
			// A single punch hurts without killing, so life stays between 1 and 99.
			Assert.InRange (near.Life, 1, 99);
			Assert.True (Play.Logged ("ManualWeapon: punch"));
			// A hit one fights back or runs off; it is brought back in reach for each punch.
			for (int i = 0; i < 6 && near.GetAlive (); i++) {
				Play.Do ("wait 0.6");
				NearInFront (0.9f);
				Play.Do ("hold Attack1Button", "wait 1.2", "release Attack1Button");
			}
			Assert.False (near.GetAlive ());
			Assert.Equal (killed + 1, PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART);
			Assert.True (Play.Logged ("Pedestrian_Near: male_scream_"));
			// A death leaves a cash giver active and moves a blood mark away from the origin.
			Assert.Contains (Obj ("_CASH_GIVERS").transform.Cast<Transform> (), g => g.gameObject.activeSelf);
			Assert.Contains (Obj ("_BLOOD").transform.Cast<Transform> (), b => b.position != Vector3.zero);
		}

		[Fact]
		public void J6_AnArmedPlayerShootsAndHurtsAndUseHandsHolsters ()
		{
			Play.Start ();
			// The weapon switch stays hidden until a weapon has been unlocked.
			Assert.False (Shows ("ChangeWeapon"));
			UnlockWeapon (1);
			Assert.True (Shows ("ChangeWeapon"));
			Play.Do ("press ChangeWeapon", "wait 0.2");
			Assert.Equal ("EquipRifle", Anim);
			Play.Do ("wait 1");
			// Once armed, the HUD swaps the punch button for the shoot, hands and crosshair
			// elements.
			Assert.True (Shows ("ShootButton") && Shows ("UseHandsButton") && Shows ("Crosshair"));
			Assert.False (Shows ("Attack1Button"));
			// At 3 units the pedestrian is beyond punch reach, so any lost life comes from the
			// bullets.
			Pedestrian near = NearInFront (3f);
			// The Attack1Button input still fires while armed, even though that button is hidden,
			// and the shot is logged for the pistol.
			Play.Do ("hold Attack1Button", "wait 0.1");
			Assert.True (Play.Logged ("Pistol: pistol_shot"));
			Assert.Contains (Obj ("PHY_BULLETS").transform.Cast<Transform> (), b => b.gameObject.activeSelf);
			// The muzzle light is a spawned clone, so it is searched for among all objects by its
			// clone name.
			Assert.Contains (Engine.Objects, o => o.name == "ShootLight(Clone)" && o.activeInHierarchy);
			Play.Do ("wait 1", "release Attack1Button");
			Assert.True (near.Life < 100);
			// Using hands holsters the weapon, and after 1.2 s the melee HUD is back.
			Play.Do ("press UseHands", "wait 1.2");
			Assert.True (Shows ("Attack1Button"));
			Assert.False (Shows ("ShootButton") || Shows ("Crosshair"));
		}

		[Fact]
		public void J8_JetpackLiftsWithParticlesAndSoundAndBuildsForwardSpeed ()
		{
			Play.Start ();
			// The jetpack has to be switched on before holding up lifts the player; the sound runs
			// at pitch 2 while lifting.
			Play.Do ("press ChangeJetPackStateButton", "hold JetPackUPButton", "wait 2");
			Assert.True (Player.transform.position.y > 10);
			Assert.True (Obj ("BurnParticleLeft").GetComponent<ParticleSystem> ().isPlaying);
			AudioSource sound = Obj ("JetpackSound").GetComponent<AudioSource> ();
			Assert.True (sound.isPlaying);
			Assert.Equal (2f, sound.pitch);
			Play.Do ("release JetPackUPButton", "axis Joystick_Vertical 1", "wait 1");
			// Forward speed is sampled after one second and must be more than 1 higher three
			// seconds later, so the speed keeps building.
			float early = Player.GetComponent<Rigidbody> ().velocity.z;
			Play.Do ("wait 3");
			Assert.True (Player.GetComponent<Rigidbody> ().velocity.z > early + 1);
			// Switching the jetpack off stops the sound and particles, and four seconds let the
			// player fall to the ground.
			Play.Do ("axis Joystick_Vertical 0", "press ChangeJetPackStateButton", "wait 4");
			Assert.False (sound.isPlaying || Obj ("BurnParticleLeft").GetComponent<ParticleSystem> ().isPlaying);
			Assert.True (Player.transform.position.y < 0.1f);
		}

		[Fact]
		public void J19_PauseShowsTheWeaponShopAndSellsWeaponsAndMedkits ()
		{
			Play.Start ();
			// Weapon button N maps to unlock index N-1: the shotgun on button 2 is index 1, and
			// button 1 is index 0 in the save test.
			Play.Do ("press Pause", "press WeaponButton_2", "wait 2");
			Assert.Equal (0f, Time.timeScale);
			Assert.True (Shows ("PauseBG"));
			Assert.Equal ("Shotgun", Text ("SeletecWeaponNameText"));
			Assert.StartsWith ("Dispersion... 0.3\nSpeed... 1\nDamage... 25", Text ("SeletecWeaponDescriptionText"));
			Assert.Equal ("1500$", Text ("SeletecWeaponPrice"));
			Play.Do ("press UnlockButton");
			// With no cash the 1500$ shotgun is refused and stays locked.
			Assert.Equal ("You don't have\nenough money!", Text ("PauseInformationText"));
			Assert.Equal (0, Saved.listOfUnlockedWeapons [1]);
			Play.Do ("press GetMedkitButton");
			Assert.Equal ("You don't need\nmedkits!", Text ("PauseInformationText"));
			// With no ad ready, watching earns nothing.
			Play.Do ("press WatchOneVideoButton", "press WatchTwoVideosButton");
			Assert.Equal (0, Saved.actualTotalCash);
			Advertisement.Ready = true;
			Play.Do ("press WatchOneVideoButton", "press WatchTwoVideosButton", "press UnlockButton");
			Assert.Equal (1, Saved.listOfUnlockedWeapons [1]);
			// Cash ends at 3000 after paying 1500, so the two watches earned 4500 in all.
			Assert.Equal (3000, Saved.actualTotalCash);
			Assert.False (Shows ("UnlockButton"));
			// At 40 life a medkit is sold: life goes to 100 and cash drops from 3000 to 2500, a
			// cost of 500.
			Pedestrian.MAIN_PEDESTRIAN.Life = 40;
			Play.Do ("press GetMedkitButton");
			Assert.Equal (100, Pedestrian.MAIN_PEDESTRIAN.Life);
			Assert.Equal (2500, Saved.actualTotalCash);
			Play.Do ("press ContinueButton", "wait 0.1");
			Assert.Equal (1f, Time.timeScale);
			Assert.False (Shows ("PauseBG"));
			// Back from the pause menu loads the menu level.
			Play.Do ("press Pause", "press BackButton", "wait 0.5");
			Assert.Equal (1, Application.loadedLevel);
		}

		[Fact]
		public void J20_StoreSellsPropertiesAndOutfitsCycleThroughTheUnlockedOnes ()
		{
			Play.Start ();
			// Property button N maps to index N-1: button 2 is index 1 here, and button 11 below
			// is index 10.
			Play.Do ("press Store", "press PropertiesButton", "press PropertyButton_2", "wait 1");
			Assert.Equal (0f, Time.timeScale);
			Assert.True (Shows ("StoreBG") && Shows ("StoreUnlockButton"));
			Assert.Equal ("DOWNTOWN FLAT", Text ("SeletecStoreNameText"));
			Assert.Equal ("5000$", Text ("SeletecStorePrice"));
			Play.Do ("press StoreUnlockButton");
			Assert.Equal ("You don't have\nenough money!", Text ("StoreInformationText"));
			Play.Do ("press StoreWatchOneVideoButton", "press StoreWatchTwoVideosButton");
			Assert.Equal (0, Saved.actualTotalCash);
			Advertisement.Ready = true;
			Play.Do ("press StoreWatchTwoVideosButton", "press StoreWatchTwoVideosButton", "press StoreUnlockButton");
			Assert.Equal (1, Saved.listOfUnlockedProperties [1]);
			Assert.False (Obj ("PropertyButton_2").transform.Find ("Locked").gameObject.activeSelf);
			// The generic material is stored so the outfit cycle can be checked for coming back to
			// the same material.
			Material generic = Obj ("H_DDS_CrowdRes").GetComponent<Renderer> ().sharedMaterial;
			Play.Do ("press ChangeOutfitButton", "wait 0.1");
			Assert.Equal ("GENERIC", Text ("SelectedOutfitText"));
			Play.Do ("press StoreWatchTwoVideosButton", "press CustomOutfitButton", "press PropertyButton_11", "press StoreUnlockButton");
			Assert.Equal (1, Saved.listOfUnlockedProperties [10]);
			// With one outfit unlocked the cycle has two entries: GENERIC, then DRAKE with its
			// material, and one more press at 593 wraps back to the generic material.
			Play.Do ("press ChangeOutfitButton", "wait 0.1");
			Assert.Equal ("DRAKE", Text ("SelectedOutfitText"));
			Assert.Equal ("Outfit_Drake", Obj ("H_DDS_CrowdRes").GetComponent<Renderer> ().sharedMaterial.name);
			Play.Do ("press ChangeOutfitButton", "press StoreContinueButton", "wait 0.1");
			Assert.Same (generic, Obj ("H_DDS_CrowdRes").GetComponent<Renderer> ().sharedMaterial);
			Assert.Equal (1f, Time.timeScale);
			Assert.False (Shows ("StoreBG"));
		}

		[Fact]
		public void J21_CashWeaponsPropertiesAndOutfitComeBackFromTheSaveFolder ()
		{
			// Both starts share this folder, so the second run reads what the first one saved
			// before quitting.
			string save = Play.NewSaveFolder ();
			Play.Start (save: save);
			UnlockWeapon (1);
			Play.Do ("press Store", "press StoreWatchOneVideoButton", "press CustomOutfitButton", "press PropertyButton_10", "press StoreUnlockButton", "press ChangeOutfitButton", "press StoreContinueButton", "quit");
			Play.Start (save: save);
			Assert.Equal (1500, Saved.actualTotalCash);
			Assert.Equal (1, Saved.listOfUnlockedWeapons [0]);
			Assert.Equal (1, Saved.listOfUnlockedProperties [9]);
			Assert.Equal (1, Saved.selectedOufit);
			// The unlocked weapon shows the switch button from the start of the reloaded run.
			Assert.True (Shows ("ChangeWeapon"));
			Play.Do ("press Store", "wait 0.1");
			Assert.Equal ("YAKUZA", Text ("SelectedOutfitText"));
			// An empty file starts from zero.
			File.WriteAllText (Directory.GetFiles (save).Single (), "");
			Play.Start (save: save);
			Assert.Equal (0, Saved.listOfUnlockedWeapons [0]);
			Assert.Equal (0, Saved.selectedOufit);
			Assert.Equal ("0$", Text ("TotalCashText"));
		}

		[Fact]
		public void J23_MinimapIndicatorsStayNearThePlayersArrowAndTheCameraFollows ()
		{
			Play.Start ();
			// Half a turn right, then a run clear of the missions.
			Play.Do ("axis MoveTouchpad_X 1", "wait 0.5", "axis MoveTouchpad_X 0", "axis Joystick_Vertical 1", "wait 2", "axis Joystick_Vertical 0", "wait 0.5");
			Vector3 p = Player.transform.position;
			Transform[] all = Obj ("_INDICATORS").transform.Cast<Transform> ().ToArray ();
			Transform arrow = all.Single (t => t.name == "MiniMapArrow(Clone)");
			// The arrow sits at the player's x and z at a height of 350, the map camera follows
			// above the player, and the fog lies at 380.
			Assert.Equal (new Vector3 (p.x, 350, p.z), arrow.position);
			Transform cam = Obj ("MiniMapCamera").transform;
			Assert.Equal (p.x, cam.position.x, 2);
			Assert.Equal (p.z, cam.position.z, 2);
			Assert.Equal (380f, all.Single (t => t.name == "MiniMapFog(Clone)").position.y);
			Transform[] marks = all.Where (t => t.name == "MiniMapCar(Clone)" || t.name == "MiniMapPlace(Clone)").ToArray ();
			Assert.NotEmpty (marks);
			// Each car or place mark lies at height 300 and within 30 units of the player
			// horizontally, with 0.01 allowed for rounding.
			foreach (Transform m in marks) {
				Assert.Equal (300f, m.position.y);
				Assert.True (new Vector2 (m.position.x - p.x, m.position.z - p.z).magnitude <= 30.01f);
			}
			// Not bought yet: the bought property's mark is moved far away.
			Assert.Equal (99999f * Vector3.one, all.Single (t => t.name == "MiniMapBought(Clone)").position);
		}

		[Fact]
		public void J24_ChangeCameraCyclesTheViewsAndEnteringACarUsesTheSpecialCamera ()
		{
			Play.Start ();
			RaceCamera cam = RaceCamera.RACE_CAMERA;
			// Entry i is the camera's expected parent name after i presses; index 0 is never read.
			string[] mounts = { null, null, "frontalCameraTransform", "interiorCameraTransform", "wheelCameraTransform", "inverseFrontalCameraTransform", null };
			for (int i = 1; i <= 6; i++) {
				Play.Do ("press ChangeCamera", "wait 0.5");
				// The type is i modulo 6, so the sixth press wraps to type 0 with no parent; for
				// example, i = 3 gives type 3 on interiorCameraTransform.
				Assert.Equal ((RaceCamera.CameraType)(i % 6), cam.cameraType);
				Assert.Equal (mounts [i], cam.transform.parent ? cam.transform.parent.name : null);
				if (i == 1)
					Assert.True (cam.transform.position.y > 10, "the flying view is high up");
			}
			Play.Do ("wait 1");
			// Back on type 0, one second settles the camera at the walking height of about 1.5.
			Assert.InRange (cam.transform.position.y, 1.4f, 1.6f);
			// A second of walking forward brings the player to the car before the enter button is
			// pressed.
			Play.Do ("axis Joystick_Vertical 1", "wait 1", "axis Joystick_Vertical 0", "wait 0.2", "press EnterOrExitVehicle", "wait 0.1");
			// While the player gets in, the camera sits on the walker's inverse frontal mount.
			Assert.Equal ("inverseFrontalCameraTransform", cam.transform.parent.name);
			Assert.Equal ("MainPedestrian", cam.transform.parent.parent.name);
			// Five seconds completes the entry: the car is the main character, and the camera,
			// detached, stays 4 to 5 units behind its focus horizontally.
			Play.Do ("wait 5");
			Assert.Equal ("Car", MainManager.MAIN_MANAGER.mainCharacter.name);
			Assert.Null (cam.transform.parent);
			Vector3 behind = cam.transform.position - MainManager.MAIN_MANAGER.mainCharacter.GetMainFocus ().position;
			Assert.InRange (new Vector2 (behind.x, behind.z).magnitude, 4f, 5f);
		}
	}
}
