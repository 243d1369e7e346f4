/*
 * Base of the missions. MissionManager enables one undone mission at a time (by index) and shows
 * its minimap indicator. When the main character walks into the enabled mission's trigger and no
 * other mission runs, its contract is shown with the game paused; once the player removes it, the
 * mission is reset, the started sound plays and the subclass's DoWorkingThings runs every frame
 * until it calls Finish (the prize is paid and the mission saved as done) or Fail (it starts over).
 */
using System.Collections.Generic;

using UnityEngine;

namespace ZENVOVIK
{
	public abstract class GenericMission : MonoBehaviour
	{
		private enum cMissionState
		{
			waiting = 0,
			showingContract = 1,
			working = 2,
		}

		// Order among the missions and entry of the saved listOfDoneMissions.
		public int index = 0;

		// Left out of MissionManager's one-at-a-time order: it can always be taken.
		public bool alwaysEnabledMission = false;

		// Set by MissionManager while this is the mission to do.
		public bool missionEnabled = false;

		public int cashPrize = 1000;

		// The contract, one line each.
		public List<string> descriptionTextList = new List<string> ();

		private cMissionState missionState = cMissionState.waiting;

		private GameObject indicator = null;

		private bool genericSpecificsLoaded = false;

		// The subclass's own set-up, done once.
		protected virtual void LoadGenericSpecifics ()
		{
		}

		// Puts the mission back to its first step; called when it starts and when it ends.
		public abstract void Reset ();

		// The mission's work, every frame while it runs.
		protected abstract void DoWorkingThings ();

		void Start ()
		{
			LoadGenericSpecificsOnce ();
		}

		// Makes the minimap indicator from the prefab (an empty object without one).
		public void LoadIndicator (GameObject prefab)
		{
			LoadGenericSpecificsOnce ();

			if (prefab != null) {
				indicator = Object.Instantiate (prefab);
			} else {
				indicator = new GameObject ();
			}
			indicator.name = name + "_Indicator";
			indicator.transform.parent = BasicFunctions.CreateContainerIfNotExists ("_INDICATORS").transform;
			indicator.transform.position = new Vector3 (transform.position.x, 300.0f, transform.position.z);
		}

		public GameObject Indicator
		{
			get {
				return indicator;
			}
		}

		public string DescriptionText
		{
			get {
				string descriptionText = string.Empty;
				for (int i = 0; i < descriptionTextList.Count; i++) {
					descriptionText += descriptionTextList [i];

					if (i != descriptionTextList.Count - 1) {
						descriptionText += "\n";
					}
				}
				return descriptionText;
			}
		}

		// True until the saved progress marks the mission as done.
		public bool GetToDoMission ()
		{
			ConfigSaver.LoadIfNotExists ();
			return ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [index] == 0;
		}

		public bool GetWeAreShowingContract ()
		{
			return missionState == cMissionState.showingContract;
		}

		public bool GetActualMissionWorking ()
		{
			return missionState == cMissionState.working;
		}

		// The contract was accepted: the mission starts from its first step.
		public void GoToWorkingState ()
		{
			Reset ();
			missionState = cMissionState.working;
			if (MissionManager.MISSION_MANAGER) {
				MissionManager.MISSION_MANAGER.PlayMissionStartedSound ();
			}
		}

		// Pays the prize, saves the mission as done and ends it.
		protected void Finish ()
		{
			if (missionState != cMissionState.working) {
				return;
			}
			missionState = cMissionState.waiting;

			ConfigSaver.LoadIfNotExists ();
			ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions [index] = 1;
			// AddNewCash also saves the config, the done mission with it.
			MainManager.MAIN_MANAGER.AddNewCash (cashPrize);

			if (InputManager.INPUT_MANAGER) {
				InputManager.INPUT_MANAGER.ShowMissionInformationText ("MISSION COMPLETED!", 2.0f);
			}

			MissionManager.MISSION_MANAGER.PlayMissionCompletedSound ();

			AdsManager.LoadIfNotExists ();
			AdsManager.ADS_MANAGER.ShowVideoOnMissionFinished ();

			MissionManager.MISSION_MANAGER.Reset ();
		}

		// Says the mission failed and ends it; it can be taken again from the start.
		protected void Fail ()
		{
			if (missionState != cMissionState.working) {
				return;
			}
			missionState = cMissionState.waiting;

			if (InputManager.INPUT_MANAGER) {
				InputManager.INPUT_MANAGER.ShowMissionInformationText ("MISSION FAILED!", 2.0f);
			}

			MissionManager.MISSION_MANAGER.Reset ();
		}

		void Update ()
		{
			PlaceIndicator ();

			switch (missionState) {
			case cMissionState.showingContract:
				// RemoveMissionTextButton clears both flags.
				if (!InputManager.MISSION_TEXT_FORCED && !SceneConnector.SPECIAL_PAUSE) {
					GoToWorkingState ();
				}
				break;

			case cMissionState.working:
				DoWorkingThings ();
				break;
			}
		}

		void OnTriggerEnter (Collider col)
		{
			if (missionState != cMissionState.waiting || !(missionEnabled || alwaysEnabledMission)) {
				return;
			}
			if (!MainManager.MAIN_MANAGER || !MissionManager.MISSION_MANAGER || !InputManager.INPUT_MANAGER) {
				return;
			}
			if (MissionManager.MISSION_MANAGER.GetActualMissionWorking () || MissionManager.MISSION_MANAGER.GetWeAreShowingContract ()) {
				return;
			}

			GenericControllable controllable = BasicFunctions.GetParentGenericControllable (col.transform);
			if (controllable == null || controllable != MainManager.MAIN_MANAGER.mainCharacter) {
				return;
			}

			// Shows the contract, with the game paused until the player removes it.
			missionState = cMissionState.showingContract;
			MissionManager.MISSION_MANAGER.SetActualEnabledMission (this);
			InputManager.MISSION_TEXT_FORCED = true;
			SceneConnector.SPECIAL_PAUSE = true;
			InputManager.INPUT_MANAGER.ShowMissionText (DescriptionText, 1.0f);
		}

		private void LoadGenericSpecificsOnce ()
		{
			if (!genericSpecificsLoaded) {
				genericSpecificsLoaded = true;
				LoadGenericSpecifics ();
			}
		}

		// Keeps the indicator over the mission, at most 30 away from the main character so the
		// minimap always shows the way to it.
		private void PlaceIndicator ()
		{
			if (indicator == null || !MainManager.MAIN_MANAGER || !MainManager.MAIN_MANAGER.mainCharacter) {
				return;
			}

			Vector3 playerPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
			playerPosition.y = 300.0f;
			Vector3 pos = new Vector3 (transform.position.x, 300.0f, transform.position.z);
			if (Vector3.Distance (playerPosition, pos) > 30.0f) {
				pos = playerPosition + 30.0f * (pos - playerPosition).normalized;
			}
			indicator.transform.position = pos;
		}
	}
}
