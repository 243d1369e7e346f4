/*
 * Hides a cash pickup once the main character is farther than 40 units away. Because a deactivated
 * object gets no Update, the pickup never turns itself back on.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class CashGiver : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            if (MainManager.MAIN_MANAGER)
                if (MainManager.MAIN_MANAGER.mainCharacter)
                {
                    float distanceToMainCharacter = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);
                    if (distanceToMainCharacter > 40)
                        this.gameObject.SetActive(false);
                }
        }
    }
}
