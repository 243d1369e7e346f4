// Level 3's missions, pedestrians, places and props. The player starts at the origin facing +z
// with the car ahead at (2,0,8): the first mission (get cash) is a few steps to the right, the
// kill-people one just ahead by the first spawner's pedestrian, the drive one on the road past the
// car, the assassin one to the left with its enemies ahead of it and its crowd farther left. Two
// pedestrian spawners sit within 40 of the start (one inside a scarer), a third up the road.
using System.Collections.Generic;
using UnityEngine;
using ZENVOVIK;
using ZENVOVIK.MISANOR.OneClickCarCreator;

namespace Example
{
	public static partial class Levels
	{
		static void BuildMissionsAndWorld ()
		{
			GameObject missions = Build.Obj ("_MISSIONS");

			GenericGetCashMission getCash = Mission<GenericGetCashMission> ("MissionGetCash", missions.transform, new Vector3 (6, 0, 0), 0, 1000,
				"GET CASH", "Earn 2500$ more than you have now.", "Prize: 1000$");
			getCash.cashTarget = 2500;

			GenericKillPeopleMission kill = Mission<GenericKillPeopleMission> ("MissionKillPeople", missions.transform, new Vector3 (0, 0, 2), 1, 1500,
				"KILL PEOPLE", "Kill one pedestrian.", "Prize: 1500$");
			kill.peopleTarget = 1;

			GenericDriveSomethingMission drive = Mission<GenericDriveSomethingMission> ("MissionDriveCar", missions.transform, new Vector3 (2, 0, 22), 2, 2000,
				"DRIVE A CAR", "Keep driving a car for 10 seconds.", "Leave it too early and you fail.", "Prize: 2000$");
			drive.weCanUseACar = true;
			drive.timeDrivingBeforeFinishing = 10f;
			drive.GetComponent<BoxCollider> ().size = new Vector3 (8, 3, 4);

			GenericAssassinMission assassin = Mission<GenericAssassinMission> ("MissionAssassin", missions.transform, new Vector3 (-6, 0, 0), 3, 3000,
				"ASSASSIN", "Kill the two enemies.", "Don't kill anybody in the crowd.", "Prize: 3000$");
			GameObject targets = Build.Obj ("_MISSION_TARGETS");
			assassin.enemyList.Add (MissionPedestrian ("Enemy_1", targets.transform, new Vector3 (-10, 0, 14), Pedestrian.cVisualType.male));
			assassin.enemyList.Add (MissionPedestrian ("Enemy_2", targets.transform, new Vector3 (2, 0, 14), Pedestrian.cVisualType.male));
			assassin.crowdList.Add (MissionPedestrian ("Crowd_1", targets.transform, new Vector3 (-18, 0, -6), Pedestrian.cVisualType.female));
			assassin.crowdList.Add (MissionPedestrian ("Crowd_2", targets.transform, new Vector3 (-20, 0, 6), Pedestrian.cVisualType.male));

			// Two spawners near the start (PedestrianManager has two pedestrians to hand out), the
			// second inside a scarer, and one farther along the road past the car.
			GameObject spawners = Build.Obj ("_PEDESTRIAN_SPAWNERS");
			Build.Obj ("PedestrianSpawner_1", spawners.transform, new Vector3 (0, 0, 3)).AddComponent<PedestrianSpawner> ();
			Build.Obj ("PedestrianSpawner_2", spawners.transform, new Vector3 (10, 0, -10)).AddComponent<PedestrianSpawner> ();
			Build.Obj ("PedestrianSpawner_3", spawners.transform, new Vector3 (2, 0, 75)).AddComponent<PedestrianSpawner> ();
			GameObject scarer = Build.Obj ("PedestrianScarer", null, new Vector3 (10, 0, -10));
			BoxCollider scare = Build.Collider (scarer, new Vector3 (6, 3, 6), true);
			scare.center = new Vector3 (0, 1.5f, 0);
			scarer.AddComponent<PedestrianScarer> ();

			// Places on the minimap: a shop and the first store property's house.
			IndicableObject shop = Build.Box ("PlaceShop", null, new Vector3 (-15, 1.5f, 20), new Vector3 (4, 3, 4)).AddComponent<IndicableObject> ();
			shop.indicatorType = IndicableObject.IndicatorType.place;
			shop.indicatorColor = Color.yellow;
			BoughtProperty house = Build.Box ("PropertyHouse", null, new Vector3 (15, 1.5f, 15), new Vector3 (4, 3, 4)).AddComponent<BoughtProperty> ();
			house.propertyIndex = 0;
			house.indicatorColor = Color.green;

			// A sign on the road past the car: a vehicle knocks it loose, it is put back later.
			GameObject sign = Build.Box ("StreetSign", null, new Vector3 (2, 1, 16), new Vector3 (1, 1, 1));
			Build.Body (sign, true);
			sign.AddComponent<AutorestorableObject> ();

			// Effects near the start.
			Build.Box ("Billboard", null, new Vector3 (3, 2, -3), new Vector3 (1, 1, 0.1f)).AddComponent<FaceToCamera> ();
			Build.Box ("PulsingArrow", null, new Vector3 (6, 3.5f, 0), new Vector3 (0.5f, 0.5f, 0.5f)).AddComponent<AutoScaler> ();
			Build.Box ("FloatingStar", null, new Vector3 (-3, 2, -3), new Vector3 (0.5f, 0.5f, 0.5f)).AddComponent<Oscilator> ();
			Build.Obj ("FPSDisplay").AddComponent<FPSDisplay> ();
			Build.Box ("LowQualityGrass", null, new Vector3 (2, 0.1f, -2), new Vector3 (1, 0.2f, 1)).AddComponent<DeactivableOnLowQualityMode> ();
		}

		// A mission: a trigger over the ground with its contract, one line each.
		static T Mission<T> (string name, Transform parent, Vector3 position, int index, int prize, params string[] contract) where T : GenericMission
		{
			GameObject go = Build.Box (name, parent, position, new Vector3 (3, 3, 3), true);
			go.GetComponent<BoxCollider> ().center = new Vector3 (0, 1.5f, 0);
			T m = go.AddComponent<T> ();
			m.index = index;
			m.cashPrize = prize;
			m.descriptionTextList = new List<string> (contract);
			return m;
		}

		// An AI pedestrian for a mission, as PedestrianManager's (armed, so the enemies shoot back),
		// hidden until the mission puts it in place.
		static Pedestrian MissionPedestrian (string name, Transform parent, Vector3 position, Pedestrian.cVisualType visual)
		{
			GameObject go = NewPedestrian (name, true, visual, position);
			go.transform.SetParent (parent, true);
			go.SetActive (false);
			return go.GetComponent<Pedestrian> ();
		}
	}
}
