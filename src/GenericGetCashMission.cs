/*
 * Runs an earn-cash mission that completes once the saved total cash has grown by cashTarget since
 * the mission started. The first working pass records the current total and computes the goal.
 * Later passes show the remaining amount and periodically suggest watching a video for cash. When
 * nothing remains, the finishing stage calls Finish.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


namespace ZENVOVIK
{
public class GenericGetCashMission:GenericMission
	{ 
	private enum cOwnState
	{
	saveActualCash=0,
	takingMoreCash=1,
	finishing=2,
	}
	
	private cOwnState ownState=cOwnState.saveActualCash;
	
	public int cashTarget=2500;
	
	
	private float actualCash=0;
	private float totalCashTarget=0;
	
	private float counterBeforeShowAMessageAboutVideos=0f;
	
	protected override void LoadGenericSpecifics()
	{
	
	}
	
	
	public override void Reset()
	{
	// Reset tolerates a missing ConfigSaver and keeps the previous actualCash, while the working
	// stages read it without a check.
	if(ConfigSaver.CONFIG_SAVER!=null)
	actualCash=ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
	totalCashTarget=actualCash+cashTarget;
	
	
	
	counterBeforeShowAMessageAboutVideos=0f;
	
	
	
	ownState=cOwnState.saveActualCash;
	}
	
	
	protected override void DoWorkingThings()
	{ 
	switch(ownState) 
	{
	
     case cOwnState.saveActualCash:
	actualCash=ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
	totalCashTarget=actualCash+cashTarget;
	
	// The first video hint appears after 30 seconds, and later ones every 40 seconds.
	counterBeforeShowAMessageAboutVideos=30f;
	
	ownState=cOwnState.takingMoreCash;	
	break;
	
	
	
	
	 case cOwnState.takingMoreCash:
	 if(counterBeforeShowAMessageAboutVideos<=0f)
	 {
	 InputManager.INPUT_MANAGER.ShowSpecialInformation("YOU ALSO CAN GO TO\nOPTIONS AND SEE A VIDEO\nTO GET MORE CASH",4f);
	 counterBeforeShowAMessageAboutVideos=40;
	 }
	 counterBeforeShowAMessageAboutVideos-=Time.deltaTime;
	 
	 // For example, a starting total of 1000 and a target of 2500 give a goal of 3500; at 2800
	 // this shows "700$ left!". Spending cash raises the remainder again.
	 float missingValue=totalCashTarget-ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
	 if(missingValue<=0f)
	 {
	 missingValue=0f;
	 }
	 
	 if(missingValue>0f)
	 {
	 InputManager.INPUT_MANAGER.ShowMissionInformationText(missingValue+"$ left!",1f);
	 }
	 else
	 {
	 ownState=cOwnState.finishing;
	 }
	 break;

	
	
	
	
	case cOwnState.finishing:
	// The state returns to checking, so a later pass re-tests the remainder before it can reach
	// this branch again.
	ownState=cOwnState.takingMoreCash;
	
	Finish();
	break;
	}
	}
	}

}
