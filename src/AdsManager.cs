/*
 * Shows Unity Ads videos and applies their outcome to the saved game state held by ConfigSaver.
 * One instance is created lazily through LoadIfNotExists. That instance counts down in Update and
 * requests a rewarded video each time the configured interval elapses. ShowVideo reports the
 * result to AnalyticsManager, shows a short pause message and updates leftVideosToSee and
 * weCanSeeVideosNow. DoOnClosed and DoOnFail settle a video afterwards, and only DoOnClosed pays
 * cash and saves.
 */
using UnityEngine;

using UnityEngine.Advertisements;

namespace ZENVOVIK
{
	public class AdsManager
	{
		public static bool ADDS_ALREADY_STARTED = false;

		public static AdsManager ADS_MANAGER = null;

		private float counterBeforeAutomaticVideo;

		/// <summary>
		/// Private, so instances come only from LoadIfNotExists; it registers itself as ADS_MANAGER
		/// and sets the countdown to the full interval.
		/// </summary>
		private AdsManager ()
		{
			ADS_MANAGER = this;

			counterBeforeAutomaticVideo = SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS;
		}


		public void Update ()
		{
			// An interval of zero or less turns automatic videos off. With 90 seconds, for
			// example, the counter runs from 90 down past 0 by frame time, a rewarded video is
			// requested, and the counter is reset to 90 before this frame's decrement.
			if (SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS > 0) {
				if (counterBeforeAutomaticVideo <= 0) {
					counterBeforeAutomaticVideo = SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS;
					ShowVideo (true, "AdsManager:Update");
				}
				counterBeforeAutomaticVideo -= Time.deltaTime;
			}
		}

		public void ShowVideoOnMissionFinished ()
		{
			ShowVideo (true, "ShowVideoOnMissionFinished");
		}

		public void ShowVideo (bool rewarded, string caller)
		{
			Debug.Log ("ShowVideo -> " + caller);
			LoadIfNotExists ();

			if (SuperConfigurator.ADDS_ENABLED) {

				if (ADS_MANAGER != null) {
					bool videoShown = ShowUnityAdsVideo (rewarded);


					if (videoShown) {
						if (rewarded) {
							AnalyticsManager.RewardedVideoWatched ();
						} else {
							AnalyticsManager.NormalVideoWatched ();
						}

						InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText ("Watching\nvideo!", 0.5f);

						// Stays false while the video plays; DoOnClosed or DoOnFail sets it back
						// to true.
						ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = false;
					} else {
						if (rewarded) {
							AnalyticsManager.WatchingRewardedVideoResult (1);
						} else {
							AnalyticsManager.WatchingNormalVideoResult (1);
						}
						InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText ("Video\ndisabled!", 0.5f);

						// An unavailable ad still uses up one of the remaining videos, clamped so
						// the count never drops below 0.
						ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee -= 1;
						if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee <= 0) {
							ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
						}

						ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = true;
					}

				}
			} else {
				if (rewarded) {
					AnalyticsManager.WatchingRewardedVideoResult (2);
				} else {
					AnalyticsManager.WatchingNormalVideoResult (2);
				}
				
				InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText ("Debug mode!", 0.5f);

				// With ads disabled no video plays: the remaining count is cleared, and the
				// per-video cash is paid and saved at once.
				ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += ConfigSaver.CONFIG_SAVER.parameters.cashToGiveForEveryVideo;
				ConfigSaver.CONFIG_SAVER.SaveConfig ();
			}
		}

		public void DoOnFail ()
		{
			InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText ("Problem\nloading\nvideos!", 0.5f);

			ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee -= 1;
			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee <= 0) {
				ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
			}


			// Only a positive remainder is announced: 3 drops to 2 and shows "2 videos left!",
			// while 1 drops to 0 with no message.
			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee > 0) {
				InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee + " videos left!", 0.5f);
			}

			ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = true;
		}

		public void DoOnClosed ()
		{
			ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee -= 1;
			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee <= 0) {
				ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
			}
				

			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee > 0) {
				InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee + " videos left!", 0.5f);
			}

			ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = true;

			ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += ConfigSaver.CONFIG_SAVER.parameters.cashToGiveForEveryVideo;
			ConfigSaver.CONFIG_SAVER.SaveConfig ();
		}



		public static void LoadIfNotExists ()
		{
			if (AdsManager.ADS_MANAGER == null) {
				Debug.Log ("Initialise AdsManager");
				ADS_MANAGER = new AdsManager ();
			}
		}

		/// <summary>
		/// Returns true once Show has been requested for a ready ad; the playback result is not
		/// examined here. Rewarded videos use the "rewardedVideoZone" placement and others use the
		/// default one.
		/// </summary>
		private bool ShowUnityAdsVideo (bool rewarded)
		{
			if (rewarded) {
				if (Advertisement.IsReady ("rewardedVideoZone")) {
					Advertisement.Show ("rewardedVideoZone");
				} else {
					return false;
				}
			} else {
				if (Advertisement.IsReady ()) {
					Advertisement.Show ();
				} else {
					return false;
				}
			}
			return true;
		}
	}
}
