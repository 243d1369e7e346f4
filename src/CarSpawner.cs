/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using ZENVOVIK;

namespace ZENVOVIK
{
    public class CarSpawner : MonoBehaviour
    {
       

    }
}
