/*
 * Flashes two child lights, L1 and L2, in turn and keeps the AudioSource playing while the siren
 * is enabled.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class LightSiren : MonoBehaviour 
	{

		private GameObject L1;
		private GameObject L2;


		private AudioSource actualAudio;

		private float counter = 0;

		private bool sirenEnabled = true;

		private void Start()
		{

			L1 = BasicFunctions.GetTransformInChildsByName(transform,"L1").gameObject;
			L2 = BasicFunctions.GetTransformInChildsByName(transform,"L2").gameObject;

			
			actualAudio = GetComponent<AudioSource>();
		}
		

		private void Update()
		{

			if(sirenEnabled)
			{
				// Restarts the clip whenever it has ended, so the sound repeats without a gap.
				if(!actualAudio.isPlaying)
				{
					actualAudio.Stop();
					actualAudio.Play();
				}
			}
			else
			{
				actualAudio.Stop();
			}

			// The counter runs at 9 per second and wraps at 2, which gives a cycle of about 0.22
			// s. L1 is lit for the first half of each cycle and L2 for the second.
			counter+=9*Time.deltaTime;

			if(counter>=2)
			{
				counter = 0;
			}

			L1.SetActive(sirenEnabled && counter<1);
			L2.SetActive(sirenEnabled && counter>=1);
		}
	}
}
