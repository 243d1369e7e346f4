/*
 * Helpers shared by the scripts: finding children by name, finding the vehicle or controllable that
 * owns an object, root containers for spawned objects, and the ragdoll bodies of a character.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class BasicFunctions 
	{
		// Looks for the object called name among t and everything below it, inactive objects too,
		// depth first. Returns null when there is none.
		public static Transform GetTransformInChildsByName (Transform t, string name)
		{
			if (t == null) {
				return null;
			}

			if (t.name == name) {
				return t;
			}

			foreach (Transform child in t) {
				Transform found = GetTransformInChildsByName (child, name);
				if (found != null) {
					return found;
				}
			}

			return null;
		}

		// The nearest GenericVehicle on t or above it, or null.
		public static GenericVehicle GetParentGenericVehicle (Transform t)
		{
			return GetParentComponent<GenericVehicle> (t);
		}

		// The nearest GenericControllable on t or above it, or null.
		public static GenericControllable GetParentGenericControllable (Transform t)
		{
			return GetParentComponent<GenericControllable> (t);
		}

		// The root object called name, made empty when the level has none.
		public static GameObject CreateContainerIfNotExists (string name)
		{
			GameObject container = GameObject.Find (name);
			if (container == null || container.transform.parent != null) {
				container = new GameObject (name);
			}

			return container;
		}

		// Ragdoll off: every body on and below t turns kinematic and its collider is switched off.
		// The callers set the root's own body afterwards.
		public static void DesactivateChildsRigidBody (Transform t)
		{
			SetChildsRigidBodyActive (t, false);
		}

		// Ragdoll on: every body on and below t moves freely again with its collider on.
		public static void ActivateChildsRigidBody (Transform t)
		{
			SetChildsRigidBodyActive (t, true);
		}

		// Bodies below t within radius of hitPosition are pushed away from it at speed. A body sitting
		// right on the hit is pushed from the hit towards center.
		public static void SetVelocityToAllChildsInRadiusOfScale (Transform t, Vector3 hitPosition, Vector3 center, float speed, float radius)
		{
			if (t == null) {
				return;
			}

			Rigidbody body = t.GetComponent<Rigidbody> ();
			if (body != null && !body.isKinematic) {
				Vector3 away = t.position - hitPosition;
				if (away.magnitude <= radius) {
					if (away.sqrMagnitude < 0.000001f) {
						away = center - hitPosition;
					}
					if (away.sqrMagnitude < 0.000001f) {
						away = Vector3.up;
					}
					body.velocity = speed * away.normalized;
				}
			}

			foreach (Transform child in t) {
				SetVelocityToAllChildsInRadiusOfScale (child, hitPosition, center, speed, radius);
			}
		}

		private static T GetParentComponent<T> (Transform t) where T : Component
		{
			while (t != null) {
				T component = t.GetComponent<T> ();
				if (component != null) {
					return component;
				}
				t = t.parent;
			}

			return null;
		}

		private static void SetChildsRigidBodyActive (Transform t, bool active)
		{
			if (t == null) {
				return;
			}

			Rigidbody body = t.GetComponent<Rigidbody> ();
			if (body != null) {
				body.isKinematic = !active;
				Collider bodyCollider = t.GetComponent<Collider> ();
				if (bodyCollider != null) {
					bodyCollider.enabled = active;
				}
			}

			foreach (Transform child in t) {
				SetChildsRigidBodyActive (child, active);
			}
		}
	}
}
