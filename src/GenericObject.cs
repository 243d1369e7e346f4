/*
 * Numbers each object from a shared static counter in Awake, exposed as SpecialIndex, then calls
 * AwakeExtended for subclasses. The crocodile compares these numbers to tell whether it is the
 * main character.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericObject : MonoBehaviour
	{
		public bool debug;
		private static int _INDEX = 0;
		/// <summary>
		/// Stays -1 until Awake runs.
		/// </summary>
		private int specialIndex = -1;

		private bool indicatorForcedToDisable;
		private bool indicatorForcedToEnable;

		public bool indicatorEnabledEvenWithGameObjectDisabled=true;
		public Color indicatorColor=Color.white;

		void Awake()
		{
			_INDEX ++;
			specialIndex = _INDEX;
			AwakeExtended();
		}

		protected virtual void AwakeExtended()
		{}

		public int SpecialIndex
		{
			get{ 
				return specialIndex; 
			}
		}

		void OnDestroy()

		{
			// The counter only drops when the highest-numbered object is destroyed. With objects
			// 1, 2 and 3, destroying 3 lets the next Awake reuse 3, while destroying 2 leaves the
			// counter at 3.
			if (specialIndex == _INDEX)
				_INDEX --;
		}

		public bool IndicatorForcedToDisable
		{
			get{
				return indicatorForcedToDisable;
			}

			set{
				indicatorForcedToDisable=value;
			}
		}

		public bool IndicatorForcedToEnable
		{
			get{
				return indicatorForcedToEnable;
			}
			
			set{
				indicatorForcedToEnable=value;
			}
		}
	}
}
