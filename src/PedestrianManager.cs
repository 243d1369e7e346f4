/*
 * Pools pedestrians, cash pickups and blood effects, and assigns pedestrians to scene spawners
 * based on distance from the main character. Start disables every PedestrianSpawner in the scene.
 * It then builds one inactive pedestrian per prefab, plus four cash givers and nine blood effects,
 * each group under a container object. Each Update, spawners farther than 40 units release and
 * hide their pedestrian, and nearer spawners without one claim a free pedestrian. Pickups and
 * blood are reused round-robin, so once a pool is used up the oldest object is taken over.
 */
using UnityEngine;
using System.Collections.Generic;





namespace ZENVOVIK
{
	public class PedestrianManager:MonoBehaviour 
	{
	public static PedestrianManager PEDESTRIAN_MANAGER=null;
	
	/// <summary>
	/// Static, so the value outlives any single manager instance. The kill-count mission builds its
	/// goal from it.
	/// </summary>
	public static int KILLED_PEOPLE_SINCE_LAST_RESTART=0;
	
	
	public List<Pedestrian>pedestrianPrefabList=new List<Pedestrian>();
	
	public List<AudioClip>maleScreamAudioList=new List<AudioClip>();
	
	public List<AudioClip>femaleScreamAudioList=new List<AudioClip>();
	
	private List<Pedestrian>pedestrianList=new List<Pedestrian>();
	private List<PedestrianSpawner>spawnerList=new List<PedestrianSpawner>();
	
	
	public CashGiver cashGiverPrefab;
	private List<CashGiver>cashGiverList=new List<CashGiver>();
	
	
	public Blood bloodPrefab;
	private List<Blood>bloodList=new List<Blood>();
	
	
	
	
	
	void Awake()
	{
	PEDESTRIAN_MANAGER=this;
	}
	
	// Use this for initialization
	void Start () 
	{
	PEDESTRIAN_MANAGER=this;
	
	
	// Spawners act only as markers. They are deactivated and listed, and Update uses their
	// positions.
	PedestrianSpawner[]newList=PedestrianSpawner.FindObjectsOfType<PedestrianSpawner>();
	for(int i=0;i<newList.Length;i++)
	{
	newList[i].gameObject.SetActive(false);
	spawnerList.Add(newList[i]);
	}
	
	
	
	
	//itero sobre los peatones
	GameObject parentPed=BasicFunctions.CreateContainerIfNotExists("_PEDESTRIANS");
	for(int i=0;i<pedestrianPrefabList.Count;i++)
	{
	GameObject newPed=GameObject.Instantiate(pedestrianPrefabList[i].gameObject);
    newPed.transform.parent=parentPed.transform;
    Pedestrian pedestrian=newPed.GetComponent<Pedestrian>();
    
    // Each pedestrian waits inactive at a far-off position until a spawner claims it. Copying the
    // prefab name drops Unity's "(Clone)" suffix.
    pedestrian.Load(BasicDefines.TOO_FAR_POSITION);
    
    pedestrian.gameObject.SetActive(false);
    
    pedestrian.gameObject.name=pedestrianPrefabList[i].gameObject.name;
    
    pedestrianList.Add(pedestrian);
	}
	
	GameObject parentCash=BasicFunctions.CreateContainerIfNotExists("_CASH_GIVERS");
	for(int i=0;i<4;i++)
	{
	GameObject newCash=GameObject.Instantiate(cashGiverPrefab.gameObject);
    newCash.transform.parent=parentCash.transform;
    
    newCash.gameObject.SetActive(false);
    
    cashGiverList.Add(newCash.GetComponent<CashGiver>());
	}
	
	GameObject parentBlood=BasicFunctions.CreateContainerIfNotExists("_BLOOD");
	for(int i=0;i<9;i++)
	{
	GameObject newBlood=GameObject.Instantiate(bloodPrefab.gameObject);
    newBlood.transform.parent=parentBlood.transform;
    
	
    newBlood.gameObject.SetActive(false);
    
    
    
    bloodList.Add(newBlood.GetComponent<Blood>());
	}
	
	
	}
	
	
	
	
	
