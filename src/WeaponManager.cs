/*
 * Serves shots from pooled muzzle lights and physics bullets. Start makes sure config data is
 * loaded, then creates nine inactive shoot lights and forty inactive bullets under a container.
 * ShootNewPhyBullet flashes the next light at the weapon's launch zone for a tenth of a second. It
 * then fires one pooled bullet per bullet in the weapon's shot, with both pools advancing
 * round-robin. Update lights each lamp while its timer is positive and detaches it once the timer
 * expires.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;


namespace ZENVOVIK
{
public class WeaponManager:MonoBehaviour 
	{
	    public static WeaponManager WEAPON_MANAGER=null;
	    
	    
	    public GameObject genericBullet;
	    
	    /// <summary>
	    /// The next bullet slot to reuse; it wraps at the pool size. With 40 bullets, the 41st
	    /// reuses the first whether or not it is still active.
	    /// </summary>
	    private int actualPhyBulletIndex=0;
	    private List<GenericPhyBullet>phyBulletList=new List<GenericPhyBullet>();
	    
	    
	    public GameObject weaponsPrefab;
	    public GameObject shootLightPrefab;
	    public GameObject ManualWeaponPrefab;
	    
	    private int actualShootLighttIndex=0;
	    /// <summary>
	    /// Parallel to shootLightList: entry i is the remaining lit time, in seconds, of light i.
	    /// </summary>
	    private List<float>shootLightCounterList=new List<float>();
	    private List<GameObject>shootLightList=new List<GameObject>();
	    
	    
	   
	    
	    //---------------------------------------------------------------------------------------------------
	    void Awake()
	    {
	    WEAPON_MANAGER=this; 
	    }
	    
	    
	    
	    //---------------------------------------------------------------------------------------------------
	    void Start()
	    {
	    ConfigSaver.LoadIfNotExists();
	    
	    CreateShootLights();
	    CreatePhyBullets();
	    }
	    
	    
	    //---------------------------------------------------------------------------------------------------
	    void CreateShootLights()
	    {
	    // Nine lights means a tenth shot within 0.1 seconds takes over the oldest lit one.
	    for(int i=0;i<9;i++)
	    {
	    GameObject newLight=GameObject.Instantiate(shootLightPrefab);
	    newLight.gameObject.SetActive(false);
	    
	    shootLightList.Add(newLight);
	    shootLightCounterList.Add(0f);
	    }
	    }
	    
	    
	    //---------------------------------------------------------------------------------------------------
	    void CreatePhyBullets()
	    {
	    GameObject bulletContainer=BasicFunctions.CreateContainerIfNotExists("PHY_BULLETS");
		
		for(int i=0;i<40;i++)
		{
		GameObject newBullet=GameObject.Instantiate(genericBullet);
	    newBullet.transform.parent=bulletContainer.transform;
		
	    newBullet.gameObject.SetActive(false);
	    
	    phyBulletList.Add(newBullet.GetComponent<GenericPhyBullet>());
		}
	    }
	    
	    
	    //---------------------------------------------------------------------------------------------------
	    private void ShowShootLight(GenericWeapon weapon)
	    {
	    // Parenting the light to the launch zone makes it follow the weapon while lit; Update
	    // unparents it after the 0.1 seconds.
	    shootLightCounterList[actualShootLighttIndex]=.1f;
	    shootLightList[actualShootLighttIndex].transform.position=weapon.GetActualWeaponLaunchZone().transform.position;
	    shootLightList[actualShootLighttIndex].transform.rotation=weapon.GetActualWeaponLaunchZone().transform.rotation;
	    shootLightList[actualShootLighttIndex].transform.parent=weapon.GetActualWeaponLaunchZone().transform;
	    shootLightList[actualShootLighttIndex].gameObject.SetActive(true);
	    
	    actualShootLighttIndex++;
	    if(actualShootLighttIndex>=shootLightList.Count)
	    {
	    actualShootLighttIndex=0;
	    }
	    }
	    
	    
	    //---------------------------------------------------------------------------------------------------
	    public void ShootNewPhyBullet(bool AIShoot,GenericControllable shooter,GenericWeapon weapon,string zone)
	    {
	    ShowShootLight(weapon);
	    
	    // A weapon firing five bullets per shot uses five consecutive pool slots. The weapon's
	    // AudioSource is played for each valid bullet, which restarts the clip every time.
	    for(int i=0;i<weapon.numberOfBullesPerShoot;i++)
	    {
	    GenericPhyBullet bullet=phyBulletList[actualPhyBulletIndex];
	    // If a pooled bullet no longer exists, the slot is logged and skipped but the index still
	    // advances, so that shot carries fewer bullets.
	    if(bullet!=null&&bullet.gameObject!=null)
	    {
	    weapon.GetComponent<AudioSource>().Play();
	    bullet.gameObject.SetActive(true);
	    bullet.Shoot(AIShoot,shooter.gameObject,weapon,4f);
	    }
	    else
	    {
	    print("NOTE -> phy bullet already destroyed -> actualPhyBulletIndex: "+actualPhyBulletIndex);
	    }
	    actualPhyBulletIndex++;
	    if(actualPhyBulletIndex>=phyBulletList.Count)
	    {
	    actualPhyBulletIndex=0;
	    }
        }
	    }
	    
	    
	    //---------------------------------------------------------------------------------------------------
	    public float GetActualWeaponDispersion()
	    {
	    // Returns the same value for every weapon.
	    return 0.05f;
	    }
	    
	    
	    //---------------------------------------------------------------------------------------------------
	    void Update()
	    {
	    for(int i=0;i<shootLightList.Count;i++)
	    {
	    // Counters keep falling below zero after expiry, but only their sign is tested, and
	    // ShowShootLight resets a counter to 0.1 when it reuses the light.
	    shootLightList[i].gameObject.SetActive(shootLightCounterList[i]>0);
	    if(shootLightCounterList[i]<=0)
	    {
	    // Unparenting on expiry stops an idle light from moving with the weapon that last fired
	    // it.
	    shootLightList[i].transform.parent=null;
	    }
	    shootLightCounterList[i]-=Time.deltaTime;
	    }
	    }
	    
	}
	
}
