// Level 3's vehicles, traffic and water, played from the start with the virtual buttons (J9–J13, J18).
using System.Linq;
using UnityEngine;
using Xunit;
using ZENVOVIK;

namespace Tests
{
	/// <summary>
	/// Each test restarts the level with Play.Start and then feeds Play.Do scripted commands
	/// ("axis", "wait", "press", "hold", "release", "screen"). Assertions find scene objects by
	/// name, so renaming an object or moving one in the level changes what these tests see.
	/// </summary>
	public class VehicleTests
	{
		// From the start: the car is a run of 1 s ahead; the boat and the plane are back 1 s, a turn
		// and a run away; the helicopter back 3 s and 5 s to the left; the motorcycle ahead and left.
		static readonly string[] ToCar = { "axis Joystick_Vertical 1", "wait 1", "axis Joystick_Vertical 0", "wait 0.2" };
		/// <summary>
		/// The first seven steps back up, turn and start the run. The swim test reuses only those
		/// seven and keeps running forward instead of stopping at the boat.
		/// </summary>
		static readonly string[] ToBoat = { "axis Joystick_Vertical -1", "wait 1", "axis Joystick_Vertical 0", "axis MoveTouchpad_X 1", "wait 1", "axis MoveTouchpad_X 0", "axis Joystick_Vertical 1", "wait 5.5", "axis Joystick_Vertical 0", "wait 0.2" };
		/// <summary>
		/// This route matches ToBoat except that the turn goes the other way (MoveTouchpad_X -1)
		/// and the run lasts 5 s instead of 5.5.
		/// </summary>
		static readonly string[] ToPlane = { "axis Joystick_Vertical -1", "wait 1", "axis Joystick_Vertical 0", "axis MoveTouchpad_X -1", "wait 1", "axis MoveTouchpad_X 0", "axis Joystick_Vertical 1", "wait 5", "axis Joystick_Vertical 0", "wait 0.2" };
		static readonly string[] ToHelicopter = { "axis Joystick_Vertical -1", "wait 3", "axis Joystick_Vertical 0", "axis Joystick_Horizontal -1", "wait 5", "axis Joystick_Horizontal 0", "wait 0.2" };
		static readonly string[] ToMotorcycle = { "axis Joystick_Vertical 1", "wait 0.7", "axis Joystick_Vertical 0", "axis Joystick_Horizontal -1", "wait 3", "axis Joystick_Horizontal 0", "wait 0.2" };

		/// <summary>
		/// This is whatever the player currently controls. After boarding, it is the vehicle, so
		/// tests check its name to see who is being driven.
		/// </summary>
		static GenericControllable Main { get { return MainManager.MAIN_MANAGER.mainCharacter; } }

		// Inactive objects too.
		static GameObject Obj (string name) { return Engine.Objects.First (o => o.name == name); }

		static Transform Child (string parent, string name) { return BasicFunctions.GetTransformInChildsByName (Obj (parent).transform, name); }

		/// <summary>
		/// The two leading spaces and the newline make this match only a whole listed name. For
		/// example, "Button" does not match the line "  BoostButton\n".
		/// </summary>
		static bool Shows (string element) { return Play.Do ("screen").Contains ("  " + element + "\n"); }

		/// <summary>
		/// The button is checked before it is pressed, so a route that misses its vehicle fails
		/// here and not in a later assertion.
		/// </summary>
		static void Enter (string[] route, string vehicle, float seconds = 0.5f)
		{
			Play.Start ();
			Play.Do (route);
			Assert.True (Shows ("EnterOrExitVehicle"));
			Play.Do ("press EnterOrExitVehicle", "wait " + seconds);
			// Some callers expect "MainPedestrian" here, because 0.5 s after the press the vehicle
			// has not yet taken over.
			Assert.Equal (vehicle, Main.name);
		}

