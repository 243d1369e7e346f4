/*
 * Drives the jetpack's two flame particle systems from the state set by SetState. While both
 * enabled and action are true, particle size and speed ramp up toward their caps; otherwise they
 * ramp down toward their floors. The particles play whenever enabled is true and stop otherwise,
 * so action only changes the flame's intensity.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class JetPack : MonoBehaviour 
	{

		private Transform BurnParticleLeft;
		private Transform BurnParticleRight;
		private bool burnEnabled = false;
		private bool burnAction = false;
		
		private AudioSource sound;

		private float targetPitch;

		private float damagePitchWiggle;

		

		private float minPitch = 0.5f;
		private float maxPitch = 1.5f;

		private float health =  1f;

		private float startSize;
		private float startSpeed;



		private void Awake()
		{

			BurnParticleLeft = BasicFunctions.GetTransformInChildsByName(transform,"BurnParticleLeft");
			BurnParticleRight = BasicFunctions.GetTransformInChildsByName(transform,"BurnParticleRight");
			// Requires an AudioSource on the same object.
			sound = GetComponent<AudioSource>();
			
			sound.enabled = false;

		}

		public void SetState(bool enabled, bool action)
		{

			burnEnabled = enabled;
			burnAction = action;

		}


	
		
		void Update () 
		{

			if(BurnParticleLeft && BurnParticleRight)
			{
				if(burnEnabled && burnAction)
				{
					// Size grows by 1 per second up to 0.38, so going from the 0.1 floor to the
					// cap takes 0.28 s.
					startSize += 1*Time.deltaTime;
					if(startSize>=0.38f)
					{
						startSize = 0.38f;
					}

					// Speed grows by 15 per second up to 4.44, so going from 1 to the cap takes
					// about 0.23 s.
					startSpeed += 15*Time.deltaTime;
					if(startSpeed>=4.44f)
					{
						startSpeed = 4.44f;
					}
				}
				else
				{
					startSize -= 1*Time.deltaTime;
					if(startSize<=0.1f)
					{
						startSize = 0.1f;
					}


					startSpeed -= 15*Time.deltaTime;
					if(startSpeed<=1f)
					{
						startSpeed = 1f;
					}
				}



				if(burnEnabled)
				{
					// Play is called only on stopped systems, because calling it every frame would
					// restart the emission.
					if(BurnParticleLeft.GetComponent<ParticleSystem>().isStopped)
							BurnParticleLeft.GetComponent<ParticleSystem>().Play();
		
					if(BurnParticleRight.GetComponent<ParticleSystem>().isStopped)
						BurnParticleRight.GetComponent<ParticleSystem>().Play();

				}
				else
				{

					BurnParticleLeft.GetComponent<ParticleSystem>().Stop();
					BurnParticleRight.GetComponent<ParticleSystem>().Stop();

				}


				// The values are written every frame, including while stopped, so the next start
				// uses the current ramp level.
				BurnParticleLeft.GetComponent<ParticleSystem>().startSize = startSize;
				BurnParticleRight.GetComponent<ParticleSystem>().startSize = startSize;
				BurnParticleLeft.GetComponent<ParticleSystem>().startSpeed = startSpeed;
				BurnParticleRight.GetComponent<ParticleSystem>().startSpeed = startSpeed;





			}
		

		}

	
	}
}
