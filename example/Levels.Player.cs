// Level 3's ground, player, camera, HUD and managers.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

namespace Example
{
	public static partial class Levels
	{
		static void BuildPlayerAndHud ()
		{
			// The ground box is centred at y -0.5 and is 1 high, so its top lies at y 0; its 600
			// width spans x and z from -300 to 300.
			Build.Box ("Ground", null, new Vector3 (0, -0.5f, 0), new Vector3 (600, 1, 600));

			BuildWeaponManager ();
			BuildPedestrianManager ();

			// The player is built before the camera, because RaceCamera's target is the mainFocus
			// child found under the player's transform.
			GameObject player = NewPedestrian ("MainPedestrian", false, Pedestrian.cVisualType.male, Vector3.zero);
			// A second, AI pedestrian stands at (-3, 0, 4), 5 from the player's origin.
			NewPedestrian ("Pedestrian_Near", true, Pedestrian.cVisualType.male, new Vector3 (-3, 0, 4));

			// The camera starts 1.5 above and 1.5 behind the player's origin and carries the
			// MainCamera tag.
			GameObject cam = Build.Obj ("RaceCamera", null, new Vector3 (0, 1.5f, -1.5f));
			cam.tag = "MainCamera";
			cam.AddComponent<Camera> ();
			cam.AddComponent<UnityStandardAssets.ImageEffects.Grayscale> ();
			cam.AddComponent<RaceCamera> ().target = BasicFunctions.GetTransformInChildsByName (player.transform, "mainFocus");

			Build.Obj ("MainManager").AddComponent<MainManager> ();

			// BuildMiniMapManager returns the minimap camera object, not the manager, and
			// BuildMissionManager reads its Camera, so the minimap must be built first.
			GameObject miniMap = BuildMiniMapManager ();
			BuildMissionManager (miniMap);

			OutfitManager outfits = Build.Obj ("OutfitManager").AddComponent<OutfitManager> ();
			// Index 0's name matches the male pedestrians' skin material, but each Build.Blank
			// call makes a new Material, so these are separate objects from the ones on the
			// pedestrians.
			outfits.outfitMaterialList = new List<Material> {
				Build.Blank ("Outfit_Generic"), Build.Blank ("Outfit_Yakuza"), Build.Blank ("Outfit_Drake"), Build.Blank ("Outfit_Commando")
			};

			// The HUD is built last; BuildHud adds InputManager only after every element below it
			// exists.
			BuildHud ();
		}

