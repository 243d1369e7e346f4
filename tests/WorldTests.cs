// Level 3's missions, pedestrians, cash pickups, ads and props (J7, J15, J16, J17, J22, J27),
// played from the start with the virtual buttons.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Example;
using ZENVOVIK;

namespace Tests
{
	/// <summary>
	/// The tests reach game state through static singletons (MAIN_MANAGER, CONFIG_SAVER,
	/// MISSION_MANAGER, PEDESTRIAN_MANAGER) and read the UI by object name.
	/// </summary>
	public class WorldTests
	{
		static GameObject Any (string name) { return Engine.Objects.First (o => o.name == name); }

		static string Text (string name) { return Any (name).GetComponent<Text> ().text; }

		/// <summary>
		/// activeInHierarchy is false when any parent is inactive, unlike the activeSelf checks
		/// elsewhere.
		/// </summary>
		static bool Shown (string name) { return Any (name).activeInHierarchy; }

		static Pedestrian Ped (string name) { return Any (name).GetComponent<Pedestrian> (); }

		/// <summary>
		/// The Vector3 parameters are copies, so zeroing y leaves the caller's values alone. For
		/// example, (0,5,0) and (3,0,4) are 5 apart.
		/// </summary>
		static float Flat (Vector3 a, Vector3 b) { a.y = b.y = 0; return Vector3.Distance (a, b); }

		// Starts level 3 with the missions below the given index already done.
		static void StartAtMission (int index)
		{
			Play.Start ();
			// This runs after Play.Start and marks entries 0 to index−1 as done. An index of 0
			// marks none.
			for (int i = 0; i < index; i++)
				ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [i] = 1;
			Play.Do ("wait 0.1");
		}

		// The first mission: strafe right into it, take the contract, earn 2500$ as cash pickups pay it.
		static void FinishGetCashMission ()
		{
			Play.Do ("axis Joystick_Horizontal 1", "wait 2.5", "axis Joystick_Horizontal 0");
			// Strafing right 2.5 s reaches the marker, and the contract pauses the game.
			Assert.True (SceneConnector.SPECIAL_PAUSE);
			Play.Do ("press RemoveMissionTextButton", "wait 0.5");
			// The full amount the mission asks for is added in a single AddNewCash call.
			MainManager.MAIN_MANAGER.AddNewCash (2500);
			Play.Do ("wait 0.1");
		}

		// Runs forward at the pedestrian and punches it whenever it is in reach, until it dies.
		static void PunchToDeath (Pedestrian p)
		{
			Transform me = Pedestrian.MAIN_PEDESTRIAN.transform;
			// The loop runs at most 60 rounds. In reach (horizontal distance under 0.9) the player
			// stops and punches, then waits 1 s; otherwise it steps forward for 0.1 s.
			for (int i = 0; i < 60 && p.GetAlive (); i++)
				if (Flat (p.transform.position, me.position) < 0.9f)
					Play.Do ("axis Joystick_Vertical 0", "press Attack1Button", "wait 1");
				else
					Play.Do ("axis Joystick_Vertical 1", "wait 0.1");
			Play.Do ("axis Joystick_Vertical 0");
			Assert.False (p.GetAlive ());
		}

		// Walks to the car, gets in and drives forward until the shown mission's contract stops the game.
		static void DriveIntoMission ()
		{
			// A 1.2 s walk reaches the car, and 3 s complete boarding before the throttle is held.
			Play.Do ("axis Joystick_Vertical 1", "wait 1.2", "axis Joystick_Vertical 0", "press EnterOrExitVehicle", "wait 3", "hold CarUp");
			// The loop polls up to 100 times at 0.02 s, or 2 s of driving, and releases the
			// throttle only once the contract pause shows.
			for (int i = 0; i < 100 && !SceneConnector.SPECIAL_PAUSE; i++)
				Play.Do ("wait 0.02");
			Play.Do ("release CarUp");
			Assert.True (SceneConnector.SPECIAL_PAUSE);
		}

