/*
 * Runs a timed driving mission in which the player must stay in an allowed kind of vehicle, set by
 * the four weCanUse flags, for more than timeDrivingBeforeFinishing seconds. Each pass reads the
 * main character's controllable type. Time in an allowed vehicle accumulates and is shown, time in
 * another vehicle resets it, and going on foot after more than one second of progress fails the
 * mission. Once the target is passed, a four-second countdown precedes Finish.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


namespace ZENVOVIK
{
public class GenericDriveSomethingMission:GenericMission
	{ 
	private enum cOwnState
	{
	driving=0,
	finishing=1,
	}
	
	public bool weCanUseACar=false;
	public bool weCanUseABike=false;
	public bool weCanUseAPlane=false;
	public bool weCanUseAnHelicopter=false;
	
	
	private cOwnState ownState=cOwnState.driving;
	private float counterDriving=0f;
	public float timeDrivingBeforeFinishing=60f;



    protected bool weNeedAPlane=true;


	private float counterBeforeRealFinish=4f;
	
	public override void Reset()
	{
	counterBeforeRealFinish=4f;
	counterDriving=0f;
	ownState=cOwnState.driving;
	}
	
	protected override void DoWorkingThings()
	{ 
	
	
	
	
	switch(ownState) 
	{
	
     case cOwnState.driving:
	// Any non-pedestrian type counts as being in a vehicle. The flags below decide whether it is
	// an allowed one, and more than one flag may be set.
	if(MainManager.MAIN_MANAGER.mainCharacter.controllableType!=GenericControllable.cControllableType.pedestrian)
	{
	bool usingDriveSomethig=false;
	if(weCanUseACar&&MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.car)
	{
	usingDriveSomethig=true;
	}
	if(weCanUseABike&&MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.motorcycle)
	{
	usingDriveSomethig=true;
	}
	if(weCanUseAPlane&&MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.plane)
	{
	usingDriveSomethig=true;
	}
	if(weCanUseAnHelicopter&&MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.helicopter)
	{
	usingDriveSomethig=true;
	}
	

	
	if(usingDriveSomethig)
	{
	// The shown seconds are truncated, so 12.8 accumulated shows "12 Seconds!".
	InputManager.INPUT_MANAGER.ShowMissionInformationText((int)counterDriving+" Seconds!",1f);
	counterDriving+=Time.deltaTime;
	}
	else
	{
	// In a wrong vehicle, one message is shown per set flag, and progress restarts from zero.
	if(weCanUseACar)
	{
	InputManager.INPUT_MANAGER.ShowMissionInformationText("This is not a car...",1f);
	}
	if(weCanUseABike)
	{
	InputManager.INPUT_MANAGER.ShowMissionInformationText("This is not a bike...",1f);
	}
	if(weCanUseAPlane)
	{
	InputManager.INPUT_MANAGER.ShowMissionInformationText("This is not a plane...",1f);
	}
	if(weCanUseAnHelicopter)
	{
	InputManager.INPUT_MANAGER.ShowMissionInformationText("This is not an helicopter...",1f);
	}
	counterDriving=0f;
	}
	}
	else
	{
	// Getting out after more than one second fails the mission. Getting out sooner only resets the
	// counter, so briefly entering a vehicle costs nothing.
	if(counterDriving>1f)
	{
	InputManager.INPUT_MANAGER.ShowGenericInformation("Not enough time!",2f);
	Fail();
	}
	counterDriving=0f;
	}
	// After an on-foot pass the counter is 0, so this cannot pass. With the default 60, the stage
	// changes after just over 60 seconds of uninterrupted allowed driving.
	if(counterDriving>timeDrivingBeforeFinishing)
	{
	ownState=cOwnState.finishing;
	}
	break;
	
	
	
	
	 
	 
	 
	 
	 
	 
	case cOwnState.finishing:
	if(counterBeforeRealFinish<=0f)
	{
	Finish();
	}
	counterBeforeRealFinish-=Time.deltaTime;
	break;
	}
	}
	}

}
