// Jobs of levels 0-2 (start-up, menu, exit dialog, ads, banner, push) and the transform snapshots.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;
using ZENVOVIK;

namespace Tests
{
	/// <summary>
	/// Each test begins with Play.Start, which clears the game's singletons and uses a fresh save
	/// folder, so no progress carries over from another test.
	/// </summary>
	public class MenuTests
	{
		[Fact]
		public void J1_StartUpLoadsTheMenuAndKeepsTheConnector ()
		{
			// Level 0 runs no frames here, so the frame counts below are measured from the moment
			// the level loads.
			Play.Start (0);
			GameObject connector = GameObject.Find ("SceneConnector");
			// Level 0 holds for three frames and switches to the menu on the fourth; the connector
			// found before the switch is the same object afterwards, so it outlives the load.
			for (int i = 0; i < 3; i++)
				Engine.Frame ();
			Assert.Equal (0, Application.loadedLevel);
			Engine.Frame ();
			Assert.Equal (1, Application.loadedLevel);
			Assert.Same (connector, GameObject.Find ("SceneConnector"));
			CartoonImage2D bg = BasicFunctions.GetTransformInChildsByName (connector.transform, "LoadingBG").GetComponent<CartoonImage2D> ();
			Assert.True (bg.gameObject.activeSelf);
			// Three seconds is enough for the loading background to fade to zero and turn itself
			// off.
			Engine.Run (3f);
			Assert.Equal (0f, bg.GetFading ());
			Assert.False (bg.gameObject.activeSelf);
			AudioSource music = connector.GetComponent<AudioSource> ();
			Assert.True (music.isPlaying);
			Host.Press ("PlayButton");
			Engine.Run (0.5f);
			Assert.Equal (3, Application.loadedLevel);
			Assert.Same (connector, GameObject.Find ("SceneConnector"));
			// Entering level 3 stops the music that the connector kept playing through the menu.
			Assert.False (music.isPlaying);
		}

		[Fact]
		public void J2_MenuButtonsGoToTheirLevels ()
		{
			Play.Start (1);
			Vector3 scale = Play.Find ("PlayButton").transform.localScale;
			Play.Do ("wait 0.1");
			// The play button grows within a tenth of a second, so the menu animates it.
			Assert.True (Play.Find ("PlayButton").transform.localScale.x > scale.x);
			Play.Do ("press HowToPlayButton", "wait 0.5");
			Assert.Equal (2, Application.loadedLevel);
			Play.Do ("press BackToMenu", "wait 0.5");
			Assert.Equal (1, Application.loadedLevel);
			Play.Do ("press RateUsButton");
			// OpenURL is only logged, so the check compares the logged address, which is built
			// from the bundle identifier.
			Assert.True (Play.Logged ("OpenURL: https://play.google.com/store/apps/details?id=" + SuperConfigurator.BUNDLE_IDENTIFIER));
			GameObject menu = Play.Find ("MenuCanvas");
			Play.Do ("press ReloadScene", "wait 0.5");
			Assert.Equal (1, Application.loadedLevel);
			// After the reload the old canvas reference compares equal to null while a new canvas
			// is found, so the scene really was loaded again.
			Assert.True (menu == null && Play.Find ("MenuCanvas") != null);
			Play.Do ("press PlayButton", "wait 0.5");
			Assert.Equal (3, Application.loadedLevel);
			// The previous press left level 3, so a fresh run brings the menu back for the exit
			// button.
			Play.Start (1);
			Play.Do ("press ExitButton");
			Assert.True (Engine.QuitRequested);
		}

		[Fact]
		public void J3_ExitDialogShowsHidesAndQuits ()
		{
			Play.Start (1);
			Canvas dialog = Play.Find ("ExitCanvas").GetComponent<Canvas> ();
			Assert.False (dialog.enabled);
			Play.Do ("click ExitGameButton");
			Assert.True (dialog.enabled);
			// Opening the exit dialog also asks for an ad to be shown.
			Assert.True (Play.Logged ("Advertisement.Show"));
			Play.Do ("click NoButton");
			Assert.False (dialog.enabled);
			Assert.False (Engine.QuitRequested);
			Play.Do ("click ExitGameButton", "click YesButton");
			Assert.True (Engine.QuitRequested);
		}

