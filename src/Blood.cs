/*
 * Flashes a blood overlay: Show activates the object, and it deactivates itself after about 0.4
 * seconds.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class Blood : MonoBehaviour 
	{
		private float
		counterBeforeDisableBlood = 0.4f;
		/// <summary>
		/// Calling this again while visible restarts the 0.4 second timer.
		/// </summary>
		public void Show()
		{
			this.gameObject.SetActive(true);
			this.counterBeforeDisableBlood = 0.4f;
		}
		void Update () 
		{
			if(this.counterBeforeDisableBlood <= 0)
			{
				this.gameObject.SetActive(false);
			}
			this.counterBeforeDisableBlood -= Time.deltaTime;
		}
	}
}
