// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with activation, component lookup, Instantiate and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name;

		public static bool operator == (Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode (); }
		/// <summary>
		/// Gives the bare name, while Unity's ToString also names the type in parentheses.
		/// </summary>
		public override string ToString () { return name; }

		/// <summary>
		/// Only a GameObject or a component can be copied here: any other Object fails the cast to
		/// Component, whereas Unity also instantiates assets such as ScriptableObjects.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone (original, null, null); }

		public static void DontDestroyOnLoad (Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Object { return (T[])FindObjectsOfType (typeof(T)); }

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.objects.ToArray ()) {
				if (!go.activeInHierarchy || go.isPrefab)
					continue;
				if (type.IsInstanceOfType (go))
					found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
						found.Add (c);
			}
			Object[] result = (Object[])Array.CreateInstance (type, found.Count);
			found.ToArray ().CopyTo (result, 0);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool keepOnLoad;
		internal bool isPrefab;
		internal bool awoken;
		public string tag = "Untagged";
		Transform trans;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			bool rect = Array.IndexOf (types, typeof(RectTransform)) >= 0;
			trans = rect ? new RectTransform () : new Transform ();
			trans.gameObject = this;
			components.Add (trans);
			isPrefab = Engine.buildingPrefabs;
			// made at run time, it is live at once: its components get Awake as they are added
			awoken = !isPrefab && !Engine.building;
			Engine.objects.Add (this);
			foreach (Type t in types)
				if (t != typeof(RectTransform) && t != typeof(Transform))
					AddComponent (t);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (destroyed)
					return false;
				for (Transform t = trans; t != null; t = t.parent)
					if (!t.gameObject.active)
						return false;
				return true;
			}
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			// Turning an object off calls nothing here, while Unity calls OnDisable on its enabled
			// behaviours.
			if (value)
				Engine.Awaken (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance (t);
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add ((MonoBehaviour)c);
			if (c is Collider)
				Engine.colliders.Add ((Collider)c);
			if (awoken && activeInHierarchy && !isPrefab && !Engine.building)
				Engine.Awaken (c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }

		public Component GetComponent (Type t)
		{
			foreach (Component c in components)
				if (t.IsInstanceOfType (c))
					return c;
			return null;
		}

		public T GetComponentInChildren<T> () { return trans.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return trans.GetComponentsInChildren<T> (); }

		/// <summary>
		/// Matches the whole name only, while Unity also takes a path of a parent's name, a slash
		/// and a child's name.
		/// </summary>
		public static GameObject Find (string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && !go.isPrefab && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		GameObject owner;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; base.name = value.name; }
		}

		/// <summary>As in Unity, a component's name is its GameObject's.</summary>
		public new string name {
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it calls nothing, while Unity's enabled property calls
		/// OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine> ();

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine (routine, this);
			coroutines.Add (c);
			c.Step ();
			return c;
		}

		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScl : Vector3.Scale (parentTransform.lossyScale, localScl); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint (localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation (Vector3.up, value) ; } }

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scl = lossyScale;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null)
				p.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3 (Div (scl.x, ps.x), Div (scl.y, ps.y), Div (scl.z, ps.z));
			}
			if (p != null && gameObject.activeInHierarchy)
				Engine.Awaken (gameObject);
		}

		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public Transform GetChild (int i) { return children [i]; }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		/// <summary>
		/// Looks only at direct children by whole name, while Unity's Find also walks a
		/// slash-separated path.
		/// </summary>
		public Transform Find (string n)
		{
			foreach (Transform c in children)
				if (c.gameObject.name == n)
					return c;
			return null;
		}

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (l.x, s.x), Div (l.y, s.y), Div (l.z, s.z));
		}

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		public void Rotate (Vector3 euler) { Rotate (euler, Space.Self); }
		public void Rotate (float x, float y, float z, Space space) { Rotate (new Vector3 (x, y, z), space); }

		public void Rotate (Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler (euler);
			if (space == Space.Self)
				localRot = localRot * q;
			else
				rotation = q * rotation;
		}

		public void Rotate (Vector3 axis, float angle) { Rotate (axis, angle, Space.Self); }

		public void Rotate (Vector3 axis, float angle, Space space)
		{
			if (space == Space.Self)
				localRot = localRot * Quaternion.AngleAxis (angle, axis);
			else
				rotation = Quaternion.AngleAxis (angle, axis) * rotation;
		}

		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }
		public void LookAt (Vector3 target) { LookAt (target, Vector3.up); }

		public void LookAt (Vector3 target, Vector3 worldUp)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation (d, worldUp);
		}

		// The components of type T on this object and all below it, depth first.
		void Collect<T> (List<T> into)
		{
			foreach (Component c in gameObject.components)
				if (c is T)
					into.Add ((T)(object)c);
			foreach (Transform ch in children)
				ch.Collect (into);
		}

		public new T GetComponentInChildren<T> ()
		{
			List<T> l = new List<T> ();
			Collect (l);
			foreach (T c in l)
				if (((Component)(object)c).gameObject.activeInHierarchy)
					return c;
			return default(T);
		}

		/// <summary>
		/// Returns components on inactive objects too, while Unity's overload without
		/// includeInactive leaves them out.
		/// </summary>
		public new T[] GetComponentsInChildren<T> ()
		{
			List<T> l = new List<T> ();
			Collect (l);
			return l.ToArray ();
		}
	}

	public class RectTransform : Transform { }

	public enum Space { World, Self }

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	// Copies a hierarchy as Instantiate does: components with their serialised fields, references
	// into the copied hierarchy pointing into the copy.
	static class Cloner
	{
		public static Object Clone (Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			bool wasBuilding = Engine.buildingPrefabs;
			Engine.buildingPrefabs = false;
			GameObject copy = CopyTree (src, null, map);
			Engine.buildingPrefabs = wasBuilding;
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.localPosition = pos ?? src.transform.position;
			copy.transform.localRotation = rot ?? src.transform.rotation;
			copy.transform.localScale = src.transform.localScale;
			if (copy.activeSelf)
				Engine.Awaken (copy);
			return map [original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.active = src.active;
			go.tag = src.tag;
			map [src] = go;
			map [src.transform] = go.transform;
			if (parent != null) {
				go.transform.SetParent (parent, false);
				go.transform.localPosition = src.transform.localPosition;
				go.transform.localRotation = src.transform.localRotation;
				go.transform.localScale = src.transform.localScale;
			}
			go.awoken = true; // components are awoken once all are copied
			foreach (Component c in src.components) {
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				n.gameObject = go;
				go.components.Add (n);
				if (n is MonoBehaviour)
					Engine.behaviours.Add ((MonoBehaviour)n);
				if (n is Collider)
					Engine.colliders.Add ((Collider)n);
				map [c] = n;
			}
			go.awoken = false;
			foreach (Transform child in src.transform.children.ToArray ())
				CopyTree (child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType ().Assembly == typeof(Cloner).Assembly;
			// The walk stops below MonoBehaviour, so Behaviour.enabled is never copied. A script's
			// clone is therefore enabled even when the original was disabled, unlike in Unity.
			for (Type t = from.GetType (); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized)
						continue;
					// Non-public script fields are skipped even when marked SerializeField, which
					// Unity does copy.
					if (!engineType && !f.IsPublic)
						continue;
					f.SetValue (to, Remap (f.GetValue (from), map));
				}
			}
		}

		static object Remap (object v, Dictionary<Object, Object> map)
		{
			if (v is Object) {
				Object o;
				return map.TryGetValue ((Object)v, out o) ? o : v;
			}
			if (v is Array) {
				Array a = (Array)((Array)v).Clone ();
				for (int i = 0; i < a.Length; i++)
					a.SetValue (Remap (a.GetValue (i), map), i);
				return a;
			}
			if (v is IList && v.GetType ().IsGenericType) {
				IList l = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object e in (IList)v)
					l.Add (Remap (e, map));
				return l;
			}
			// Other references, such as instances of serialisable classes, stay shared with the
			// original, whereas Unity gives the copy its own.
			return v;
		}
	}
}
