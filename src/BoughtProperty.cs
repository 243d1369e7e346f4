/*
 * Shows an indicator only for a property that the saved configuration marks as unlocked. Every
 * frame it checks entry propertyIndex of listOfUnlockedProperties and forces the indicator on when
 * the entry is 1. In all other cases it forces the indicator off.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class BoughtProperty : IndicableObject
    {
        public int propertyIndex = -1;

        protected override void AwakeExtended()
        {
            indicatorType = IndicatorType.bought;
        }

        protected override void UpdateExtended()
        {

            bool propertyBought = false;


            // With an index of -1 or no ConfigSaver, the property counts as not bought. Any other
            // index must lie inside listOfUnlockedProperties.
            if (propertyIndex != -1)
            if (ConfigSaver.CONFIG_SAVER != null)
                if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[propertyIndex] == 1)
            {
                propertyBought = true;
            }

            // The two flags are always set as a pair with opposite values.
            if (propertyBought)
            {
                this.IndicatorForcedToDisable = false;
                this.IndicatorForcedToEnable = true;
            }
            else
            {
                this.IndicatorForcedToDisable = true;
                this.IndicatorForcedToEnable = false;
            }
        }
    }
}
