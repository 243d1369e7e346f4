/*
 * Empty MonoBehaviour marked to run in the editor as well as in play mode.
 */
using UnityEngine;

namespace ZENVOVIK
{
		[ExecuteInEditMode]
		public class BundleConfigurator: MonoBehaviour
		{
		
					
	}
}
