// Level 3's vehicles, traffic and water.
// Layout (the player starts at the origin facing +z, the ground's top at y 0):
// - a car (siren, nitro) at (2, 0, 8), its door on the left, facing +z; a motorcycle at (-6, 0, 4);
// - a helicopter at (-12, 0, -12) and a plane at (-32, 0, -4), facing +z (a flown AirVehicle heads
//   along its own yaw, which starts at 0), with open ground ahead;
// - the traffic loop _CAR_SPAWNER_1 around the block from z 40 to 140, x -20 to 20 (the curve bows
//   out between the corners: its near side passes about z 27.5 in front of the player, its far side
//   beyond the 100 of VEHICLES_ACTIVATION_DISTANCE);
// - the water to the right: a 60 × 60 pool from x 30 to 90, z -30 to 30, its floor (WaterDetector)
//   flush with the ground, its surface (Ocean, water mesh, WaterManager) at y 1, the boat at its
//   shore at (32.5, 1, -4) facing +x and a pier across its far end. From the start: back 1 s, turn
//   90° (MoveTouchpad_X ±1 for 1 s) and run 5 s reaches the boat or the plane.
using System.Collections.Generic;
using UnityEngine;
using ZENVOVIK;

namespace Example
{
	public static partial class Levels
	{
		static void BuildVehicles ()
		{
			VehicleParts.Traffic ();
			VehicleParts.Car ("Car", new Vector3 (2, 0.7f, 8), Quaternion.identity, true, true);
			VehicleParts.Motorcycle ("Motorcycle", new Vector3 (-6, 0.6f, 4));
			VehicleParts.Air ("Helicopter", GenericControllable.cControllableType.helicopter, new Vector3 (-12, 1, -12), Vector3.up);
			VehicleParts.Air ("Plane", GenericControllable.cControllableType.plane, new Vector3 (-32, 1, -4), Vector3.forward);
			VehicleParts.Water ();
		}

		static class VehicleParts
		{
			public const float WaterLevel = 1f;

			/// <summary>The parts every vehicle has: the trigger that notices the player beside it
			/// (so the player can get in), the PedestrianKiller and the camera mounts.</summary>
			static void Common (GameObject root, Vector3 size)
			{
				Build.Box ("PedestrianDetector", root.transform, Vector3.zero, size + new Vector3 (3, 1, 3), true).GetComponent<Renderer> ().enabled = false;
				GameObject killer = Build.Obj ("PedestrianKiller", root.transform);
				Build.Collider (killer, size + new Vector3 (0.4f, 0, 0.4f), true);
				killer.AddComponent<PedestrianKiller> ();
				Build.Sound (killer, "RunOver");
				Build.Obj ("mainFocus", root.transform, new Vector3 (0, 0.5f, 0));
				Build.Obj ("frontalCameraTransform", root.transform, new Vector3 (0, 0.6f, size.z / 2 + 0.5f));
				Build.Obj ("interiorCameraTransform", root.transform, new Vector3 (-0.4f, 0.5f, 0));
				Build.Obj ("wheelCameraTransform", root.transform, new Vector3 (-size.x / 2 - 0.2f, -0.2f, size.z / 4));
				Build.Obj ("inverseFrontalCameraTransform", root.transform, new Vector3 (0, 0.6f, size.z / 2 + 0.5f)).transform.localRotation = Quaternion.Euler (0, 180, 0);
			}

			/// <summary>The package's drive: VehicleParent, VehicleAssist, BasicInput, FollowAI.</summary>
			static void Drive (GameObject root)
			{
				root.AddComponent<VehicleParent> ();
				root.AddComponent<VehicleAssist> ();
				root.AddComponent<BasicInput> ();
				root.AddComponent<FollowAI> ();
			}

			/// <summary>A seated figure under PedBase, shown by the vehicle while driven.</summary>
			static void Rider (GameObject root, Vector3 at)
			{
				GameObject pedBase = Build.Obj ("PedBase", root.transform, at);
				pedBase.AddComponent<Animator> ();
				Build.Obj ("H_DDS_CrowdRes", pedBase.transform).AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("Rider");
			}

