/*
 * Fades a UI Image or RawImage on the same object and can optionally pop its scale. Update copies
 * the fading value into the alpha of each present image every frame. When scaleAnimation is on, a
 * spline from range.x through range.y to 1 is created lazily and replayed by
 * RestartScaleAnimation. The spline's current point multiplies the scale recorded in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class CartoonImage2D : MonoBehaviour 
	{
		public bool scaleAnimation = false;
		public Vector2 scaleAnimationRange = new Vector2 (0.5f, 1.5f);
		public float scaleAnimationSpeed = 2000.0f;

		private Image imageComponent;
		private RawImage rawImageComponent;
		/// <summary>
		/// Captured in Start; if both image types are present, the RawImage's scale wins because it
		/// is read last.
		/// </summary>
		private Vector3 baseScale = Vector3.zero;
		private GenericSplineFunction scaleSpline = null;
		
		private float 
		fading = 1.0f;

		void Start () 
		{
			this.imageComponent = GetComponent<Image> ();
			this.rawImageComponent = GetComponent<RawImage>();

            if(this.imageComponent)
            {
                this.baseScale = this.imageComponent.rectTransform.localScale;
            }

            if(this.rawImageComponent)
            {
                this.baseScale = this.rawImageComponent.rectTransform.localScale;
            }
		}

		public Image GetImageComponent()
		{
			return(this.imageComponent);
		}

		/// <summary>
		/// Not clamped, unlike the increase and decrease helpers; Update writes this value straight
		/// into alpha.
		/// </summary>
		public void SetFading(float f)
		{
			this.fading = f;
		}

		public float GetFading()
		{
			return(this.fading);
		}

		/// <summary>
		/// Example: 0.8 plus 0.3 gives 1.1, which is clamped to 1.
		/// </summary>
		public void IncreaseFading(float f)
		{
			this.fading += f;
			if(this.fading >= 1.0f) 
			{
				this.fading = 1.0f;
			}
		}

		public void DecreaseFading(float f)
		{
			this.fading -= f;
			if(this.fading <= 0.0f)
			{
				this.fading = 0.0f;
			}
		}

		private void CreateScaleAnimationSpline()
		{
			if(this.scaleSpline == null) 
			{
				this.scaleSpline = new GenericSplineFunction ();
				this.scaleSpline.AddPoint (this.scaleAnimationRange.x * Vector3.one, false);
				this.scaleSpline.AddPoint (this.scaleAnimationRange.y * Vector3.one, false);
				// The last point is Vector3.one, so the resting scale is the one saved in Start.
				this.scaleSpline.AddPoint (Vector3.one, true);
				this.scaleSpline.ForceEnd ();
			}
		}

		public void RestartScaleAnimation()
		{
			// Does nothing unless scaleAnimation is enabled; the spline is built here if Update
			// has not built it yet.
			if(this.scaleAnimation == true) 
			{
				this.CreateScaleAnimationSpline ();
				this.scaleSpline.Restart ();
			}
		}

		void Update () 
		{
            if(this.imageComponent)
            {
                Color c = this.imageComponent.color;
                c.a = this.fading;
                this.imageComponent.color = c;
                if (this.scaleAnimation) 
                {
                    this.CreateScaleAnimationSpline ();
                    // Speed is multiplied by deltaTime so progress does not depend on frame rate;
                    // z is always set to 1.
                    this.scaleSpline.UpdateUntilEnd (this.scaleAnimationSpeed * Time.deltaTime);
                    this.imageComponent.rectTransform.localScale = new Vector3 (
                        this.scaleSpline.GetActualPoint ().x * this.baseScale.x, 
                        this.scaleSpline.GetActualPoint ().y * this.baseScale.y, 
                        1.0f
                    );
                } 
            }
            if(this.rawImageComponent)
            {
                Color c = this.rawImageComponent.color;
                c.a = this.fading;
                this.rawImageComponent.color = c;
                if (this.scaleAnimation) 
                {
                    this.CreateScaleAnimationSpline ();
                    this.scaleSpline.UpdateUntilEnd (this.scaleAnimationSpeed * Time.deltaTime);
                    this.rawImageComponent.rectTransform.localScale = new Vector3 (
                        this.scaleSpline.GetActualPoint ().x * this.baseScale.x, 
                        this.scaleSpline.GetActualPoint ().y * this.baseScale.y, 
                        1.0f
                    );
                }
            }
		}
	}
}
