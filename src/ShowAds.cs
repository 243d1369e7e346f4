/*
 * Plays one Unity Ads video at start, retrying once on the first frame if no ad was ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace ZENVOVIK
{
	public class ShowAds : MonoBehaviour 
	{
		private bool 
		showFirstVideo = true;
		void Start () 
		{
			this.ShowFirstVideo();
		}
		private void ShowFirstVideo()
		{
			if(Advertisement.IsReady() == true)
			{
				Advertisement.Show();
				Debug.Log("Show initial UnityAd video");
				this.showFirstVideo = false;
			}
			else
			{
				Debug.Log("UnityAd not yet ready");
			}
		}
		void Update () 
		{
			if(this.showFirstVideo == true)
			{
				// Cleared first, so the retry happens only once, whatever its result.
				this.showFirstVideo = false;
				this.ShowFirstVideo();
			}
		}
	}
}
