/*
 * Pulses a button's scale along a spline that runs from its starting scale up to 1.3 times it and
 * back, advancing the spline every frame.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class ButtonScaler : MonoBehaviour 
	{
		GenericSplineFunction
		spline;
		void Start()
		{
			this.spline = new GenericSplineFunction();
			this.spline.AddPoint(this.transform.localScale, false);
			this.spline.AddPoint(1.3f * this.transform.localScale, false);
			this.spline.AddPoint(this.transform.localScale, true);
		}
		void Update () 
		{
			this.transform.localScale = this.spline.GetActualPoint();
			this.spline.Update(900.0f * Time.deltaTime);
		}
	}
}
