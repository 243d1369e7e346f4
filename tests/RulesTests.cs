// Rules the jobs rest on, through the game's own classes: the spline that traffic, recoil and the
// UI animations walk, the saved progress file, and the shops' refusals.
using System.IO;
using UnityEngine;
using Xunit;
using ZENVOVIK;

namespace Tests
{
	/// <summary>
	/// These rules are checked mostly by building the game's classes directly, without playing a
	/// level.
	/// </summary>
	public class RulesTests
	{
		/// <summary>
		/// Two straight 10-unit legs make 20 world units, which TotalLength reports as 2000, so
		/// length runs 100 per world unit and 1000 falls on the corner (10, 0, 0).
		/// </summary>
		static GenericSplineFunction Square ()
		{
			GenericSplineFunction s = new GenericSplineFunction ();
			s.AddPoint (new Vector3 (0, 0, 0), false);
			s.AddPoint (new Vector3 (10, 0, 0), false);
			s.AddPoint (new Vector3 (10, 0, 10), true);
			return s;
		}

		[Fact]
		public void SplinePassesThroughItsPointsLoopsWithUpdateAndStopsWithUpdateUntilEnd ()
		{
			GenericSplineFunction s = Square ();
			Assert.Equal (2000, s.TotalLength);
			Assert.Equal (new Vector3 (10, 0, 0), s.GetPoint (1000));
			// Update wraps around: 1500 plus 1000 is 2500, which past 2000 becomes 500.
			s.Update (1500);
			s.Update (1000);
			Assert.Equal (s.GetPoint (500), s.GetActualPoint ());
			s.Restart ();
			// UpdateUntilEnd stops at the last point instead of wrapping, and ForceEnd jumps
			// straight there.
			s.UpdateUntilEnd (1500);
			s.UpdateUntilEnd (1000);
			Assert.Equal (new Vector3 (10, 0, 10), s.GetActualPoint ());
			s.Restart ();
			s.ForceEnd ();
			Assert.Equal (new Vector3 (10, 0, 10), s.GetActualPoint ());
		}

		[Fact]
		public void SavedProgressComesBackAndAMissingOrEmptyFileStartsFromZero ()
		{
			string dir = Play.NewSaveFolder ();
			Directory.CreateDirectory (dir);
			// Pointing persistentDataPath here makes each new ConfigSaver read its file from this
			// folder, so the second one loads what the first saved.
			Application.persistentDataPath = dir;
			Engine.Echo = false;
			ConfigSaver saver = new ConfigSaver ();
			Assert.Equal (0, saver.parameters.actualTotalCash);
			saver.parameters.actualTotalCash = 1234;
			saver.parameters.listOfUnlockedWeapons [1] = 1;
			saver.parameters.listOfDoneMissions [2] = 1;
			saver.parameters.selectedOufit = 2;
			saver.SaveConfig ();
			// The file lies inside the folder that the engine names (without a closing separator).
			Assert.True (File.Exists (Path.Combine (dir, "ZENVOVIK_Config_1.txt")));
			ConfigSaver again = new ConfigSaver ();
			Assert.Equal (1234, again.parameters.actualTotalCash);
			Assert.Equal (1, again.parameters.listOfUnlockedWeapons [1]);
			Assert.Equal (1, again.parameters.listOfDoneMissions [2]);
			Assert.Equal (2, again.parameters.selectedOufit);
			// Emptying the file makes the next ConfigSaver start from zero, the same as having no
			// file.
			foreach (string f in Directory.GetFiles (dir))
				File.WriteAllText (f, "");
			Assert.Equal (0, new ConfigSaver ().parameters.actualTotalCash);
			// The singleton is cleared before leaving, as Play.Start does at the start of each
			// run.
			ConfigSaver.CONFIG_SAVER = null;
		}

		[Fact]
		public void StoreWithNothingSelectedOffersNothingAndADeadPlayerGetsNoMedkit ()
		{
			Play.Start ();
			Play.Do ("press Store", "press PropertiesButton", "wait 0.1");
			// With no property selected the store offers no unlock button at all.
			Assert.Equal ("NOTHING SELECTED", Play.Find ("SeletecStoreDescriptionText").GetComponent<UnityEngine.UI.Text> ().text);
			Assert.Null (Play.Find ("StoreUnlockButton"));
			Play.Do ("press StoreContinueButton", "wait 0.1");
			// A hit of 1000 leaves the player at 0 life, and even with an ad ready the medkit is
			// refused with the dead-player message.
			Pedestrian.MAIN_PEDESTRIAN.Hit (Vector3.zero, 2, 1000, false, false, false, "test");
			UnityEngine.Advertisements.Advertisement.Ready = true;
			Play.Do ("wait 1", "press Pause", "press WatchOneVideoButton", "press GetMedkitButton");
			Assert.Equal ("Dead man don't\nneed medkits!", Play.Find ("PauseInformationText").GetComponent<UnityEngine.UI.Text> ().text);
			Assert.Equal (0, Pedestrian.MAIN_PEDESTRIAN.Life);
		}
	}
}