		[Fact]
		public void J9_WalkingIntoTheWaterSwimsWithSplashAndSoundAndHidesTheAttackButtons ()
		{
			Play.Start ();
			Assert.False (Pedestrian.MAIN_PEDESTRIAN.Swimming);
			// After the seventh step the run continues for another 5.5 s without the stop that
			// ToBoat adds, so the player carries on into the water.
			Play.Do (ToBoat.Take (7).ToArray ());
			Play.Do ("wait 5.5");
			Pedestrian p = Pedestrian.MAIN_PEDESTRIAN;
			Assert.True (p.Swimming);
			Assert.Equal ("Swim_Crawl", p.GetComponentInChildren<Animator> ().CurrentState);
			Assert.True (Obj ("WaterSplash").activeSelf);
			Assert.True (Play.Logged ("[sound] SwimSound"));
			Assert.False (Shows ("Attack1Button"));
			Assert.False (Shows ("Crosshair"));
			// No strafing, no jetpack in the water; the splash stops with the swimmer.
			Play.Do ("axis Joystick_Vertical 0", "press ChangeJetPackStateButton", "hold JetPackUPButton", "axis Joystick_Horizontal 1");
			Vector3 at = p.transform.position;
			Play.Do ("wait 1", "axis Joystick_Horizontal 0", "release JetPackUPButton");
			// Moving less than 0.1 in that second shows that neither the strafe nor the jetpack
			// moved the swimmer.
			Assert.True (Vector3.Distance (at, p.transform.position) < 0.1f);
			Assert.False (Obj ("WaterSplash").activeSelf);
		}

		[Fact]
		public void J10_EnteringTheCarOpensItsDoorSeatsThePlayerAndLeavingReversesIt ()
		{
			// Far from any vehicle the button is hidden.
			Play.Start ();
			Assert.False (Shows ("EnterOrExitVehicle"));
			Play.Do (ToCar);
			Assert.True (Shows ("EnterOrExitVehicle"));
			// The check of Main's name waits until DoorOpensAndCloses has watched the door for 4
			// s.
			Play.Do ("press EnterOrExitVehicle", "wait 0.1");
			GameObject ped = Obj ("MainPedestrian");
			Transform door = Child ("Car", "Door");
			Assert.True (DoorOpensAndCloses (door));
			Assert.Equal ("Car", Main.name);
			// While the car is driven, the pedestrian object stays inactive.
			Assert.False (ped.activeSelf);
			Play.Do ("press EnterOrExitVehicle", "wait 0.1");
			Assert.True (ped.activeSelf);
			Assert.True (DoorOpensAndCloses (door));
			Assert.Equal ("MainPedestrian", Main.name);
			// After leaving, the pedestrian stands more than 1.5 units to the car's -x side.
			Assert.True (ped.transform.position.x < Obj ("Car").transform.position.x - 1.5f);
			Assert.True (door.localRotation.eulerAngles.y < 1);
		}

		// Watches the door for 4 s: it opens past 60° and is shut again at the end.
		static bool DoorOpensAndCloses (Transform door)
		{
			// The loop takes 40 samples at 0.1 s each, covering 4 s, and keeps the largest y angle
			// seen.
			float most = 0;
			for (int i = 0; i < 40; i++) {
				Play.Do ("wait 0.1");
				most = Mathf.Max (most, door.localRotation.eulerAngles.y);
			}
			// eulerAngles.y always lies in [0, 360), so a shut door reads at or just above 0,
			// which is why the final reading must be below 1.
			return most > 60 && door.localRotation.eulerAngles.y < 1;
		}