	int actualCashGiverIndex=0;
	
	/// <summary>
	/// Cash givers are reused in rotation. With four in the pool, the fifth call moves and
	/// reactivates the first one.
	/// </summary>
	public void FreeNewCashGiver(Vector3 position)
	{
	cashGiverList[actualCashGiverIndex].transform.position=position;
	cashGiverList[actualCashGiverIndex].gameObject.SetActive(true);
	
	actualCashGiverIndex++;
	if(actualCashGiverIndex>cashGiverList.Count-1)
	{
	actualCashGiverIndex=0;
	}
	}
	
	
	
	int actualBloodIndex=0;
	
	public void FreeNewBlood(Vector3 position)
	{
	bloodList[actualBloodIndex].transform.position=position;
	
	bloodList[actualBloodIndex].Show();
	
	actualBloodIndex++;
	if(actualBloodIndex>bloodList.Count-1)
	{
	actualBloodIndex=0;
	}
	}
	
	
	
	
	
	
	/// <summary>
	/// Returns a random clip for a male or female type, or null for any other type. The chosen list
	/// must not be empty, or index 0 is out of range.
	/// </summary>
	public AudioClip GetRandomScreamAudio(Pedestrian.cVisualType visualType)
	{
	switch(visualType)
	{
	case Pedestrian.cVisualType.male:
	int maleIndex=Random.Range(0,maleScreamAudioList.Count);
	return maleScreamAudioList[maleIndex];
	
	case Pedestrian.cVisualType.female:
	int femaleIndex=Random.Range(0,femaleScreamAudioList.Count);
	return femaleScreamAudioList[femaleIndex];
	
	
	
	default:
	return null;
	}
	}
	
	
	
	
	
	
	
	
	
	
	
	
	Pedestrian GetFreePedestrian()
	{
	// The integer overload returns 0 to 99, so each direction is equally likely: below 50 scans
	// from the end, otherwise from the start. A pedestrian is free when it has no LinkedSpawner. A
	// null result leaves the spawner empty until a later frame.
	float rnd=Random.Range(0,100);
	
	if(rnd<50)
	{
	for(int i=pedestrianList.Count-1;i>=0;i--)
	{
     if(pedestrianList[i].LinkedSpawner==null)
     {
     return pedestrianList[i];
     }
	}
	}
	else
	{
	for(int i=0;i<pedestrianList.Count;i++)
	{
     if(pedestrianList[i].LinkedSpawner==null)
     {
     return pedestrianList[i];
     }
	}
	}
	
	
	
	
	return null;
	}
	
	
	
	
	
	// Update is called once per frame
	void Update () 
	{
	
	
	//controlamos los spawners
    for(int i=0;i<spawnerList.Count;i++)
	{
	Vector3 spawnerPosition=spawnerList[i].transform.position;
	// Height is flattened to the character's, so only horizontal distance counts against the
	// 40-unit radius.
	spawnerPosition.y=MainManager.MAIN_MANAGER.mainCharacter.transform.position.y;
	
	
	float distObj=Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position,spawnerPosition);
	if(distObj>40f)
	{
	if(spawnerList[i].linkedPedestrian!=null)
	{
	spawnerList[i].linkedPedestrian.gameObject.SetActive(false);
	// Both links are cleared so the pedestrian counts as free for any spawner.
	spawnerList[i].linkedPedestrian.LinkedSpawner=null;
	spawnerList[i].linkedPedestrian=null;
	}
	
	continue;
	}
	
	
	
	
	
	if(spawnerList[i].linkedPedestrian==null)
	{
	spawnerList[i].linkedPedestrian=GetFreePedestrian();
	if(spawnerList[i].linkedPedestrian!=null)
	{
	// The link is set before the remaining spawners in this loop search, so they cannot claim the
	// same pedestrian.
	spawnerList[i].linkedPedestrian.LinkedSpawner=spawnerList[i];
	spawnerList[i].linkedPedestrian.gameObject.SetActive(true);
	spawnerList[i].linkedPedestrian.Resurrect(spawnerList[i].transform.position);
	}
	}
	}
	
	
	

	}
	}

}
