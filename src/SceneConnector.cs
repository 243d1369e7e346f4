/*
 * Survives scene loads and sequences level changes behind a fading loading overlay, and also
 * handles menu buttons. GoToLevel records the target level, sets the overlay's opacity, clears the
 * shared pause flags and arms a four-frame countdown. Update counts those frames down and then
 * loads the level synchronously. Between loads, Update handles menu buttons, plays looping menu
 * audio below level 3, and fades the overlay out once its timer expires. OnGUI scales a progress
 * bar whenever an asynchronous load operation is held.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;



namespace ZENVOVIK
{
	public class SceneConnector:MonoBehaviour 
	{
	public static SceneConnector SCENE_CONNECTOR=null;

	public static bool PAUSE_MODE=false;
	
	public static bool SPECIAL_PAUSE=false;
	
	public static bool STORE_PAUSE=false;
	
	public int previousLevel;

	
	public static float maxTimeScale=1f;
	
	
	public static float timeScaleLimiterCounter=0f;
	
	
	
	/// <summary>
	/// Counted in frames, not seconds: it drops once per Update, so the load happens on the fourth
	/// Update after GoToLevel.
	/// </summary>
	private int counterBeforeLoad;
	private int actualLevel;
	
	private CartoonImage2D LoadingBG;
	private Transform LoadingBar;
	private AsyncOperation async; 
	private float loadedCounter=0f;
	
	/// <summary>
	/// Seconds the overlay stays fully opaque. It counts down only in frames with no pending load,
	/// then is clamped to zero while the overlay fades.
	/// </summary>
	private float counterBeforeRemovingLoadingScreen=2f;
	
	private void LoadALevel(int index)
	{
	loadedCounter=0f;
	
	async=Application.LoadLevelAsync (index);
	WaitForLoad();
	}
	
	IEnumerator WaitForLoad()
	{
	yield return async; 
	}
	
	
	
    void OnGUI()
    {
    if(async!=null)
    {
    // loadedCounter grows only after progress reaches 1, so the bar remains for half a second
    // after loading completes. An already-expired screen timer is pushed back to 0.5 to keep the
    // overlay up meanwhile.
    if(loadedCounter<=.5f)
    {
    if(counterBeforeRemovingLoadingScreen<=0f)
    {
    counterBeforeRemovingLoadingScreen=.5f;
    }
    LoadingBar.gameObject.SetActive(true);
    LoadingBar.transform.localScale=new Vector3(async.progress,1f,1f);
    }
    else
    {
    LoadingBar.gameObject.SetActive(false);
    }
    
    
    if(async.progress>=1f)
    {
    loadedCounter+=Time.deltaTime;
    }
    }
	}
	
	
    // Use this for initialization
	void Start () 
	{
	
    DontDestroyOnLoad(this.transform.gameObject);
	
	
	
	
	SCENE_CONNECTOR=this;
	Time.timeScale=1f;


    if(MainDefines.REDUCED_RESOLUTION)
    {
    int reducedWidth=1024;
	float aspectRatio=16f/9f;
	// 1024 wide at 16:9 gives 1024 / 1.777… = 576 rows, in fullscreen.
	Screen.SetResolution(reducedWidth,(int)(reducedWidth/aspectRatio),true);
    }



	LoadingBG=BasicFunctions.GetTransformInChildsByName(this.transform,"LoadingBG").GetComponent<CartoonImage2D>();
	LoadingBar=BasicFunctions.GetTransformInChildsByName(this.transform,"LoadingBar");
	
	LoadingBar.gameObject.SetActive(false);
	
	
	GoToLevel(1,2f);
	}
	
	
	
	public void GoToLevel(int l,float loadingTime)
	{
	counterBeforeRemovingLoadingScreen=loadingTime;
	// A positive time starts the overlay fully opaque; zero starts it fully faded. As a result,
	// GoToLevel(2,0f) and GoToLevel(1,0f) switch levels with no visible loading screen.
	if(counterBeforeRemovingLoadingScreen>0)
	{
	LoadingBG.SetFading(1f);
	}
	else
	{
	LoadingBG.SetFading(0f);
	}
	
	
	
	
	previousLevel=actualLevel;
	actualLevel=l;
	counterBeforeLoad=4;
	
	
	//reseteamos el estado de pausa deluxe
	PAUSE_MODE=false;
    SPECIAL_PAUSE=false;
    STORE_PAUSE=false;
	}
	
	
	public void ReloadLevel()
	{
	GoToLevel(actualLevel,2f);
	}
	
	
	
	void HandleBasics()
	{
    if(CrossPlatformInputManager.GetButtonDown("ReloadScene"))
    {
    ReloadLevel();
    return;
    }
	}
	
	
	
	
	
	
	
	// Update is called once per frame
	void Update () 
	{
	DontDestroyOnLoad(this.transform.gameObject);
	
	
	// While a load is pending, menu input and the overlay timer are frozen.
	if(counterBeforeLoad>0)
	{
	counterBeforeLoad--;
	if(counterBeforeLoad<=0)
	{
	counterBeforeLoad=0;
	
	
	
	if(actualLevel!=3)
	{
	Application.LoadLevel(actualLevel);
	}
	else
	{
	Application.LoadLevel(actualLevel);
	}
	
	
	}
	}
	else
	{
	HandleBasics();
	
	if(CrossPlatformInputManager.GetButtonUp("PlayButton"))
	{
	GoToLevel(3,1f);
	}
	else
    if(CrossPlatformInputManager.GetButtonUp("HowToPlayButton"))
	{
	GoToLevel(2,0f);
	}
	else
    if(CrossPlatformInputManager.GetButtonUp("ExitButton"))
	{
	Application.Quit();
	}
	else
    if(CrossPlatformInputManager.GetButtonUp("RateUsButton"))
	{
	Debug.Log("Rate us!");
	Application.OpenURL("https://play.google.com/store/apps/details?id="+SuperConfigurator.BUNDLE_IDENTIFIER);
	}
	else
	if(CrossPlatformInputManager.GetButtonUp("Game1Button"))
	{
	}
	else
	if(CrossPlatformInputManager.GetButtonUp("Game2Button"))
	{
	}
	else
	if(CrossPlatformInputManager.GetButtonUp("BackToMenu"))
	{
	GoToLevel(1,0f);
	}
	
	
	GetComponent<AudioSource>().loop=true;
	// Menu music is enabled in levels 0 to 2 and disabled from level 3 upward.
	GetComponent<AudioSource>().enabled=(actualLevel<3);
	
	
	
	
	counterBeforeRemovingLoadingScreen-=Time.deltaTime;
	}
	
	
	
	
	
	
	
	
	// The overlay object is active only while its fading value is above zero.
	LoadingBG.gameObject.SetActive(LoadingBG.GetFading()>0f);
	
	if(counterBeforeRemovingLoadingScreen<=0f)
	{
	counterBeforeRemovingLoadingScreen=0f;
	LoadingBG.DecreaseFading(2f*Time.deltaTime);
	}
	
	
	}
	}

}
