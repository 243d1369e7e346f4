/*
 * Makes a pedestrian copy a passive prop in the crocodile's mouth. On Start it snaps to its
 * parent's origin at unit scale. On every frame it forces the Animator into Swim_Crawl and turns
 * the collider, NavMeshAgent, Pedestrian and SmoothMouseLook off again, with the rigidbody
 * kinematic.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class EatablePedestrian : MonoBehaviour
	{
		private Transform PedBase;
		private Animator mainAnimator;

		// Use this for initialization
		void Start ()
		{
			PedBase = BasicFunctions.GetTransformInChildsByName (transform, "PedBase");

			mainAnimator = PedBase.GetComponent<Animator>();

			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			
			DisableThings ();
		}

		private void DisableThings ()
		{
			// We desactivate all passive stuffs
			gameObject.GetComponent<Collider> ().enabled = false;
			// Expects each of these components to exist; a missing one throws a
			// NullReferenceException.
			gameObject.GetComponent<NavMeshAgent> ().enabled = false;
			gameObject.GetComponent<Pedestrian> ().enabled = false;
			gameObject.GetComponent<SmoothMouseLook> ().enabled = false;
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
		}

		// Update is called once per frame
		void Update ()
		{
			mainAnimator.CrossFade ( "Swim_Crawl", 0.0f);
			// Repeated on every frame, so the components are off again each frame even if
			// re-enabled between frames.
			DisableThings ();
		}
	}
}