		[Fact]
		public void J22_ShowAdsRetriesOnceAndAdsManagerReportsNoVideo ()
		{
			Play.Start (1);
			// With Advertisement.Ready false, the menu logs not ready twice, a first try and one
			// retry, and never shows the initial video.
			Assert.Equal (2, Engine.Log.FindAll (l => l == "UnityAd not yet ready").Count);
			Assert.False (Play.Logged ("Show initial UnityAd video"));
			// The interval is a static field, so it is put back in finally to keep the shortened
			// value out of other tests.
			float interval = SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS;
			AdsManager.ADS_MANAGER = null;
			SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS = 2f;
			try {
				Play.Start (3);
				// With a 2-second interval nothing is shown after 0.5 s, but after 2 s in all the
				// AdsManager's Update asks for the video.
				Play.Do ("wait 0.5");
				Assert.False (Play.Logged ("ShowVideo -> AdsManager:Update"));
				Play.Do ("wait 1.5");
			} finally {
				SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS = interval;
			}
			Assert.True (Play.Logged ("ShowVideo -> AdsManager:Update"));
			// With no ad ready, the video result is logged as 1 and the pause screen reports that
			// video is disabled.
			Assert.True (Play.Logged ("Analytics: WatchingRewardedVideoResult result=1"));
			Text info = BasicFunctions.GetTransformInChildsByName (InputManager.INPUT_MANAGER.transform, "PauseInformationText").GetComponent<Text> ();
			Assert.Equal ("Video\ndisabled!", info.text);
		}

		[Fact]
		public void J25_BannerLoadsItsImageAndOpensTheStore ()
		{
			using (Server s = new Server ()) {
				// The reply's '#'-separated parts give the package and then, in the third place,
				// the image address; here the package "pkg" becomes the market link opened on
				// click.
				s.Reply = "pkg#x#" + s.Url + "img.png";
				Play.Start (1, crosslink: s.Url + "crosslink");
				RawImage image = Play.Find ("CrossAdsButton").GetComponent<RawImage> ();
				Assert.True (image.enabled);
				// The texture must hold exactly the bytes the server sent for the image path.
				Assert.Equal (Server.Image, ((Texture2D)image.texture).bytes);
				Assert.Contains ("clicked", Play.Do ("click CrossAdsButton"));
				Assert.True (Play.Logged ("OpenURL: market://details?id=pkg"));
			}
		}

		[Fact]
		public void BannerHidesOnAnErrorOrAShortReply ()
		{
			using (Server s = new Server ()) {
				// A null reply makes the crosslink path answer 404, a two-part reply has no image
				// address, and the third reply points to a path that answers 404; each leaves no
				// banner.
				foreach (string reply in new[] { null, "pkg#x", "pkg#x#" + s.Url + "missing.png" }) {
					s.Reply = reply;
					Play.Start (1, crosslink: s.Url + "crosslink");
					Assert.Null (Play.Find ("CrossAdsButton"));
				}
				// Nothing listens on a port that was just freed, so the request fails and the
				// error is logged.
				Play.Start (1, crosslink: "http://127.0.0.1:" + Server.FreePort () + "/crosslink");
				Assert.Null (Play.Find ("CrossAdsButton"));
				Assert.True (Play.Logged ("There was an error loading the text URL"));
			}
		}

		[Fact]
		public void J26_PushServiceIsInitialisedWithAHandler ()
		{
			// The handler is cleared first, so a non-null handler afterwards shows that the start
			// set it.
			OneSignal.Handler = null;
			Play.Start (1);
			Assert.True (Play.Logged ("OneSignal.Init"));
			Assert.NotNull (OneSignal.Handler);
		}

