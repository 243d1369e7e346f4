/*
 * Tracks every registered vehicle in a static list and spreads their activation checks over time.
 * Start builds three traffic containers from the impostor prefabs and creates a disabled copy of
 * each real vehicle prefab. Every 0.1 seconds, Update calls CheckActivation on a batch of twenty
 * vehicles; the very first batch covers the whole list. FixedUpdate advances every traffic
 * container. The static list outlives this object, so OnDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;





namespace ZENVOVIK
{
public class VehicleManager:MonoBehaviour 
	{
	public static VehicleManager VEHICLE_MANAGER=null;
	public static List<GenericVehicle>VehicleList=new List<GenericVehicle>();
	
	public List<GameObject>impostorVehiclePrefabList=new List<GameObject>();
	public List<GameObject>realVehiclePrefabList=new List<GameObject>();
	
	
	
	
	private List<TrafficContainer>trafficContainerList=new List<TrafficContainer>();
	private List<GameObject>realVehicleList=new List<GameObject>();
	
	
	void Start () 
	{
	VEHICLE_MANAGER=this;
	

    trafficContainerList.Add(new TrafficContainer("_CAR_SPAWNER_1",impostorVehiclePrefabList,false));
	trafficContainerList.Add(new TrafficContainer("_CAR_SPAWNER_2",impostorVehiclePrefabList,true));
	trafficContainerList.Add(new TrafficContainer("_CAR_SPAWNER_3",impostorVehiclePrefabList,true));
	
	
	
	//itero en busqueda de vehiculos reales
	
	for(int i=0;i<realVehiclePrefabList.Count;i++)
	{
	GameObject duplicate=GameObject.Instantiate(realVehiclePrefabList[i])as GameObject;
	duplicate.SetActive(false);
	
	realVehicleList.Add(duplicate);
	}
	}
	
	
	/// <summary>
	/// The index follows realVehiclePrefabList order.
	/// </summary>
	public GameObject GetRealVehicleByIndex(int index)
	{
	return realVehicleList[index];
	}
	
	
	/// <summary>
	/// Returns the first vehicle, in registration order, that reports the main pedestrian nearby.
	/// </summary>
	public GenericVehicle GetVehicleNearMainPedestrian()
	{
	for(int i=0;i<VehicleList.Count;i++)
	{
	if(VehicleList[i].GetMainPedestrianNear())
	{
	return VehicleList[i];
	}
	}
	return null;
	}
	
	
	void OnDestroy()
	{
	VehicleList.Clear();
	}
	
	
	
	/// <summary>
	/// Only appends, with no duplicate check; the list is emptied only by OnDestroy.
	/// </summary>
	public static void AddCar(GenericVehicle car)
	{
	VehicleList.Add(car);
	}
	
	
	int actualCarCheck=0;
	bool firstTime=true;
	int jumpBetweenCarChecks=20;
	float timeBetweenCarChecks=0f;
	
	
	
	// Update is called once per frame
	void Update () 
	{
	if(timeBetweenCarChecks<=0f)
	{
	timeBetweenCarChecks=.1f;
	
	// With 45 vehicles, batches cover 0–19, 20–39 and 40–59, and the bounds check skips 45 and up.
	// Then 3*20 = 60 > 45 wraps back to batch 0. After the full first pass, the rotation starts at
	// batch 1.
	int startIndex=actualCarCheck*jumpBetweenCarChecks;
	int endIndex=(actualCarCheck+1)*jumpBetweenCarChecks;
		
		
		
	
	if(firstTime)
	{
	firstTime=false;
	startIndex=0;
	endIndex=VehicleList.Count;
	}
		
	
	for(int i=startIndex;i<endIndex;i++)
	{
	if(i<VehicleList.Count)
	VehicleList[i].CheckActivation();
	}
	actualCarCheck++;
	if(actualCarCheck*jumpBetweenCarChecks>VehicleList.Count)
	{
	actualCarCheck=0;
	}
	}
	timeBetweenCarChecks-=Time.deltaTime;
	}
	
	
	void FixedUpdate () 
	{
	for(int i=0;i<trafficContainerList.Count;i++)
	{
	trafficContainerList[i].UpdateCarPositions();
	}
	}
}
}
