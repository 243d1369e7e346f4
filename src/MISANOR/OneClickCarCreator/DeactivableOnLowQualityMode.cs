/*
 * Deactivates its game object as soon as it starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK.MISANOR.OneClickCarCreator
{
    public class DeactivableOnLowQualityMode : MonoBehaviour
    {
        private void Start()
        {
            this.gameObject.SetActive(false);
        }
    }
}
