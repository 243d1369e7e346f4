// Test helper: starts the example's levels in a fresh engine with a fresh save folder and plays
// typed commands, as the example's start does.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Example;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tests
{
	public static class Play
	{
		/// <summary>A fresh run: level 0 just loaded, level 1 the menu, level 2 or 3 pressed to from the menu.</summary>
		public static void Start (int level = 3, bool crocodile = false, string crosslink = null, string save = null)
		{
			// The game's singletons outlive its levels; a fresh run starts without them.
			ZENVOVIK.ConfigSaver.CONFIG_SAVER = null;
			ZENVOVIK.AdsManager.ADS_MANAGER = null;
			UnityEngine.Advertisements.Advertisement.Ready = false;
			save = save ?? NewSaveFolder ();
			Engine.Echo = false;
			Engine.ThrowOnError = true;
			Host.Start (new Options { Crocodile = crocodile, Crosslink = crosslink, Save = save });
			if (level > 0)
				Engine.Run (0.2f);
			if (level >= 2) {
				Host.Press (level == 3 ? "PlayButton" : "HowToPlayButton");
				Engine.Run (1f);
			}
			Assert.Equal (level, Application.loadedLevel);
		}

		public static string NewSaveFolder ()
		{
			return Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
		}

		/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
		public static string Do (params string[] commands)
		{
			StringWriter w = new StringWriter ();
			foreach (string c in commands)
				Host.Command (c, w);
			return w.ToString ();
		}

		public static GameObject Find (string name) { return GameObject.Find (name); }

		public static bool Logged (string text) { return Engine.Log.Exists (l => l.Contains (text)); }
	}
}
