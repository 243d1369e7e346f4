/*
 * Runs the in-game HUD, the pause-screen weapon shop and an optional property store from one
 * per-frame loop. Start finds every widget by child name, fills the weapon and property button
 * lists by probing numbered names, and moves the panels to their parents' origin. Update then
 * picks one mode each frame from the SceneConnector flags, sets Time.timeScale, and shows or hides
 * control groups from the controlled character's state. The pause and store screens work the same
 * way: a pressed numbered button sets a selected index, its description is revealed a few
 * characters at a time, and purchases go through BuySomething, which takes the price from the cash
 * held by ConfigSaver. Other scripts post timed messages through the Show methods, and Update
 * counts their timers down.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;

using System.Collections.Generic;


using UnityEngine.Advertisements;

namespace ZENVOVIK
{
/// <summary>
/// Reads its widgets in Start, so every method that uses a widget field needs Start to have run
/// first.
/// </summary>
public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Seconds of slow motion still left. Update runs the game at a time scale of 0.2 while this is
	/// above zero.
	/// </summary>
	public static float BULLET_TIME_COUNTER;
	/// <summary>
	/// Keeps the mission panel visible after its timer runs out, until the RemoveMissionTextButton
	/// is pressed.
	/// </summary>
	public static bool MISSION_TEXT_FORCED;
	
	#region REFERENCES
	//PAUSE_MODE
	Transform StoreBG;
	/// <summary>
	/// Each transform below is found by child name in Start. AnimalButtons, StoreBG and
	/// LightSirenButton are null-checked before use, but the rest are used directly, so the scene
	/// must contain them.
	/// </summary>
	Transform PauseBG;
	Transform CarButtons;
	Transform AirButtons;
	Transform WaterButtons;
	Transform HumanButtons;
	Transform AnimalButtons;
	Transform MobileJoystick;
	Transform PadBG;
	
	Transform Crosshair;
	Transform EnterOrExitVehicle;
	
	Transform Attack1Button;
	Transform ShootButton;
	Transform UseHandsButton;
	Transform ChangeWeapon;
	Transform BoostButton;
	
	Transform SpecialBG_A;
	Transform SpecialBG_B;
	
	Transform LightSirenButton;
	#endregion
	
	#region PAUSE SPECIAL REFERENCES
	/// <summary>
	/// Index i in both lists is button "WeaponButton_(i+1)" and its "Locked" overlay. The same
	/// index is used in listOfUnlockedWeapons and for child i of the weapons prefab.
	/// </summary>
	List<RectTransform> weaponButtonList = new List<RectTransform>();
	List<RectTransform> weaponLockedList = new List<RectTransform>();
	/// <summary>
	/// Stays on the last weapon pressed and starts at 0, so the pause screen needs at least one
	/// weapon button.
	/// </summary>
	int selectedWeaponIndex;
	RectTransform   Weapon_selector;
	RectTransform   UnlockButton;
	
	Text SeletecWeaponNameText;
	Text SeletecWeaponDescriptionText;
	Text SeletecWeaponPrice;
	
	Text PauseInformationText;
	/// <summary>
	/// Time left for a pause-screen message. It drops by fixedDeltaTime once per Update, so it
	/// counts frames rather than seconds: 1.5 with a fixedDeltaTime of 0.02 lasts 75 frames.
	/// </summary>
	float specialPauseInformationTextCounter;
	/// <summary>
	/// A fractional count of description characters that grows each frame. It is cast to int when
	/// the description is cut.
	/// </summary>
	float numberOfDescriptionCharsToShowInPause;
	#endregion
	
	#region STORE SPECIAL REFERENCES
	/// <summary>
	/// Filled the same way as the weapon lists, but from "PropertyButton_N". It only matches
	/// listOfUnlockedProperties by index.
	/// </summary>
	List<RectTransform> storeButtonList = new List<RectTransform>();
	List<RectTransform> storeLockedList = new List<RectTransform>();
	ImageExtended CustomOutfitButton;
	ImageExtended DatingButton;
	ImageExtended PropertiesButton;
	ImageExtended CarsButton;
	/// <summary>
	/// False until a property button is pressed. Update clears it, and storeTabIndex too, on every
	/// frame the game is not paused, so the store reopens on the first tab with nothing selected.
	/// </summary>
	bool somethingSelected;
	Transform Properties;
	
	/// <summary>
	/// Runs from 0 to 3, for the outfit, dating, properties and cars tabs. It also sets how far the
	/// Properties panel slides.
	/// </summary>
	int storeTabIndex;
	int selectedPropertyIndex;
	
	RectTransform   Store_selector;
	RectTransform   StoreUnlockButton;
	
	Text SeletecStoreNameText;
	Text SeletecStoreDescriptionText;
	Text SeletecStorePrice;
	
	Text StoreInformationText;
	
	Text SelectedOutfitText;
	
	float specialStoreInformationTextCounter;
	float numberOfDescriptionCharsToShowInStore;
	#endregion
	
	//MISSION MODE
	GameObject Missions;
	Text ActualMission;
	/// <summary>
	/// The first-explanation button cannot be dismissed until this one-second counter runs out.
	/// </summary>
	float FirstExplanationBGCounter = 1f;
	/// <summary>
	/// Seconds left to show the mission panel. It counts down with scaled time, so it freezes
	/// during any pause.
	/// </summary>
	float missionTextTime;
	
	GameObject MissionInformationBG;
	Text MissionInformation;
	float MissionInformationTime;
	
	GameObject GenericInformationBG;
	Text GenericInformation;
	float GenericInformationTime;
	
	GameObject SpecialInformationBG;
	Text SpecialInformation;
	float SpecialInformationTime;
	
	//COMMON REFERENCES
	Text TotalCashText;
	Text LifeText;
	
	CartoonImage2D  StrokeBG;
	CartoonImage2D  WastedBG;
	
	CartoonImage2D FirstExplanationButton;
	bool removeFirstExplanationButton;
	
	/// <summary>
	/// The most recent instance, set in Start, so other scripts can call the Show methods.
	/// </summary>
	public static InputManager INPUT_MANAGER = null;
	void Start()
	{
		INPUT_MANAGER = this;
		MISSION_TEXT_FORCED = false;
		
		// Must run before anything below reads ConfigSaver.CONFIG_SAVER.
		ConfigSaver.LoadIfNotExists();
		
		StoreBG = BasicFunctions.GetTransformInChildsByName(transform, "StoreBG");
		PauseBG = BasicFunctions.GetTransformInChildsByName(transform, "PauseBG");
		CarButtons = BasicFunctions.GetTransformInChildsByName(transform, "CarButtons");
		AirButtons = BasicFunctions.GetTransformInChildsByName(transform, "AirButtons");
		WaterButtons = BasicFunctions.GetTransformInChildsByName(transform, "WaterButtons");
		HumanButtons = BasicFunctions.GetTransformInChildsByName(transform, "HumanButtons");
		AnimalButtons = BasicFunctions.GetTransformInChildsByName(transform, "AnimalButtons");
		MobileJoystick = BasicFunctions.GetTransformInChildsByName(transform, "MobileJoystick");
		PadBG = BasicFunctions.GetTransformInChildsByName(transform, "PadBG");
		Crosshair = BasicFunctions.GetTransformInChildsByName(transform, "Crosshair");
		EnterOrExitVehicle = BasicFunctions.GetTransformInChildsByName(transform, "EnterOrExitVehicle");
		
		Attack1Button = BasicFunctions.GetTransformInChildsByName(transform, "Attack1Button");
		ShootButton = BasicFunctions.GetTransformInChildsByName(transform, "ShootButton");
		UseHandsButton = BasicFunctions.GetTransformInChildsByName(transform, "UseHandsButton");
		ChangeWeapon = BasicFunctions.GetTransformInChildsByName(transform, "ChangeWeapon");
		BoostButton = BasicFunctions.GetTransformInChildsByName(transform, "BoostButton");
		
		SpecialBG_A = BasicFunctions.GetTransformInChildsByName(transform, "SpecialBG_A");
		SpecialBG_B = BasicFunctions.GetTransformInChildsByName(transform, "SpecialBG_B");
		
		LightSirenButton = BasicFunctions.GetTransformInChildsByName(transform, "LightSirenButton");
		
		
		Missions = BasicFunctions.GetTransformInChildsByName(transform, "Missions").gameObject;
		// Kept hidden until ShowMissionText turns it on or Update finds a positive timer.
		Missions.SetActive(false);
		
		ActualMission = BasicFunctions.GetTransformInChildsByName(Missions.transform, "ActualMission").GetComponent<Text>();
		
		MissionInformationBG = BasicFunctions.GetTransformInChildsByName(transform, "MissionInformationBG").gameObject;
		MissionInformation = BasicFunctions.GetTransformInChildsByName(transform, "MissionInformation").GetComponent<Text>();
		
		GenericInformationBG = BasicFunctions.GetTransformInChildsByName(transform, "GenericInformationBG").gameObject;
		GenericInformation = BasicFunctions.GetTransformInChildsByName(transform, "GenericInformation").GetComponent<Text>();
		
		SpecialInformationBG = BasicFunctions.GetTransformInChildsByName(transform, "SpecialInformationBG").gameObject;
		SpecialInformation = BasicFunctions.GetTransformInChildsByName(transform, "SpecialInformation").GetComponent<Text>();
		
		TotalCashText = BasicFunctions.GetTransformInChildsByName(transform, "TotalCashText").GetComponent<Text>();
		LifeText = BasicFunctions.GetTransformInChildsByName(transform, "LifeText").GetComponent<Text>();
		
		StrokeBG = BasicFunctions.GetTransformInChildsByName(transform, "StrokeBG").GetComponent<CartoonImage2D>();
		// Starts fully faded and inactive. NewStroke brings it back.
		StrokeBG.SetFading(0f);
		StrokeBG.gameObject.SetActive(false);
		
		WastedBG = BasicFunctions.GetTransformInChildsByName(transform, "WastedBG").GetComponent<CartoonImage2D>();
		WastedBG.gameObject.SetActive(false);
		
		FirstExplanationButton = BasicFunctions.GetTransformInChildsByName(transform, "FirstExplanationButton").GetComponent<CartoonImage2D>();
		
		//START POSITIONS
		if(AnimalButtons)
		{
			AnimalButtons.localPosition = Vector3.zero;
		}
			
		
		AirButtons.localPosition = Vector3.zero;
		WaterButtons.localPosition = Vector3.zero;
		
		if(StoreBG)
		{
			StoreBG.localPosition = Vector3.zero;
		}
		
		PauseBG.localPosition = Vector3.zero;
		
		SpecialBG_A.localPosition = Vector3.zero;
		SpecialBG_B.localPosition = Vector3.zero;
		
		//SPECIAL
		LoadPauseMode(); 
		LoadStoreMode(); 
	}
	
	/// <summary>
	/// The text shows straight away. Update keeps MissionInformationBG active while the time is
	/// positive, counting it down in scaled seconds.
	/// </summary>
	public void ShowMissionInformationText(string text, float time)
	{
		MissionInformation.text = text;
		MissionInformationTime = time;
	}
	
	public void ShowGenericInformation(string text, float time)
	{
		GenericInformation.text = text;
		GenericInformationTime = time;
	}
	
	public void ShowSpecialInformation(string text, float time)
	{
		SpecialInformation.text = text;
		SpecialInformationTime = time;
	}
	
	/// <summary>
	/// Turns the panel on at once. Update switches it off again once missionTextTime runs out,
	/// unless MISSION_TEXT_FORCED is set.
	/// </summary>
	public void ShowMissionText(string text, float time)
	{
		ActualMission.text = text;
		Missions.gameObject.SetActive (true);
		missionTextTime = time;
	}
	
	void LoadPauseMode()
	{
		// Probes WeaponButton_1, WeaponButton_2 and so on until a name is missing. For example,
		// with three buttons the lists reach length 3 and the probe for WeaponButton_4 ends the
		// loop. Every button found must have a "Locked" child.
		while (true) 
		 {
		 	int index = weaponButtonList.Count;
			Transform newButton = BasicFunctions.GetTransformInChildsByName(transform, "WeaponButton_" + (index + 1).ToString());
			if (newButton) {
				weaponButtonList.Add(newButton.GetComponent<RectTransform>());
				weaponLockedList.Add(BasicFunctions.GetTransformInChildsByName(newButton, "Locked").GetComponent<RectTransform>());
			}
			else {
				break;
			}
		 }
		 
		UnlockButton = BasicFunctions.GetTransformInChildsByName(transform, "UnlockButton").GetComponent<RectTransform>();
		Weapon_selector = BasicFunctions.GetTransformInChildsByName(transform, "Weapon_selector").GetComponent<RectTransform>();
		
		SeletecWeaponNameText = BasicFunctions.GetTransformInChildsByName(transform, "SeletecWeaponNameText").GetComponent<Text>();
		SeletecWeaponDescriptionText = BasicFunctions.GetTransformInChildsByName(transform, "SeletecWeaponDescriptionText").GetComponent<Text>();
		SeletecWeaponPrice = BasicFunctions.GetTransformInChildsByName(transform, "SeletecWeaponPrice").GetComponent<Text>();
		
		PauseInformationText = BasicFunctions.GetTransformInChildsByName(transform, "PauseInformationText").GetComponent<Text>();
	}
	
	void LoadStoreMode()
	{
		// Without a StoreBG every store field stays null, so each store method checks StoreBG
		// before using them.
		if(StoreBG)
		{
			while (true) 
			 {
			 	int index = storeButtonList.Count;
				Transform newButton = BasicFunctions.GetTransformInChildsByName(transform, "PropertyButton_" + (index + 1).ToString());
				if (newButton) {
					storeButtonList.Add(newButton.GetComponent<RectTransform>());
					storeLockedList.Add(BasicFunctions.GetTransformInChildsByName(newButton, "Locked").GetComponent<RectTransform>());
				}
				else {
					break;
				}
			 }
			 
			 
			CustomOutfitButton = BasicFunctions.GetTransformInChildsByName(transform, "CustomOutfitButton").GetComponent<ImageExtended>();
			DatingButton = BasicFunctions.GetTransformInChildsByName(transform, "DatingButton").GetComponent<ImageExtended>();
			PropertiesButton = BasicFunctions.GetTransformInChildsByName(transform, "PropertiesButton").GetComponent<ImageExtended>();
			CarsButton = BasicFunctions.GetTransformInChildsByName(transform, "CarsButton").GetComponent<ImageExtended>();
			Properties = BasicFunctions.GetTransformInChildsByName(transform, "Properties");
			
			StoreUnlockButton = BasicFunctions.GetTransformInChildsByName(transform, "StoreUnlockButton").GetComponent<RectTransform>();
			Store_selector = BasicFunctions.GetTransformInChildsByName(transform, "Store_selector").GetComponent<RectTransform>();
			
			SeletecStoreNameText = BasicFunctions.GetTransformInChildsByName(transform, "SeletecStoreNameText").GetComponent<Text>();
			SeletecStoreDescriptionText = BasicFunctions.GetTransformInChildsByName(transform, "SeletecStoreDescriptionText").GetComponent<Text>();
			SeletecStorePrice = BasicFunctions.GetTransformInChildsByName(transform, "SeletecStorePrice").GetComponent<Text>();
			
			StoreInformationText = BasicFunctions.GetTransformInChildsByName(transform, "StoreInformationText").GetComponent<Text>();
			
			SelectedOutfitText = BasicFunctions.GetTransformInChildsByName(transform, "SelectedOutfitText").GetComponent<Text>();
		}
	}
	
	/// <summary>
	/// Does nothing when there is no store. Otherwise the text turns red in UpdateStoreMode until
	/// the counter runs out, then the cash line replaces it.
	/// </summary>
	public void ShowSpecialStoreInformationText(string text, float time)
	{
		if(StoreBG)
		{
			StoreInformationText.text = text;
			specialStoreInformationTextCounter = time;
		}
	}
	
	public void ShowSpecialPauseInformationText(string text, float time)
	{
		PauseInformationText.text = text;
		specialPauseInformationTextCounter = time;
	}
	
	/// <summary>
	/// A price equal to the cash is allowed. With 500 cash and a price of 500 this returns true,
	/// and BuySomething leaves 0.
	/// </summary>
	bool WeCanPay(int price)
	{
		return (price <= ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
	}
	
	/// <summary>
	/// Takes the price only when it can be paid and does not save. Callers save after a successful
	/// purchase. On failure the message goes to the store or pause panel, depending on fromStore.
	/// </summary>
	bool BuySomething(int price, bool fromStore)
	{
		if(WeCanPay(price))
		{
			ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= price;
			return true;
		}
		else
		{
			if(fromStore)
			{
				ShowSpecialStoreInformationText("You don't have\nenough money!", 1.5f);
			}
			else
			{
				ShowSpecialPauseInformationText("You don't have\nenough money!", 1.5f);
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// Runs only while the store is open, which also means timeScale is 0. That is why its counters
	/// step by fixedDeltaTime, which is a fixed setting and is not scaled, instead of deltaTime,
	/// which would be 0.
	/// </summary>
	void UpdateStoreMode()
	{
		if(StoreBG)
		{
			//BUTTONS
			if(CrossPlatformInputManager.GetButtonDown("CustomOutfitButton"))
			{
				storeTabIndex = 0;
				somethingSelected = false;
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("DatingButton"))
			{
				storeTabIndex = 1;
				somethingSelected = false;
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("PropertiesButton"))
			{
				storeTabIndex = 2;
				somethingSelected = false;
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("CarsButton"))
			{
				storeTabIndex = 3;
				somethingSelected = false;
			}
			
			// Slides the tab strip 1066 units left per tab. Tab 2, for example, puts it at x =
			// -2132.
			Properties.transform.localPosition =  new Vector3(-1066*storeTabIndex, 0,0);
			
			// The active tab is drawn at full fading and the other tabs at 0.35.
			if(storeTabIndex==0)
			{
				CustomOutfitButton.SetFading(1);
			}
			else
			{
				CustomOutfitButton.SetFading(0.35f);
			}
				
			if(storeTabIndex==1)
			{
				DatingButton.SetFading(1);
			}
			else
			{
				DatingButton.SetFading(0.35f);
			}
			
			if(storeTabIndex==2)
			{
				PropertiesButton.SetFading(1);
			}
			else
			{
				PropertiesButton.SetFading(0.35f);
			}
			
			if(storeTabIndex==3)
			{
				CarsButton.SetFading(1);
			}
			else
			{
				CarsButton.SetFading(0.35f);
			}
			
			//ACTUAL TAB PROPERTIES
			for (int index = 0; index < storeButtonList.Count; index++) 
			{
				GenericProperty property = storeButtonList[index].GetComponent<GenericProperty>();
				
				if(somethingSelected && index==selectedPropertyIndex)
				{
					property.SetFading(1);
				}
				else
				{
					property.SetFading(0.35f);
				}
			}
			
			
			
			//SELECTOR
			CartoonImage2D selectorImage = Store_selector.GetComponent<CartoonImage2D>();
			// Shows each locked overlay while its unlock flag is 0. A button press stops the loop,
			// so overlays after that index keep last frame's state for one frame.
			for (int i = 0; i < storeButtonList.Count; ++i) 
			{
				storeLockedList [i].gameObject.SetActive (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties [i] == 0);
				if (CrossPlatformInputManager.GetButtonDown ("PropertyButton_" + (i + 1).ToString ()))
				{
					numberOfDescriptionCharsToShowInStore = 0;
					selectedPropertyIndex = i;
					somethingSelected = true;
					break;
				}
			}
			
			// selectedPropertyIndex starts at 0, so this needs at least one property button even
			// when nothing is selected.
			GenericProperty selectedProperty = storeButtonList[selectedPropertyIndex].GetComponent<GenericProperty>();
			
			Store_selector.gameObject.SetActive(false);
			
			Store_selector.position   = storeButtonList[selectedPropertyIndex].position;
			Store_selector.localScale = storeButtonList[selectedPropertyIndex].localScale;
			
			selectorImage.SetFading(1.0f);
			
			// The unlock button appears only for a selected property that is still locked.
			StoreUnlockButton.gameObject.SetActive(somethingSelected && ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties [selectedPropertyIndex] == 0);
			
			
			//SELECTED INFORMATION TEXT 
			if(somethingSelected)
			{
				SeletecStoreNameText.text = selectedProperty.fullName;
				string SeletecStoreDescription = selectedProperty.DescriptionText;
				
				// Reveals 40 characters per unit of fixedDeltaTime. With 0.02, that is 0.8
				// characters a frame. The count is capped at Length-1 so the Substring length
				// stays inside the string.
				numberOfDescriptionCharsToShowInStore += 40*Time.fixedDeltaTime;
				if(numberOfDescriptionCharsToShowInStore>=SeletecStoreDescription.Length-1)
				{
					numberOfDescriptionCharsToShowInStore = SeletecStoreDescription.Length-1;
				}
				
				// A global switch that skips the reveal and shows the capped text at once.
				if(MainDefines.INSTANT_DESCRIPTIONS)
				{
					numberOfDescriptionCharsToShowInStore = SeletecStoreDescription.Length-1;
				}
				
				string finalText = SeletecStoreDescription.Substring(0, (int)numberOfDescriptionCharsToShowInStore);  
				
				SeletecStoreDescriptionText.text = finalText;
				
				SeletecStorePrice.text = selectedProperty.price.ToString() + "$";
				
				// The price stays visible only while the property is locked.
				SeletecStorePrice.gameObject.SetActive(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties [selectedPropertyIndex] == 0);
			}
			else
			{
				SeletecStoreNameText.text = string.Empty;
				SeletecStoreDescriptionText.text = "NOTHING SELECTED";
				SeletecStorePrice.text = string.Empty;
			}
			
			
			//SPECIAL INFORMATION TEXT
			if(specialStoreInformationTextCounter<=0)
			{
				StoreInformationText.color = Color.white;
				StoreInformationText.text = "CASH: " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString() + "$\n";
			}
			else
			{
				StoreInformationText.color = Color.red;
			}
			
			specialStoreInformationTextCounter -= Time.fixedDeltaTime;
			
			
			//BUTTON LOGIC
			if(CrossPlatformInputManager.GetButtonDown("StoreUnlockButton"))
			{
				Debug.Log("StoreUnlockButton");
				if(BuySomething(selectedProperty.price, true))
				{	
					AnalyticsManager.PropertynUnlocked(selectedProperty);
					ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[selectedPropertyIndex] = 1;
					ConfigSaver.CONFIG_SAVER.SaveConfig();
				}
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("StoreWatchOneVideoButton"))
			{
				Debug.Log("StoreWatchOneVideoButton");
				
				if (Advertisement.IsReady("rewardedVideoZone")) 
				{
					Advertisement.Show("rewardedVideoZone");
					ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 2000;
					ConfigSaver.CONFIG_SAVER.SaveConfig();
				}
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("StoreWatchTwoVideosButton"))
			{
				Debug.Log("StoreWatchOneVideoButton");
				
				if (Advertisement.IsReady("rewardedVideoZone")) 
				{
					Advertisement.Show("rewardedVideoZone");
					ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 2500;
					ConfigSaver.CONFIG_SAVER.SaveConfig();
				}
			}
			
			// Outfit controls work only when an OutfitManager instance exists. Indexes 0 to 3 map
			// to the labels below, and any other index leaves the label unchanged.
			if(OutfitManager.OUTFIT_MANAGER)
			{
				if(CrossPlatformInputManager.GetButtonDown("ChangeOutfitButton"))
				{
					OutfitManager.OUTFIT_MANAGER.ChangeOutfit();
				}
				
				switch(OutfitManager.OUTFIT_MANAGER.OutfitIndex)
				{
				case 0:
					SelectedOutfitText.text = "GENERIC";
					break;
				case 1:
					SelectedOutfitText.text = "YAKUZA";
					break;
				case 2:
					SelectedOutfitText.text = "DRAKE";
					break;
				case 3:
					SelectedOutfitText.text = "COMMANDO";
					break;
					
				}
			}
			
			// Clearing STORE_PAUSE is enough to close the store. On the next Update the normal
			// branch restores timeScale and hides StoreBG.
			if(CrossPlatformInputManager.GetButtonDown("StoreContinueButton"))
			{
				SceneConnector.STORE_PAUSE = false;
			}
			
			// Closes the store and asks the scene connector for GoToLevel(1, 2). Without a
			// connector it only logs a note.
			if(CrossPlatformInputManager.GetButtonDown("StoreBackButton"))
			{
				SceneConnector.STORE_PAUSE = false;
				if(SceneConnector.SCENE_CONNECTOR)
				{
					SceneConnector.SCENE_CONNECTOR.GoToLevel(1, 2);
				}
				else
				{
					Debug.Log("NOTE: NO SCENE_CONNECTOR");
				}
			}
		}
	}
	
	/// <summary>
	/// Runs only while there is a weapon manager and a main pedestrian. It reads weapon i as child
	/// i of weaponsPrefab, so the button order must match the child order.
	/// </summary>
	void UpdatePauseMode()
	{
		if(WeaponManager.WEAPON_MANAGER && Pedestrian.MAIN_PEDESTRIAN)
		{
			//SELECTOR
			CartoonImage2D selectorImage = Weapon_selector.GetComponent<CartoonImage2D>();
			for (int i = 0; i < weaponButtonList.Count; ++i) 
			{
				// Same locking rule as the store, based on listOfUnlockedWeapons.
				weaponLockedList [i].gameObject.SetActive (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons [i] == 0);
				if (CrossPlatformInputManager.GetButtonDown ("WeaponButton_" + (i + 1).ToString ()))
				{
					numberOfDescriptionCharsToShowInPause = 0;
					selectedWeaponIndex = i;
					break;
				}
			}
			
			Weapon_selector.position   = weaponButtonList[selectedWeaponIndex].position;
			Weapon_selector.localScale = weaponButtonList[selectedWeaponIndex].localScale;
			
			selectorImage.SetFading(1.0f);
			
			UnlockButton.gameObject.SetActive (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons [selectedWeaponIndex] == 0);
			
			//INFORMATION TEXT 
			SeletecWeaponNameText.text = WeaponManager.WEAPON_MANAGER.weaponsPrefab.transform.GetChild (selectedWeaponIndex).name;
			
			GenericWeapon weapon = WeaponManager.WEAPON_MANAGER.weaponsPrefab.transform.GetChild (selectedWeaponIndex).GetComponent<GenericWeapon> ();
			
			string SeletecWeaponDescription = "Dispersion... " + weapon.dispersionFactor + "\n";
			// Speed is shown as the reciprocal of timeBetweenShoots, so a value of 0.5 reads as 2.
			SeletecWeaponDescription += "Speed... " + 1 / weapon.timeBetweenShoots + "\n";
			SeletecWeaponDescription += "Damage... " + weapon.damage + "\n";
			SeletecWeaponDescription += "Bullet ratio... " + weapon.numberOfBullesPerShoot + "\n";
			
			numberOfDescriptionCharsToShowInPause += 40*Time.fixedDeltaTime;
			// The description always ends in "\n", so capping at Length-1 reveals everything
			// except that final newline.
			if(numberOfDescriptionCharsToShowInPause>=SeletecWeaponDescription.Length-1)
			{
				numberOfDescriptionCharsToShowInPause = SeletecWeaponDescription.Length-1;
			}
			
			if(MainDefines.INSTANT_DESCRIPTIONS)
			{
				numberOfDescriptionCharsToShowInPause = SeletecWeaponDescription.Length-1;
			}
			
			string finalText = SeletecWeaponDescription.Substring(0, (int)numberOfDescriptionCharsToShowInPause);  
			
			SeletecWeaponDescriptionText.text = finalText;
			
			SeletecWeaponPrice.text = weapon.price.ToString() + "$";
			
			SeletecWeaponPrice.gameObject.SetActive (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons [selectedWeaponIndex] == 0);
		
			//SPECIAL INFORMATION TEXT
			if(specialPauseInformationTextCounter<=0)
			{
				PauseInformationText.color = Color.white;
				PauseInformationText.text = "CASH: " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString() + "$\n";
				PauseInformationText.text += "LIFE: " + Pedestrian.MAIN_PEDESTRIAN.Life.ToString() + "\n";
			}
			else
			{
				PauseInformationText.color = Color.red;
			}
			
			specialPauseInformationTextCounter -= Time.fixedDeltaTime;
			
			
			//BUTTON LOGIC
			if(CrossPlatformInputManager.GetButtonDown("UnlockButton"))
			{
				Debug.Log("UnlockButton");
				if(BuySomething(weapon.price, false))
				{
					AnalyticsManager.WeaponUnlocked(weapon);
					ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[selectedWeaponIndex] = 1;
					ConfigSaver.CONFIG_SAVER.SaveConfig();
				}
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("GetAmmoButton"))
			{
				Debug.Log("GetAmmoButton");
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("GetMedkitButton"))
			{
				Debug.Log("GetMedkitButton");
				if(Pedestrian.MAIN_PEDESTRIAN.Life>=100)
				{
					ShowSpecialPauseInformationText("You don't need\nmedkits!", 1.5f);
				}
				else if(!Pedestrian.MAIN_PEDESTRIAN.GetAlive())
				{
					ShowSpecialPauseInformationText("Dead man don't\nneed medkits!", 1.5f);
				}
				else 
				if(BuySomething(500, false))
				{
					Pedestrian.MAIN_PEDESTRIAN.Life = 100;
				}
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("WatchOneVideoButton"))
			{
				if (Advertisement.IsReady("rewardedVideoZone")) 
				{
					Advertisement.Show("rewardedVideoZone");
					ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 2000;
					ConfigSaver.CONFIG_SAVER.SaveConfig();
				}
			}
			else
			if(CrossPlatformInputManager.GetButtonDown("WatchTwoVideosButton"))
			{
				if (Advertisement.IsReady("rewardedVideoZone")) 
				{
					Advertisement.Show("rewardedVideoZone");
					ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 2500;
					ConfigSaver.CONFIG_SAVER.SaveConfig();
				}
			}
			
			// Clearing PAUSE_MODE resumes play on the next frame.
			if(CrossPlatformInputManager.GetButtonDown("ContinueButton"))
			{
				SceneConnector.PAUSE_MODE = false;
			}
			
			if(CrossPlatformInputManager.GetButtonDown("BackButton"))
			{
				SceneConnector.PAUSE_MODE = false;
				if(SceneConnector.SCENE_CONNECTOR)
				{
					SceneConnector.SCENE_CONNECTOR.GoToLevel(1, 2);
				}
				else
				{
					Debug.Log("NOTE: NO SCENE_CONNECTOR");
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the stroke overlay at full fading. Update fades it by 0.5 per scaled second, so from 1
	/// it lasts two seconds, and then deactivates it.
	/// </summary>
	public void NewStroke()
	{
		StrokeBG.SetFading(1f);
	}
	
	/// <summary>
	/// Switches the camera to grayscale and shows the wasted panel. Nothing in this class hides
	/// that panel again.
	/// </summary>
	public void Wasted()
	{
		RaceCamera.RACE_CAMERA.EnableGrayScale();
		WastedBG.gameObject.SetActive (true);
	}
	
	#region UPDATE   
	void Update ()
	{ 
		// Does nothing until the main manager and its controlled character exist.
		if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
		{
			// While any videos are left to see, the rest of the frame is skipped, so timeScale and
			// the HUD are left as they are.
			if(ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee>0)
			{
				if(ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow)
				{ 
					
				}
				return;
			}
			
			// Order of priority: SPECIAL_PAUSE, then the store, then the pause screen. Each of
			// these stops time, and only the store and pause screens run their own update.
			if(SceneConnector.SPECIAL_PAUSE)
			{
				Time.timeScale = 0f;
			}
			else
			if(StoreBG && SceneConnector.STORE_PAUSE)
			{
				Time.timeScale = 0f;
				
				UpdateStoreMode();
			}
			else
			if(SceneConnector.PAUSE_MODE)
			{
				Time.timeScale = 0f;
				
				UpdatePauseMode();
			}
			else
			{
				// deltaTime is scaled by timeScale, so at 0.2 a counter of 1 takes five real
				// seconds to run out.
				if(BULLET_TIME_COUNTER>0)
				{
					BULLET_TIME_COUNTER -= Time.deltaTime;
					Time.timeScale = 0.2f;
				}
				else
				{
					Time.timeScale = 1f;
				}
				
				// Resets the store tab and selection whenever the game is running.
				storeTabIndex = 0;
				somethingSelected = false;
			}
			
			
			if(StoreBG)
			{
				StoreBG.gameObject.SetActive(SceneConnector.STORE_PAUSE);
			}
			
			
			PauseBG.gameObject.SetActive(SceneConnector.PAUSE_MODE);
			
			// Exactly one control group matches the character's control type. Special-camera mode
			// hides all of them, and swimming hides the car and air groups.
			CarButtons.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetControlType() == GenericControllable.cControlType.earth && !Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera && !Pedestrian.MAIN_PEDESTRIAN.Swimming);
			AirButtons.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetControlType() == GenericControllable.cControlType.air && !Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera && !Pedestrian.MAIN_PEDESTRIAN.Swimming);
			WaterButtons.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetControlType() == GenericControllable.cControlType.sea && !Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera);
			HumanButtons.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetControlType() == GenericControllable.cControlType.people && !Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera);
			if(AnimalButtons)
			{
				AnimalButtons.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetControlType() == GenericControllable.cControlType.animal && !Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera);
			}
			
			
			// Reads activeSelf, which was just set above, so the joystick graphics follow the
			// human controls in the same frame.
			MobileJoystick.GetComponent<Image>().enabled = HumanButtons.gameObject.activeSelf;
			PadBG.GetComponent<RawImage>().enabled = HumanButtons.gameObject.activeSelf;
			
			// The crosshair is hidden on the pause screen and while swimming.
			Crosshair.gameObject.SetActive(!SceneConnector.PAUSE_MODE && MainManager.MAIN_MANAGER.mainCharacter.GetCrossHairEnabled() && !Pedestrian.MAIN_PEDESTRIAN.Swimming);
			
			EnterOrExitVehicle.gameObject.SetActive(MainManager.MAIN_MANAGER.GetEnterOrExitVehicleButtonPosible() && !Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera);
			
			// The melee button and the shoot and use-hands buttons swap with the armed state.
			// Swimming hides all of them.
			Attack1Button.gameObject.SetActive(!MainManager.MAIN_MANAGER.mainCharacter.GetArmed() && !Pedestrian.MAIN_PEDESTRIAN.Swimming);
			ShootButton.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetArmed() && !Pedestrian.MAIN_PEDESTRIAN.Swimming);
			UseHandsButton.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetArmed() && !Pedestrian.MAIN_PEDESTRIAN.Swimming);
			ChangeWeapon.gameObject.SetActive(Pedestrian.MAIN_PEDESTRIAN.WeHaveUnlockedWeapons() && !Pedestrian.MAIN_PEDESTRIAN.Swimming); 
			BoostButton.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.GetHasNitro() && !Pedestrian.MAIN_PEDESTRIAN.Swimming);
			
			if(LightSirenButton)
			{
				LightSirenButton.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.LightSiren);
			}
			
			if(CrossPlatformInputManager.GetButtonDown("ReloadScene"))
			{
				Debug.Log("Reload scene");
				
				// Reloads the current scene by build index.
				Application.LoadLevel(Application.loadedLevel);
			}
				
			// These only raise flags. The pause or store mode takes effect at the top of the next
			// Update.
			if(CrossPlatformInputManager.GetButtonDown("Pause"))
			{
				SceneConnector.PAUSE_MODE = true;
			}
			
			if(CrossPlatformInputManager.GetButtonDown("Store"))
			{
				SceneConnector.STORE_PAUSE = true;
			}
			
			// Clears the forced mission text and the special pause, and zeroes the timer so the
			// panel closes this frame.
			if(CrossPlatformInputManager.GetButtonDown("RemoveMissionTextButton"))
			{
				MISSION_TEXT_FORCED = false; 
				
				SceneConnector.SPECIAL_PAUSE = false;
				missionTextTime = 0;
				
			}

			// Each timer is checked before it is decremented and can go below zero. Because it
			// counts down with deltaTime, it stops during any pause.
			Missions.gameObject.SetActive(missionTextTime > 0 || MISSION_TEXT_FORCED);
			missionTextTime -= Time.deltaTime;
			
			MissionInformationBG.gameObject.SetActive(MissionInformationTime > 0);
			MissionInformationTime -= Time.deltaTime;
			
			GenericInformationBG.gameObject.SetActive(GenericInformationTime > 0);
			GenericInformationTime -= Time.deltaTime;
			
			SpecialInformationBG.gameObject.SetActive(SpecialInformationTime > 0);
			SpecialInformationTime -= Time.deltaTime;
			
			TotalCashText.text = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash + "$";
			LifeText.text = Pedestrian.MAIN_PEDESTRIAN.Life + "%";
			
			// Decays the fading set by NewStroke. The overlay stays active only while the fading
			// is above zero.
			StrokeBG.DecreaseFading(0.5f * Time.deltaTime);
			StrokeBG.gameObject.SetActive(StrokeBG.GetFading()>0);
			
			// A press only counts once FirstExplanationBGCounter has reached zero. After that the
			// button fades by 2 per scaled second, half a second from a fading of 1, and is
			// deactivated at zero, which stops this block from running.
			if(FirstExplanationButton.gameObject && FirstExplanationButton.gameObject.activeSelf)
			{
				if(FirstExplanationBGCounter<=0f)
				{
					if(CrossPlatformInputManager.GetButtonDown("FirstExplanationButton"))
					{
						removeFirstExplanationButton = true;
					}
				}
				
				if(removeFirstExplanationButton)
				{
					FirstExplanationButton.DecreaseFading(2.0f * Time.deltaTime);
					if(FirstExplanationButton.GetFading() <= 0.0f)
					{
						FirstExplanationButton.gameObject.SetActive(false);
					}
				}
				
				FirstExplanationBGCounter -= Time.deltaTime;
			}
		} 
	} 
	
	#endregion    
}
}
