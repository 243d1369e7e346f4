/*
 * Settings of the published build: the store identifier and how the ads are shown.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class SuperConfigurator 
	{
		// Used to build the store address of the "rate us" button.
		public static string BUNDLE_IDENTIFIER = "com.example.zenvovik";

		// False skips the ad service and gives the video's cash straight away (debug mode).
		public static bool ADDS_ENABLED = true;

		// Seconds between two automatic videos; 0 or less turns them off.
		public static float TIME_BETWEEN_AUTOMATIC_ADDS = 180.0f;
	}
}
