/*
 * Runs the in-game pause screen. When GlobalVar.isPause turns on, it swaps the gameplay camera for
 * this GUI layer. Each OnGUI call then raycasts mouse or touch input from CamGUIMain and
 * dispatches on the name of the collider that was hit. Tapping one of the 25 stat icons (five
 * categories times tiers 0..4) opens a shared popup whose buttons buy a tier with money or
 * activate it with stat points, writing GlobalVar.statMode, money and statPoint and saving.
 * Countdowns stepped per OnGUI call throttle the cash buttons and fade the purchase and connection
 * messages that the handler methods switch on.
 */
using UnityEngine;

using System.Collections;

public class ScriptGUIMainGame : MonoBehaviour
{
	/// <summary>
	/// Camera that renders the pause GUI. Every raycast in updateRay starts from it and stops after
	/// 10 units, so button colliders must lie within that range along the ray.
	/// </summary>
	public Camera	CamGUIMain ;
	/// <summary>
	/// Fade overlays indexed by (int)LocalizeManager.language, so it needs an entry for every
	/// language value in use. The element is cast to Texture2D for the iTween camera fade.
	/// </summary>
	public Texture[] overScreenTexture;
	
	/// <summary>
	/// True while the stat popup is on screen. It switches updateRay between the main-screen button
	/// set and the popup button set.
	/// </summary>
	private bool	popupActive = false;	
		
	/// <summary>
	/// Popup object that receives the messageShowDes, messageMode, messageShow and messageColor
	/// messages. It is shown and hidden only by moving it.
	/// </summary>
	public	Transform popup;
	
	/// <summary>
	/// Position of the popup as placed in the scene, captured in Start. Showing the popup moves it
	/// back here; hiding it parks it at y = 1000.
	/// </summary>
	private Vector3	popupPosition;

	/// <summary>
	/// Icon name that opened the popup, such as "agi2". activeStat reads it to decide which level
	/// to set.
	/// </summary>
	private string	nameActive = string.Empty;
	/// <summary>
	/// Selected tier in the GlobalVar stat tables. [0] is the category (0 atk, 1 def, 2 combo, 3
	/// agi, 4 skill) and [1] is the tier 0..4; both are set by checkMode(string).
	/// </summary>
	private	int[]	popupActiveIndex = new int [2];

	private Vector3	posBgOri;
	/// <summary>
	/// Hidden placement for the pause background. Together with a zero scale, it keeps the
	/// background out of sight while the game runs.
	/// </summary>
	private Vector3	posBgOut = new Vector3( 0, 0, 7.5f );
	private Vector3	scaleBgOri;
	
	public	Transform bg;
	
	/// <summary>
	/// Gameplay camera. Its enabled flag also records whether the pause background is currently
	/// shown (see updatePauseBG).
	/// </summary>
	private Camera	GlobalCam;
	private Collider bgCollider; 
	
	public tk2dTextMesh	textShowLevel;
	public tk2dTextMesh	textShowExp;
	public tk2dTextMesh	textShowMoney;
	public UILabel	textShowPoint;

	/// <summary>
	/// Pieces of the cash purchase panel. Each is shown or hidden through its own renderer and
	/// collider, with null checks because a piece may lack either one.
	/// </summary>
	public	Transform[] showCashAll;		
	/// <summary>
	/// Pieces of the return-to-menu confirmation, toggled by activating their GameObjects. When the
	/// exit is confirmed, element 0 also gets its renderer and collider enabled.
	/// </summary>
	public	Transform[] showConfirmMainmenu;	
		
	public AudioClip sf_openUI;
	public AudioClip sf_closeUI;
	public AudioClip sf_buySkill;
	public AudioClip sf_activeSkill;
	
	/// <summary>
	/// Name of the collider hit on press. A release acts only when it hits a collider with the same
	/// name, so sliding off a button cancels the tap.
	/// </summary>
	private string tmpTouchName;
	/// <summary>
	/// Grows by 0.05 per updateRay call. UnPause and Escape require it to be above 1, which takes
	/// about 21 calls after each reset to 0.
	/// </summary>
	private float tCoolDown;
	
	/// <summary>
	/// Grows by 0.033 per call while a hold rests on UnPause, skill0, BTActive or BTBuy. Passing 20
	/// takes about 607 calls. Releasing does not clear it, so separate holds add up until the
	/// threshold or an unpause zeroes it.
	/// </summary>
	private float	timerCheat;
	
	/// <summary>
	/// Set to 1 by activeWarning and lowered by 0.01 per OnGUI call. The warning starts fading only
	/// once this reaches 0, so it stays fully visible for about 100 calls.
	/// </summary>
	private	float	warningTime;
	
	public tk2dTextMesh warningInternet;
	public Transform[] btCash;
	/// <summary>
	/// Cleared when a cash button fires; OnGUI sets it back once countimeCanBuy runs out.
	/// </summary>
	private bool	CanClickBuyCash = true;
	private bool 	CanClickBuyInApp = true;

	public GameObject BGWarning;
		
	/// <summary>
	/// Set to 1 on a cash click and lowered by 0.1 per OnGUI call, so the cash buttons re-arm after
	/// about 10 calls.
	/// </summary>
	private float countimeCanBuy = 0.0f;
	private float countTimeBuyInApp = 0.0f;
	public GameObject Loading;
	/// <summary>
	/// Set together with the Loading indicator when a cash button fires. Further cash clicks are
	/// refused until CloseLoading clears it; ExitCash, ExitPopupIcon and a held UnPause touch all
	/// call CloseLoading.
	/// </summary>
	private	bool	isLoading = false;
	
	public	tk2dTextMesh textProductDescribe;
	/// <summary>
	/// Display time for textProductDescribe. The store result handlers set it to 1 and OnGUI
	/// subtracts 0.01 per call, hiding the text once it is no longer positive (about 100 calls).
	/// </summary>
	private float CountProducDescript = 0f;
	
	/// <summary>
	/// Sum of statReqPoint over the selected category's active tiers (mode 3), recomputed by
	/// checkMode only when the selected tier is in mode 2. An activation costs the selected tier's
	/// requirement minus this refund.
	/// </summary>
	private	int		tmpPoint;
	