		/// <summary>A pedestrian as the game's prefabs hold it: body, bones, hands, weapons holder,
		/// jetpack, camera focus and mounts, and a blob shadow. The AI ones stand on kinematic bodies
		/// moved by their NavMeshAgent; the player's body falls and rests on the ground.</summary>
		public static GameObject NewPedestrian (string name, bool ai, Pedestrian.cVisualType visual, Vector3 position)
		{
			GameObject go = Build.Obj (name, null, position);
			// The 1.8-high box centred 0.9 up has its bottom at the pedestrian's origin: the
			// player, at y 0, spans y 0 to 1.8 and meets the ground's top.
			BoxCollider box = Build.Collider (go, new Vector3 (0.6f, 1.8f, 0.6f));
			box.center = new Vector3 (0, 0.9f, 0);
			Rigidbody body = Build.Body (go, ai);
			// Frozen rotation keeps the upright box from tipping over, whether the body is
			// kinematic or falls.
			body.constraints = RigidbodyConstraints.FreezeRotation;
			go.AddComponent<NavMeshAgent> ();
			go.AddComponent<SmoothMouseLook> ();
			go.AddComponent<AudioSource> ();
			Pedestrian p = go.AddComponent<Pedestrian> ();
			p.weAreAI = ai;
			p.visualType = visual;
			p.controllableType = GenericControllable.cControllableType.pedestrian;

			GameObject pedBase = Build.Obj ("PedBase", go.transform);
			pedBase.AddComponent<Animator> ();
			GameObject skin = Build.Obj ("H_DDS_CrowdRes", pedBase.transform);
			// Male pedestrians wear a material named Outfit_Generic, the same name as the first
			// outfit; female ones get one named Female.
			skin.AddComponent<SkinnedMeshRenderer> ().sharedMaterial = Build.Blank (visual == Pedestrian.cVisualType.male ? "Outfit_Generic" : "Female");
			// The bone chain stacks Spine2 at 1 + 0.15 + 0.2 = 1.35 above PedBase; the hands sit
			// 0.25 to each side of it and 0.45 ahead, and Weapons hangs from RightHand.
			Transform hips = Build.Obj ("Hips", pedBase.transform, new Vector3 (0, 1, 0)).transform;
			Transform spine1 = Build.Obj ("Spine1", hips, new Vector3 (0, 0.15f, 0)).transform;
			Transform spine2 = Build.Obj ("Spine2", spine1, new Vector3 (0, 0.2f, 0)).transform;
			Build.Obj ("LeftHand", spine2, new Vector3 (-0.25f, 0, 0.45f));
			Transform right = Build.Obj ("RightHand", spine2, new Vector3 (0.25f, 0, 0.45f)).transform;
			Build.Obj ("Weapons", right);

			// JetPack sits 0.25 behind Spine2; its clip is set on the AudioSource before the
			// JetPack component is added, and its two burn particle objects sit 0.3 below it, 0.15
			// to each side.
			GameObject jet = Build.Obj ("JetPack", spine2, new Vector3 (0, 0, -0.25f));
			jet.AddComponent<AudioSource> ().clip = Build.Clip ("jetpack_burn");
			jet.AddComponent<ZENVOVIK.JetPack> ();
			Build.Obj ("BurnParticleLeft", jet.transform, new Vector3 (-0.15f, -0.3f, 0)).AddComponent<ParticleSystem> ();
			Build.Obj ("BurnParticleRight", jet.transform, new Vector3 (0.15f, -0.3f, 0)).AddComponent<ParticleSystem> ();

			Build.Obj ("WaterSplash", go.transform, new Vector3 (0, 0.5f, 0.5f)).AddComponent<ParticleSystem> ();

			Build.Obj ("mainFocus", go.transform);
			Build.Obj ("mainFocusNormal", go.transform);
			Build.Obj ("mainFocusShooting", go.transform, new Vector3 (0.6f, 0, 0));

			Build.Obj ("frontalCameraTransform", go.transform, new Vector3 (0, 1.7f, 0.3f));
			Build.Obj ("interiorCameraTransform", go.transform, new Vector3 (0, 1.65f, 0.1f));
			Build.Obj ("wheelCameraTransform", go.transform, new Vector3 (0.4f, 0.3f, 0.4f));
			GameObject inverse = Build.Obj ("inverseFrontalCameraTransform", go.transform, new Vector3 (0, 1.8f, 2.5f));
			// Turned 180° about y, this mount 2.5 ahead looks back toward the pedestrian.
			inverse.transform.localRotation = Quaternion.Euler (0, 180, 0);

			GameObject shadow = Build.Obj ("BlobShadow", go.transform, new Vector3 (0, 2, 0));
			// The shadow object sits 2 above the pedestrian and is turned 90° about x, so its
			// forward, along which the Projector casts, points straight down.
			shadow.transform.localRotation = Quaternion.Euler (90, 0, 0);
			shadow.AddComponent<Projector> ();
			shadow.AddComponent<BlobShadow> ();
			return go;
		}

		static void BuildWeaponManager ()
		{
			WeaponManager wm = Build.Obj ("WeaponManager").AddComponent<WeaponManager> ();
			// Each prefab is described by a builder passed to Engine.MakePrefab. The bullet is a
			// gravity-free trigger box, so gravity does not pull it down and it reports overlaps
			// instead of colliding solidly.
			wm.genericBullet = Engine.MakePrefab (() => {
				GameObject b = Build.Box ("GenericPhyBullet", null, Vector3.zero, new Vector3 (0.4f, 0.4f, 0.4f), true);
				Build.Body (b).useGravity = false;
				b.AddComponent<TrailRenderer> ();
				b.AddComponent<PedestrianKiller> ();
				b.AddComponent<GenericPhyBullet> ();
				return b;
			});
			wm.weaponsPrefab = Engine.MakePrefab (() => {
				GameObject w = Build.Obj ("WeaponsContainer");
				// Arguments are dispersion, time between shots, damage, bullets per shot and
				// price: the shotgun fires 5 bullets of 25 every 1 s, 125 damage a shot, against
				// the pistol's single 30 every 0.5 s.
				NewWeapon (w.transform, "Pistol", 0.05f, 0.5f, 30, 1, 500);
				NewWeapon (w.transform, "Shotgun", 0.3f, 1f, 25, 5, 1500);
				NewWeapon (w.transform, "Rifle", 0.1f, 0.15f, 20, 1, 3000);
				return w;
			});
			wm.shootLightPrefab = Engine.MakePrefab (() => {
				GameObject l = Build.Obj ("ShootLight");
				l.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("ShootLight");
				return l;
			});
			wm.ManualWeaponPrefab = Engine.MakePrefab (() => {
				GameObject h = Build.Obj ("ManualWeapon");
				Build.Collider (h, new Vector3 (0.5f, 0.5f, 0.5f), true);
				Build.Sound (h, "punch");
				h.AddComponent<PedestrianKiller> ();
				return h;
			});
		}