		[Fact]
		public void J10_EnteringATrafficCarSwapsItForItsRealCar ()
		{
			Play.Start ();
			// The player walks 4.5 s forward into the road, then waits 3 s so that a traffic car
			// pulls up and stops.
			Play.Do ("axis Joystick_Vertical 1", "wait 4.5", "axis Joystick_Vertical 0", "wait 3");
			// The traffic car nearest the player is taken as the one that stopped for it.
			VehicleImpostor stopped = Object.FindObjectsOfType<VehicleImpostor> ().OrderBy (v => Vector3.Distance (v.transform.position, Main.transform.position)).First ();
			Vector3 at = stopped.transform.position;
			Play.Do ("press EnterOrExitVehicle", "wait 3");
			// Boarding turns the traffic car off. A real-car clone takes its place as Main, less
			// than 0.5 away from where the traffic car stood.
			Assert.False (stopped.gameObject.activeSelf);
			Assert.Equal ("TrafficCarReal(Clone)", Main.name);
			Assert.True (Vector3.Distance (at, Main.transform.position) < 0.5f);
			Play.Do ("hold CarUp", "wait 1", "release CarUp");
			// After 1 s of throttle the real car is more than 3 away from that spot, while the
			// traffic car stays off.
			Assert.True (Vector3.Distance (at, Main.transform.position) > 3);
			Assert.False (stopped.gameObject.activeSelf);
		}

		[Fact]
		public void J11_TheCarDrivesTurnsBlinksItsSirenAndKillsAPedestrianHitAtSpeed ()
		{
			// Enter leaves the player still on foot after 0.5 s. The extra 3 s wait completes the
			// boarding before the car buttons are checked.
			Enter (ToCar, "MainPedestrian");
			Play.Do ("wait 3");
			Assert.True (Shows ("CarButtons") && Shows ("BoostButton") && Shows ("LightSirenButton"));
			Transform car = Obj ("Car").transform;
			// Touched by a standing car, a pedestrian is unhurt; hit at speed, it dies.
			Pedestrian victim = Obj ("Pedestrian_Near").GetComponent<Pedestrian> ();
			// The victim is placed 1 unit ahead of the standing car, 0.7 lower. Half a second of
			// contact must leave its Life at 100.
			victim.transform.position = car.position + new Vector3 (0, -0.7f, 1);
			Play.Do ("wait 0.5");
			Assert.Equal (100, victim.Life);
			// Now 12 ahead: 2 s of throttle carries the car more than 15 units, so it runs through
			// the victim at speed.
			victim.transform.position = car.position + new Vector3 (0, -0.7f, 12);
			int killed = PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART;
			float z = car.position.z;
			Play.Do ("hold CarUp", "wait 2", "release CarUp");
			Assert.True (car.position.z > z + 15);
			Assert.False (victim.GetAlive ());
			// The kill counter must rise by exactly one, so the earlier touch counted no kill.
			Assert.Equal (killed + 1, PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART);
			Play.Do ("hold CarLeft", "hold CarUp", "wait 0.5", "release CarUp", "release CarLeft");
			// A left turn from a heading near 0 wraps below 360, so a yaw above 300 means a left
			// turn of under 60°.
			Assert.True (car.rotation.eulerAngles.y > 300);
			// The siren: on, its lights take turns and it sounds; off again.
			GameObject siren = Obj ("LightSiren");
			Assert.False (siren.activeSelf);
			Play.Do ("press LightSirenButton");
			Assert.True (siren.activeSelf);
			bool l1 = false, l2 = false;
			// The loop takes 20 samples at 0.02 s each, covering 0.4 s. A flag is set only when
			// exactly one lamp is lit, so both flags being true shows that the lamps alternate.
			for (int i = 0; i < 20; i++) {
				Play.Do ("wait 0.02");
				l1 |= Obj ("L1").activeSelf && !Obj ("L2").activeSelf;
				l2 |= Obj ("L2").activeSelf && !Obj ("L1").activeSelf;
			}
			Assert.True (l1 && l2);
			Assert.True (Play.Logged ("[sound] LightSiren: Siren"));
			Play.Do ("press LightSirenButton");
			Assert.False (siren.activeSelf);
		}

