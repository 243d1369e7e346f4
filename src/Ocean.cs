/*
 * Marks the "Ocean" trigger. The swimmers read the surface height from the single ocean of the level.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class Ocean : MonoBehaviour 
	{
		//singleton
		public static Ocean MAIN_OCEAN = null;

		void Awake ()
		{
			MAIN_OCEAN = this;
		}

		// Height of the water surface: the y of the ocean object.
		public float Height
		{
			get {
				return transform.position.y;
			}
		}
	}
}
