/*
 * Spins a rotor and plays its sound only while the player's main character is the vehicle that
 * owns the rotor. In every other case it holds the rotor at rest and silent.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class Rotor : MonoBehaviour
    {
        /// <summary>
        /// Holds the Rotor that ran Start most recently; with several rotors, only the last one is
        /// kept here.
        /// </summary>
        public static Rotor ROTOR = null;
        public Vector3 rotateVector = Vector3.up;

        GenericVehicle genericVehicle;
        AudioSource actualAudio = null;

        // Use this for initialization
        void Start()
        {
            ROTOR = this;
            genericVehicle = BasicFunctions.GetParentGenericVehicle(transform);
            actualAudio = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {
            // Needs a GenericVehicle above this object, because genericVehicle is dereferenced
            // whenever MainManager exists.
            if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter.gameObject == genericVehicle.gameObject)
            {
                // The rotor turns 4500 degrees per second about rotateVector in local space.
                transform.Rotate(rotateVector, 4500 * Time.deltaTime);
                if (actualAudio)
                    if (!actualAudio.isPlaying)
                    {
                        actualAudio.Stop();
                        actualAudio.Play();
                    }
            }
            else
            {
                // Snaps the rotor back to its rest orientation when the player is not in this
                // vehicle.
                transform.localRotation = Quaternion.identity;
                if (actualAudio)
                    actualAudio.Stop();
            }
        }

    }
}