			/// <summary>A car with a door, the door, seat and leave points, and optionally a siren and nitro.</summary>
			public static GameObject Car (string name, Vector3 position, Quaternion rotation, bool siren, bool nitro)
			{
				Vector3 size = new Vector3 (2, 1.4f, 4.2f);
				GameObject car = Build.Box (name, null, position, size);
				car.transform.rotation = rotation;
				Build.Body (car).mass = 1000;
				GenericCar c = car.AddComponent<GenericCar> ();
				c.controllableType = GenericControllable.cControllableType.car;
				c.hasNitro = nitro;
				c.floorOffset = size.y / 2;
				Drive (car);
				Common (car, size);
				GameObject door = Build.Obj ("Door", car.transform, new Vector3 (-1, 0, 0.6f));
				door.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("Door");
				Build.Obj ("PlayerTransformToOpenDoor", car.transform, new Vector3 (-1.8f, -0.2f, 0.2f));
				Build.Obj ("PlayerTransformToSitInsideTheCar", car.transform, new Vector3 (-0.4f, 0, 0.1f));
				Build.Obj ("PlayerTransformToLeaveTheCar", car.transform, new Vector3 (-2.6f, -0.2f, 0.2f));
				if (siren) {
					GameObject s = Build.Obj ("LightSiren", car.transform, new Vector3 (0, 0.8f, 0));
					s.AddComponent<LightSiren> ();
					Build.Sound (s, "Siren").loop = true;
					Build.Obj ("L1", s.transform, new Vector3 (-0.4f, 0, 0)).AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("SirenRed");
					Build.Obj ("L2", s.transform, new Vector3 (0.4f, 0, 0)).AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("SirenBlue");
				}
				return car;
			}

			public static GameObject Motorcycle (string name, Vector3 position)
			{
				Vector3 size = new Vector3 (0.8f, 1.2f, 2.2f);
				GameObject bike = Build.Box (name, null, position, size);
				Build.Body (bike).mass = 200;
				GenericCar c = bike.AddComponent<GenericCar> ();
				c.controllableType = GenericControllable.cControllableType.motorcycle;
				c.floorOffset = size.y / 2;
				Drive (bike);
				bike.AddComponent<MotorCycle> ();
				Common (bike, size);
				Rider (bike, new Vector3 (0, 0.3f, -0.2f));
				return bike;
			}

			/// <summary>A plane or a helicopter: AirVehicle with MainBody and a Rotor turning about rotorAxis.</summary>
			public static GameObject Air (string name, GenericControllable.cControllableType type, Vector3 position, Vector3 rotorAxis)
			{
				Vector3 size = type == GenericControllable.cControllableType.plane ? new Vector3 (3, 2, 6) : new Vector3 (2.5f, 2, 5);
				GameObject air = Build.Box (name, null, position, size);
				Build.Body (air).mass = 1500;
				AirVehicle a = air.AddComponent<AirVehicle> ();
				a.controllableType = type;
				Build.Sound (air, name + "Engine").loop = true;
				GameObject body = Build.Obj ("MainBody", air.transform);
				body.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank (name + "Body");
				Vector3 rotorAt = type == GenericControllable.cControllableType.plane ? new Vector3 (0, 0, size.z / 2) : new Vector3 (0, size.y / 2, 0);
				GameObject rotor = Build.Obj ("Rotor", body.transform, rotorAt);
				rotor.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("Rotor");
				rotor.AddComponent<Rotor> ().rotateVector = rotorAxis;
				Build.Sound (rotor, "RotorSound").loop = true;
				Common (air, size);
				return air;
			}

			/// <summary>The traffic car (an impostor on the spline) and the real car that takes its
			/// place when entered, the VehicleManager holding both, and the loop's spawners.</summary>
			public static void Traffic ()
			{
				GameObject impostor = Engine.MakePrefab (() => TrafficCar ());
				GameObject real = Engine.MakePrefab (() => Car ("TrafficCarReal", Vector3.zero, Quaternion.identity, false, false));
				VehicleManager vm = Build.Obj ("VehicleManager").AddComponent<VehicleManager> ();
				vm.impostorVehiclePrefabList = new List<GameObject> { impostor };
				vm.realVehiclePrefabList = new List<GameObject> { real };

				GameObject spawners = Build.Obj ("_CAR_SPAWNER_1");
				Vector3[] corners = { new Vector3 (20, 0.6f, 40), new Vector3 (-20, 0.6f, 40), new Vector3 (-20, 0.6f, 140), new Vector3 (20, 0.6f, 140) };
				for (int i = 0; i < corners.Length; i++)
					Build.Obj ("CarSpawner_" + (i + 1), spawners.transform, corners [i]).AddComponent<CarSpawner> ();
			}

