// The host's part: sets up the levels, runs the frame loop and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using ZENVOVIK;

namespace Example
{
	public class Options
	{
		public bool Crocodile;
		public string Crosslink;
		public string Save = Path.Combine (Directory.GetCurrentDirectory (), "save");
	}

	public static class Host
	{
		public static Options Options = new Options ();

		/// <summary>Readies the engine stand-in for a fresh run with the given options and loads level 0.</summary>
		public static void Start (Options options)
		{
			Options = options;
			Engine.Reset ();
			UnityEngine.Random.InitState (1);
			Directory.CreateDirectory (options.Save);
			Application.persistentDataPath = options.Save.TrimEnd ('/');
			Application.dataPath = Directory.GetCurrentDirectory ();
			Levels.Register ();
			Engine.LoadLevelNow (0);
		}

		/// <summary>Carries out one command line; returns false when the run ends.</summary>
		public static bool Command (string line, TextWriter output)
		{
			string[] w = line.Trim ().Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w [0].StartsWith ("#"))
				return !Engine.QuitRequested;
			switch (w [0]) {
			case "wait":
				Engine.Run (float.Parse (w [1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "press":
				if (!Press (w [1]))
					output.WriteLine ("hidden " + w [1]);
				break;
			case "hold":
				if (!Touchable (w [1])) {
					output.WriteLine ("hidden " + w [1]);
					break;
				}
				CrossPlatformInputManager.SetButtonDown (w [1]);
				Engine.Frame ();
				break;
			case "release":
				CrossPlatformInputManager.SetButtonUp (w [1]);
				Engine.Frame ();
				break;
			case "axis":
				CrossPlatformInputManager.SetAxis (w [1], float.Parse (w [2], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "click":
				output.WriteLine (Click (w [1]) ? "clicked " + w [1] : "no button " + w [1]);
				break;
			case "screen":
				output.Write (Screen ());
				break;
			case "where":
				output.WriteLine (Where (w [1]));
				break;
			case "quit":
				return false;
			default:
				output.WriteLine ("unknown command: " + w [0]);
				break;
			}
			return !Engine.QuitRequested;
		}

		/// <summary>The button goes down this frame and up the next; false, and nothing pressed, when the player can't touch it.</summary>
		public static bool Press (string name)
		{
			if (!Touchable (name))
				return false;
			CrossPlatformInputManager.SetButtonDown (name);
			Engine.Frame ();
			CrossPlatformInputManager.SetButtonUp (name);
			Engine.Frame ();
			return true;
		}

		/// <summary>Whether the player can touch the virtual button: a shown UI object sends it, or no UI object sends it at all.</summary>
		static bool Touchable (string name)
		{
			bool sent = false;
			foreach (GameObject go in Engine.Objects) {
				Sends other = go.GetComponent<Sends> ();
				if (go.transform is RectTransform && (other ? other.button : go.name) == name) {
					if (go.activeInHierarchy && Visible (go))
						return true;
					sent = true;
				}
			}
			return !sent;
		}

		public static bool Click (string name)
		{
			GameObject go = GameObject.Find (name);
			Button b = go ? go.GetComponent<Button> () : null;
			if (!b || !Visible (go))
				return false;
			b.onClick.Invoke ();
			Engine.Frame ();
			return true;
		}

		/// <summary>What the player sees: the level, each active UI element and the text of each active Text.</summary>
		public static string Screen ()
		{
			StringBuilder s = new StringBuilder ();
			s.AppendLine ("level " + Application.loadedLevel + (Time.timeScale == 0 ? " (paused)" : ""));
			foreach (GameObject go in Engine.Objects)
				if (go.activeInHierarchy && go.transform is RectTransform && Visible (go)) {
					Text t = go.GetComponent<Text> ();
					s.AppendLine ("  " + go.name + (t && t.enabled ? ": " + t.text.Replace ("\n", " ") : ""));
				}
			foreach (string label in GUI.Labels)
				s.AppendLine ("  label: " + label);
			return s.ToString ();
		}

		// A UI element shows when every Canvas above it is enabled.
		static bool Visible (GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent) {
				Canvas c = t.GetComponent<Canvas> ();
				if (c && !c.enabled)
					return false;
			}
			return true;
		}

		public static string Where (string name)
		{
			GameObject go = Engine.Objects.FirstOrDefault (o => o.name == name);
			if (!go)
				return name + ": not found";
			string s = string.Format ("{0}: {1} at {2}", name, go.activeInHierarchy ? "active" : "inactive", go.transform.position);
			GenericControllable c = go.GetComponent<GenericControllable> ();
			if (c) {
				bool main = MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter == c;
				s += string.Format (", {0}, alive {1}{2}", c.controllableType, c.GetAlive (), main ? ", main character" : "");
				Pedestrian p = c as Pedestrian;
				if (p)
					s += ", life " + p.Life;
			}
			return s;
		}
	}
}