		[Fact]
		public void J17_MissionsShowOneAtATimeContractPausesFinishPaysSavesAndShowsTheNext ()
		{
			Play.Start ();
			// At the start, only the first mission and its indicator are shown.
			Assert.True (Shown ("MissionGetCash") && Shown ("MissionGetCash_Indicator"));
			Assert.False (Shown ("MissionKillPeople") || Shown ("MissionDriveCar") || Shown ("MissionAssassin"));
			Play.Do ("axis Joystick_Horizontal 1", "wait 2.5", "axis Joystick_Horizontal 0");
			Assert.Contains ("(paused)", Play.Do ("screen"));
			Assert.StartsWith ("GET CASH\n", Text ("ActualMission"));
			Play.Do ("press RemoveMissionTextButton", "wait 0.5");
			// Dismissing the text restores normal time scale.
			Assert.Equal (1f, Time.timeScale);
			Assert.True (Play.Logged ("[sound] MissionStarted"));
			Assert.Equal ("2500$ left!", Text ("MissionInformation"));
			// An ad plays to its end for 2500$.
			Advertisement.Ready = true;
			Play.Do ("press Pause", "press WatchTwoVideosButton", "press ContinueButton", "wait 0.1");
			Assert.Equal ("MISSION COMPLETED!", Text ("MissionInformation"));
			Assert.Equal ("YOU EARNED 1000$", Text ("GenericInformation"));
			Assert.True (Play.Logged ("[sound] MissionCompleted"));
			// The total is 2500 from the ad plus the 1000 mission reward, giving 3500.
			Assert.Equal (3500, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
			string[] saved = File.ReadAllLines (Path.Combine (Application.persistentDataPath, "ZENVOVIK_Config_1.txt"));
			Assert.Equal ("3500", saved [0]);
			Assert.Equal ("1", saved [82]);
			Assert.False (Shown ("MissionGetCash"));
			Assert.True (Shown ("MissionKillPeople") && Shown ("MissionKillPeople_Indicator"));
		}

		[Fact]
		public void J17_KillPeopleMissionCountsAPedestrianKilled ()
		{
			StartAtMission (1);
			// A short, slow step forward (0.6 for 0.3 s) reaches the second mission's marker.
			Play.Do ("axis Joystick_Vertical 0.6", "wait 0.3", "axis Joystick_Vertical 0");
			Assert.StartsWith ("KILL PEOPLE", Text ("ActualMission"));
			Play.Do ("press RemoveMissionTextButton", "wait 0.2");
			Assert.Equal ("1 pedestrian left!", Text ("MissionInformation"));
			// The pedestrian of the first spawner is the one the mission counts.
			PunchToDeath (Any ("PedestrianSpawner_1").GetComponent<PedestrianSpawner> ().linkedPedestrian);
			Play.Do ("wait 0.1");
			Assert.Equal (1, ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [1]);
			Assert.True (Shown ("MissionDriveCar"));
		}

		[Fact]
		public void J17_DriveMissionCountsSecondsInTheCarAndLeavingEarlyFailsIt ()
		{
			StartAtMission (2);
			DriveIntoMission ();
			// After 3 s in the car the text counts seconds. Leaving at that point is too early.
			Play.Do ("press RemoveMissionTextButton", "wait 3");
			Assert.EndsWith (" Seconds!", Text ("MissionInformation"));
			Play.Do ("press EnterOrExitVehicle", "wait 4");
			// The player is back on foot.
			Assert.Equal (GenericControllable.cControllableType.pedestrian, MainManager.MAIN_MANAGER.mainCharacter.controllableType);
			Assert.Equal ("Not enough time!", Text ("GenericInformation"));
			Assert.Equal ("MISSION FAILED!", Text ("MissionInformation"));
			// The mission stops running, its flag stays 0 and its marker stays up, so it can be
			// taken again.
			Assert.False (MissionManager.MISSION_MANAGER.GetActualMissionWorking ());
			Assert.Equal (0, ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [2]);
			Assert.True (Shown ("MissionDriveCar"));
		}

		[Fact]
		public void J17_DriveMissionFinishesAfterItsTime ()
		{
			StartAtMission (2);
			DriveIntoMission ();
			// Staying 15 s in the car is enough to complete it.
			Play.Do ("press RemoveMissionTextButton", "wait 15");
			Assert.Equal ("MISSION COMPLETED!", Text ("MissionInformation"));
			Assert.Equal (1, ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [2]);
			Assert.True (Shown ("MissionAssassin"));
		}

		[Fact]
		public void J17_DriveMissionDoesNotCountAnotherVehicle ()
		{
			StartAtMission (2);
			// The motorcycle stands where the car was.
			Any ("Car").transform.position = new Vector3 (-6, 0.7f, 4);
			Any ("Motorcycle").transform.position = new Vector3 (2, 0.6f, 8);
			DriveIntoMission ();
			Assert.Equal ("Motorcycle", MainManager.MAIN_MANAGER.mainCharacter.name);
			Play.Do ("press RemoveMissionTextButton", "wait 15");
			Assert.Equal ("This is not a car...", Text ("MissionInformation"));
			// On the motorcycle the mission keeps running but gives no credit.
			Assert.True (MissionManager.MISSION_MANAGER.GetActualMissionWorking ());
			Assert.Equal (0, ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [2]);
		}

		[Fact]
		public void J17_AssassinMissionEndsWhenBothEnemiesAreDeadAndFailsOnACrowdDeath ()
		{
			StartAtMission (3);
			// Enemies and crowd appear only once the mission is taken.
			Assert.False (Shown ("Enemy_1") || Shown ("Crowd_1"));
			Play.Do ("axis Joystick_Horizontal -1", "wait 2.5", "axis Joystick_Horizontal 0", "press RemoveMissionTextButton", "wait 0.5");
			Assert.True (Shown ("Enemy_1") && Shown ("Enemy_2") && Shown ("Crowd_1"));
			Assert.Equal ("2 ENEMIES STILL ALIVE!", Text ("MissionInformation"));
			// A crowd member dies (as a stray bullet would kill it): the mission starts over.
			Ped ("Crowd_2").Hit (Ped ("Crowd_2").transform.position, 20, 1000, false, true, false, "test");
			Play.Do ("wait 0.1");
			Assert.Equal ("MISSION FAILED!", Text ("MissionInformation"));
			// Failing hides both the enemies and the crowd.
			Assert.False (Shown ("Enemy_1") || Shown ("Crowd_2"));
			// Taken again, the enemies come and are punched down.
			Play.Do ("axis Joystick_Horizontal 1", "wait 0.5", "axis Joystick_Horizontal -1", "wait 0.8", "axis Joystick_Horizontal 0");
			Assert.True (SceneConnector.SPECIAL_PAUSE);
			// The 6 s wait lets the enemies come to the player.
			Play.Do ("press RemoveMissionTextButton", "wait 6");
			// The player punches once a second, for at most 12 tries, until both enemies are dead.
			for (int i = 0; i < 12 && (Ped ("Enemy_1").GetAlive () || Ped ("Enemy_2").GetAlive ()); i++)
				Play.Do ("press Attack1Button", "wait 1");
			// The completion text is checked 4.5 s after the last punch.
			Play.Do ("wait 4.5");
			Assert.Equal ("MISSION COMPLETED!", Text ("MissionInformation"));
			Assert.Equal (1, ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [3]);
			Assert.False (Shown ("Enemy_1"));
		}

		[Fact]
		public void J7_TheAssassinsEnemiesShootThePlayerUntilWasted ()
		{
			StartAtMission (3);
			Play.Do ("axis Joystick_Horizontal -1", "wait 2.5", "axis Joystick_Horizontal 0", "press RemoveMissionTextButton");
			bool stroke = false;
			// The loop polls up to 200 times at 0.02 s, or 4 s, for the hit overlay.
			for (int i = 0; i < 200 && !stroke; i++) {
				Play.Do ("wait 0.02");
				stroke = Shown ("StrokeBG");
			}
			Assert.True (stroke);
			Assert.True (Pedestrian.MAIN_PEDESTRIAN.Life < 100);
			// LifeText is the Life value followed by "%".
			Assert.Equal (Pedestrian.MAIN_PEDESTRIAN.Life + "%", Text ("LifeText"));
			Assert.False (Shown ("WastedBG"));
			Play.Do ("wait 40");
			Assert.False (Pedestrian.MAIN_PEDESTRIAN.GetAlive ());
			Assert.Equal ("0%", Text ("LifeText"));
			Assert.True (Shown ("WastedBG"));
			// Once the player is wasted, the Grayscale effect on RaceCamera is enabled.
			Assert.True (Any ("RaceCamera").GetComponent<UnityStandardAssets.ImageEffects.Grayscale> ().enabled);
		}

		[Fact]
		public void J15_SpawnersNearTheStartGetPedestriansTheScarerSendsOneAwayFarOnesReleaseThem ()
		{
			Play.Start ();
			PedestrianSpawner near = Any ("PedestrianSpawner_1").GetComponent<PedestrianSpawner> ();
			PedestrianSpawner scared = Any ("PedestrianSpawner_2").GetComponent<PedestrianSpawner> ();
			PedestrianSpawner far = Any ("PedestrianSpawner_3").GetComponent<PedestrianSpawner> ();
			Pedestrian idle = near.linkedPedestrian, runner = scared.linkedPedestrian;
			// Unity objects convert to false when missing. The near and scared spawners hold
			// pedestrians; the far one holds none.
			Assert.True (idle && runner && !far.linkedPedestrian);
			Play.Do ("wait 2");
			Assert.Equal ("vincent@idlenormal", idle.transform.Find ("PedBase").GetComponent<Animator> ().CurrentState);
			Assert.Equal ("running", runner.transform.Find ("PedBase").GetComponent<Animator> ().CurrentState);
			// After 2 s the scared pedestrian is running, more than 4 away horizontally from its
			// spawner.
			Assert.True (Flat (runner.transform.position, scared.transform.position) > 4);
			Play.Do ("wait 12");
			// After 12 s more, even the idle pedestrian has moved more than 0.5 from its spawner.
			Assert.True (Flat (idle.transform.position, near.transform.position) > 0.5f);
			// Drive away: the near spawners' pedestrians are released, the far one gets one.
			Play.Do ("axis Joystick_Vertical 1", "wait 1.2", "axis Joystick_Vertical 0", "press EnterOrExitVehicle", "wait 3", "hold CarUp", "wait 3", "release CarUp", "wait 1");
			// Driving away releases the near spawners' pedestrians, the far spawner gets one, and
			// the released pedestrian is deactivated.
			Assert.True (!near.linkedPedestrian && !scared.linkedPedestrian && far.linkedPedestrian);
			Assert.False (idle.gameObject.activeSelf);
		}

		[Fact]
		public void J16_ACashGiverPaysOnFootAndHidesWhenFar ()
		{
			Play.Start ();
			Play.Do ("axis Joystick_Vertical 0.6", "wait 0.3", "axis Joystick_Vertical 0");
			PunchToDeath (Any ("PedestrianSpawner_1").GetComponent<PedestrianSpawner> ().linkedPedestrian);
			// Its cash giver drops where it died, next to the player: walk into it.
			Assert.Contains (Engine.Objects, o => o.name == "CashGiver(Clone)");
			Play.Do ("axis Joystick_Vertical 0.6");
			// The player walks forward, polling up to 4 s, until the cash is no longer 0.
			for (int i = 0; i < 200 && ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash == 0; i++)
				Play.Do ("wait 0.02");
			Play.Do ("axis Joystick_Vertical 0", "wait 0.1");
			int cash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
			Assert.Contains (cash, new[] { 100, 200, 300, 500 });
			Assert.Equal ("YOU EARNED " + cash + "$", Text ("GenericInformation"));
			Assert.True (Play.Logged ("[sound] GetMoneySound"));
			Assert.Equal (cash.ToString (), File.ReadAllLines (Path.Combine (Application.persistentDataPath, "ZENVOVIK_Config_1.txt")) [0]);
			// A giver is dropped 40 away: it hides.
			PedestrianManager.PEDESTRIAN_MANAGER.FreeNewCashGiver (Pedestrian.MAIN_PEDESTRIAN.transform.position + new Vector3 (0, 2, 41));
			Play.Do ("wait 0.1");
			// No active giver clone remains: the collected one is gone and the far one is hidden.
			Assert.DoesNotContain (Engine.Objects, o => o.name == "CashGiver(Clone)" && o.activeSelf);
		}

		[Fact]
		public void J16_AVehicleDrivingThroughAGiverCollectsNothing ()
		{
			Play.Start ();
			// The giver is dropped at (2,2,14), in the path of the forward drive.
			PedestrianManager.PEDESTRIAN_MANAGER.FreeNewCashGiver (new Vector3 (2, 2, 14));
			Play.Do ("axis Joystick_Vertical 1", "wait 1.2", "axis Joystick_Vertical 0", "press EnterOrExitVehicle", "wait 3", "hold CarUp", "wait 1.5", "release CarUp");
			Assert.True (Any ("Car").transform.position.z > 16);
			// The car passes z 16, yet no cash is paid and the giver stays active.
			Assert.Equal (0, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
			Assert.Contains (Engine.Objects, o => o.name == "CashGiver(Clone)" && o.activeSelf);
		}

		[Fact]
		public void J22_AFinishedMissionAndTheIntervalAskTheAdStandIn ()
		{
			Play.Start ();
			FinishGetCashMission ();
			Assert.True (Play.Logged ("ShowVideo -> ShowVideoOnMissionFinished"));
			// Finishing the mission logs the video request and a rewarded result of 1.
			Assert.True (Play.Logged ("Analytics: WatchingRewardedVideoResult result=1"));
			Assert.Equal ("Video\ndisabled!", Text ("PauseInformationText"));
			// After 181 s more, AdsManager:Update asks for a video too, so the result line appears
			// exactly twice in the log.
			Play.Do ("wait 181");
			Assert.True (Play.Logged ("ShowVideo -> AdsManager:Update"));
			Assert.Equal (2, Engine.Log.Count (l => l == "Analytics: WatchingRewardedVideoResult result=1"));
		}

		[Fact]
		public void J27_PropsAndEffectsDoWhatTheySay ()
		{
			Play.Start ();
			Assert.False (Any ("LowQualityGrass").activeSelf);
			// Some drawn label parses to an integer between 45 and 50.
			Assert.Contains (GUI.Labels, l => int.Parse (l) >= 45 && int.Parse (l) <= 50);
			Transform billboard = Any ("Billboard").transform, arrow = Any ("PulsingArrow").transform, star = Any ("FloatingStar").transform;
			Vector3 look = (Camera.main.transform.position - billboard.position).normalized;
			// A dot product above 0.99 means the billboard faces the camera to within about 8°.
			Assert.True (Vector3.Dot (billboard.forward, look) > 0.99f);
			Vector3 scale = arrow.localScale, spot = star.position;
			Play.Do ("wait 0.1");
			Assert.NotEqual (scale, arrow.localScale);
			// Within 0.1 s the arrow's scale has changed, and its x stays between 1 and 1.25.
			Assert.InRange (arrow.localScale.x, 1f, 1.25f);
			Assert.NotEqual (spot, star.position);
			// The star moves but stays within 0.15 of (-3,2,-3).
			Assert.InRange (Vector3.Distance (star.position, new Vector3 (-3, 2, -3)), 0f, 0.15f);
			// The player's blob shadow follows it.
			Play.Do ("axis Joystick_Vertical 1", "wait 1.2", "axis Joystick_Vertical 0");
			// A shadow sits within 0.01 of the player horizontally after the walk. It has no
			// parent, so it follows without being a child.
			BlobShadow shadow = Object.FindObjectsOfType<BlobShadow> ().First (s => Flat (s.transform.position, Pedestrian.MAIN_PEDESTRIAN.transform.position) < 0.01f);
			Assert.Null (shadow.transform.parent);
			// Blood flashes for 0.4 s where a pedestrian is hit.
			PedestrianManager.PEDESTRIAN_MANAGER.FreeNewBlood (Vector3.zero);
			Play.Do ("wait 0.2");
			// Blood dropped at the origin is visible at 0.2 s and gone by 0.5 s.
			Assert.Contains (Engine.Objects, o => o.name == "Blood(Clone)" && o.activeSelf);
			Play.Do ("wait 0.3");
			Assert.DoesNotContain (Engine.Objects, o => o.name == "Blood(Clone)" && o.activeSelf);
			// The car knocks the street sign loose; it is put back once the car is 50 away.
			Transform sign = Any ("StreetSign").transform;
			// The walk above ended by the car, so the press boards it. The car is then driven 1.5
			// s into the sign.
			Play.Do ("press EnterOrExitVehicle", "wait 3", "hold CarUp", "wait 1.5");
			// The hit makes the sign's Rigidbody non-kinematic, and the sign falls below 1 high.
			Assert.False (sign.GetComponent<Rigidbody> ().isKinematic);
			Assert.True (sign.position.y < 1);
			// The loop polls up to 200 times at 0.02 s, or 4 s, while the car is under 50 away
			// horizontally.
			for (int i = 0; i < 200 && Flat (Any ("Car").transform.position, sign.position) < 50; i++)
				Play.Do ("wait 0.02");
			Play.Do ("release CarUp", "wait 0.1");
			Assert.True (sign.GetComponent<Rigidbody> ().isKinematic);
			// The sign is back exactly at (2,1,16) and kinematic again.
			Assert.Equal (new Vector3 (2, 1, 16), sign.position);
		}
	}
}
