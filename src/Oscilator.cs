/*
 * Moves an object along a small looping path around its starting local position. A
 * GenericSplineFunction is built once in Start through five points, and each frame the position is
 * set from the spline's current point before the spline is advanced.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class Oscilator : MonoBehaviour
    {
        public float oscilationSpeed = 400;
        public float oscilationRange = 0.1f;

        Vector3 basePosition;
        GenericSplineFunction oscilationSpline = null;

        // Use this for initialization
        void Start()
        {
            // The starting local position is the fixed centre; all offsets are added to it and
            // never build up.
            basePosition = transform.localPosition;

            oscilationSpline = new GenericSplineFunction();

            // The path starts and ends at the origin and visits the corners of a unit square in
            // the local XY plane.
            oscilationSpline.AddPoint(Vector3.zero, false);
            oscilationSpline.AddPoint(new Vector3(1,1,0), false);
            oscilationSpline.AddPoint(new Vector3(-1, 1, 0), false);
            oscilationSpline.AddPoint(new Vector3(-1, -1, 0), false);
            oscilationSpline.AddPoint(new Vector3(1, -1, 0), false);
            oscilationSpline.AddPoint(Vector3.zero, true);
        }

        // Update is called once per frame
        void Update()
        {
            // With oscilationRange 0.1 the corners sit 0.1 units from the base position on X and
            // Y.
            transform.localPosition = basePosition + oscilationRange * (oscilationSpline.GetActualPoint());
            oscilationSpline.Update(oscilationSpeed * Time.deltaTime);
        }
    }
}
