/*
 * Runs a kill-the-targets mission as a three-stage state machine that advances each time
 * DoWorkingThings is invoked. LoadGenericSpecifics records where each enemy and crowd member
 * stands. The first working pass reactivates and resurrects everyone at those spots. Each later
 * pass calls Fail for any dead crowd member, counts living active enemies and shows how many
 * remain. At zero, a four-second countdown runs before the enemies are hidden and Finish is
 * called. Reset hides everyone and returns to placement, so the recorded positions must already
 * exist.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;


namespace ZENVOVIK
{
public class GenericAssassinMission:GenericMission
	{ 
	private enum cOwnState
	{
	putEnemies=0,
	lookForEnabledEnemies=1,
	finishing=2,
	}
	
	private cOwnState ownState=cOwnState.putEnemies;
	
	public List<Pedestrian>enemyList=new List<Pedestrian>();
	public List<Pedestrian>crowdList=new List<Pedestrian>();
	
	/// <summary>
	/// Filled in the same order as enemyList, so entry i is the spawn point of enemyList[i].
	/// Enemies added after loading would have no entry here.
	/// </summary>
	private List<Vector3>enemyListBasePosition=new List<Vector3>();
	private List<Vector3>crowdListBasePosition=new List<Vector3>();
	
	
	
	
	public string informationTextForOneEnemy="1 ENEMY STILL ALIVE!";
	public string informationTextForMultipleEnemy=" ENEMIES STILL ALIVE!";
	
	
	
	
	/// <summary>
	/// Seconds of delay in the finishing stage before Finish is called. Reset sets it back to 4.
	/// </summary>
	private float counterBeforeRealFinish=4f;
	
	/// <summary>
	/// Minimap indicators are registered once per mission object. Reset never sets this back to
	/// true.
	/// </summary>
	private bool loadIndicators=true;
	
	protected override void LoadGenericSpecifics()
	{
	for(int i=0;i<enemyList.Count;i++)
	{
	enemyListBasePosition.Add(enemyList[i].transform.position);
	// Indicators stay hidden until the placement stage switches them on.
	enemyList[i].IndicatorForcedToDisable=true;
	}
	
	
	
	
	for(int i=0;i<crowdList.Count;i++)
	{
	crowdListBasePosition.Add(crowdList[i].transform.position);
	}
	}


    
	public override void Reset()
	{
	counterBeforeRealFinish=4f;
	
	for(int i=0;i<enemyList.Count;i++)
	{
	enemyList[i].gameObject.SetActive(false);
	}
	
	for(int i=0;i<crowdList.Count;i++)
	{
	crowdList[i].gameObject.SetActive(false);
	}
	
	ownState=cOwnState.putEnemies;
	}
	
	
	protected override void DoWorkingThings()
	{ 
	
	switch(ownState) 
	{
	
     case cOwnState.putEnemies:
	// If MINIMAP_MANAGER is still null, this pass skips registration and the flag stays true.
	// Registration is then tried again only on a later placement pass after Reset.
	if(loadIndicators)
	{
	if(MiniMapManager.MINIMAP_MANAGER!=null)
	{
	loadIndicators=false;

    
    for(int i=0;i<enemyList.Count;i++)
	{
    MiniMapManager.MINIMAP_MANAGER.AddSpecialPlayerIndicator(enemyList[i]);
	}
	}
	}
	
	
	
	
	
	for(int i=0;i<enemyList.Count;i++)
	{
	enemyList[i].gameObject.SetActive(true);
	enemyList[i].IndicatorForcedToDisable=false;
	enemyList[i].Resurrect(enemyListBasePosition[i]);
	// The killing state is requested again on every checking pass as well.
	enemyList[i].TurnToKillingState();
	}
	
		
	for(int i=0;i<crowdList.Count;i++)
	{
	crowdList[i].gameObject.SetActive(true);
	crowdList[i].Resurrect(crowdListBasePosition[i]);
	}
	ownState=cOwnState.lookForEnabledEnemies;
	break;
	
	
	
	
	
	
	case cOwnState.lookForEnabledEnemies:
	int enemiesAlive=0;
	
	// Every dead crowd member triggers its own Fail call in the same pass, and the enemy count
	// below still runs afterwards.
	for(int i=0;i<crowdList.Count;i++)
	{
	if(crowdList[i].GetAlive()==false)
	{
	Fail();
	}
	}
	
	
	for(int i=0;i<enemyList.Count;i++)
	{
	enemyList[i].TurnToKillingState();
	// A dead enemy's indicator is forced off on each pass, so only living targets stay marked.
	enemyList[i].IndicatorForcedToDisable=enemyList[i].GetAlive()==false;
	if(enemyList[i].gameObject.activeSelf&&enemyList[i].GetAlive())
	{
	enemiesAlive++;
	}
	}
	
	//pasamos al estado de la final
	if(enemiesAlive==0)
	{
	ownState=cOwnState.finishing;
	}
	else
	if(enemiesAlive>1)
	{
	// The count is prepended to the text, so 3 living enemies show "3 ENEMIES STILL ALIVE!".
	InputManager.INPUT_MANAGER.ShowMissionInformationText(enemiesAlive+informationTextForMultipleEnemy,1f);	
	}
	else
	{
	InputManager.INPUT_MANAGER.ShowMissionInformationText(informationTextForOneEnemy,1f);	
	}
	break;
	 
	 
	 
	 
	 
	 
	case cOwnState.finishing:
	// The counter is tested before it is decremented. With 4 seconds at 60 frames a second, Finish
	// comes on roughly the 241st pass.
	if(counterBeforeRealFinish<=0f)
	{
	for(int i=0;i<enemyList.Count;i++)
	{
	enemyList[i].gameObject.SetActive(false);
	}
	Finish();
	}
	counterBeforeRealFinish-=Time.deltaTime;
	break;
	}
	}
	}

}
