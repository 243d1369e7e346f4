/*
 * Holds the saved game values that ConfigSaver writes and reads line by line, with each list
 * prefilled with zeros to a fixed length.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
	public class ConfigParameters
	{
		/// <summary>
		/// These counts set the list lengths and so the save file layout, 1 + 1 + 40 + 40 + 400 +
		/// 40 + 1 = 523 lines; changing one shifts every later value read from an existing file.
		/// </summary>
		public static int MAX_SAVED_CARS = 40;
		public static int MAX_SAVED_WEAPONS = 40;
		public static int MAX_SAVED_MISSIONS = 400;
		public static int MAX_SAVED_PROPERTIES = 40;

		public int cashToGiveForEveryVideo;
		public int actualTotalCash;
		public int leftVideosToSee;
		public bool weCanSeeVideosNow = true;
		public int selectedOufit = 0;

		public List<int> listOfUnlockedCars = new List<int> ();
		public List<int> listOfUnlockedWeapons = new List<int> ();
		public List<int> listOfDoneMissions = new List<int> ();
		public List<int> listOfUnlockedProperties = new List<int> ();

		public ConfigParameters ()
		{
			actualTotalCash = 0;
			leftVideosToSee = 0;

			for (int i = 0; i < MAX_SAVED_CARS; i++) {
				listOfUnlockedCars.Add (0);
			}

			for (int i = 0; i < MAX_SAVED_WEAPONS; i++) {
				listOfUnlockedWeapons.Add (0);
			}

			for (int i = 0; i < MAX_SAVED_MISSIONS; i++) {
				listOfDoneMissions.Add (0);
			}

			for (int i = 0; i < MAX_SAVED_PROPERTIES; i++) {
				listOfUnlockedProperties.Add (0);
			}
		}
	}
}
