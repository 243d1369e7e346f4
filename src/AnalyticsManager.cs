/*
 * Reports the game's events (videos watched or not, weapons and properties unlocked) to the
 * analytics service, each one with its values.
 */
using System.Collections.Generic;

using UnityEngine;

namespace ZENVOVIK
{
	public class AnalyticsManager
	{
		//singleton
		public static AnalyticsManager ANALYTICS_MANAGER = null;

		private AnalyticsManager ()
		{
			ANALYTICS_MANAGER = this;
		}

		public static void LoadIfNotExists ()
		{
			if (AnalyticsManager.ANALYTICS_MANAGER == null) {
				Debug.Log ("Initialise AnalyticsManager");
				ANALYTICS_MANAGER = new AnalyticsManager ();
			}
		}

		public static void RewardedVideoWatched ()
		{
			Report ("RewardedVideoWatched", new Dictionary<string, object> ());
		}

		public static void NormalVideoWatched ()
		{
			Report ("NormalVideoWatched", new Dictionary<string, object> ());
		}

		// result: 1 when no video was ready, 2 when the ads are disabled.
		public static void WatchingRewardedVideoResult (int result)
		{
			Dictionary<string, object> values = new Dictionary<string, object> ();
			values.Add ("result", result);
			Report ("WatchingRewardedVideoResult", values);
		}

		// result: 1 when no video was ready, 2 when the ads are disabled.
		public static void WatchingNormalVideoResult (int result)
		{
			Dictionary<string, object> values = new Dictionary<string, object> ();
			values.Add ("result", result);
			Report ("WatchingNormalVideoResult", values);
		}

		public static void PropertynUnlocked (GenericProperty property)
		{
			Dictionary<string, object> values = new Dictionary<string, object> ();
			values.Add ("property", property.fullName);
			values.Add ("price", property.price);
			Report ("PropertyUnlocked", values);
		}

		public static void WeaponUnlocked (GenericWeapon weapon)
		{
			Dictionary<string, object> values = new Dictionary<string, object> ();
			values.Add ("weapon", weapon.name);
			values.Add ("price", weapon.price);
			Report ("WeaponUnlocked", values);
		}

		private static void Report (string eventName, Dictionary<string, object> values)
		{
			LoadIfNotExists ();
			ANALYTICS_MANAGER.SendEvent (eventName, values);
		}

		private void SendEvent (string eventName, Dictionary<string, object> values)
		{
			UnityEngine.Analytics.Analytics.CustomEvent (eventName, values);
		}
	}
}
