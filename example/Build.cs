// Small helpers the level builders use to lay out plain objects: boxes, UI elements, sounds.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Build
	{
		/// <summary>An empty object, under the parent when one is given, at a local position.</summary>
		public static GameObject Obj (string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = new GameObject (name);
			if (parent != null)
				go.transform.SetParent (parent, false);
			go.transform.localPosition = localPosition;
			return go;
		}

		public static GameObject Obj (string name, Transform parent = null) { return Obj (name, parent, Vector3.zero); }

		/// <summary>An object with a box collider of the given size and a blank renderer.</summary>
		public static GameObject Box (string name, Transform parent, Vector3 localPosition, Vector3 size, bool trigger = false)
		{
			GameObject go = Obj (name, parent, localPosition);
			Collider (go, size, trigger);
			go.AddComponent<MeshRenderer> ().sharedMaterial = Blank (name);
			return go;
		}

		/// <summary>A box collider of the given size on the object, a trigger when asked.</summary>
		public static BoxCollider Collider (GameObject go, Vector3 size, bool trigger = false)
		{
			BoxCollider c = go.AddComponent<BoxCollider> ();
			c.size = size;
			c.isTrigger = trigger;
			return c;
		}

		/// <summary>A blank placeholder material.</summary>
		public static Material Blank (string name) { return new Material (name); }

		/// <summary>A blank placeholder clip.</summary>
		public static AudioClip Clip (string name) { return new AudioClip (name); }

		/// <summary>An AudioSource holding a blank clip.</summary>
		public static AudioSource Sound (GameObject go, string clip)
		{
			AudioSource a = go.AddComponent<AudioSource> ();
			a.clip = Clip (clip);
			return a;
		}

		public static Rigidbody Body (GameObject go, bool kinematic = false)
		{
			Rigidbody r = go.AddComponent<Rigidbody> ();
			r.isKinematic = kinematic;
			return r;
		}

		/// <summary>A UI element with a RectTransform.</summary>
		public static GameObject Ui (string name, Transform parent)
		{
			GameObject go = new GameObject (name, typeof(RectTransform));
			if (parent != null)
				go.transform.SetParent (parent, false);
			return go;
		}

		public static Image Image (string name, Transform parent)
		{
			return Ui (name, parent).AddComponent<Image> ();
		}

		public static Text Text (string name, Transform parent, string text = "")
		{
			Text t = Ui (name, parent).AddComponent<Text> ();
			t.text = text;
			return t;
		}

		/// <summary>A UI button whose click calls the handler.</summary>
		public static Button Button (string name, Transform parent, Action onClick)
		{
			GameObject go = Ui (name, parent);
			go.AddComponent<Image> ();
			Button b = go.AddComponent<Button> ();
			if (onClick != null)
				b.onClick.AddListener (() => onClick ());
			return b;
		}

		/// <summary>A canvas root.</summary>
		public static GameObject Canvas (string name, Transform parent = null)
		{
			GameObject go = Ui (name, parent);
			go.AddComponent<Canvas> ();
			return go;
		}
	}

	/// <summary>Marks a HUD object whose touch sends another virtual button than its own name.</summary>
	public class Sends : MonoBehaviour
	{
		public string button;
	}
}
