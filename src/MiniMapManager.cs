/*
 * Draws a top-down minimap around the controlled object and keeps the arrow, fog and tracked
 * markers positioned around it. Awake builds the fixed pieces. The Add methods register a tracked
 * object and a tinted marker in two parallel lists that share indices. Update refreshes everything
 * and lets the minimap camera render only about once every 0.2 seconds, reading the controlled
 * object from MainManager's static instance.
 */
namespace ZENVOVIK
{
	using UnityEngine;
	using System.Collections.Generic;

	public class MiniMapManager : MonoBehaviour
	{
		public static MiniMapManager MINIMAP_MANAGER = null;

		public GameObject MiniMapFogPrefab = null;
		public GameObject MiniMapArrowPrefab = null;
		public GameObject MiniMapCarPrefab = null;
		public GameObject MiniMapPlayerPrefab = null;
		public GameObject MiniMapPlacePrefab = null;
		public GameObject MiniMapBoughtPrefab = null;

		/// <summary>
		/// A child transform found by name in Awake; its Camera is switched on only on refresh
		/// frames.
		/// </summary>
		private Transform MiniMapCamera = null;
		/// <summary>
		/// Seconds until the next refresh; it is set back to 0.2 once it reaches zero or below.
		/// </summary>
		private float updateCounter = 0f;

		private GameObject indicatorsContainer = null;

		private GameObject MiniMapFog = null;
		private GameObject playerIndicator = null;
		/// <summary>
		/// The marker at index i belongs to the object at index i of specialObjectList; entries are
		/// only ever appended.
		/// </summary>
		private List<GameObject> specialObjectIndicatorList = new List<GameObject>();
		private List<GenericObject> specialObjectList = new List<GenericObject>();

		private void Awake()
		{
			MINIMAP_MANAGER = this;

			this.indicatorsContainer = BasicFunctions.CreateContainerIfNotExists ("_INDICATORS");

			this.MiniMapCamera = BasicFunctions.GetTransformInChildsByName(this.transform, "MiniMapCamera");
			this.MiniMapFog = Object.Instantiate(this.MiniMapFogPrefab);
			this.MiniMapFog.transform.parent = this.indicatorsContainer.transform;

			this.playerIndicator = Object.Instantiate(this.MiniMapArrowPrefab);
			this.playerIndicator.transform.parent = this.indicatorsContainer.transform;
		}

		/// <summary>
		/// Each Add method instantiates its own prefab under the indicators container, tints the
		/// renderer's material with the object's indicatorColor and appends both to the parallel
		/// lists.
		/// </summary>
		public void AddSpecialCarIndicator(GenericObject carParent)
		{
			GameObject indicator = Object.Instantiate(this.MiniMapCarPrefab);
			indicator.transform.parent = this.indicatorsContainer.transform;
			indicator.GetComponent<Renderer>().material.color = carParent.indicatorColor;
			this.specialObjectIndicatorList.Add(indicator);
			this.specialObjectList.Add(carParent);
		}

		public void AddSpecialPlayerIndicator(GenericObject playerParent)
		{
			GameObject indicator = Object.Instantiate(this.MiniMapPlayerPrefab);
			indicator.transform.parent = this.indicatorsContainer.transform;
			indicator.GetComponent<Renderer>().material.color = playerParent.indicatorColor;
			this.specialObjectIndicatorList.Add(indicator);
			this.specialObjectList.Add(playerParent);
		}

		public void AddSpecialPlaceIndicator(GenericObject placeParent)
		{
			GameObject indicator = Object.Instantiate(this.MiniMapPlacePrefab);
			indicator.transform.parent = this.indicatorsContainer.transform;
			indicator.GetComponent<Renderer>().material.color = placeParent.indicatorColor;
			this.specialObjectIndicatorList.Add(indicator);
			this.specialObjectList.Add(placeParent);
		}

		public void AddSpecialBoughtIndicator(GenericObject boughtParent)
		{
			GameObject indicator = Object.Instantiate(this.MiniMapBoughtPrefab);
			indicator.transform.parent = this.indicatorsContainer.transform;
			indicator.GetComponent<Renderer>().material.color = boughtParent.indicatorColor;
			this.specialObjectIndicatorList.Add(indicator);
			this.specialObjectList.Add(boughtParent);
		}