		static void NewWeapon (Transform container, string name, float dispersion, float timeBetweenShoots, float damage, float bullets, int price)
		{
			GameObject go = Build.Obj (name, container);
			// The shot clip is named from the weapon: Shotgun gets shotgun_shot.
			Build.Sound (go, name.ToLower () + "_shot");
			GenericWeapon w = go.AddComponent<GenericWeapon> ();
			w.dispersionFactor = dispersion;
			w.timeBetweenShoots = timeBetweenShoots;
			w.damage = damage;
			w.numberOfBullesPerShoot = bullets;
			w.price = price;
			// The barrel points along the launch zone's up, which faces the pedestrian's forward.
			Build.Obj ("weaponLaunchZone", go.transform, new Vector3 (0, 0, 0.3f)).transform.localRotation = Quaternion.Euler (90, 0, 0);
		}

		static void BuildPedestrianManager ()
		{
			PedestrianManager pm = Build.Obj ("PedestrianManager").AddComponent<PedestrianManager> ();
			// Both pedestrian prefabs are AI pedestrians from NewPedestrian at the origin,
			// differing only in visual type; the list holds their Pedestrian components, not the
			// GameObjects.
			pm.pedestrianPrefabList.Add (Engine.MakePrefab (() => NewPedestrian ("Pedestrian_Male", true, Pedestrian.cVisualType.male, Vector3.zero)).GetComponent<Pedestrian> ());
			pm.pedestrianPrefabList.Add (Engine.MakePrefab (() => NewPedestrian ("Pedestrian_Female", true, Pedestrian.cVisualType.female, Vector3.zero)).GetComponent<Pedestrian> ());
			pm.maleScreamAudioList.Add (Build.Clip ("male_scream_1"));
			pm.maleScreamAudioList.Add (Build.Clip ("male_scream_2"));
			pm.femaleScreamAudioList.Add (Build.Clip ("female_scream_1"));
			pm.femaleScreamAudioList.Add (Build.Clip ("female_scream_2"));
			pm.cashGiverPrefab = Engine.MakePrefab (() => {
				GameObject g = Build.Obj ("CashGiver");
				CashGiver giver = g.AddComponent<CashGiver> ();
				// The giver's child CashGiverBase is a 1 × 4 × 1 trigger box at its origin; the
				// builder returns the CashGiver component on the parent.
				Build.Box ("CashGiverBase", g.transform, Vector3.zero, new Vector3 (1, 4, 1), true).AddComponent<CashGiverBase> ();
				return giver;
			});
			pm.bloodPrefab = Engine.MakePrefab (() => {
				GameObject b = Build.Obj ("Blood");
				b.AddComponent<ParticleSystem> ();
				return b.AddComponent<Blood> ();
			});
		}

		static GameObject BuildMiniMapManager ()
		{
			GameObject go = Build.Obj ("MiniMapManager");
			MiniMapManager mm = go.AddComponent<MiniMapManager> ();
			mm.MiniMapFogPrefab = MiniMapPrefab ("MiniMapFog");
			mm.MiniMapArrowPrefab = MiniMapPrefab ("MiniMapArrow");
			mm.MiniMapCarPrefab = MiniMapPrefab ("MiniMapCar");
			mm.MiniMapPlayerPrefab = MiniMapPrefab ("MiniMapPlayer");
			mm.MiniMapPlacePrefab = MiniMapPrefab ("MiniMapPlace");
			mm.MiniMapBoughtPrefab = MiniMapPrefab ("MiniMapBought");
			// The camera sits 400 above the manager at the origin and is turned 90° about x, so it
			// looks straight down on the level.
			GameObject cam = Build.Obj ("MiniMapCamera", go.transform, new Vector3 (0, 400, 0));
			cam.transform.localRotation = Quaternion.Euler (90, 0, 0);
			cam.AddComponent<Camera> ();
			return cam;
		}

		static GameObject MiniMapPrefab (string name)
		{
			// Each call makes its own prefab: an object with a renderer whose blank material
			// shares its name.
			return Engine.MakePrefab (() => {
				GameObject g = Build.Obj (name);
				g.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank (name);
				return g;
			});
		}

