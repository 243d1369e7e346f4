/*
 * Shows the frame rate as a black label. Update averages the frames over each refresh period, and
 * OnGUI draws the last result.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class FPSDisplay : MonoBehaviour 
	{
		public float m_refreshTime = 0.5f;
		
		private int m_frameCounter = 0;
		private float m_timeCounter = 0.0f;
		private float m_lastFramerate = 0.0f;
		private GUIStyle style = null;
	
		void Start()
		{
			this.style = new GUIStyle ();
			this.style.normal.textColor = Color.black;
		}

		void OnGUI()
		{
			// Font size is 8% of screen height in integer math; for example, 1080 pixels gives 86.
			this.style.fontSize = 4 * Screen.height * 2/100;
			GUI.Label(new Rect(150, 0, 200, 200), ((int)m_lastFramerate).ToString (), 
			   style);
		}
        
		void Update()
		{
			if( m_timeCounter < m_refreshTime )
			{
				m_timeCounter += Time.deltaTime;
				m_frameCounter++;
			}
			else
			{
				//This code will break if you set your m_refreshTime to 0, which makes no sense.
				m_lastFramerate = m_frameCounter/m_timeCounter;
				m_frameCounter = 0;
				m_timeCounter = 0.0f;
			}
		}
	}
}
