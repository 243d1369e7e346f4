/*
 * Registers the object once with the minimap under the indicator category chosen by indicatorType,
 * then runs the subclass update every frame.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class IndicableObject : GenericObject 
	{

		public enum IndicatorType
		{
			car, place, player, bought
		}
		public IndicatorType indicatorType = IndicatorType.car;
		private bool addIndicatorToMinimap = true;

		

		protected virtual void UpdateExtended()
		{


		}




		void Update () 
		{
			


			// Registration is retried each frame until MiniMapManager exists, and the flag is
			// cleared only after a successful call, so a late manager still receives the object.
			if(addIndicatorToMinimap && MiniMapManager.MINIMAP_MANAGER)
			{
				addIndicatorToMinimap = false;

				switch(this.indicatorType)
				{
					case IndicatorType.car: MiniMapManager.MINIMAP_MANAGER.AddSpecialCarIndicator(this);break;
					case IndicatorType.player: MiniMapManager.MINIMAP_MANAGER.AddSpecialPlayerIndicator(this);break;
					case IndicatorType.place: MiniMapManager.MINIMAP_MANAGER.AddSpecialPlaceIndicator(this);break;
					case IndicatorType.bought: MiniMapManager.MINIMAP_MANAGER.AddSpecialBoughtIndicator(this);break;

				}

			}
			
			UpdateExtended();
			
			
		}





		
	}
}