		static void BuildMissionManager (GameObject miniMapCamera)
		{
			GameObject go = Build.Obj ("MissionManager");
			MissionManager mm = go.AddComponent<MissionManager> ();
			mm.GenericMiniMapIndicatorPrefab = MiniMapPrefab ("MiniMapMission");
			mm.MiniMapCamera = miniMapCamera.GetComponent<Camera> ();
			// Each sound object and its clip share one name, and all five are children of the
			// MissionManager.
			foreach (string s in new[] { "MissionStarted", "MissionCompleted", "GetMoneySound", "SwimSound", "JetpackSound" })
				Build.Sound (Build.Obj (s, go.transform), s);
		}

		// The HUD canvas: every element InputManager looks up, with the pause (weapon shop) and
		// store panels.
		static void BuildHud ()
		{
			GameObject canvas = Build.Canvas ("HUD");
			Transform c = canvas.transform;

			Build.Text ("TotalCashText", c);
			Build.Text ("LifeText", c);
			Build.Image ("Pause", c);
			Build.Image ("Store", c);
			Build.Image ("ChangeCamera", c);

			// Each vehicle kind's buttons sit under their own group object; Host.Touchable
			// requires activeInHierarchy, so deactivating a group makes every button in it
			// unpressable at once.
			Transform car = Build.Ui ("CarButtons", c).transform;
			foreach (string s in new[] { "CarUp", "CarBack", "CarLeft", "CarRight" })
				Build.Image (s, car);
			Transform air = Build.Ui ("AirButtons", c).transform;
			foreach (string s in new[] { "AirUp", "AirLeft", "AirRight" })
				Build.Image (s, air);
			Transform water = Build.Ui ("WaterButtons", c).transform;
			foreach (string s in new[] { "WaterUp", "WaterBack", "WaterLeft", "WaterRight" })
				Build.Image (s, water);
			Transform human = Build.Ui ("HumanButtons", c).transform;
			foreach (string s in new[] { "ChangeJetPackStateButton", "JetPackUPButton" })
				Build.Image (s, human);
			Transform animal = Build.Ui ("AnimalButtons", c).transform;
			foreach (string s in new[] { "AnimalForward", "AnimalRun", "AnimalBackward", "AnimalLeft", "AnimalRight", "AnimalAttack" })
				Build.Image (s, animal);

			Build.Image ("MobileJoystick", c);
			Build.Ui ("PadBG", c).AddComponent<RawImage> ();
			Build.Image ("Crosshair", c);
			Build.Image ("EnterOrExitVehicle", c);
			Build.Image ("Attack1Button", c);
			// ShootButton and UseHandsButton carry Sends, so Host.Touchable counts them as
			// Attack1Button and UseHands: Attack1Button can be pressed while either it or
			// ShootButton shows, and UseHands only while UseHandsButton shows.
			Build.Image ("ShootButton", c).gameObject.AddComponent<Sends> ().button = "Attack1Button";
			Build.Image ("UseHandsButton", c).gameObject.AddComponent<Sends> ().button = "UseHands";
			Build.Image ("ChangeWeapon", c);
			Build.Image ("BoostButton", c);
			Build.Image ("LightSirenButton", c);
			Build.Ui ("SpecialBG_A", c);
			Build.Ui ("SpecialBG_B", c);

			// Missions holds ActualMission and RemoveMissionTextButton, and each information Text
			// sits in its own BG image, so hiding a parent hides its text too.
			GameObject missions = Build.Image ("Missions", c).gameObject;
			Build.Text ("ActualMission", missions.transform);
			Build.Image ("RemoveMissionTextButton", missions.transform);
			Build.Text ("MissionInformation", Build.Image ("MissionInformationBG", c).transform);
			Build.Text ("GenericInformation", Build.Image ("GenericInformationBG", c).transform);
			Build.Text ("SpecialInformation", Build.Image ("SpecialInformationBG", c).transform);

			Build.Image ("StrokeBG", c).gameObject.AddComponent<CartoonImage2D> ();
			// WastedText and FirstExplanationText are children of their CartoonImage2D
			// backgrounds.
			GameObject wasted = Build.Image ("WastedBG", c).gameObject;
			wasted.AddComponent<CartoonImage2D> ();
			Build.Text ("WastedText", wasted.transform, "WASTED");
			GameObject first = Build.Image ("FirstExplanationButton", c).gameObject;
			first.AddComponent<CartoonImage2D> ();
			Build.Text ("FirstExplanationText", first.transform, "Walk with the joystick, look around with the touchpad.");

			BuildPausePanel (c);
			BuildStorePanel (c);

			// Added last, once every element it looks up already sits under this canvas.
			canvas.AddComponent<InputManager> ();
		}

