/*
 * Game-wide settings read by the scripts: which optional features are on, the save file's name and
 * version, and the distances at which props and vehicles wake up.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class MainDefines 
	{
		// The player walks to the door, opens it and sits down instead of appearing inside the car.
		public static bool ENTERING_CAR_ANIMATIONS = true;

		// First person camera mounted on the vehicles; off keeps the usual follow camera.
		public static bool FPS_CAMERA = false;

		// Props knocked loose by a vehicle are put back once the main character is this far away.
		public static bool AUTORESTORABLE_OBJECTS_ALLOWED = true;
		public static float AUTORESTORABLE_OBJECTS_ACTIVATION_DISTANCE = 50.0f;

		// Forces a 1024 wide, 16:9 screen for slow devices.
		public static bool REDUCED_RESOLUTION = false;

		// The saved file is named SAVE_NAME + "_Config_" + VERSION_NUMBER + ".txt".
		public static string SAVE_NAME = "ZENVOVIK";
		public static string VERSION_NUMBER = "1";

		// False types the weapon and property descriptions out letter by letter.
		public static bool INSTANT_DESCRIPTIONS = false;

		// The WASTED screen turns the camera grey.
		public static bool GRAY_WASTED = true;

		// False lets the follow camera turn smoothly behind the pedestrian.
		public static bool INSTANT_RACE_CAMERA = false;

		// Height of the pedestrians' bodies over their NavMeshAgent.
		public static float PEDESTRIANS_BASE_OFFSET = 0.0f;

		// Traffic cars farther than this from the main character are hidden and not moved.
		public static float VEHICLES_ACTIVATION_DISTANCE = 100.0f;

		// False keeps the original heading of the traffic cars (looking back at their last point).
		public static bool NEW_CAR_POSITIONATING_METHOD = false;
	}
}