			static GameObject TrafficCar ()
			{
				// Its body is a trigger, so the ground rays the traffic casts from above it hit the road.
				Vector3 size = new Vector3 (2, 1.2f, 4.2f);
				GameObject car = Build.Box ("TrafficCar", null, new Vector3 (0, 0.6f, 0), size, true);
				VehicleImpostor v = car.AddComponent<VehicleImpostor> ();
				v.controllableType = GenericControllable.cControllableType.car;
				v.realTrafficVehicleIndex = 0;
				v.floorOffset = size.y / 2;
				Build.Obj ("CarFloor", car.transform, new Vector3 (0, -size.y / 2, 0));
				// The boxes are axis-aligned here, so the detectors are square to work whichever way the car heads.
				GameObject obstacle = Build.Obj ("ObstacleDetector", car.transform, new Vector3 (0, 0, 4.5f));
				Build.Collider (obstacle, new Vector3 (5, 2, 5), true);
				obstacle.AddComponent<ObstacleDetector> ();
				// It reaches past the ObstacleDetector, so a player who stopped a car can get in.
				GameObject near = Build.Obj ("ImpostorDetectorForPedestrians", car.transform, new Vector3 (0, 0, 3));
				Build.Collider (near, new Vector3 (10, 2.5f, 10), true);
				near.AddComponent<ImpostorDetectorForPedestrians> ();
				GameObject killer = Build.Obj ("PedestrianKiller", car.transform);
				Build.Collider (killer, size, true);
				killer.AddComponent<PedestrianKiller> ();
				for (int i = 0; i < 4; i++) {
					GameObject wheel = Build.Obj ("Wheel_" + (i + 1), car.transform, new Vector3 (i % 2 == 0 ? -1 : 1, -0.3f, i < 2 ? 1.4f : -1.4f));
					wheel.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("Wheel");
					wheel.AddComponent<ImpostCarWheelRotator> ().rotationDirection = Vector3.right;
				}
				return car;
			}

			/// <summary>The pool: its floor, the Ocean trigger, the boat, the pier, WaterManager and the animated surface.</summary>
			public static void Water ()
			{
				Vector3 centre = new Vector3 (60, 0, 0);
				// The floor a swimmer touches, flush with the ground; boats glide over it.
				Build.Box ("WaterDetector", null, centre + new Vector3 (0, -0.5f, 0), new Vector3 (60, 1, 60)).AddComponent<SolidGroundForSeaVehicles> ();
				GameObject ocean = Build.Box ("Ocean", null, centre + new Vector3 (0, WaterLevel, 0), new Vector3 (60, 4, 60), true);
				ocean.GetComponent<Renderer> ().enabled = false;
				ocean.AddComponent<Ocean> ();
				// A pier across the far end, not marked as ground for boats: a boat running into it stops.
				Build.Box ("Pier", null, new Vector3 (89, 1, 0), new Vector3 (2, 4, 60));

				// Its box is long along x, the way it heads (the boxes do not turn with their objects here).
				Vector3 size = new Vector3 (5, 1, 2.4f);
				GameObject boat = Build.Box ("Boat", null, new Vector3 (32.5f, WaterLevel, -4), size);
				boat.transform.rotation = Quaternion.Euler (0, 90, 0);
				Build.Body (boat).mass = 500;
				SeaVehicle s = boat.AddComponent<SeaVehicle> ();
				s.controllableType = GenericControllable.cControllableType.boat;
				s.waterLevel = WaterLevel;
				s.floatHeight = 2;
				s.bounceDamp = 0.3f;
				Build.Sound (boat, "BoatEngine").loop = true;
				Build.Obj ("MainBody", boat.transform).AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("BoatBody");
				Build.Obj ("WaterSplashBig", boat.transform, new Vector3 (0, -0.4f, -2.5f)).AddComponent<ParticleSystem> ();
				Rider (boat, new Vector3 (0, 0.2f, -0.5f));
				Common (boat, size);

				GameObject tile = Engine.MakePrefab (() => {
					GameObject t = Build.Obj ("WaterTile");
					t.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("WaterTile");
					return t;
				});
				GameObject manager = Build.Obj ("WaterManager", null, centre + new Vector3 (0, WaterLevel, 0));
				manager.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("WaterAnchor");
				WaterManager wm = manager.AddComponent<WaterManager> ();
				wm.waterTile = tile;
				wm.tileNumber = 2;
				wm.waterColor = new Color (0.1f, 0.4f, 0.6f, 1);

				// The visible surface: a 5 × 5 grid of vertices scaled over the pool, waved by PerlinAnimateMesh.
				GameObject water = Build.Obj ("Water", null, centre + new Vector3 (0, WaterLevel, 0));
				water.transform.localScale = new Vector3 (15, 1, 15);
				Vector3[] vertices = new Vector3[25];
				for (int i = 0; i < 25; i++)
					vertices [i] = new Vector3 (i % 5 - 2, 0, i / 5 - 2);
				water.AddComponent<MeshFilter> ().sharedMesh = new Mesh { name = "WaterMesh", vertices = vertices };
				water.AddComponent<MeshRenderer> ().sharedMaterial = Build.Blank ("Water");
				water.AddComponent<PerlinAnimateMesh> ();
			}
		}
	}
}
