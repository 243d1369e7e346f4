/*
 * Keeps one ConfigParameters instance in step with a text file under
 * Application.persistentDataPath, one integer per line. Construction registers the singleton,
 * loads the file through ReadConfig and immediately writes it back, so afterwards the file holds
 * the full layout. Reading and writing follow the same fixed order of fields and list entries, and
 * that order alone ties each line to its value.
 */
using System;
using System.IO;

using UnityEngine;


namespace ZENVOVIK
{
	public class ConfigSaver
	{
		public ConfigParameters parameters;

		private string baseName;

		private string configFileName;

		//singleton
		public static ConfigSaver CONFIG_SAVER = null;

		public ConfigSaver ()
		{
			CONFIG_SAVER = this;
			AnalyticsManager.LoadIfNotExists ();
			baseName = MainDefines.SAVE_NAME;
			// The version number is part of the name, so a different VERSION_NUMBER reads and
			// writes a separate file.
			configFileName = baseName + "_Config_" + MainDefines.VERSION_NUMBER + ".txt";

			parameters = new ConfigParameters ();

			ReadConfig ();

		}

		public void ReadConfig ()
		{
			StreamReader reader = new StreamReader (GetConfigFilePath ());
			parameters.actualTotalCash = ReadParameter (reader, 0);
			// The stored video count is not restored: it is reset to 0, and its line is read only
			// to keep the following values aligned.
			parameters.leftVideosToSee = 0;
			ReadParameter (reader, 0);
			for (int i = 0; i < parameters.listOfUnlockedCars.Count; i++) {
				parameters.listOfUnlockedCars [i] = ReadParameter (reader, 0);
			}
			for (int i = 0; i < parameters.listOfUnlockedWeapons.Count; i++) {
				parameters.listOfUnlockedWeapons [i] = ReadParameter (reader, 0);
			}

			for (int i = 0; i < parameters.listOfDoneMissions.Count; i++) {
				parameters.listOfDoneMissions [i] = ReadParameter (reader, 0);
			}

			for (int i = 0; i < parameters.listOfUnlockedProperties.Count; i++) {
				parameters.listOfUnlockedProperties [i] = ReadParameter (reader, 0);
			}

			parameters.selectedOufit = ReadParameter (reader, 0);
			reader.Close ();
			// In FPS camera mode the first weapon is unlocked here, and the SaveConfig call below
			// persists that.
			if (MainDefines.FPS_CAMERA) {
				parameters.listOfUnlockedWeapons [0] = 1;
			}

			SaveConfig ();
		}


		public void SaveConfig ()
		{
			try {
				StreamWriter writer = new StreamWriter (GetConfigFilePath ());

				writer.WriteLine (parameters.actualTotalCash);
				writer.WriteLine (parameters.leftVideosToSee);
				for (int i = 0; i < parameters.listOfUnlockedCars.Count; i++) {
					writer.WriteLine (parameters.listOfUnlockedCars [i]);
				}
				for (int i = 0; i < parameters.listOfUnlockedWeapons.Count; i++) {
					writer.WriteLine (parameters.listOfUnlockedWeapons [i]);
				}

				for (int i = 0; i < parameters.listOfDoneMissions.Count; i++) {
					writer.WriteLine (parameters.listOfDoneMissions [i]);
				}

				for (int i = 0; i < parameters.listOfUnlockedProperties.Count; i++) {
					writer.WriteLine (parameters.listOfUnlockedProperties [i]);
				}

				writer.WriteLine (parameters.selectedOufit);

				writer.Close ();
			} catch (System.Exception e) {
				Debug.Log ("NOTE: something is wrong when ReadConfig -> " + e);
			}
		}


		public static void LoadIfNotExists ()
		{
			if (ConfigSaver.CONFIG_SAVER == null) {
				Debug.Log ("Initialise ConfigSaver");
				CONFIG_SAVER = new ConfigSaver ();
			}
		}

		private string GetConfigFilePath ()
		{			
			string filePath = Application.persistentDataPath + "/" + configFileName;

			// Each path lookup makes sure the file exists, so a new empty file reads as all zeros.
			CreateFileIfNotExists (filePath);

			return filePath;
		}


		private void CreateFileIfNotExists (string filePath)
		{
			try {
				StreamReader reader = new StreamReader (filePath);
				reader.Read ();
				reader.Close ();
			} catch (System.Exception) {
				Debug.Log ("Create file in " + filePath);
				StreamWriter writer = new StreamWriter (filePath);
				writer.Close ();
			}

		}

		private int ReadParameter (StreamReader reader, int def)
		{
			try {
				int result = 0;								
				// TryParse leaves 0 for a blank, non-numeric or missing line (ReadLine returns
				// null at end of file), so def is returned only when reading itself throws.
				int.TryParse (reader.ReadLine (), out result);

				return result;
			} catch (System.Exception) {

				return def;
			}
		}
	}
}