		static void BuildPausePanel (Transform c)
		{
			Transform pause = Build.Image ("PauseBG", c).transform;
			// Weapon buttons 1 to 3 sit at y 100 and x -300 + 150i: -150, 0 and 150; each has its
			// own child named Locked.
			for (int i = 1; i <= 3; i++) {
				Image b = Build.Image ("WeaponButton_" + i, pause);
				b.transform.localPosition = new Vector3 (-300 + 150 * i, 100, 0);
				Build.Image ("Locked", b.transform);
			}
			Build.Image ("Weapon_selector", pause).gameObject.AddComponent<CartoonImage2D> ();
			Build.Text ("SeletecWeaponNameText", pause);
			Build.Text ("SeletecWeaponDescriptionText", pause);
			Build.Text ("SeletecWeaponPrice", pause);
			Build.Text ("PauseInformationText", pause);
			foreach (string s in new[] { "UnlockButton", "GetMedkitButton", "WatchOneVideoButton", "WatchTwoVideosButton", "ContinueButton", "BackButton" })
				Build.Image (s, pause);
		}

		// Property buttons sit on four pages of Properties, one a tab, which the store slides by
		// 1066 a tab: outfits (10-12, each unlocking an outfit), dating (7-9), properties (1-3),
		// cars (4-6).
		static void BuildStorePanel (Transform c)
		{
			Transform store = Build.Image ("StoreBG", c).transform;
			foreach (string s in new[] { "CustomOutfitButton", "DatingButton", "PropertiesButton", "CarsButton" })
				Build.Image (s, store).gameObject.AddComponent<ImageExtended> ();
			Transform properties = Build.Ui ("Properties", store).transform;
			string[][] items = {
				new[] { "BEACH HOUSE", "A house by the sea.", "3000" },
				new[] { "DOWNTOWN FLAT", "A flat in the centre.", "5000" },
				new[] { "MANSION", "A mansion on the hill.", "12000" },
				new[] { "SPORTS CAR", "A fast car for the garage.", "4000" },
				new[] { "POLICE CAR", "A car with a siren.", "6000" },
				new[] { "MONSTER TRUCK", "A big truck.", "9000" },
				new[] { "DINNER DATE", "Dinner for two.", "1000" },
				new[] { "CINEMA DATE", "A film and popcorn.", "1500" },
				new[] { "YACHT DATE", "A day at sea.", "5000" },
				new[] { "YAKUZA OUTFIT", "Unlocks the Yakuza outfit.", "2000" },
				new[] { "DRAKE OUTFIT", "Unlocks the Drake outfit.", "2500" },
				new[] { "COMMANDO OUTFIT", "Unlocks the Commando outfit.", "3000" },
			};
			int[] page = { 2, 2, 2, 3, 3, 3, 1, 1, 1, 0, 0, 0 };
			for (int i = 0; i < items.Length; i++) {
				Image b = Build.Image ("PropertyButton_" + (i + 1), properties);
				// x = 1066·page + 250·(i mod 3) - 250, so each page holds three buttons at -250, 0
				// and 250 from its start: YAKUZA OUTFIT (i 9, page 0) lands at -250, DINNER DATE
				// (i 6, page 1) at 816 and BEACH HOUSE (i 0, page 2) at 1882.
				b.transform.localPosition = new Vector3 (1066 * page [i] + 250 * (i % 3) - 250, 0, 0);
				Build.Image ("Locked", b.transform);
				GenericProperty p = b.gameObject.AddComponent<GenericProperty> ();
				p.fullName = items [i] [0];
				p.descriptionTextList.Add (items [i] [1]);
				// Each property gets two description lines: its own, then a line shared by all.
				p.descriptionTextList.Add ("Yours for life.");
				p.price = int.Parse (items [i] [2]);
			}
			Build.Image ("Store_selector", store).gameObject.AddComponent<CartoonImage2D> ();
			Build.Text ("SeletecStoreNameText", store);
			Build.Text ("SeletecStoreDescriptionText", store);
			Build.Text ("SeletecStorePrice", store);
			Build.Text ("StoreInformationText", store);
			Build.Text ("SelectedOutfitText", store);
			foreach (string s in new[] { "StoreUnlockButton", "ChangeOutfitButton", "StoreWatchOneVideoButton", "StoreWatchTwoVideosButton", "StoreContinueButton", "StoreBackButton" })
				Build.Image (s, store);
		}
	}
}