	void Start()
	{		
		// Saved progress is loaded first because the stat levels read below index the GlobalVar
		// value tables.
		GlobalVar.loadGame();
		GlobalCam = GlobalVar.cam.camera;
		bgCollider = bg.collider;
		// The menu confirmation and the cash panel both start hidden.
		foreach(Transform i in showConfirmMainmenu)
		{
			i.gameObject.active = false;
		}
		foreach(Transform j in showCashAll)
		{
			if(j.renderer != null)
				j.renderer.enabled = false;
			if(j.collider != null)
				j.collider.enabled = false;
		}
		// The warning text and its background start invisible; activeWarning later makes them
		// visible and OnGUI fades them again.
		warningInternet.color = Color.clear;
		warningInternet.Commit();
		// A zero-time fade that ignores timescale, so the background is at alpha 0 at once even if
		// time is stopped.
		iTween.FadeTo(BGWarning,iTween.Hash("alpha",0,"time",0,"ignoretimescale",true));
		
		CamGUIMain.enabled = true;
		// Fades in from this language's overlay over one second. The GameObject that iTween
		// creates for the overlay is destroyed after that second so it does not linger.
		iTween.CameraFadeAdd (overScreenTexture [(int)LocalizeManager.language] as Texture2D);
		iTween.CameraFadeFrom(1f,1f);
		GameObject.Destroy(GameObject.Find("iTween Camera Fade"),1f);		
		
		// Records where the popup sits in the scene, then parks it far away until an icon opens
		// it.
		popupPosition = popup.position;
		popup.position = new Vector3(0,1000,0);
		bgCollider.enabled = false;
		
		scaleBgOri = bg.localScale;
		posBgOri = bg.localPosition;
		// Hides the pause background by scaling it to zero and moving it to posBgOut, with its
		// collider already off. updatePauseBG restores the saved scale and position on pause.
		bg.localScale = Vector3.zero;
		bg.localPosition = posBgOut;
		// No GUILayout is used, so Unity can skip the OnGUI layout pass.
		useGUILayout = false;
		
		// Pushes the saved tier modes to the icons, then derives the five combat values from their
		// saved levels. For example, atkLevel 2 selects atkDamageValue[2].
		updateStat();
		GlobalVar.atkDamage = GlobalVar.atkDamageValue[GlobalVar.atkLevel];
		GlobalVar.defPercent = GlobalVar.defPercentValue[GlobalVar.defLevel];
		GlobalVar.maxCombo = GlobalVar.maxComboValue[GlobalVar.comboLevel];
		GlobalVar.agility = GlobalVar.agilityValue[GlobalVar.agiLevel];
		GlobalVar.skillDamage = GlobalVar.skillDamageValue[GlobalVar.skillLevel];
		
		updateText();
		
		// Purchase messages and the loading indicator start hidden.
		textProductDescribe.gameObject.SetActiveRecursively(false);
		
		Loading.SetActiveRecursively(false);
		
		
	}

	void OnGUI()
	{		
		// Unity may call OnGUI several times per frame, once per GUI event, so every counter here
		// and in updateRay steps per call, not per second. Input and the header texts are only
		// processed while paused.
		updatePauseBG();
		
		if(GlobalVar.isPause)
		{
			updateRay();
			updateText();
		}
		
		// On every call, any cash button in btCash whose renderer is on is switched off and made
		// unclickable.
		foreach(Transform t in btCash)
		{
			if(t.renderer.enabled)
			{
				t.renderer.enabled = false;
				t.collider.enabled = false;
			}
		}
		
		// Re-arms the cash buttons once countimeCanBuy, which started at 1, has dropped to 0 or
		// below in steps of 0.1.
		if(!CanClickBuyCash)
		{
			countimeCanBuy -= 0.1f;
			
			if(countimeCanBuy <= 0.0f)
				CanClickBuyCash = true;
		}
		
		if(!CanClickBuyInApp)
		{
			countTimeBuyInApp -= 0.1f;			
			if(countTimeBuyInApp <= 0.0f)
				CanClickBuyInApp = true;
		}
		
		// While a store message is visible, counts CountProducDescript down and hides the text
		// once it reaches zero.
		if(textProductDescribe.gameObject.active)
		{
			if(CountProducDescript > 0f)
				CountProducDescript -= 0.01f;
			else
				textProductDescribe.gameObject.SetActiveRecursively(false);
		}
		
		// Keeps the warning fully visible while warningTime counts down. Afterwards it subtracts
		// 0.03 from every channel of the text and the background per call: the text, starting at
		// alpha 1, is gone after about 34 calls, and the background, starting at 0.7, after about
		// 24.
		if(warningTime > 0)
		{
			warningTime -= 0.01f;
		}
		else
		{
			if(warningInternet.color.a > 0)
			{
				warningInternet.color -= Color.white*0.03f;
				warningInternet.Commit();
				BGWarning.renderer.material.color -=Color.white*0.03f;
			}
		}
	
	}
	
	void updatePauseBG()
	{
		// GlobalCam.enabled works as an edge detector. The show branch runs only on the first call
		// after pausing, while the gameplay camera is still on; the hide branch runs only on the
		// first call after unpausing. As a result, each sound plays once per transition.
		if(GlobalVar.isPause)
		{
			if(GlobalCam.enabled == true)
			{
				bgCollider.enabled = true;
				bg.localScale = scaleBgOri;
				bg.localPosition = posBgOri;
				GlobalCam.enabled = false;
				AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
			}
			
		}
		else 
		{				
			if(GlobalCam.enabled == false)
			{
				GlobalCam.enabled = true;
				bg.localScale = Vector3.zero;
				bg.localPosition = posBgOut;
				bgCollider.enabled = false;
				AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
			}
		}
	}
	
