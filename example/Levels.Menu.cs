// Levels 0 (loader), 1 (menu) and 2 (how to play).
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

namespace Example
{
	public static partial class Levels
	{
		/// <summary>Level 0: the SceneConnector, kept through every level, with its music and loading screen.</summary>
		static void BuildLoader ()
		{
			GameObject connector = Build.Obj ("SceneConnector");
			// Clip, play-on-awake and loop are all set before SceneConnector is added, so the
			// connector object already carries its looping music when that component is attached.
			AudioSource music = Build.Sound (connector, "music");
			music.playOnAwake = true;
			music.loop = true;
			connector.AddComponent<SceneConnector> ();
			// The loading canvas is a child of the connector, so it moves with that object;
			// LoadingBG carries a CartoonImage2D on top of its Image, while LoadingBar stays a
			// plain Image.
			GameObject canvas = Build.Canvas ("LoadingCanvas", connector.transform);
			Build.Image ("LoadingBG", canvas.transform).gameObject.AddComponent<CartoonImage2D> ();
			Build.Image ("LoadingBar", canvas.transform);
		}

		/// <summary>Level 1: the menu's virtual buttons, the exit dialog, the cross-promotion banner, ads and push.</summary>
		static void BuildMenu ()
		{
			Transform menu = Build.Canvas ("MenuCanvas").transform;
			Build.Text ("Title", menu, "MENU");
			// These are Images with no Button component: Host.Touchable matches them by object
			// name, so each acts as a virtual button that the press command reaches while it
			// shows.
			Build.Image ("PlayButton", menu).gameObject.AddComponent<ButtonScaler> ();
			Build.Image ("HowToPlayButton", menu);
			Build.Image ("RateUsButton", menu);
			Build.Image ("ExitButton", menu);

			GameObject exitGo = Build.Ui ("exitgame", null);
			exitgame exit = exitGo.AddComponent<exitgame> ();
			GameObject exitCanvas = Build.Canvas ("ExitCanvas", exitGo.transform);
			// Host.Visible treats ExitText, YesButton and NoButton as hidden while this Canvas is
			// disabled, since each sits under it.
			exit.exitCanvas = exitCanvas.GetComponent<Canvas> ();
			Build.Text ("ExitText", exitCanvas.transform, "Do you want to exit?");
			Build.Button ("YesButton", exitCanvas.transform, exit.YesPressed);
			Build.Button ("NoButton", exitCanvas.transform, exit.NoPressed);
			Build.Button ("ExitGameButton", menu, exit.OnExitPressed);

			GameObject banner = Build.Ui ("CrossAdsButton", menu);
			banner.AddComponent<RawImage> ();
			CrossAdsButton cross = banner.AddComponent<CrossAdsButton> ();
			// Without a Crosslink option the component keeps its own baseUrl.
			if (Host.Options.Crosslink != null)
				cross.baseUrl = Host.Options.Crosslink;
			banner.AddComponent<Button> ().onClick.AddListener (cross.OnClick);

			Build.Obj ("ShowAds").AddComponent<ShowAds> ();
			Build.Obj ("oneSignal").AddComponent<oneSignal> ();
		}

		/// <summary>Level 2: the how-to-play page and its way back.</summary>
		static void BuildHowToPlay ()
		{
			Transform page = Build.Canvas ("HowToPlayCanvas").transform;
			Build.Image ("HowToPlayPage", page);
			Build.Text ("HowToPlayText", page, "Walk with the joystick, enter vehicles, finish missions.");
			// BackToMenu is likewise a plain Image, matched by name as a virtual button.
			Build.Image ("BackToMenu", page);
		}
	}
}
