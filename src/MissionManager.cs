/*
 * Gathers every mission in the scene, plays shared mission sounds and decides each frame which
 * missions are offered. Start finds the missions, orders them by index, loads their indicators and
 * splits them into always-enabled and deactivable lists. Update offers deactivable missions in
 * index order, up to maxMissionsAtTheSameTime, but only while no mission is working. The current
 * mission is set from outside, and the query methods forward to it or return false or empty when
 * there is none.
 */
namespace ZENVOVIK
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;

	public class MissionManager : MonoBehaviour
	{
		public static MissionManager MISSION_MANAGER = null;

		public GameObject GenericMiniMapIndicatorPrefab = null;

		public Camera MiniMapCamera = null;

		private GenericMission actualEnabledMission = null;

		private List<GenericMission> missionList = new List<GenericMission>();
		private List<GenericMission> deactivableMissionList = new List<GenericMission>();
		private List<GenericMission> alwaysEnabledMissionList = new List<GenericMission>();
		private int maxMissionsAtTheSameTime = 1;

		private AudioSource MissionStarted = null;
		private AudioSource MissionCompleted = null;
		private AudioSource GetMoneySound = null;
		private AudioSource SwimSound = null;
		private AudioSource JetpackSound = null;
		
		// Use this for initialization
		private void Start()
		{
			// The static instance is assigned in Start, so code running in other components' Awake
			// cannot reach it yet.
			MISSION_MANAGER = this;

			ConfigSaver.LoadIfNotExists();

			this.missionList = (FindObjectsOfType (typeof(GenericMission)) as GenericMission[]).ToList();
			// Sorting by index makes Update offer lower-indexed missions first.
			this.missionList = this.missionList.OrderBy (x => x.index).ToList();
			for(int i = 0; i < this.missionList.Count; i++)
			{
				this.missionList[i].LoadIndicator(this.GenericMiniMapIndicatorPrefab);
				if(this.missionList[i].alwaysEnabledMission)
				{
					this.alwaysEnabledMissionList.Add (this.missionList[i]);
				}
				else
				{
					this.deactivableMissionList.Add (this.missionList[i]);
				}
			}

			this.MissionStarted = BasicFunctions.GetTransformInChildsByName (this.transform, "MissionStarted").gameObject.GetComponent<AudioSource>();
			this.MissionCompleted = BasicFunctions.GetTransformInChildsByName (this.transform, "MissionCompleted").gameObject.GetComponent<AudioSource>();
			this.GetMoneySound = BasicFunctions.GetTransformInChildsByName (this.transform, "GetMoneySound").gameObject.GetComponent<AudioSource>();
			this.SwimSound = BasicFunctions.GetTransformInChildsByName (this.transform, "SwimSound").gameObject.GetComponent<AudioSource>();
			this.JetpackSound = BasicFunctions.GetTransformInChildsByName (this.transform, "JetpackSound").gameObject.GetComponent<AudioSource>();
		}

		public void PlayMissionStartedSound()
		{
			// Stop followed by Play restarts the clip from its beginning on every call; the other
			// one-shot sounds work the same way.
			if(this.MissionStarted)
			{
				this.MissionStarted.Stop();
				this.MissionStarted.Play();
			}
		}

		public void PlayMissionCompletedSound()
		{
			if(this.MissionCompleted)
			{
				this.MissionCompleted.Stop();
				this.MissionCompleted.Play();
			}
		}

		public void PlayGetMoneySoundSound()
		{
			if(this.GetMoneySound)
			{
				this.GetMoneySound.Stop();
				this.GetMoneySound.Play();
			}
		}

		public void PlayJetpackSound(bool jetpackup, bool play)
		{
			if(this.JetpackSound)
			{
				if(play)
				{
					if(jetpackup)
					{
						// Pitch is 2 while rising and 1 otherwise; Play is called only when the
						// clip is not already playing, so a pitch change does not restart it.
						this.JetpackSound.pitch = 2f;
						if(!this.JetpackSound.isPlaying)
						{
							this.JetpackSound.Play();;
						}
					}
					else
					{
						this.JetpackSound.pitch = 1f;
						if(!this.JetpackSound.isPlaying)
						{
							this.JetpackSound.Play();;
						}
					}
				}
				else
				{
					this.JetpackSound.Stop();
				}
			}
		}

		public void PlaySwimSound(bool play)
		{
			if(this.SwimSound)
			{
				if(play)
				{
					if(!this.SwimSound.isPlaying)
					{
						this.SwimSound.Play();;
					}
				}
				else
				{
					this.SwimSound.Stop();
				}
			}
		}

		public void Reset()
		{
			// Resets the current mission, then forgets it, so the query methods return their
			// defaults.
			if(this.actualEnabledMission)
			{
				this.actualEnabledMission.Reset();
			}
			this.actualEnabledMission = null;
		}

		public void SetActualEnabledMission(GenericMission m)
		{
			this.actualEnabledMission = m;
		}

		public bool GetWeAreShowingContract()
		{
			if(this.actualEnabledMission)
			{
				return this.actualEnabledMission.GetWeAreShowingContract();
			}
			return false;
		}

		public string GetActualMissionText()
		{
			if(this.actualEnabledMission)
			{
				return this.actualEnabledMission.DescriptionText;
			}
			return string.Empty;
		}

		public void GoToWorkingState()
		{
			if(this.actualEnabledMission)
			{
				this.actualEnabledMission.GoToWorkingState();
			}
		}

		public bool GetActualMissionWorking()
		{
			if(this.actualEnabledMission)
			{
				return this.actualEnabledMission.GetActualMissionWorking();
			}
			return false;
		}

		private void Update()
		{
			int deactivableMissionsTodoCounter = 0;
			bool actualMissionWorking = this.GetActualMissionWorking();
			for(int i = 0; i < this.deactivableMissionList.Count; i++)
			{
				// While a mission is working, nothing is enabled here and every mission falls
				// through to the disabling code below.
				if(!actualMissionWorking && this.deactivableMissionList[i].GetToDoMission())
				{
					if(deactivableMissionsTodoCounter < this.maxMissionsAtTheSameTime || this.deactivableMissionList[i].alwaysEnabledMission)
					{
						// The done flag is looked up by the mission's index, so every index must
						// be within listOfDoneMissions. Example: missions 0, 1 and 2 are all to do
						// and 0 is done; 1 is enabled and counted, and 2 then exceeds the limit of
						// 1 and is disabled.
						if(ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[this.deactivableMissionList[i].index] == 0)
						{
							this.deactivableMissionList[i].missionEnabled = true;
							this.deactivableMissionList[i].gameObject.SetActive (true);
							this.deactivableMissionList[i].Indicator.SetActive (true);
							if(!this.deactivableMissionList[i].alwaysEnabledMission)
							{
								deactivableMissionsTodoCounter++;
							}
							continue;
						}
					}
				}

				this.deactivableMissionList[i].missionEnabled = false;
				// The current mission keeps its object and indicator visible even though it is no
				// longer marked enabled.
				if(this.actualEnabledMission && this.deactivableMissionList[i].index == this.actualEnabledMission.index)
				{
					this.deactivableMissionList[i].gameObject.SetActive (true);
					this.deactivableMissionList[i].Indicator.SetActive (true);
				}
				else
				{
					this.deactivableMissionList[i].gameObject.SetActive (false);
					this.deactivableMissionList[i].Indicator.SetActive (false);
				}
			}
		}
	}
}