		// Update is called once per frame
		private void Update()
		{
			if(MainManager.MAIN_MANAGER)
			{
				// At 60 fps deltaTime is about 0.0167, so the counter falls from 0.2 to zero in
				// roughly 12 to 13 frames, and the camera renders on one of them.
				if(this.updateCounter <= 0f)
				{
					this.updateCounter = 0.2f;

					this.MiniMapCamera.GetComponent<Camera>().enabled = true;

					Transform ObjetivoACapturar = MainManager.MAIN_MANAGER.mainCharacter.transform;

					//Al finalizar debe reposicionar los objetos
					this.playerIndicator.transform.position = new Vector3(ObjetivoACapturar.position.x, 350f, ObjetivoACapturar.position.z);
					this.playerIndicator.transform.rotation = Quaternion.Euler (0f, -180f + ObjetivoACapturar.eulerAngles.y, 0f);

					for(int i = 0; i < this.specialObjectIndicatorList.Count; i++)
					{
						// A marker is hidden when it tracks the controlled object itself, when it
						// is forced off, or when its object is inactive without the flag that
						// keeps it shown. A forced-on flag overrides all of these.
						bool hideIndicator = false;
						if(MainManager.MAIN_MANAGER.mainCharacter.gameObject == this.specialObjectList[i].gameObject)
						{
							hideIndicator = true;
						}
						else
						{
							if(this.specialObjectList[i].IndicatorForcedToDisable || (!this.specialObjectList[i].indicatorEnabledEvenWithGameObjectDisabled && !this.specialObjectList[i].gameObject.activeSelf))
							{
								hideIndicator = true;
							}
						}

						if(this.specialObjectList[i].IndicatorForcedToEnable)
						{
							hideIndicator = false;
						}

						if(hideIndicator)
						{
							// Hidden markers are parked at TOO_FAR_POSITION, which is written only
							// when the marker is not already there.
							if(this.specialObjectIndicatorList[i].transform.position != BasicDefines.TOO_FAR_POSITION)
							{
								this.specialObjectIndicatorList[i].transform.position = BasicDefines.TOO_FAR_POSITION;
							}
						}
						else
						{
							// Set at height 350 like the arrow, so the distance is horizontal.
							// Markers beyond 30 units are pulled onto a 30-unit circle; for
							// example, an object 40 units away is drawn 30 units along the same
							// direction.
							Vector3 pos = new Vector3(this.specialObjectList[i].transform.position.x, 350f, this.specialObjectList[i].transform.position.z);
							float dist = Vector3.Distance (this.playerIndicator.transform.position, pos);
							if(dist > 30f)
							{
								Vector3 vector = (pos - this.playerIndicator.transform.position).normalized;
								pos = this.playerIndicator.transform.position + 30f * vector;
							}
							// Markers are drawn at height 300, below the arrow at 350.
							pos.y = 300f;

							this.specialObjectIndicatorList[i].transform.position = pos;
							this.specialObjectIndicatorList[i].transform.rotation = Quaternion.Euler (0f, -180f + ObjetivoACapturar.eulerAngles.y, 0f);
						}
					}

					Vector3 fogPosition = this.MiniMapFog.transform.position;
					fogPosition.y = 380f;
					fogPosition.x = ObjetivoACapturar.position.x;
					fogPosition.z = ObjetivoACapturar.position.z;
					this.MiniMapFog.transform.position = fogPosition;

					// The camera keeps its own height and looks straight down (90 degree pitch),
					// turned with the character's yaw.
					Vector3 cameraPosition = this.MiniMapCamera.transform.position;
					cameraPosition.x = ObjetivoACapturar.position.x;
					cameraPosition.z = ObjetivoACapturar.position.z;
					this.MiniMapCamera.transform.position = cameraPosition;
					this.MiniMapCamera.transform.rotation = Quaternion.Euler (90f, ObjetivoACapturar.transform.eulerAngles.y, 0f);
				}
				else
				{
					// Between refreshes the camera stays off; the counter below is decremented on
					// every frame, including refresh frames.
					this.MiniMapCamera.GetComponent<Camera>().enabled = false;
				}
				this.updateCounter -= Time.deltaTime;
			}
		}
	}
}