		[Fact]
		public void J11_TheMotorcycleShowsItsRiderOnlyWhileDrivenAndACarFiftyAwayDeactivates ()
		{
			Play.Start ();
			// The rider is the motorcycle's PedBase child. It is found while still inactive, which
			// is why the name lookup goes through Engine.Objects.
			GameObject rider = Child ("Motorcycle", "PedBase").gameObject;
			Play.Do ("wait 0.1");
			Assert.False (rider.activeSelf);
			Play.Do (ToMotorcycle);
			Play.Do ("press EnterOrExitVehicle", "wait 0.2");
			Assert.Equal ("Motorcycle", Main.name);
			Assert.True (rider.activeSelf);
			Assert.True (Shows ("CarButtons"));
			// The motorcycle gets the driving buttons but neither the siren nor the boost.
			Assert.False (Shows ("LightSirenButton") || Shows ("BoostButton"));
			Assert.True (Obj ("Car").activeSelf);
			Play.Do ("hold CarUp", "wait 4", "release CarUp", "wait 1");
			// The player drives 4 s and then coasts 1 s, getting more than 50 away from the parked
			// car, which is then deactivated.
			Assert.True (Vector3.Distance (Main.transform.position, Obj ("Car").transform.position) > 50);
			Assert.False (Obj ("Car").activeSelf);
			Play.Do ("press EnterOrExitVehicle", "wait 0.2");
			Assert.Equal ("MainPedestrian", Main.name);
			Assert.False (rider.activeSelf);
		}

		[Fact]
		public void J12_ThePlaneSpeedsUpLiftsOffPastTenBanksAndLandsAndCanBeLeftOnlyOnTheGround ()
		{
			Enter (ToPlane, "Plane");
			Transform plane = Obj ("Plane").transform, rotor = Child ("Plane", "Rotor");
			Assert.True (Shows ("AirButtons"));
			Play.Do ("hold AirUp", "wait 0.9");
			// After 0.9 s of throttle the plane has moved forward but is still under 1.05 high, so
			// it gathers speed before lifting off.
			Assert.True (plane.position.z > -2 && plane.position.y < 1.05f);
			Assert.NotEqual (Quaternion.identity, rotor.localRotation);
			Assert.True (Play.Logged ("[sound] Rotor: RotorSound"));
			Play.Do ("wait 2");
			Assert.True (plane.position.y > 1.5f);
			Assert.False (Shows ("EnterOrExitVehicle"));
			// While airborne, the button is hidden and MainManager reports that leaving is not
			// possible.
			Assert.False (MainManager.MAIN_MANAGER.GetEnterOrExitVehicleButtonPosible ());
			Play.Do ("hold AirLeft", "wait 0.5");
			// A yaw above 300 is the same wrapped left turn as in the car test.
			Assert.True (plane.rotation.eulerAngles.y > 300);
			// MainBody rolls more than 20° while the whole plane yaws.
			Assert.True (Child ("Plane", "MainBody").localRotation.eulerAngles.z > 20);
			// It banks about its own forward axis, without pitching.
			Assert.True (Vector3.Angle (Child ("Plane", "MainBody").forward, plane.forward) < 0.5f);
			// With all input released, 6 s bring the plane back under 1.05 high, and the exit
			// button returns.
			Play.Do ("release AirLeft", "release AirUp", "wait 6");
			Assert.True (plane.position.y < 1.05f);
			Assert.True (Shows ("EnterOrExitVehicle"));
			Play.Do ("press EnterOrExitVehicle", "wait 0.2");
			Assert.Equal ("MainPedestrian", Main.name);
			// Leaving resets the rotor to the identity rotation it had before the flight.
			Assert.Equal (Quaternion.identity, rotor.localRotation);
		}