	void updateRay()
	{
		// Advances only while paused, because OnGUI calls this method only then.
		tCoolDown += 0.05f;
		// The editor, the web player and the macOS player use the mouse. Every other platform uses
		// touch, and only while exactly one finger is down.
		if(Application.isEditor || Application.isWebPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// On press, remembers the collider under the pointer, or an empty name when the ray
			// hits nothing.
			if (Input.GetMouseButtonDown(0))
			{
				RaycastHit hit;
				if (Physics.Raycast(CamGUIMain.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 10))
				{
					Collider _object = hit.collider;
					tmpTouchName =_object.name;
				}
				else
				{
					tmpTouchName = string.Empty;
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{
				// On release, acts only when the ray hits the collider recorded on press; hitting
				// nothing clears the record.
				RaycastHit hit;
				if (Physics.Raycast(CamGUIMain.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 10))
				{
					Collider _object = hit.collider;
					if(tmpTouchName == _object.name)
					{
						// With the popup closed, the main-screen buttons respond. Popup buttons
						// are handled in the else branch, so while the popup is open the icons
						// behind it are ignored.
						if(!popupActive)
						{
							if(_object.name == "UnPause" )
							{
								// UnPause needs tCoolDown above 1, which blocks an unpause in the
								// first calls after pausing or closing the popup.
								if(tCoolDown > 1)
								{
									// If the banner instance exists, hides the banner when any
									// object tagged Monster is present and shows it otherwise.
									if( GameObject.FindGameObjectsWithTag("Monster").Length > 0 )
									{
										if(LunarAdmob.cur != null)
									    	LunarAdmob.cur.HideBanner ();	
									}
									else if(LunarAdmob.cur != null)
										LunarAdmob.cur.ShowBanner ();
										
									// Resumes play: clears the hold timer, unpauses, restores
									// normal time and restarts the cooldown. In the tutorial scene
									// it also tells the tutorial controller to show icon 10.
									timerCheat = 0;
									GlobalVar.isPause = false;
									Time.timeScale = 1;
									tCoolDown = 0;
									if(Application.loadedLevelName == "MissionTutorial")
										GameObject.Find("TutorIconControl").SendMessage("activeIcon",10);
									
								}
							}
							else if(_object.name == "BTCash1")
							{
								// A cash button is ignored while throttled or while a request is
								// loading. Otherwise it sends OpenBuy to this GameObject's
								// components, throttles for about 10 calls and shows the loading
								// indicator.
								if( CanClickBuyCash && !isLoading)
								{
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
									gameObject.SendMessage("OpenBuy");
									CanClickBuyCash = false;
									countimeCanBuy = 1.0f;
									Loading.SetActiveRecursively(true);
									isLoading = true;
								}
							}
							else if(_object.name == "ExitCash")
							{
								// Closes the cash panel and stops the loading indicator, so the
								// cash buttons accept clicks again once the throttle ends.
								CloseLoading();
								foreach(Transform i in showCashAll)
								{
									if(i.renderer != null)
										i.renderer.enabled = false;
									if(i.collider != null)
										i.collider.enabled = false;
								}
								AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "atk0")
							{
								// Each stat icon opens the popup for its own name. The tier-1
								// icons of all five categories also ask the tutorial for icon 3
								// when the tutorial is at state 1.
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "atk1")
							{
								popupActiveMode(_object.name);
								if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
									GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "atk2")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "atk3")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "atk4")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "def0")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "def1")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
									GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
							}
							else if(_object.name == "def2")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "def3")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "def4")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "combo0")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "combo1")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
									GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
							}
							else if(_object.name == "combo2")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "combo3")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "combo4")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "agi0")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "agi1")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
									GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
							}
							else if(_object.name == "agi2")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "agi3")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "agi4")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "skill0")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "skill1")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
									GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
							}
							else if(_object.name == "skill2")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "skill3")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "skill4")
							{
								popupActiveMode(_object.name);
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "MainMenuIcon")
							{							
								// In the mouse path, progress is saved when the confirmation
								// opens.
								GlobalVar.saveGame();
								foreach(Transform i in showConfirmMainmenu)
								{
									i.gameObject.active = true;
								}
								AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "btShowYes")
							{
								// Confirmed exit: hides the confirmation, enables element 0's
								// renderer and collider, and starts the one-second fade before
								// MainMenu loads. Outside the tutorial and arena scenes,
								// PlayerPrefs records the current level as the one to continue.
								foreach(Transform i in showConfirmMainmenu)
								{
									i.gameObject.active = false;
								}
								showConfirmMainmenu[0].renderer.enabled = true;
								showConfirmMainmenu[0].collider.enabled = true;								
								StartCoroutine(fadeOutExit());
								if(Application.loadedLevelName != "MissionTutorial" && Application.loadedLevelName != "MissionArena")
								{							
									PlayerPrefs.SetInt ("continue", 1);
									PlayerPrefs.SetString ("continueMission", Application.loadedLevelName);
								}
								AudioSource.PlayClipAtPoint(sf_activeSkill, Vector3.zero, GlobalVar.soundVolume);
								// Asks the object named XSoundSceneControl to lower the scene
								// music.
								GameObject.Find("XSoundSceneControl").SendMessage("changeSceneMusicDown");
							}
							else if(_object.name == "btShowNo")
							{
								foreach(Transform i in showConfirmMainmenu)
								{
									i.gameObject.active = false;
								}
								AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
							}
							// Refreshes all 25 icons after any main-screen tap, so a change made
							// by any branch is shown.
							updateStat();
						}
						else
						{
							// While the popup is open, only its close, activate, buy and cash
							// controls respond.
							if(_object.name == "ExitPopupIcon")
							{
								// Closing the popup also stops the loading indicator and restarts
								// the cooldown, so Escape and UnPause wait about 21 more calls.
								CloseLoading();
								popupDeactiveMode();
								tCoolDown = 0;
								AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
							}
							else if(_object.name == "BTActive")
							{
								// Activation checks points against the net cost from the last
								// checkMode call. Example: the active tier needs 3, the selected
								// tier needs 5, and statPoint is 2. Since 2 >= 5 - 3, the old tier
								// is refunded (statPoint 5), then 5 is charged, leaving 0.
								if(GlobalVar.statPoint >= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint)
								{
									// Only one tier per category stays active: every tier in mode
									// 3 returns to mode 2 with its points refunded before the new
									// tier is set to 3.
									for(int i = 0; i < 5; i++)
									{
										if(GlobalVar.statMode[popupActiveIndex[0],i] == 3)
										{
											GlobalVar.statMode[popupActiveIndex[0],i] = 2;
											GlobalVar.statPoint += GlobalVar.statReqPoint[popupActiveIndex[0], i];
										}
									}								
									GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 3;
									GlobalVar.statPoint -= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]];
									// Redraws the popup, applies the level named by nameActive,
									// and sets tutorial state 3 before closing. popupDeactiveMode
									// then moves the tutorial on to icon 6 and state 4.
									checkMode();
									activeStat();
									ScriptTutorialIconControl.stateTu = 3;
									popupDeactiveMode();
									AudioSource.PlayClipAtPoint(sf_activeSkill, Vector3.zero, GlobalVar.soundVolume);
								}
							}
							else if(_object.name == "BTBuy")
							{						
								// Buying spends money only. The tier becomes owned (mode 2) and
								// the next tier becomes buyable (mode 4), except after tier 4.
								// Example: buying combo1 sets statMode[2,1] = 2 and statMode[2,2]
								// = 4; the popup stays open and checkMode() redraws it with the
								// activation cost.
								if(GlobalVar.money >= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]])
								{
									GlobalVar.money -= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]];
									GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 2;
									if(popupActiveIndex[1] != 4)
										GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]+1] = 4;
									checkMode();
									// In the tutorial at state 1, a purchase moves it to state 2
									// and shows icon 4.
									if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
									{
										GameObject.Find("TutorIconControl").SendMessage("activeIcon",4);		
										ScriptTutorialIconControl.stateTu = 2;
									}
									AudioSource.PlayClipAtPoint(sf_buySkill, Vector3.zero, GlobalVar.soundVolume);
								}
								
							}
							else if(_object.name == "BTCash2")
							{
								// The same throttled cash request as BTCash1, reachable from
								// inside the popup.
								if( CanClickBuyCash && !isLoading)
								{
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
									gameObject.SendMessage("OpenBuy");
									CanClickBuyCash = false;
									countimeCanBuy = 1.0f;
									Loading.SetActiveRecursively(true);
									isLoading = true;
								}
							}
							else if(_object.name == "ExitCash")
							{
								CloseLoading();
								foreach(Transform i in showCashAll)
								{
									if(i.renderer != null)
										i.renderer.enabled = false;
									if(i.collider != null)
										i.collider.enabled = false;
								}
								AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
							}						
							
						}
					}
				}
				else
				{
					tmpTouchName = string.Empty;
				}
			}
			else if(Input.GetMouseButton(0))
			{
				RaycastHit hit;
				// Held button, on calls that are neither the press nor the release. Holding
				// certain controls adds to timerCheat, and past 20 the hold changes a GlobalVar
				// value.
				if (Physics.Raycast(CamGUIMain.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 10))
				{
					Collider _object = hit.collider;
					// A held UnPause updates the banner on every call. Past the threshold it
					// toggles isCheatGodmode and resumes play without the tCoolDown check.
					if(_object.name == "UnPause")
					{
						if( GameObject.FindGameObjectsWithTag("Monster").Length > 0 )
						{
							if(LunarAdmob.cur != null)
								LunarAdmob.cur.HideBanner ();	
						}
						else if(LunarAdmob.cur != null)
							LunarAdmob.cur.ShowBanner ();
						
						timerCheat += 0.033f;
						if(timerCheat > 20f)
						{
							timerCheat = 0;
							GlobalVar.isCheatGodmode = !GlobalVar.isCheatGodmode;
							GlobalVar.isPause = false;
							Time.timeScale = 1;
							tCoolDown = 0;
						}
						
					}
					// skill0 starts a separate if chain, so it and the else-if tests below run for
					// every held collider. Past the threshold, skill0 toggles isCheatUnlimitSP and
					// resumes play.
					if(_object.name == "skill0")
					{
						timerCheat += 0.033f;
						if(timerCheat > 20f)
						{
							timerCheat = 0;
							GlobalVar.isCheatUnlimitSP = !GlobalVar.isCheatUnlimitSP;
							GlobalVar.isPause = false;
							Time.timeScale = 1;
							tCoolDown = 0;
						}
					}
					else if(_object.name == "BTActive")
					{
						// Past the threshold, a held BTActive toggles isCheatUnlimitSP and then
						// runs the normal activation for the current popupActiveIndex.
						timerCheat += 0.033f;
						if(timerCheat > 20f)
						{
							timerCheat = 0;
							GlobalVar.isCheatUnlimitSP = !GlobalVar.isCheatUnlimitSP;
							
							if(GlobalVar.statPoint >= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint)
							{
								for(int i = 0; i < 5; i++)
								{
									if(GlobalVar.statMode[popupActiveIndex[0],i] == 3)
									{
										GlobalVar.statMode[popupActiveIndex[0],i] = 2;
										GlobalVar.statPoint += GlobalVar.statReqPoint[popupActiveIndex[0], i];
									}
								}								
								GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 3;
								GlobalVar.statPoint -= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]];
								checkMode();
								activeStat();
								ScriptTutorialIconControl.stateTu = 3;
								popupDeactiveMode();
								AudioSource.PlayClipAtPoint(sf_activeSkill, Vector3.zero, GlobalVar.soundVolume);
							}
						}
					}
					else if(_object.name == "BTBuy")
					{
						// Past the threshold, a held BTBuy sets money to 9999 and buys the current
						// selection, without the tutorial step.
						timerCheat += 0.033f;
						if(timerCheat > 20f)
						{
							timerCheat = 0;
							GlobalVar.money = 9999;
							if(GlobalVar.money >= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]])
							{
								GlobalVar.money -= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]];
								GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 2;
								if(popupActiveIndex[1] != 4)
									GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]+1] = 4;
								checkMode();
								AudioSource.PlayClipAtPoint(sf_buySkill, Vector3.zero, GlobalVar.soundVolume);
							}		
						}
					}
				}
			}
		}
		//iPad or iPhone
		else if (Input.touchCount == 1)
		{
			// touchCount is 1 here, so this loop handles a single touch: Began records the
			// collider, Ended acts, and Stationary accumulates holds.
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{				
					RaycastHit hit;
					if (Physics.Raycast(CamGUIMain.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0)), out hit, 10))
					{
						Collider _object = hit.collider;
						 tmpTouchName = _object.name;
					}
					else
					{
						tmpTouchName = string.Empty;
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					RaycastHit hit;
					if (Physics.Raycast(CamGUIMain.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0)), out hit, 10))
					{
						Collider _object = hit.collider;
						if(tmpTouchName == _object.name)
						{
							if(!popupActive)
							{
								if(_object.name == "UnPause" )
								{									
									if(tCoolDown > 1)
									{
										if( GameObject.FindGameObjectsWithTag("Monster").Length > 0 )
										{
											if(LunarAdmob.cur != null)
											    
											    LunarAdmob.cur.HideBanner();
										}
										else if(LunarAdmob.cur != null)
										    LunarAdmob.cur.ShowBanner();
										
										timerCheat = 0;
										GlobalVar.isPause = false;
										Time.timeScale = 1;
										tCoolDown = 0;
										
										if(Application.loadedLevelName == "MissionTutorial")
											GameObject.Find("TutorIconControl").SendMessage("activeIcon",10);
									}
								}
								else if(_object.name == "BTCash1")
								{
									if( CanClickBuyCash && !isLoading )
									{
										AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
										gameObject.SendMessage("OpenBuy");
										CanClickBuyCash = false;
										countimeCanBuy = 1.0f;
										Loading.SetActiveRecursively(true);
										isLoading = true;
									}
								}
								else if(_object.name == "ExitCash")
								{
									CloseLoading();
									foreach(Transform i in showCashAll)
									{
										if(i.renderer != null)
											i.renderer.enabled = false;
										if(i.collider != null)
											i.collider.enabled = false;
									}
									AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "atk0")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "atk1")
								{
									popupActiveMode(_object.name);
									if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
										GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "atk2")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "atk3")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "atk4")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "def0")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "def1")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
									if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
										GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
								}
								else if(_object.name == "def2")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "def3")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "def4")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "combo0")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "combo1")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
									if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
										GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
								}
								else if(_object.name == "combo2")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "combo3")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "combo4")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "agi0")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "agi1")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
									if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
										GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
								}
								else if(_object.name == "agi2")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "agi3")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "agi4")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "skill0")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "skill1")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
									if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
										GameObject.Find("TutorIconControl").SendMessage("activeIcon",3);
								}
								else if(_object.name == "skill2")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "skill3")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "skill4")
								{
									popupActiveMode(_object.name);
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								
								else if(_object.name == "MainMenuIcon")
								{									
									foreach(Transform i in showConfirmMainmenu)
									{
										i.gameObject.active = true;
									}
									AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "btShowYes")
								{
									// In the touch path, progress is saved when the exit is
									// confirmed rather than when the confirmation opens.
									GlobalVar.saveGame();
									foreach(Transform i in showConfirmMainmenu)
									{
										i.gameObject.active = false;
									}
									showConfirmMainmenu[0].renderer.enabled = true;
									showConfirmMainmenu[0].collider.enabled = true;
									StartCoroutine(fadeOutExit());
									if(Application.loadedLevelName != "MissionTutorial" && Application.loadedLevelName != "MissionArena")
									{							
										PlayerPrefs.SetInt ("continue", 1);
										PlayerPrefs.SetString ("continueMission", Application.loadedLevelName);
									}
									AudioSource.PlayClipAtPoint(sf_activeSkill, Vector3.zero, GlobalVar.soundVolume);
									
								}
								else if(_object.name == "btShowNo")
								{
									foreach(Transform i in showConfirmMainmenu)
									{
										i.gameObject.active = false;
									}
									AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
								}
								updateStat();
							}
							else
							{
								if(_object.name == "ExitPopupIcon")
								{
									CloseLoading();
									popupDeactiveMode();
									tCoolDown = 0;
									AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
								}
								else if(_object.name == "BTActive")
								{
									if(GlobalVar.statPoint >= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint)
									{
										for(int i = 0; i < 5; i++)
										{
											if(GlobalVar.statMode[popupActiveIndex[0],i] == 3)
											{
												GlobalVar.statMode[popupActiveIndex[0],i] = 2;
												GlobalVar.statPoint += GlobalVar.statReqPoint[popupActiveIndex[0], i];
											}
										}								
										GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 3;
										GlobalVar.statPoint -= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]];
										checkMode();
										activeStat();
										ScriptTutorialIconControl.stateTu = 3;
										popupDeactiveMode();
										AudioSource.PlayClipAtPoint(sf_activeSkill, Vector3.zero, GlobalVar.soundVolume);
									}
								}
								else if(_object.name == "BTBuy")
								{						
									if(GlobalVar.money >= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]])
									{
										GlobalVar.money -= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]];
										GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 2;
										if(popupActiveIndex[1] != 4)
											GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]+1] = 4;
										checkMode();
										if(Application.loadedLevelName == "MissionTutorial" && ScriptTutorialIconControl.stateTu == 1)
										{
											GameObject.Find("TutorIconControl").SendMessage("activeIcon",4);		
											ScriptTutorialIconControl.stateTu = 2;
										}
										AudioSource.PlayClipAtPoint(sf_buySkill, Vector3.zero, GlobalVar.soundVolume);
									}
									
								}
								else if(_object.name == "BTCash2")
								{
									if( CanClickBuyCash && !isLoading )
									{
										AudioSource.PlayClipAtPoint(sf_openUI, Vector3.zero, GlobalVar.soundVolume);
										gameObject.SendMessage("OpenBuy");
										CanClickBuyCash = false;
										countimeCanBuy = 1.0f;
										Loading.SetActiveRecursively(true);
										isLoading = true;
									}
								}
								else if(_object.name == "ExitCash")
								{
									CloseLoading();
									foreach(Transform i in showCashAll)
									{
										if(i.renderer != null)
											i.renderer.enabled = false;
										if(i.collider != null)
											i.collider.enabled = false;
									}
									AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
								}						
								
							}
						}
					}
					else
					{
						tmpTouchName = string.Empty;
					}
				}
				else if (touch.phase == TouchPhase.Stationary)
				{
					// Stationary is reported only while the finger does not move, so a drifting
					// hold stops adding to timerCheat. Here a held UnPause updates the banner only
					// past the threshold, and it calls CloseLoading on every call.
					RaycastHit hit;
					if (Physics.Raycast(CamGUIMain.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0)), out hit, 10))
					{
						Collider _object = hit.collider;
						if(_object.name == "UnPause")
						{
							timerCheat += 0.033f;
							if(timerCheat > 20f)
							{
								if( GameObject.FindGameObjectsWithTag("Monster").Length > 0 )
								{
									if(LunarAdmob.cur != null)
								    	LunarAdmob.cur.HideBanner ();	
								}
								else if(LunarAdmob.cur != null)
									LunarAdmob.cur.ShowBanner ();
								timerCheat = 0;
								GlobalVar.isCheatGodmode = !GlobalVar.isCheatGodmode;
								GlobalVar.isPause = false;
								Time.timeScale = 1;
								tCoolDown = 0;
							}
							CloseLoading();
						}
						if(_object.name == "skill0")
						{
							timerCheat += 0.033f;
							if(timerCheat > 20f)
							{
								timerCheat = 0;
								GlobalVar.isCheatUnlimitSP = !GlobalVar.isCheatUnlimitSP;
								GlobalVar.isPause = false;
								Time.timeScale = 1;
								tCoolDown = 0;
							}
						}
						else if(_object.name == "BTActive")
						{
							timerCheat += 0.033f;
							if(timerCheat > 20f)
							{
								timerCheat = 0;
								// A held BTActive touch sets statPoint to 99 before running the
								// normal activation.
								GlobalVar.statPoint = 99;
								
								if(GlobalVar.statPoint >= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint)
								{
									for(int i = 0; i < 5; i++)
									{
										if(GlobalVar.statMode[popupActiveIndex[0],i] == 3)
										{
											GlobalVar.statMode[popupActiveIndex[0],i] = 2;
											GlobalVar.statPoint += GlobalVar.statReqPoint[popupActiveIndex[0], i];
										}
									}								
									GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 3;
									GlobalVar.statPoint -= GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]];
									checkMode();
									activeStat();
									ScriptTutorialIconControl.stateTu = 3;
									popupDeactiveMode();
									AudioSource.PlayClipAtPoint(sf_activeSkill, Vector3.zero, GlobalVar.soundVolume);
								}							
							}
						}
						else if(_object.name == "BTBuy")
						{
							timerCheat += 0.033f;
							if(timerCheat > 20f)
							{
								timerCheat = 0;
								GlobalVar.money = 9999;
								if(GlobalVar.money >= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]])
								{
									GlobalVar.money -= GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]];
									GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]] = 2;
									if(popupActiveIndex[1] != 4)
										GlobalVar.statMode[popupActiveIndex[0], popupActiveIndex[1]+1] = 4;
									checkMode();
									AudioSource.PlayClipAtPoint(sf_buySkill, Vector3.zero, GlobalVar.soundVolume);
								}		
							}
						}
					}
				}
			}
			
		}		
		
		
		// Escape sits inside updateRay, so it acts only while paused and after the cooldown. It
		// closes the popup if one is open; otherwise it resumes play the same way as UnPause.
		if (Input.GetKeyDown(KeyCode.Escape) && tCoolDown > 1)
        {            
			if(popupActive)
			{
				popupDeactiveMode();
				tCoolDown = 0;
				AudioSource.PlayClipAtPoint(sf_closeUI, Vector3.zero, GlobalVar.soundVolume);
			}
			else
			{
				timerCheat = 0;
				GlobalVar.isPause = false;
				Time.timeScale = 1;
				tCoolDown = 0;
				if(Application.loadedLevelName == "MissionTutorial")
					GameObject.Find("TutorIconControl").SendMessage("activeIcon",10);
			}
        }
	}	
	
	
	/// <summary>
	/// Clears the request flag and hides the indicator. The click throttle is separate and recovers
	/// on its own in OnGUI.
	/// </summary>
	void CloseLoading()
	{
		isLoading = false;
		Loading.SetActiveRecursively(false);
	}
	
	void activeStat()
	{
		// Applies the tier named by nameActive: it sets that category's level and reloads the
		// derived value. For example, "def3" sets defLevel 3 and defPercent = defPercentValue[3].
		// Each branch also makes its own static PlaytomicManager call for that tier.
		if(nameActive == "atk0")
		{
			GlobalVar.atkLevel = 0;			
			GlobalVar.atkDamage = GlobalVar.atkDamageValue[GlobalVar.atkLevel];
			PlaytomicManager.ClickActiveAtkLv1();
		}
		else if(nameActive == "atk1")
		{
			GlobalVar.atkLevel = 1;
			GlobalVar.atkDamage = GlobalVar.atkDamageValue[GlobalVar.atkLevel];
			PlaytomicManager.ClickActiveAtkLv2();
		}
		else if(nameActive == "atk2")
		{
			GlobalVar.atkLevel = 2;
			GlobalVar.atkDamage = GlobalVar.atkDamageValue[GlobalVar.atkLevel];
			PlaytomicManager.ClickActiveAtkLv3();
		}
		else if(nameActive == "atk3")
		{
			GlobalVar.atkLevel = 3;
			GlobalVar.atkDamage = GlobalVar.atkDamageValue[GlobalVar.atkLevel];
			PlaytomicManager.ClickActiveAtkLv4();
		}
		else if(nameActive == "atk4")
		{
			GlobalVar.atkLevel = 4;
			GlobalVar.atkDamage = GlobalVar.atkDamageValue[GlobalVar.atkLevel];
			PlaytomicManager.ClickActiveAtkLv5();
			// Tier 4 of each category unlocks an achievement once. A PlayerPrefs flag below 1 (0
			// when never set) is set to 1, and the title is added to achiveUnlock in English or
			// Chinese; for any other language the flag is set but nothing is added.
			if( PlayerPrefs.GetInt("aDestroyer") < 1)
			{
				PlayerPrefs.SetInt("aDestroyer",1);
				if(LocalizeManager.language == Language.En)
				   GlobalVar.achiveUnlock.Add("Destroyer");
				else if(LocalizeManager.language == Language.Cn)
					GlobalVar.achiveUnlock.Add("毁灭者");
			}
		}			
		else if(nameActive == "def0")
		{
			GlobalVar.defLevel = 0;
			GlobalVar.defPercent = GlobalVar.defPercentValue[GlobalVar.defLevel];
			PlaytomicManager.ClickActiveDefLv1();
		}
		else if(nameActive == "def1")
		{
			GlobalVar.defLevel = 1;
			GlobalVar.defPercent = GlobalVar.defPercentValue[GlobalVar.defLevel];
			PlaytomicManager.ClickActiveDefLv2();
		}
		else if(nameActive == "def2")
		{
			GlobalVar.defLevel = 2;
			GlobalVar.defPercent = GlobalVar.defPercentValue[GlobalVar.defLevel];
			PlaytomicManager.ClickActiveDefLv3();
		}
		else if(nameActive == "def3")
		{
			GlobalVar.defLevel = 3;
			GlobalVar.defPercent = GlobalVar.defPercentValue[GlobalVar.defLevel];
			PlaytomicManager.ClickActiveDefLv4();
		}
		else if(nameActive == "def4")
		{
			GlobalVar.defLevel = 4;
			GlobalVar.defPercent = GlobalVar.defPercentValue[GlobalVar.defLevel];
			PlaytomicManager.ClickActiveDefLv5();
			if( PlayerPrefs.GetInt("aGuardian") < 1)
			{
				PlayerPrefs.SetInt("aGuardian",1);
				if(LocalizeManager.language == Language.En)
					GlobalVar.achiveUnlock.Add("Guardian");
				else if(LocalizeManager.language == Language.Cn)
					GlobalVar.achiveUnlock.Add("守卫者");
			}
		}
		else if(nameActive == "combo0")
		{
			GlobalVar.comboLevel = 0;
			GlobalVar.maxCombo = GlobalVar.maxComboValue[GlobalVar.comboLevel];
			PlaytomicManager.ClickActiveComboLv1();
		}
		else if(nameActive == "combo1")
		{
			GlobalVar.comboLevel = 1;
			GlobalVar.maxCombo = GlobalVar.maxComboValue[GlobalVar.comboLevel];
			PlaytomicManager.ClickActiveComboLv2();
		}
		else if(nameActive == "combo2")
		{
			GlobalVar.comboLevel = 2;
			GlobalVar.maxCombo = GlobalVar.maxComboValue[GlobalVar.comboLevel];
			PlaytomicManager.ClickActiveComboLv3();
		}
		else if(nameActive == "combo3")
		{
			GlobalVar.comboLevel = 3;
			GlobalVar.maxCombo = GlobalVar.maxComboValue[GlobalVar.comboLevel];
			PlaytomicManager.ClickActiveComboLv4();
		}
		else if(nameActive == "combo4")
		{
			GlobalVar.comboLevel = 4;
			GlobalVar.maxCombo = GlobalVar.maxComboValue[GlobalVar.comboLevel];
			PlaytomicManager.ClickActiveComboLv5();
			if( PlayerPrefs.GetInt("aBladeDancer") < 1)
			{
				PlayerPrefs.SetInt("aBladeDancer",1);
				if(LocalizeManager.language == Language.En)
					GlobalVar.achiveUnlock.Add("BladeDancer");
				else if(LocalizeManager.language == Language.Cn)
					GlobalVar.achiveUnlock.Add("剑舞者");
			}
		}
		else if(nameActive == "agi0")
		{
			GlobalVar.agiLevel = 0;
			GlobalVar.agility = GlobalVar.agilityValue[GlobalVar.agiLevel];
			PlaytomicManager.ClickActiveAgiLv1();
		}
		else if(nameActive == "agi1")
		{
			GlobalVar.agiLevel = 1;
			GlobalVar.agility = GlobalVar.agilityValue[GlobalVar.agiLevel];
			PlaytomicManager.ClickActiveAgiLv2();
		}
		else if(nameActive == "agi2")
		{
			GlobalVar.agiLevel = 2;
			GlobalVar.agility = GlobalVar.agilityValue[GlobalVar.agiLevel];
			PlaytomicManager.ClickActiveAgiLv3();
		}
		else if(nameActive == "agi3")
		{
			GlobalVar.agiLevel = 3;
			GlobalVar.agility = GlobalVar.agilityValue[GlobalVar.agiLevel];
			PlaytomicManager.ClickActiveAgiLv4();
		}
		else if(nameActive == "agi4")
		{
			GlobalVar.agiLevel = 4;
			GlobalVar.agility = GlobalVar.agilityValue[GlobalVar.agiLevel];
			PlaytomicManager.ClickActiveAgiLv5();
			if( PlayerPrefs.GetInt("aWindRunner") < 1)
			{
				PlayerPrefs.SetInt("aWindRunner",1);
				if(LocalizeManager.language == Language.En)
					GlobalVar.achiveUnlock.Add("WindRunner");
				else if(LocalizeManager.language == Language.Cn)
					GlobalVar.achiveUnlock.Add("风行者");
			}
		}
		else if(nameActive == "skill0")
		{
			GlobalVar.skillLevel = 0;
			GlobalVar.skillDamage = GlobalVar.skillDamageValue[GlobalVar.skillLevel];
			PlaytomicManager.ClickActiveSkillLv1();
		}
		else if(nameActive == "skill1")
		{
			GlobalVar.skillLevel = 1;
			GlobalVar.skillDamage = GlobalVar.skillDamageValue[GlobalVar.skillLevel];
			PlaytomicManager.ClickActiveSkillLv2();
		}
		else if(nameActive == "skill2")
		{
			GlobalVar.skillLevel = 2;
			GlobalVar.skillDamage = GlobalVar.skillDamageValue[GlobalVar.skillLevel];
			PlaytomicManager.ClickActiveSkillLv3();
		}
		else if(nameActive == "skill3")
		{
			GlobalVar.skillLevel = 3;
			GlobalVar.skillDamage = GlobalVar.skillDamageValue[GlobalVar.skillLevel];
			PlaytomicManager.ClickActiveSkillLv4();
		}
		else if(nameActive == "skill4")
		{
			GlobalVar.skillLevel = 4;
			GlobalVar.skillDamage = GlobalVar.skillDamageValue[GlobalVar.skillLevel];
			PlaytomicManager.ClickActiveSkillLv5();
			if( PlayerPrefs.GetInt("aTemplar") < 1)
			{
				PlayerPrefs.SetInt("aTemplar",1);
				if(LocalizeManager.language == Language.En)
					GlobalVar.achiveUnlock.Add("Templar");
				else if(LocalizeManager.language == Language.Cn)
					GlobalVar.achiveUnlock.Add("圣堂武士");
			}
		}
		// Every call, even one with an unmatched name, sets isChangeSword and saves.
		GlobalVar.isChangeSword = true;
		GlobalVar.saveGame();
	}
	
	void OpenBuyTable()
	{
		// Shows every piece of the cash panel and hides the indicator. isLoading stays set, so
		// cash clicks stay blocked until ExitCash calls CloseLoading.
		Loading.SetActiveRecursively(false);
		Debug.Log("ShowBuyTable");
		foreach(Transform i in showCashAll)
		{
			if(i.renderer != null)
				i.renderer.enabled = true;
			if(i.collider != null)
				i.collider.enabled = true;
		}		
	}
	
	void activeWarning()
	{
		// Shows the connection warning fully opaque over a 70% black background and restarts the
		// hold that OnGUI counts down before fading.
		warningInternet.color = Color.white;
		warningInternet.Commit();
		warningTime = 1.0f;		
		BGWarning.renderer.material.color = new Color(0,0,0,0.7f);
	}
	
	void popupActiveMode(string _name)
	{		
		// Order matters: nameActive and popupActiveIndex must be set before the popup appears,
		// because BTBuy, BTActive and activeStat read them.
		nameActive = _name;
		checkMode(_name);
		// The popup receives the raw icon name to pick its description.
		popup.SendMessage("messageShowDes",_name);
		popupActive = true;
		popup.position = popupPosition;
		
	}
	
	void checkMode()
	{
		// Redraws the popup for the tier already in popupActiveIndex, then refreshes all icons.
		// Tier modes map to popup modes: 2 → 2, 3 → 1, 4 → 3, and 4 when the player cannot afford
		// the tier. Here a buyable tier shows "$price" and is never marked red.
		if(GlobalVar.statMode[popupActiveIndex[0],popupActiveIndex[1]] == 2)
		{
			popup.SendMessage("messageMode",2);
			tmpPoint = 0;
			// Adds up the refund from the category's active tiers; the net cost is the selected
			// tier's requirement minus this sum.
			for(int i = 0; i < 5; i++)
			{
				if(GlobalVar.statMode[popupActiveIndex[0],i] == 3)
				{
					tmpPoint += GlobalVar.statReqPoint[popupActiveIndex[0], i];
				}
			}
			// A positive net cost shows as a minus, anything else as a plus. Example: requirement
			// 6 with refund 4 shows "(-2Point)"; requirement 4 with refund 6 shows "(+2Point)".
			if(GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint > 0)
			{
				if(LocalizeManager.language == Language.En)
				    popup.SendMessage("messageShow","(-" + (GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"Point)");	
				else if(LocalizeManager.language == Language.Cn)
					popup.SendMessage("messageShow","(-" + (GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"点数)");	
			}
			else
			{
				if(LocalizeManager.language == Language.En)
				    popup.SendMessage("messageShow","(+" + Mathf.Abs(GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"Point)");	
				else if(LocalizeManager.language == Language.Cn)
					popup.SendMessage("messageShow","(+" + Mathf.Abs(GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"点数)");	
			}
			// If statPoint is below the net cost, the text turns red and the popup switches to
			// mode 4.
			if(GlobalVar.statPoint < GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint)
			{
				popup.SendMessage("messageColor",Color.red);
				popup.SendMessage("messageMode",4);
			}
		}
		else if(GlobalVar.statMode[popupActiveIndex[0],popupActiveIndex[1]] == 3)
		{
			popup.SendMessage("messageMode",1);
			if(LocalizeManager.language == Language.En)
				 popup.SendMessage("messageShow","(Is Active)");
			else if(LocalizeManager.language == Language.Cn)
				popup.SendMessage("messageShow","(已激活)");
		}
		else if(GlobalVar.statMode[popupActiveIndex[0],popupActiveIndex[1]] == 4)
		{
			popup.SendMessage("messageMode",3);
			popup.SendMessage("messageShow","$" + GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]].ToString());
		}
		
		updateStat();
	}
	
	void checkMode(string _name)
	{
		int checkSkill = 0;
		// The category comes from the second character, which differs across the five prefixes:
		// atk 't' → 0, def 'e' → 1, combo 'o' → 2, agi 'g' → 3, skill 'k' → 4. Any other name
		// keeps 0.
		if(_name[1] == 't')
		{
			checkSkill = 0;
		}
		else if(_name[1] == 'e')
		{
			checkSkill = 1;
		}
		else if(_name[1] == 'o')
		{
			checkSkill = 2;
		}
		else if(_name[1] == 'g')
		{
			checkSkill = 3;
		}
		else if(_name[1] == 'k')
		{
			checkSkill = 4;
		}
		popupActiveIndex[0] = checkSkill;	
		// The tier is the last character parsed as a digit, so names must end in 0..4; a non-digit
		// ending throws FormatException. Example: "combo3" gives [2,3].
		popupActiveIndex[1] = int.Parse(_name[_name.Length-1].ToString());		
		if(GlobalVar.statMode[popupActiveIndex[0],popupActiveIndex[1]] == 2)
		{
			popup.SendMessage("messageMode",2);
			tmpPoint = 0;
			for(int i = 0; i < 5; i++)
			{
				if(GlobalVar.statMode[popupActiveIndex[0],i] == 3)
				{
					tmpPoint += GlobalVar.statReqPoint[popupActiveIndex[0], i];
				}
			}
			if(GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint > 0)
			{
				if(LocalizeManager.language == Language.En)
				    popup.SendMessage("messageShow","(-" + (GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"Point)");	
				else if(LocalizeManager.language == Language.Cn)
					popup.SendMessage("messageShow","(-" + (GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"点数)");	
			}
			else
			{
				if(LocalizeManager.language == Language.En)
				    popup.SendMessage("messageShow","(+" + Mathf.Abs(GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"Point)");
				else if(LocalizeManager.language == Language.Cn)
					popup.SendMessage("messageShow","(+" + Mathf.Abs(GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint).ToString() +"点数)");	
			}
			if(GlobalVar.statPoint < GlobalVar.statReqPoint[popupActiveIndex[0], popupActiveIndex[1]] - tmpPoint)
			{
				popup.SendMessage("messageColor",Color.red);
				popup.SendMessage("messageMode",4);
			}
		}
		else if(GlobalVar.statMode[popupActiveIndex[0],popupActiveIndex[1]] == 3)
		{
			popup.SendMessage("messageMode",1);
			if(LocalizeManager.language == Language.En)
				 popup.SendMessage("messageShow","(Is Active)");
			else if(LocalizeManager.language == Language.Cn)
				popup.SendMessage("messageShow","(已激活)");
		}
		else if(GlobalVar.statMode[popupActiveIndex[0],popupActiveIndex[1]] == 4)
		{
			popup.SendMessage("messageMode",3);
			// A buyable tier shows as "(-$price)", and it turns red with popup mode 4 when money
			// is below the price.
			popup.SendMessage("messageShow","(-$" + GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]].ToString() + ")");
			if(GlobalVar.money < GlobalVar.statPrice[popupActiveIndex[0],popupActiveIndex[1]])
			{
				popup.SendMessage("messageColor",Color.red);
				popup.SendMessage("messageMode",4);
			}
		}
	}
	
	void popupDeactiveMode()
	{
		// Parks the popup and refreshes the icons. In the tutorial scene, the state picks the next
		// icon: 1 → icon 2, 2 → icon 10, and 3 → icon 6 plus state 4.
		popupActive = false;
		popup.position = new Vector3(0,1000,0);
		updateStat();
		if(Application.loadedLevelName == "MissionTutorial")
		{
			if(ScriptTutorialIconControl.stateTu == 1)
				GameObject.Find("TutorIconControl").SendMessage("activeIcon",2);
			else if(ScriptTutorialIconControl.stateTu == 2)
				GameObject.Find("TutorIconControl").SendMessage("activeIcon",10);
			else if(ScriptTutorialIconControl.stateTu == 3)
			{
				GameObject.Find("TutorIconControl").SendMessage("activeIcon",6);
				ScriptTutorialIconControl.stateTu = 4;
			}
				
		}
	}
	
	void PurchaseSuccessful()
	{
		// Each store result handler shows a fixed message and sets CountProducDescript to 1, which
		// keeps the message visible for about 100 OnGUI calls.
		textProductDescribe.gameObject.SetActiveRecursively(true);
		textProductDescribe.text = "purchase successful"; 
		textProductDescribe.Commit();
		CountProducDescript = 1f;
	}

	void ProductListRequestFailed()
	{
		textProductDescribe.gameObject.SetActiveRecursively(true);
		textProductDescribe.text = "productList requestFailed"; 
		textProductDescribe.Commit();	
		CountProducDescript = 1f;
	}

	void PurchaseFailed()
	{
		textProductDescribe.gameObject.SetActiveRecursively(true);
		textProductDescribe.text = "purchase failed"; 
		textProductDescribe.Commit();
		CountProducDescript = 1f;
	}
	
	void PurchaseCancelled()
	{
		textProductDescribe.gameObject.SetActiveRecursively(true);
		textProductDescribe.text = "purchase cancelled"; 
		textProductDescribe.Commit();
		CountProducDescript = 1f;
	}
	
	void CantAccessAppStore()
	{
		textProductDescribe.gameObject.SetActiveRecursively(true);
		textProductDescribe.text = "Can't connect to the App Store. \n Please Try Again Later"; 
		textProductDescribe.Commit();
		CountProducDescript = 1f;
	}
	
	private IEnumerator ResetCanClickBuyCash()
	{
        // WaitForSeconds uses scaled time, so this 0.1 s wait does not advance while
        // Time.timeScale is 0.
        yield return new WaitForSeconds(0.1f);
		CanClickBuyCash = true;

	}

	void updateStat()
	{
		
		for(int i = 0; i < 5; i++)
		{		
			// Each of the 25 icons, found by name on every call, receives its statMode value as
			// messageMode; the ToString/int.Parse round trip passes an int. GameObject.Find
			// returns only active objects.
			GameObject.Find("atk"+i.ToString()).SendMessage("messageMode", int.Parse(GlobalVar.statMode[0, i].ToString()));
			GameObject.Find("def"+i.ToString()).SendMessage("messageMode", int.Parse(GlobalVar.statMode[1, i].ToString()));
			GameObject.Find("combo"+i.ToString()).SendMessage("messageMode", int.Parse(GlobalVar.statMode[2, i].ToString()));
			GameObject.Find("agi"+i.ToString()).SendMessage("messageMode", int.Parse(GlobalVar.statMode[3, i].ToString()));
			GameObject.Find("skill"+i.ToString()).SendMessage("messageMode", int.Parse(GlobalVar.statMode[4, i].ToString()));
		}
	}
	
	void updateText()
	{
		textShowLevel.text = "LV." + GlobalVar.level.ToString();
		textShowLevel.Commit();
		// expLevelGage is indexed by level and read only below 25. Example: level 7 with exp 120
		// shows "EXP.120/" followed by expLevelGage[7]; from 25 on it shows "EXP. MAX".
		if(GlobalVar.level < 25)
			textShowExp.text = "EXP." + GlobalVar.exp.ToString() + "/" + GlobalVar.expLevelGage[GlobalVar.level].ToString();
		else
			textShowExp.text = "EXP. MAX";
		textShowExp.Commit();
		textShowMoney.text = GlobalVar.money.ToString();
		textShowMoney.Commit();	
		
		// The points label is set only for English and Chinese; for any other language it keeps
		// its previous text.
		if(LocalizeManager.language == Language.En)
			textShowPoint.text = "Points  :  " + GlobalVar.statPoint.ToString();		
		else if(LocalizeManager.language == Language.Cn)
			textShowPoint.text = "点数  :  " + GlobalVar.statPoint.ToString();		
	}
	
	void mesageFadeOutExit()
	{		
		// Starts the same exit fade and MainMenu load as a confirmed exit.
		StartCoroutine(fadeOutExit());
	}
	
	IEnumerator fadeOutExit()
	{
		// Time scale is set to 1 first, because WaitForSeconds uses scaled time and would never
		// finish at a time scale of 0. The one-second fade to the overlay matches the wait before
		// MainMenu loads.
		Time.timeScale = 1;
		iTween.CameraFadeAdd (overScreenTexture [(int)LocalizeManager.language] as Texture2D);
		iTween.CameraFadeTo(1f,1f);
		yield return new WaitForSeconds(1f);	
		Application.LoadLevel ("MainMenu");
	}
	
	void messageFade()
	{
		// Fades the overlay from half opacity to clear over one second, then destroys the fade
		// object.
		iTween.CameraFadeAdd (overScreenTexture [(int)LocalizeManager.language] as Texture2D);
		iTween.CameraFadeFrom(0.5f,1f);
		GameObject.Destroy(GameObject.Find("iTween Camera Fade"),1f);
	}
	
	void messageFadeOut()
	{
		// Fades to the full overlay over one second and leaves the overlay in place.
		iTween.CameraFadeAdd (overScreenTexture [(int)LocalizeManager.language] as Texture2D);
		iTween.CameraFadeTo(1f,1f);
	}
}
