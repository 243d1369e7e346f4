// Stand-in for the Unity engine's sound, effects, rendering, animation, navigation, camera,
// IMGUI and web components. Nothing is drawn or heard: each keeps the state the scripts set and
// read, sounds go out through Debug.Log, animation states advance with game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public bool playOnAwake;
		bool playing;
		float startedAt;

		public bool isPlaying {
			// A clip that does not loop counts as playing for clip.length seconds of scaled game
			// time, and pitch is ignored. In Unity, pitch changes how long the clip plays, and
			// Time.timeScale does not pause audio.
			get { return playing && enabled && gameObject.activeInHierarchy && (loop || Time.time - startedAt < (clip ? clip.length : 0)); }
		}

		public void Play ()
		{
			playing = true;
			startedAt = Time.time;
			Debug.Log ("[sound] " + gameObject.name + ": " + (clip ? clip.name : "none"));
		}

		public void Stop () { playing = false; }

		public void PlayOneShot (AudioClip c)
		{
			Debug.Log ("[sound] " + gameObject.name + ": " + (c ? c.name : "none"));
		}
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float startSpeed = 5f;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public byte[] bytes;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		public Material (string name) { this.name = name; }
		public Material (Material m) { name = m.name; color = m.color; colors = new Dictionary<string, Color> (m.colors); }
		public void SetColor (string property, Color c) { colors [property] = c; }
		public Color GetColor (string property) { Color c; return colors.TryGetValue (property, out c) ? c : color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool own;

		// No camera draws here: an enabled renderer on an active object counts as seen.
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		// As in the engine: the first read gives this renderer its own copy of the shared material.
		public Material material {
			get {
				if (!own && sharedMaterial != null) {
					sharedMaterial = new Material (sharedMaterial);
					own = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				own = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 1f;
	}

	public class Projector : Behaviour { }

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone (); } set { verts = (Vector3[])value.Clone (); } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Returns the shared mesh itself, so edits reach every filter that shares it. Unity's mesh
		/// getter instead gives this filter its own copy of the shared mesh on first read.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && !go.isPrefab && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera> ();
						if (c && c.enabled)
							return c;
					}
				return null;
			}
		}

		// Plain: the ray leaves the camera along its view, bent by the point's offset from the centre.
		public Ray ScreenPointToRay (Vector3 p)
		{
			float h = (float)Math.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = (p.x / Screen.width - 0.5f) * 2f * h * Screen.width / Screen.height;
			float ny = (p.y / Screen.height - 0.5f) * 2f * h;
			return new Ray (transform.position, transform.TransformDirection (new Vector3 (nx, ny, 1)));
		}
	}

	public enum AnimatorCullingMode { AlwaysAnimate, CullCompletely = 2 }

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;
		public bool IsName (string name) { return state == name; }
	}

	/// <summary>Keeps the current state; its normalised time grows with game time (clips last 1 s).</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public bool applyRootMotion;
		public AnimatorCullingMode cullingMode;
		string state = "";
		float normalizedTime;

		public string CurrentState { get { return state; } }

		public void Play (string name)
		{
			state = name;
			normalizedTime = 0;
		}

		/// <summary>
		/// Switches at once and restarts the state, ignoring the transition time, and
		/// IsInTransition stays false; Unity blends over the given time.
		/// </summary>
		public void CrossFade (string name, float transition) { Play (name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			return new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };
		}

		public bool IsInTransition (int layer) { return false; }

		internal static void StepAll ()
		{
			foreach (GameObject go in Engine.objects.ToArray ())
				if (!go.isPrefab && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Animator && ((Animator)c).enabled)
							((Animator)c).normalizedTime += Time.deltaTime * ((Animator)c).speed;
						else if (c is Animation)
							((Animation)c).Step ();
		}
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float normalizedTime;
	}

	/// <summary>The legacy animation component: named states, one playing at a time.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState> ();
		AnimationState current;

		public void AddClip (string name) { states.Add (new AnimationState { name = name }); }

		public AnimationState this [string name] {
			get { return states.Find (s => s.name == name); }
		}

		public string CurrentState { get { return current == null ? "" : current.name; } }

		public bool Play (string name)
		{
			AnimationState s = this [name];
			if (s == null)
				return false;
			current = s;
			s.normalizedTime = 0;
			return true;
		}

		public void CrossFade (string name, float fade)
		{
			if (current == null || current.name != name)
				Play (name);
		}

		public IEnumerator GetEnumerator () { return states.GetEnumerator (); }

		internal void Step ()
		{
			if (current != null && enabled)
				current.normalizedTime += Time.deltaTime * current.speed;
		}
	}

	/// <summary>Walks its object straight to the destination at its speed while enabled.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float stoppingDistance;
		public float baseOffset;
		public bool isStopped;
		Vector3 target;
		bool hasTarget;

		/// <summary>
		/// Always true here; Unity answers false when the agent is not placed on a baked navigation
		/// mesh.
		/// </summary>
		public bool isOnNavMesh { get { return true; } }

		public bool SetDestination (Vector3 p)
		{
			target = p;
			hasTarget = true;
			return true;
		}

		public float remainingDistance {
			get {
				if (!hasTarget)
					return 0;
				Vector3 d = target - transform.position;
				d.y = 0;
				return d.magnitude;
			}
		}

		internal static void StepAll ()
		{
			foreach (GameObject go in Engine.objects.ToArray ()) {
				if (go.isPrefab || !go.activeInHierarchy)
					continue;
				NavMeshAgent a = go.GetComponent<NavMeshAgent> ();
				if (a && a.enabled && a.hasTarget && !a.isStopped) {
					Vector3 d = a.target - go.transform.position;
					d.y = 0;
					float step = a.speed * Time.deltaTime;
					if (d.magnitude > a.stoppingDistance && d.magnitude > 0.01f) {
						go.transform.position += d.normalized * Math.Min (step, d.magnitude);
						// Faces the target at once, ignoring angularSpeed and baseOffset, where
						// Unity turns the agent at angularSpeed degrees a second.
						go.transform.rotation = Quaternion.LookRotation (d);
					}
				}
			}
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew in the last frame, for the host's screen.</summary>
		public static List<string> Labels = new List<string> ();
		static int frame = -1;

		public static void Label (Rect position, string text, GUIStyle style)
		{
			if (frame != Time.frameCount) {
				Labels.Clear ();
				frame = Time.frameCount;
			}
			Labels.Add (text);
		}
	}

	public static class Input
	{
		/// <summary>
		/// Always 0 for every axis name, where Unity returns the current value of the named input
		/// axis.
		/// </summary>
		public static float GetAxis (string name) { return 0f; }
	}

	/// <summary>A web request: a real HTTP GET, done when the constructor returns.</summary>
	public class WWW
	{
		public string url;
		public string error;
		public byte[] bytes;
		public bool isDone;
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };

		public WWW (string url)
		{
			this.url = url;
			try {
				HttpResponseMessage r = client.GetAsync (url).GetAwaiter ().GetResult ();
				bytes = r.Content.ReadAsByteArrayAsync ().GetAwaiter ().GetResult ();
				if (!r.IsSuccessStatusCode)
					error = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
				bytes = new byte[0];
			}
			isDone = true;
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes); } }

		public Texture2D texture {
			get { return new Texture2D { name = url, bytes = bytes }; }
		}
	}
}