		[Fact]
		public void J12_TheHelicopterClimbsAtOnceItsRotorSpinningOnlyWhileFlown ()
		{
			Play.Start ();
			Transform heli = Obj ("Helicopter").transform, rotor = Child ("Helicopter", "Rotor");
			Play.Do ("wait 0.1");
			// Before the flight, the rotor sits at identity.
			Assert.Equal (Quaternion.identity, rotor.localRotation);
			Play.Do (ToHelicopter);
			Play.Do ("press EnterOrExitVehicle", "wait 1");
			Assert.Equal ("Helicopter", Main.name);
			// The camera settles its height plus the helicopter's offset of 0.18 above the target.
			RaceCamera cam = RaceCamera.RACE_CAMERA;
			// The two sides are compared after rounding to two decimals. Taking away the 0.18
			// offset leaves a camera height of 1.5.
			Assert.Equal (1.68f, cam.transform.position.y - cam.target.position.y, 2);
			Play.Do ("hold AirUp", "wait 0.5");
			// Only 0.5 s of AirUp lifts it above 2: there is no ground run as with the plane.
			Assert.True (heli.position.y > 2);
			Assert.NotEqual (Quaternion.identity, rotor.localRotation);
			Assert.True (Play.Logged ("[sound] Rotor: RotorSound"));
		}

		[Fact]
		public void J13_TheBoatFloatsSpeedsUpTurnsSplashesAndStopsAtThePier ()
		{
			Enter (ToBoat, "Boat");
			Transform boat = Obj ("Boat").transform;
			GameObject splash = Child ("Boat", "WaterSplashBig").gameObject;
			Assert.True (Shows ("WaterButtons"));
			Play.Do ("hold WaterUp", "wait 2");
			Assert.True (splash.activeSelf);
			// While under throttle, the boat keeps floating between 0.9 and 1.4 high.
			Assert.InRange (boat.position.y, 0.9f, 1.4f);
			Assert.InRange (boat.position.x, 45, 52);
			// Throttle runs 3.3 s in all. Within 0.1 s of release the big splash is off.
			Play.Do ("wait 1.3", "release WaterUp", "wait 0.1");
			Assert.False (splash.activeSelf);
			// It would coast on for about 19 units; the pier stops it.
			Play.Do ("wait 2");
			float x = boat.position.x;
			// After 2 s of coasting, x must already be between 84 and 87.
			Assert.InRange (x, 84, 87);
			Play.Do ("wait 1");
			// Over the next second x moves less than 0.1, because the pier holds the boat.
			Assert.InRange (boat.position.x, x - 0.1f, x + 0.1f);
			// The boat reverses for 1 s, then reverses while steering left for 1 s more.
			Play.Do ("hold WaterBack", "wait 1", "hold WaterLeft", "wait 1");
			Assert.True (Child ("Boat", "MainBody").localRotation.eulerAngles.z > 5);
			Play.Do ("release WaterLeft", "release WaterBack");
			// Reversing takes it more than 1 unit back from the pier.
			Assert.True (boat.position.x < x - 1);
			// A yaw between 91 and 120 shows that reversing while steering turned the boat.
			Assert.InRange (boat.rotation.eulerAngles.y, 91, 120);
			Assert.InRange (boat.position.y, 0.9f, 1.4f);
		}

