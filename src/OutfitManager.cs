/*
 * Picks the player's outfit material by the index saved in the config and cycles that index
 * through the unlocked outfits, saving after each change.
 */
namespace ZENVOVIK
{
	using UnityEngine;
	using System.Collections.Generic;

	public class OutfitManager : MonoBehaviour
	{
		public static OutfitManager OUTFIT_MANAGER = null;
		
		public List<Material> outfitMaterialList = null;

		// Use this for initialization
		private void Start()
		{
			OUTFIT_MANAGER = this;
		}

		public Material GetActualOutfitMaterial()
		{
			return this.outfitMaterialList[this.OutfitIndex];
		}

		public int OutfitIndex
		{
			get
			{
				// Falls back to outfit 0 when no config has been loaded.
				if(ConfigSaver.CONFIG_SAVER != null)
				{
					return ConfigSaver.CONFIG_SAVER.parameters.selectedOufit;
				}
				else
				{
					return 0;
				}
			}
		}

		public void ChangeOutfit()
		{
			if(ConfigSaver.CONFIG_SAVER != null)
			{
				bool searching = true;
				// Each pass advances one index. Outfits 1, 2 and 3 stop the search only when
				// unlock entries 9, 10 and 11 are set, any other index below Count keeps going,
				// and passing the end wraps to 0. Example with four outfits starting at 1, where
				// entry 10 is unset and 11 is set: 2 is skipped and 3 is chosen.
				while(searching)
				{
					ConfigSaver.CONFIG_SAVER.parameters.selectedOufit++;
					if(ConfigSaver.CONFIG_SAVER.parameters.selectedOufit >= this.outfitMaterialList.Count)
					{
						ConfigSaver.CONFIG_SAVER.parameters.selectedOufit = 0;
						searching = false;
					}
					else
					{
						if(ConfigSaver.CONFIG_SAVER.parameters.selectedOufit == 1 && ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[9] == 1)
						{
							searching = false;
						}
						if(ConfigSaver.CONFIG_SAVER.parameters.selectedOufit == 2 && ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[10] == 1)
						{
							searching = false;
						}
						if(ConfigSaver.CONFIG_SAVER.parameters.selectedOufit == 3 && ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[11] == 1)
						{
							searching = false;
						}
					}
				}
				ConfigSaver.CONFIG_SAVER.SaveConfig();
			}
		}

		// Update is called once per frame
		private void Update()
		{

		}
	}
}
