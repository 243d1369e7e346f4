// Stand-in for the Unity engine's player loop, levels, messages and coroutines, with Time,
// Application, Screen and Debug. The host (the example or a test) registers a builder for each
// level, loads one and steps frames; there is no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Collider> colliders = new List<Collider> ();
		internal static bool building, buildingPrefabs;
		static Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		static int pendingLevel = -1;
		internal static AsyncOperation pendingAsync;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		/// <summary>Set by Application.Quit; the host stops its loop.</summary>
		public static bool QuitRequested;

		/// <summary>Everything logged through Debug.Log, and the sounds played, in order.</summary>
		public static List<string> Log = new List<string> ();

		/// <summary>Whether Debug.Log (the sounds too) also writes to standard output.</summary>
		public static bool Echo = true;

		/// <summary>Forgets every object, level and setting, for a fresh run.</summary>
		public static void Reset ()
		{
			// As when play stops, the behaviours that woke get OnDestroy (the scripts clear their static lists there).
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (b.awoken && !b.destroyed && !b.gameObject.destroyed)
					Send (b, "OnDestroy");
			foreach (GameObject go in objects.ToArray ())
				go.destroyed = true;
			objects.Clear ();
			behaviours.Clear ();
			colliders.Clear ();
			levels.Clear ();
			Log.Clear ();
			pendingLevel = -1;
			pendingAsync = null;
			QuitRequested = false;
			Time.Reset ();
			Application.loadedLevel = -1;
			Physics.gravity = new Vector3 (0, -9.81f, 0);
			Physics.Forget ();
			UnityStandardAssetsInputReset ();
		}

		internal static Action UnityStandardAssetsInputReset = delegate {};

		public static void RegisterLevel (int index, Action builder) { levels [index] = builder; }

		/// <summary>Objects made inside this call are prefabs: no messages, copied by Instantiate.</summary>
		public static T MakePrefab<T> (Func<T> make)
		{
			bool was = buildingPrefabs;
			buildingPrefabs = true;
			try {
				return make ();
			} finally {
				buildingPrefabs = was;
			}
		}

		/// <summary>Loads a level at once (the host's start).</summary>
		public static void LoadLevelNow (int index)
		{
			pendingLevel = index;
			SwapLevel ();
		}

		internal static void RequestLevel (int index) { pendingLevel = index; }

		static void SwapLevel ()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray ())
				if (!go.transform.root.gameObject.keepOnLoad)
					DestroyNow (go);
			Application.loadedLevel = index;
			Time.LevelLoaded ();
			building = true;
			Action builder;
			if (levels.TryGetValue (index, out builder))
				builder ();
			building = false;
			foreach (GameObject go in objects.ToArray ())
				if (go.transform.parent == null && !go.isPrefab)
					Awaken (go);
			if (pendingAsync != null) {
				pendingAsync.isDone = true;
				pendingAsync.progress = 1f;
				pendingAsync = null;
			}
		}

		static void DestroyNow (GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray ())
				DestroyNow (child.gameObject);
			foreach (Component c in go.components.ToArray ()) {
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					Send (c, "OnDestroy");
				c.destroyed = true;
				if (c is MonoBehaviour)
					behaviours.Remove ((MonoBehaviour)c);
				if (c is Collider)
					colliders.Remove ((Collider)c);
			}
			go.destroyed = true;
			objects.Remove (go);
			if (go.transform.parent != null && !go.transform.parent.gameObject.destroyed)
				go.transform.parent.children.Remove (go.transform);
		}

		/// <summary>Gives Awake to the object and all below it that are active and not yet awake.</summary>
		internal static void Awaken (GameObject go)
		{
			if (building || go.isPrefab || !go.activeInHierarchy)
				return;
			go.awoken = true;
			foreach (Component c in go.components.ToArray ())
				Awaken (c);
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.active)
					Awaken (child.gameObject);
		}

		internal static void Awaken (Component c)
		{
			AudioSource a = c as AudioSource;
			if (a && a.playOnAwake)
				a.Play ();
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken)
				return;
			b.awoken = true;
			b.gameObject.awoken = true;
			Send (b, "Awake");
		}

		static MethodInfo FindMethod (Type type, string message)
		{
			string key = type.FullName + ":" + message;
			MethodInfo m;
			if (methods.TryGetValue (key, out m))
				return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == message) {
						m = mi;
						break;
					}
				if (m != null)
					break;
			}
			methods [key] = m;
			return m;
		}

		internal static object Send (Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod (c.GetType (), message);
			if (m == null)
				return null;
			if (m.GetParameters ().Length == 0)
				args = new object[0];
			try {
				object r = m.Invoke (c, args);
				if (r is IEnumerator)
					((MonoBehaviour)c).StartCoroutine ((IEnumerator)r);
				return r;
			} catch (TargetInvocationException e) {
				Debug.LogError (c.GetType ().Name + "." + message + ": " + e.InnerException);
				if (ThrowOnError)
					throw e.InnerException;
				return null;
			}
		}

		/// <summary>When set, an exception in a script stops the host (tests set it).</summary>
		public static bool ThrowOnError;

		internal static bool Live (MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy;
		}

		/// <summary>Sends a message to every live behaviour on the object.</summary>
		internal static void SendToObject (GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour && Live ((MonoBehaviour)c))
					Send (c, message, arg);
		}

		// As in Unity, a behaviour switched on during the frame gets Start before its first message;
		// every behaviour waiting to start then starts together, as Unity runs the pending Starts
		// before the Updates (so a pedestrian's Update can't switch its weapons off unstarted).
		static void Each (string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (Live (b) && !b.started)
					StartPending ();
				if (Live (b))
					Send (b, message);
			}
		}

		// Those that a Start makes or switches on start in the same pass.
		static void StartPending ()
		{
			for (bool again = true; again;) {
				again = false;
				foreach (MonoBehaviour b in behaviours.ToArray ())
					if (Live (b) && !b.started) {
						if (!b.awoken)
							Awaken (b);
						b.started = true;
						Send (b, "Start");
						again = true;
					}
			}
		}

		/// <summary>Runs one frame of 1/50 s of game time.</summary>
		public static void Frame ()
		{
			Time.Advance ();
			StartPending ();
			CrossPlatformInputHook ();
			Each ("FixedUpdate");
			Physics.Step (Time.fixedDeltaTime * (Time.timeScale > 0 ? 1 : 0));
			Each ("Update");
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (!Live (b)) {
					if (!b.gameObject.activeInHierarchy || b.destroyed)
						b.coroutines.Clear ();
					continue;
				}
				foreach (Coroutine c in b.coroutines.ToArray ())
					if (c.Ready ())
						c.Step ();
				b.coroutines.RemoveAll (c => c.done);
			}
			Each ("LateUpdate");
			Animator.StepAll ();
			NavMeshAgent.StepAll ();
			Each ("OnGUI");
			if (pendingLevel >= 0)
				SwapLevel ();
			EndOfFrameHook ();
		}

		internal static Action CrossPlatformInputHook = delegate {};
		internal static Action EndOfFrameHook = delegate {};

		/// <summary>Runs frames for the given seconds of game time (50 frames a second).</summary>
		public static void Run (float seconds)
		{
			int frames = (int)Math.Round (seconds * 50f);
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame ();
		}

		/// <summary>All live objects, for the host's views.</summary>
		public static IEnumerable<GameObject> Objects {
			get {
				foreach (GameObject go in objects.ToArray ())
					if (!go.isPrefab && !go.destroyed)
						yield return go;
			}
		}
	}

	public sealed class Coroutine
	{
		IEnumerator routine;
		MonoBehaviour owner;
		object waiting;
		internal bool done;

		internal Coroutine (IEnumerator routine, MonoBehaviour owner)
		{
			this.routine = routine;
			this.owner = owner;
		}

		internal bool Ready ()
		{
			if (waiting is WWW)
				return ((WWW)waiting).isDone;
			if (waiting is AsyncOperation)
				return ((AsyncOperation)waiting).isDone;
			if (waiting is Coroutine)
				return ((Coroutine)waiting).done;
			return true;
		}

		internal void Step ()
		{
			if (done)
				return;
			if (!routine.MoveNext ()) {
				done = true;
				return;
			}
			waiting = routine.Current;
			if (waiting is IEnumerator)
				waiting = owner.StartCoroutine ((IEnumerator)waiting);
		}
	}

	public class AsyncOperation
	{
		public bool isDone;
		public float progress;
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static int frameCount { get; private set; }
		static float levelStart;

		internal static void Reset ()
		{
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			deltaTime = 0;
			time = 0;
			frameCount = 0;
			levelStart = 0;
		}

		internal static void Advance ()
		{
			deltaTime = 0.02f * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void LevelLoaded () { levelStart = time; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string persistentDataPath = System.IO.Path.GetTempPath ();
		public static string dataPath = ".";

		public static void LoadLevel (int index) { Engine.RequestLevel (index); }

		public static AsyncOperation LoadLevelAsync (int index)
		{
			Engine.RequestLevel (index);
			Engine.pendingAsync = new AsyncOperation { progress = 0.9f };
			return Engine.pendingAsync;
		}

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL (string url) { Debug.Log ("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;

		public static void SetResolution (int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			string s = message == null ? "Null" : message.ToString ();
			Engine.Log.Add (s);
			if (Engine.Echo)
				Console.WriteLine (s);
		}

		public static void LogError (object message) { Log ("ERROR: " + message); }
	}
}