		[Fact]
		public void J18_TrafficLoopsStopsForThePlayerSpinsItsWheelsAndHidesFarCars ()
		{
			Play.Start ();
			// Engine.Objects is used because it includes inactive objects: one traffic car starts
			// hidden and would be skipped by FindObjectsOfType.
			VehicleImpostor[] cars = Engine.Objects.Select (o => o.GetComponent<VehicleImpostor> ()).Where (v => v != null).ToArray ();
			Assert.Equal (4, cars.Length);
			// The car starting on the far corner of the loop, hidden.
			VehicleImpostor car = cars.OrderBy (v => v.SplineCounter).Last ();
			Transform wheel = car.transform.Find ("Wheel_1");
			bool hidden = false, shownAgain = false;
			Vector3 at = car.transform.position;
			Quaternion spin = wheel.localRotation;
			// The loop takes up to 60 samples of 0.5 s, or 30 s. It stops as soon as the car has
			// been hidden and then shown again.
			for (int i = 0; i < 60 && !shownAgain; i++) {
				Play.Do ("wait 0.5");
				hidden |= !car.gameObject.activeSelf;
				shownAgain = hidden && car.gameObject.activeSelf;
			}
			Assert.True (shownAgain);
			// The car has moved and its wheel has turned since it started going round.
			Assert.NotEqual (at, car.transform.position);
			Assert.NotEqual (spin, wheel.localRotation);
			// The player steps into the road: the next car stops before it, its wheels still.
			Play.Do ("axis Joystick_Vertical 1", "wait 4.5", "axis Joystick_Vertical 0", "wait 10");
			Assert.True (car.TrafficContainer.GetStopped ());
			VehicleImpostor near = cars.OrderBy (v => Vector3.Distance (v.transform.position, Main.transform.position)).First ();
			at = near.transform.position;
			spin = near.transform.Find ("Wheel_1").localRotation;
			// The nearest car stands within 7.5 of the player, and the enter button shows, which
			// the traffic-car boarding test relies on.
			Assert.True (Vector3.Distance (at, Main.transform.position) < 7.5f);
			Assert.True (Shows ("EnterOrExitVehicle"));
			Play.Do ("wait 1");
			// For a whole second, both its position and its wheel rotation stay exactly the same.
			Assert.Equal (at, near.transform.position);
			Assert.Equal (spin, near.transform.Find ("Wheel_1").localRotation);
			// Off the road, the traffic goes on 2 s later.
			Play.Do ("axis Joystick_Vertical -1", "wait 1", "axis Joystick_Vertical 0", "wait 1.5");
			// 1.5 s after stepping off, the car is still stopped. 1 s later it has moved, which
			// brackets the 2 s delay.
			Assert.Equal (at, near.transform.position);
			Play.Do ("wait 1");
			Assert.NotEqual (at, near.transform.position);
		}
	
		[Fact]
		public void TrafficAlsoStopsForThePlayersCarAhead ()
		{
			Enter (ToCar, "MainPedestrian");
			// The first 3 s finish boarding, then the player drives 1.5 s and coasts 2 s. This
			// places the car with z between 27 and 35.
			Play.Do ("wait 3", "hold CarUp", "wait 1.5", "release CarUp", "wait 2");
			Transform car = Obj ("Car").transform;
			Assert.InRange (car.position.z, 27, 35);
			// The first traffic car's container is polled for the stop.
			TrafficContainer traffic = Engine.Objects.Select (o => o.GetComponent<VehicleImpostor> ()).First (v => v != null).TrafficContainer;
			bool stopped = false;
			// The loop polls up to 60 times at 0.2 s each, or 12 s, until the traffic reports
			// stopped.
			for (int i = 0; i < 60 && !stopped; i++) {
				Play.Do ("wait 0.2");
				stopped = traffic.GetStopped ();
			}
			Assert.True (stopped);
			// FindObjectsOfType sees only active cars. At least one of them must be within 10 of
			// the player's car.
			Assert.Contains (Object.FindObjectsOfType<VehicleImpostor> (), v => Vector3.Distance (v.transform.position, car.position) < 10);
		}
	
		[Fact]
		public void J27_WaterManagerLaysItsColouredTilesAndTheWaterWaves ()
		{
			Play.Start ();
			GameObject[] tiles = Engine.Objects.Where (o => o.name == "WaterTile(Clone)").ToArray ();
			Assert.Equal (4, tiles.Length);
			// Renderer.material gives each tile's own material. Every tile's _BaseColor must equal
			// the manager's waterColor.
			Assert.All (tiles, t => Assert.Equal (Obj ("WaterManager").GetComponent<WaterManager> ().waterColor, t.GetComponent<Renderer> ().material.GetColor ("_BaseColor")));
			// The manager's own renderer is disabled, so only the laid tiles are seen.
			Assert.False (Obj ("WaterManager").GetComponent<Renderer> ().enabled);
			Mesh mesh = Obj ("Water").GetComponent<MeshFilter> ().mesh;
			// Mesh.vertices returns a copy, so each read samples the mesh as it is then. Vertex 7
			// must move within 0.5 s.
			float y = mesh.vertices [7].y;
			Play.Do ("wait 0.5");
			Assert.NotEqual (y, mesh.vertices [7].y);
		}
	}
}
