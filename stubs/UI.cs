// Stand-in for the Unity engine's UI: Canvas, UnityEngine.UI's Image, RawImage, Text and Button
// (whose onClick the host invokes), and UnityEvent. Nothing is drawn; the host lists what is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction a) { listeners.Add (a); }
		public void Invoke ()
		{
			foreach (UnityAction a in listeners.ToArray ())
				a ();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic { }

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
