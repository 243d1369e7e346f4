/*
 * Lets other code fade the Image on the same GameObject by changing only its alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
    public class ImageExtended : MonoBehaviour
    {
        Image image;

        // Use this for initialization
        void Start()
        {
            image = GetComponent<Image>();
        }

        /// <summary>
        /// Only the alpha is replaced; RGB stays as it was. The Image is looked up in Start, so
        /// this must not be called before Start has run.
        /// </summary>
        public void SetFading(float f)
        {
            Color tcolor = image.color;
            tcolor.a = f;
            image.color = tcolor;   
        }

    }
}
