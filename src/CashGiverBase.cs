/*
 * Awards a random cash amount when the main character touches this trigger on foot, then hides the
 * pickup. The parent must carry a CashGiver; deactivating the parent also deactivates this child,
 * so each pickup pays out once until it is activated again.
 */
using UnityEngine;
using System;

namespace ZENVOVIK
{
    public class CashGiverBase : MonoBehaviour
    {
        CashGiver cashGiver;

        void Start()
        {
            cashGiver = transform.parent.gameObject.GetComponent<CashGiver>();
        }

        void OnTriggerEnter(Collider col)
        {
            if (MainManager.MAIN_MANAGER)
            {
                if (MissionManager.MISSION_MANAGER)
                {
                    // Only the main character counts, and only while its GenericControllable type
                    // is pedestrian; a vehicle driving through collects nothing.
                    if (col.gameObject == MainManager.MAIN_MANAGER.mainCharacter.gameObject)
                        if (MainManager.MAIN_MANAGER.mainCharacter.GetComponent<GenericControllable>().controllableType == GenericControllable.cControllableType.pedestrian)
                        {
                            MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
                            this.cashGiver.gameObject.SetActive(false);

                            int cash = 0;

                            // Range with integer bounds gives 0 to 99. Values 0–39 pay 100 (40%),
                            // 40–69 pay 200 (30%), 70–89 pay 300 (20%) and 90–99 pay 500 (10%);
                            // for example, a roll of 75 pays 300. The average payout is 210.
                            int rnd = UnityEngine.Random.Range(0, 100);
                            if (rnd < 40)
                            {
                                cash = 100;
                            }
                            else
                            if (rnd < 70)
                            {
                                cash = 200;
                            }
                            else
                            if (rnd < 90)
                            {
                                cash = 300;
                            }
                            else
                            {
                                cash = 500;
                            }
                            MainManager.MAIN_MANAGER.AddNewCash(cash);
                        }

                }
            }
        }
    }
}
