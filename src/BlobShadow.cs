/*
 * Keeps a projector shadow under its original parent without inheriting the parent's tilt. It
 * detaches itself at start. Each LateUpdate it copies the parent's position, restores its starting
 * rotation and turns about its own Z by the parent's negative yaw. The projector is on only while
 * the main character is within 40 units, measured from the shadow's position before it moves this
 * frame.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class BlobShadow : MonoBehaviour
    {
        Transform originalFather;
        Quaternion originalRotation;

        // Use this for initialization
        void Start()
        {
            originalFather = transform.parent;
            originalRotation = transform.rotation;
            transform.parent = null;
        }

        // Update is called once per frame
        void LateUpdate()
        {

            float MainCharacterDistance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);
            GetComponent<Projector>().enabled = (MainCharacterDistance < 40);

            transform.position = originalFather.transform.position;
            transform.rotation = originalRotation;
            transform.Rotate(new Vector3(0, 0, -originalFather.transform.eulerAngles.y));
        }
    }

}
