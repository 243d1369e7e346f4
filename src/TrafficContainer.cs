/*
 * Loops a set of traffic cars along a closed spline built from numbered spawner objects. The
 * constructor finds the spawners, spawns one random prefab per spawner and spaces the cars evenly
 * along the path. Each UpdateCarPositions call advances every car's SplineCounter by a shared
 * speed that ramps up to 100 per second and drops to 0 while Stop's timer is running. It also
 * samples floor heights every fifth call and moves and turns only cars near the player. The car
 * the player is controlling is skipped, so it can leave the loop.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZENVOVIK
{
	public class TrafficContainer
	{
		private List<Transform> carSpawnerList = new List<Transform>();
		private List<GenericVehicle> trafficCarList = new List<GenericVehicle>();

		/// <summary>
		/// Counts calls so ground raycasts run every fifth update rather than every one.
		/// </summary>
		private int updateCounter;
		private bool reverse;
		/// <summary>
		/// Counts down in UpdateCarPositions; a positive value holds every car still.
		/// </summary>
		private float stoppedTime;
		private float vehiclesSpeed;
		GenericSplineFunction mainSplineFunction;

		public TrafficContainer (string spawnerContainerName, List<GameObject> prefabList, bool reverse)
		{
			this.reverse = reverse;
			mainSplineFunction = new GenericSplineFunction ();
			FindSpawners (spawnerContainerName, prefabList);
		}

		public void Stop(float time)
		{
			// Overwrites any remaining stop time rather than adding to it.
			this.stoppedTime = time;
		}

		public bool GetStopped()
		{
			return this.stoppedTime > 0.0f;
		}

		private void FindSpawners(string spawnerContainerName, List<GameObject> prefabList)
		{
			GameObject go = GameObject.Find (spawnerContainerName);
			if (go) {
				// Obtenemos los Spawners del contenedor
				int index = 1;
				bool finished = false;
				while (!finished) {
					// Spawners must be named CarSpawner_1, CarSpawner_2 and so on. The search
					// stops at the first missing number, so a gap hides every later spawner.
					Transform carSpawner = BasicFunctions.GetTransformInChildsByName (go.transform, "CarSpawner_" + index);
					if (carSpawner) {
						carSpawnerList.Add (carSpawner);
						// Spawners only mark path points and are hidden once they are recorded.
						carSpawner.gameObject.SetActive (false);
						index++;
					} else {
						finished = true;
					}
				}

				// Reversing the order makes the cars travel the same loop in the opposite
				// direction.
				if (reverse) {
					List<Transform> carSpawnerListReversed = new List<Transform> ();

					for (int i = carSpawnerList.Count - 1; i >= 0; i--) {
						carSpawnerListReversed.Add (carSpawnerList [i]);
					}

					carSpawnerList.Clear ();
					for (int i = 0; i < carSpawnerListReversed.Count; i++) {
						carSpawnerList.Add (carSpawnerListReversed [i]);
					}
				}

				// Generamos los trafic Containers
				GameObject trafficContainersParent
				= BasicFunctions.CreateContainerIfNotExists ("_TRAFFIC_CONTAINERS");

				for (int i = 0; i < carSpawnerList.Count; i++) {
					mainSplineFunction.AddPoint (carSpawnerList [i].position, false);
				}
				// The first spawner is added again at the end, so the path returns to where it
				// started.
				mainSplineFunction.AddPoint (carSpawnerList [0].position, true);

				for (int i = 0, max = carSpawnerList.Count; i < max; i++) {
					int carIndex = UnityEngine.Random.Range (0, prefabList.Count);
					GameObject newCar = GameObject.Instantiate (prefabList [carIndex]);

					newCar.name = prefabList [carIndex].name;
					newCar.transform.parent = trafficContainersParent.transform;

					GenericVehicle carController = newCar.GetComponent<GenericVehicle> ();
					carController.name = spawnerContainerName + "_impostor_" + (i + 1);
					carController.TrafficContainer = this;
					// Every car starts at the first spawner, one unit up, until the spline spacing
					// below takes over on the next update.
					carController.Resurrect (carSpawnerList [0].position + Vector3.up);
					carController.EnableManualDriving (false);

					trafficCarList.Add (carController);
				}
			}

			// Inicializamos por donde van los coches de trafico
			float splineDistance = (float)(mainSplineFunction.TotalLength) / (float)carSpawnerList.Count;
			for (int i = 0; i < trafficCarList.Count; i++) {
				trafficCarList [i].SplineCounter = splineDistance * i;
			}
		}

        public void UpdateCarPositions()
        {
			bool updateVehiclesPosition = true;

			// Actualizamos cada X frames
			bool checkGround = false;
			updateCounter ++;
			if (updateCounter > 4) {
				checkGround = true;
				updateCounter = 0;
			}

			// A stop halts the cars at once. After the stop time runs out, the speed climbs 100
			// per second back to its cap of 100, taking one second.
			if (this.stoppedTime > 0.0f) {
				vehiclesSpeed = 0.0f;
				if (vehiclesSpeed<= 0.0f) {
					vehiclesSpeed = 0.0f;
				}
			}else {
				vehiclesSpeed += 100f * Time.deltaTime;
				if (vehiclesSpeed >= 100f) {
					vehiclesSpeed = 100f;
				}
			}

			float carHandling = 2000f;

			for (int i = 0; i < trafficCarList.Count; i++) {
				GenericVehicle actualCarController = trafficCarList[i];

				// Aumentamos la posición del spline
				actualCarController.SplineCounter += vehiclesSpeed * Time.deltaTime;
				// Wraps around the closed loop. With a total length of 400, a counter of 405
				// becomes 5.
				if (actualCarController.SplineCounter > this.mainSplineFunction.TotalLength) {
					actualCarController.SplineCounter = actualCarController.SplineCounter - this.mainSplineFunction.TotalLength;
				}

				// The player's current vehicle is skipped, so one taken from traffic is driven
				// freely.
				if (MainManager.MAIN_MANAGER.mainCharacter.gameObject != actualCarController.gameObject) {
					// Cálculo de la proyección x,z en el spline de ficcional
					Vector3 point = this.mainSplineFunction.GetPoint (actualCarController.SplineCounter);

					// Cálculo de la distancia de los vehiculos al jugador
					Vector3 pointXZ = point;
					// The player's height is copied onto the point, so the distance check ignores
					// height differences.
					pointXZ.y = MainManager.MAIN_MANAGER.mainCharacter.transform.position.y;
					float realDistance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, pointXZ);

					// Comprobar si esta animado el vehiculo
					bool playerOutOfAnimationDistance = realDistance > MainDefines.VEHICLES_ACTIVATION_DISTANCE;
					bool checkCarGround = checkGround;
					bool updatePosition = updateVehiclesPosition;

					// Far or inactive cars keep advancing along the spline, but they skip raycasts
					// and their transform is not moved.
					if ((playerOutOfAnimationDistance || !actualCarController.gameObject.activeSelf)) {
						checkCarGround = false;
						updatePosition = false;
					}

					// Altura donde esta el coche
					RaycastHit hit;
					if (checkCarGround) {
						if (Physics.Raycast (actualCarController.GetFloorPosition (), -Vector3.up, out hit)) {
							float floorYPosition = hit.point.y + actualCarController.floorOffset;
							// A floor hit is kept only within 10 units of the spline height, so
							// hits from bridges or roofs far above or below are ignored.
							if (Mathf.Abs (floorYPosition - point.y) < 10f) {
								actualCarController.LastFloorYPosition = floorYPosition;
							}
						}
					}

					// While LastFloorYPosition holds 9999 the spline's own height is used;
					// otherwise the last sampled floor height replaces it.
					if (actualCarController.LastFloorYPosition != 9999f) {
						point.y = actualCarController.LastFloorYPosition;
					}

					actualCarController.RealPosition = point;

					if (updatePosition) {
						// The previous point is flattened to the current height, so the car's yaw
						// follows only horizontal travel.
						Vector3 previousCarPosition
						= new Vector3 (actualCarController.PreviousPosition.x, actualCarController.RealPosition.y, actualCarController.PreviousPosition.z);
						Vector3 orientation
						= (previousCarPosition - actualCarController.RealPosition);

						// A car that did not move this update keeps its rotation, since there is
						// no direction to look along.
						if (orientation != Vector3.zero) {
							// Comportamiento original
							if (!MainDefines.NEW_CAR_POSITIONATING_METHOD) {
								Quaternion rotation
								= Quaternion.LookRotation ((-orientation), actualCarController.LastFloorNormal);
								// Unity's Slerp clamps t to 1, and 2000 * deltaTime exceeds 1 at
								// normal frame rates, so in practice the car snaps straight to the
								// new heading.
								actualCarController.transform.rotation
								= Quaternion.Slerp (actualCarController.transform.rotation, rotation, Time.deltaTime * carHandling);
							} else {
								Vector3 directionVector
								= (actualCarController.RealPosition - actualCarController.PreviousPosition);
								directionVector.Normalize ();
								Quaternion rotation = Quaternion.LookRotation (directionVector);
								actualCarController.transform.rotation
								= Quaternion.Slerp (actualCarController.transform.rotation, rotation, 20f * Time.deltaTime);
							}
						}
					}

					// Stored even for cars that are not moved, so the next heading is always taken
					// from one update's step.
					actualCarController.PreviousPosition = actualCarController.RealPosition;

					if (updatePosition) {
						actualCarController.transform.position = point;
					}
				}
			}

			// Keeps decreasing below zero; GetStopped and the speed logic only check whether it is
			// above zero.
			this.stoppedTime -= Time.deltaTime;
        }
	}
}
