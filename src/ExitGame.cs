/*
 * Exit confirmation: the exit button shows the canvas and a video ad, yes quits the application,
 * and no hides the canvas.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class exitgame : MonoBehaviour {

	public Canvas exitCanvas;

	// Use this for initialization
	void Start () {
	
		exitCanvas = exitCanvas.GetComponent<Canvas> ();
		// Starts hidden until the exit button is pressed.
		exitCanvas.enabled = false;
	
	}
	
	public void OnExitPressed()
	{
		exitCanvas.enabled = true;

		Advertisement.Show();
	}
	public void YesPressed()
	{
		Debug.Log ("exit pressed");
		Application.Quit ();
	}
	public void NoPressed()
	{
		exitCanvas.enabled = false;
	}
	
}