		[Fact]
		public void J28_TransformSnapshotsPutBackThePose ()
		{
			Play.Start (1);
			Transform parent = new GameObject ("Parent").transform;
			Transform t = new GameObject ("Child").transform;
			t.SetParent (parent, false);
			t.localPosition = new Vector3 (1, 2, 3);
			t.localRotation = Quaternion.Euler (0, 30, 0);
			t.localScale = new Vector3 (2, 2, 2);
			// Both snapshots are taken before the parent moves: the world one holds the pose
			// relative to the scene, the local one the pose relative to the parent.
			StoreTransform world = t.SaveWorld ();
			StoreTransform local = t.SaveLocal ();
			Vector3 worldPos = t.position;
			parent.position = new Vector3 (10, 0, 0);
			parent.rotation = Quaternion.Euler (0, 90, 0);
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			// Once the parent has moved and turned, loading the world snapshot puts the child back
			// where it stood in the world and also restores its scale of 2.
			t.LoadWorld (world);
			Assert.True (Vector3.Distance (worldPos, t.position) < 1e-4f);
			Assert.True (Quaternion.Angle (world.rotation, t.rotation) < 0.5f);
			Assert.Equal (new Vector3 (2, 2, 2), t.localScale);
			t.localPosition = Vector3.zero;
			// The local snapshot gives back the local position and rotation, and because the
			// parent has moved, the world position then ends up at least 1 unit away from where it
			// was.
			t.LoadLocal (local);
			Assert.True (Vector3.Distance (new Vector3 (1, 2, 3), t.localPosition) < 1e-4f);
			Assert.True (Quaternion.Angle (Quaternion.Euler (0, 30, 0), t.localRotation) < 0.5f);
			Assert.False (Vector3.Distance (worldPos, t.position) < 1);
		}

		/// <summary>A crosslink server on this machine: the reply (null for 404) and the image.</summary>
		class Server : IDisposable
		{
			/// <summary>
			/// These bytes are served for the image path, and the banner test compares the texture
			/// against them.
			/// </summary>
			public static readonly byte[] Image = { 137, 80, 78, 71, 1, 2, 3 };
			public string Reply;
			public readonly string Url;
			readonly HttpListener listener = new HttpListener ();

			public Server ()
			{
				Url = "http://127.0.0.1:" + FreePort () + "/";
				listener.Prefixes.Add (Url);
				listener.Start ();
				new Thread (Serve) { IsBackground = true }.Start ();
			}

			/// <summary>
			/// Binding to port 0 lets the system choose an unused port, which is read and released,
			/// so the port is free for the server or left with nothing listening on it.
			/// </summary>
			public static int FreePort ()
			{
				TcpListener l = new TcpListener (IPAddress.Loopback, 0);
				l.Start ();
				int port = ((IPEndPoint)l.LocalEndpoint).Port;
				l.Stop ();
				return port;
			}

			/// <summary>
			/// Runs on a background thread: /img.png gets the image, /crosslink gets Reply unless
			/// it is null, and every other request gets a 404 with no body.
			/// </summary>
			void Serve ()
			{
				// Closing the listener makes the blocked GetContext throw, and the empty catch
				// then ends the loop quietly.
				try {
					while (listener.IsListening) {
						HttpListenerContext c = listener.GetContext ();
						string path = c.Request.Url.AbsolutePath;
						byte[] body = path == "/img.png" ? Image : path == "/crosslink" && Reply != null ? Encoding.UTF8.GetBytes (Reply) : null;
						c.Response.StatusCode = body == null ? 404 : 200;
						if (body != null)
							c.Response.OutputStream.Write (body, 0, body.Length);
						c.Response.Close ();
					}
				} catch (Exception) {
				}
			}

			/// <summary>
			/// Closing stops the listener, which ends the Serve thread through its catch.
			/// </summary>
			public void Dispose () { listener.Close (); }
		}
	}
}
