/*
 * Pulses an object's scale between its starting size and 1.25 times it, using PingPong on game
 * time.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class AutoScaler : MonoBehaviour 
	{
		private Vector3
		baseScale;
		void Start () 
		{
			this.baseScale = this.transform.localScale;
		}
		void Update () 
		{
			float t = 1.0f + Mathf.PingPong(Time.time, 0.25f);
			this.transform.localScale = t * this.baseScale;
		}
	}
}
