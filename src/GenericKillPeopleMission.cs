/*
 * Runs a kill-count mission on the shared static KILLED_PEOPLE_SINCE_LAST_RESTART counter. The
 * goal is that counter plus peopleTarget, set in Reset and again on the first working pass. Later
 * passes show the kills still needed, and once the counter reaches the goal, Finish is called.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


namespace ZENVOVIK
{
public class GenericKillPeopleMission:GenericMission
	{ 
	private enum cOwnState
	{
	saveactualKilledPeople=0,
	killingPeople=1,
	finishing=2,
	}
	
	private cOwnState ownState=cOwnState.saveactualKilledPeople;
	
	public int peopleTarget=1;
	
	
	private float totalPeopleTarget=0;
	
	protected override void LoadGenericSpecifics()
	{
	
	}
	
	
	public override void Reset()
	{
	totalPeopleTarget=PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART+peopleTarget;
	
	
	ownState=cOwnState.saveactualKilledPeople;
	}
	
	
	protected override void DoWorkingThings()
	{ 
	switch(ownState) 
	{
	
     case cOwnState.saveactualKilledPeople:
	totalPeopleTarget=PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART+peopleTarget;
	ownState=cOwnState.killingPeople;	
	break;
	
	
	
	
	 case cOwnState.killingPeople:
	 
	 // For example, a counter of 7 with peopleTarget 3 sets a goal of 10; after two more kills
	 // this shows "1 pedestrian left!".
	 float missingValue=totalPeopleTarget-PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART;
	 if(missingValue<=0f)
	 {
	 missingValue=0f;
	 }
	
	if(missingValue>0f)
	{
	InputManager.INPUT_MANAGER.ShowMissionInformationText(missingValue+" pedestrian left!",1f);
	 }
	else
	{
	ownState=cOwnState.finishing;
	}
	break;

	
	
	
	
	case cOwnState.finishing:
	ownState=cOwnState.killingPeople;	
	
	Finish();
	break;
	}
	}
	}

}
