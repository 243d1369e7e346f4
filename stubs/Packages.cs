// Stand-ins for the outside packages the scripts use, each written from its callers:
// the standard assets' cross-platform input, image effects and water; the vehicle-physics package
// (VehicleParent, VehicleAssist, BasicInput, FollowAI); SmoothMouseLook; the ad service
// (Advertisement: no ad network here, so never ready; Show logs the request); the push service (OneSignal); analytics.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>Virtual buttons and axes that the host sets; Down and Up hold for one frame.</summary>
	public static class CrossPlatformInputManager
	{
		static HashSet<string> held = new HashSet<string> ();
		static HashSet<string> down = new HashSet<string> ();
		static HashSet<string> up = new HashSet<string> ();
		static HashSet<string> nextDown = new HashSet<string> ();
		static HashSet<string> nextUp = new HashSet<string> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();

		static CrossPlatformInputManager ()
		{
			Engine.CrossPlatformInputHook += Latch;
			Engine.UnityStandardAssetsInputReset += Clear;
		}

		static void Clear ()
		{
			held.Clear ();
			down.Clear ();
			up.Clear ();
			nextDown.Clear ();
			nextUp.Clear ();
			axes.Clear ();
		}

		// At the start of each frame the presses set since the last one become this frame's.
		static void Latch ()
		{
			down = nextDown;
			up = nextUp;
			nextDown = new HashSet<string> ();
			nextUp = new HashSet<string> ();
		}

		public static void SetButtonDown (string name)
		{
			held.Add (name);
			nextDown.Add (name);
		}

		public static void SetButtonUp (string name)
		{
			held.Remove (name);
			nextUp.Add (name);
		}

		public static void SetAxis (string name, float value) { axes [name] = value; }
		public static bool GetButton (string name) { return held.Contains (name) || down.Contains (name); }
		public static bool GetButtonDown (string name) { return down.Contains (name); }
		public static bool GetButtonUp (string name) { return up.Contains (name); }

		public static float GetAxis (string name)
		{
			float v;
			return axes.TryGetValue (name, out v) ? v : 0f;
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>A screen effect; enabled means the picture is grey.</summary>
	public class Grayscale : MonoBehaviour { }
}

namespace UnityStandardAssets.Water
{
	public class WaterBase : MonoBehaviour { }
	public class SpecularLighting : MonoBehaviour { }
	public class PlanarReflection : MonoBehaviour { }
	public class GerstnerDisplace : MonoBehaviour { }
}

/// <summary>The vehicle's drive: while enabled it moves and turns its Rigidbody from BasicInput.</summary>
public class VehicleParent : MonoBehaviour
{
	public float maxSpeed = 20f;
	public float acceleration = 10f;
	public float turnSpeed = 60f;
	public float velMag;
	public int groundedWheels;
	public float accelInput, brakeInput, steerInput;
	float ebrake;

	public void SetEbrake (float value) { ebrake = value; }

	void FixedUpdate ()
	{
		Rigidbody rb = GetComponent<Rigidbody> ();
		Collider col = GetComponent<Collider> ();
		float reach = col ? col.bounds.extents.y + 0.3f : 0.3f;
		Vector3 start = col ? col.bounds.center : transform.position;
		groundedWheels = Physics.Raycast (start, -Vector3.up, reach) ? 4 : 0;
		Vector3 flat = rb.velocity;
		flat.y = 0;
		float speed = Vector3.Dot (flat, transform.forward);
		if (ebrake > 0) {
			speed = Mathf.MoveTowards (speed, 0, acceleration * 2f * Time.fixedDeltaTime);
		} else if (groundedWheels > 0) {
			float target = accelInput * maxSpeed - brakeInput * maxSpeed * 0.5f;
			speed = Mathf.MoveTowards (speed, target, acceleration * Time.fixedDeltaTime);
			if (Mathf.Abs (speed) > 0.5f)
				transform.Rotate (0, steerInput * turnSpeed * Time.fixedDeltaTime * Mathf.Sign (speed), 0, Space.World);
		}
		ebrake = 0;
		Vector3 v = transform.forward * speed;
		v.y = rb.velocity.y;
		rb.velocity = v;
		velMag = Mathf.Abs (speed);
	}
}

/// <summary>Driving aids; nothing to do here.</summary>
public class VehicleAssist : MonoBehaviour { }

/// <summary>Reads the virtual buttons CarUp, CarBack, CarLeft and CarRight into the VehicleParent.</summary>
public class BasicInput : MonoBehaviour
{
	void Update ()
	{
		VehicleParent vp = GetComponent<VehicleParent> ();
		vp.accelInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton ("CarUp") ? 1 : 0;
		vp.brakeInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton ("CarBack") ? 1 : 0;
		vp.steerInput = (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton ("CarRight") ? 1 : 0)
			- (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton ("CarLeft") ? 1 : 0);
	}

}

/// <summary>The package's AI driver; here it does nothing.</summary>
public class FollowAI : MonoBehaviour { }

/// <summary>While enabled, turns its object about world up by the virtual axis MoveTouchpad_X.</summary>
public class SmoothMouseLook : MonoBehaviour
{
	public float sensitivity = 90f;

	void Update ()
	{
		float x = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("MoveTouchpad_X");
		transform.Rotate (Vector3.up, x * sensitivity * Time.deltaTime, Space.World);
	}
}

/// <summary>The push service: Init keeps the handler and logs the call.</summary>
public static class OneSignal
{
	public delegate void NotificationReceived (string message, Dictionary<string, object> additionalData, bool isActive);

	public static NotificationReceived Handler;

	public static void Init (string appId, string googleProjectNumber, NotificationReceived handler)
	{
		Handler = handler;
		Debug.Log ("OneSignal.Init " + appId + " " + googleProjectNumber);
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>The ad service: there is no ad network here, so no ad is ready unless a test sets Ready.</summary>
	public static class Advertisement
	{
		/// <summary>False: no ad is ready. Only a test sets it, as an ad that plays to its end.</summary>
		public static bool Ready;

		public static bool IsReady () { return Ready; }
		public static bool IsReady (string zone) { return Ready; }
		public static void Show () { Debug.Log ("Advertisement.Show"); }
		public static void Show (string zone) { Debug.Log ("Advertisement.Show " + zone); }
	}
}

namespace UnityEngine.Analytics
{
	/// <summary>The analytics service: each event is logged with its values.</summary>
	public static class Analytics
	{
		public static void CustomEvent (string name, IDictionary<string, object> data)
		{
			List<string> parts = new List<string> ();
			if (data != null)
				foreach (KeyValuePair<string, object> p in data)
					parts.Add (p.Key + "=" + p.Value);
			Debug.Log ("Analytics: " + name + " " + string.Join (", ", parts));
		}
	}
}
