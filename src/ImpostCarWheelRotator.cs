/*
 * Spins a wheel of a traffic vehicle about its local axes while the parent vehicle is moving. The
 * parent GenericVehicle is found once at start, and its TrafficContainer's stopped flag decides
 * whether the wheel advances.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class ImpostCarWheelRotator : MonoBehaviour
    {
        public Vector3 rotationDirection = Vector3.zero;
        /// <summary>
        /// Accumulated Euler angles in degrees; the wheel's local rotation is rebuilt from this
        /// value rather than rotated step by step.
        /// </summary>
        Vector3 actualRotation = Vector3.zero;
        GenericVehicle genericVehicleParent;
        float speed = 40;
        float updateCounter = 0;

        // Use this for initialization
        void Start()
        {
            genericVehicleParent = BasicFunctions.GetParentGenericVehicle(transform);

            // Deactivating the object stops Update from running, so Update never uses a missing
            // parent.
            if (!genericVehicleParent)
            {
                Debug.Log("ERROR -> No genericVehicleParent found in " + name);
                this.gameObject.SetActive(false);
            }

        }

        // Update is called once per frame
        void Update()
        {
            if (genericVehicleParent.TrafficContainer != null)
                if (!genericVehicleParent.TrafficContainer.GetStopped())
                {
                    // The angle advances only when the counter has run down, about once every 0.1
                    // s. Each advance uses the delta time of that one frame.
                    if (updateCounter <= 0)
                    {
                        updateCounter = 0.1f;

                        actualRotation.x += speed * rotationDirection.x * Time.deltaTime;
                        actualRotation.y += speed * rotationDirection.y * Time.deltaTime;
                        actualRotation.z += speed * rotationDirection.z * Time.deltaTime;

                        transform.localRotation = Quaternion.Euler(actualRotation);
                    }
                }
            // The counter keeps falling while the vehicle is stopped or has no container, so
            // rotation resumes at once when movement starts again.
            updateCounter -= Time.deltaTime;
        }

    }
}
