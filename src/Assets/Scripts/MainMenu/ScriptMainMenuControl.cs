/*
 * Runs a 3D main menu. Each frame it reads mouse input, or a single touch, by raycasting from two
 * cameras. It eases the main camera toward a target pose, fades the menu renderers toward a shared
 * fade color, and animates the mission-select and credits panels. A camera move has two legs.
 * setMoveTo sets the current target and setMoveToNext queues the final pose, which fix() swaps in
 * once the camera comes near camPointUp. Button presses start coroutines that enable the mission,
 * achievement or credits panels after a delay, and a GO or continue press fades the screen and
 * loads a scene. Progress is read from and seeded into PlayerPrefs, while sound and language state
 * are shared through static GlobalVar and LocalizeManager fields.
 */
using UnityEngine;
using System.Collections;

public class ScriptMainMenuControl : MonoBehaviour {	
	/// <summary>
	/// Menu items whose material colors are all eased toward fadeColor together in updateRenderGui.
	/// menuLanguage is optional and is null-checked wherever it is used.
	/// </summary>
	public Transform menuLogo;
	public Transform menuPlay;
	public Transform menuAchive;
	public Transform menuCredits;
	public Transform menuSound;
	public Transform menuSoundMark;
	public Transform menuLanguage;
	
	/// <summary>
	/// mainCam shows the scene and is raycast up to 50 units for map, back, GO and continue
	/// buttons. guiCam is raycast up to 20 units for the main menu buttons.
	/// </summary>
	public Camera mainCam;
	public Camera guiCam;
	
	/// <summary>
	/// Camera pose anchors. Every transition in this class routes through camPointUp before heading
	/// to its destination.
	/// </summary>
	public Transform camPointMain;
	public Transform camPointUp;
	public Transform camPointPlay;
	public Transform camPointAchive;
	public Transform camPointCredits;
	
	public Transform credits;
	
	/// <summary>
	/// Pose the camera eases toward each frame in Update.
	/// </summary>
	Vector3 camMovePos;
	Quaternion camMoveRotation;
	
	/// <summary>
	/// Queued destination that fix() copies into camMovePos once the camera is within 0.2 units of
	/// camPointUp.
	/// </summary>
	Vector3 camMovePosNext;
	Quaternion camMoveRotationNext;
	
	/// <summary>
	/// Used as Lerp factor deltaTime * speed, so the camera closes a fixed share of the remaining
	/// gap per frame. At speed 7 and 60 fps that is 7/60 ≈ 0.117 of the gap each frame.
	/// </summary>
	float speedCamMove = 0.5f;
	
	/// <summary>
	/// Only ever set to true. It stays false until the camera first drifts more than 1 unit from
	/// camPointUp.
	/// </summary>
	bool isMoveTo;
	
	/// <summary>
	/// Only while this is true does btBackCredits move the camera back and reset the credits.
	/// </summary>
	bool isCreditsMode;
	
	public AudioClip sf_backToMain;
	public AudioClip sf_button;
	public AudioClip sf_click;
	public AudioClip sf_openMode;
	public AudioClip sf_selectGoMission;
	
	public GameObject version;
	
	/// <summary>
	/// Static, so it keeps its value across scene loads. When false, updateRenderGui disables every
	/// main menu collider whatever the fade state.
	/// </summary>
	public static bool touchActive = true;
	
	/// <summary>
	/// Static, so it counts Awake calls across scene loads rather than per instance.
	/// </summary>
	static int toMainMenuCount;
	
	/// <summary>
	/// Counts sound-button presses for CheckHackStage. It starts at 0 for each new instance of this
	/// component.
	/// </summary>
	int soundCount = 0;
	
	/// <summary>
	/// Name of the collider under the press. A release only activates a button if it lands on a
	/// collider with the same name, so dragging off a button cancels it. tmpTouchNameMain does the
	/// same for the mainCam pass.
	/// </summary>
	string tmpTouchName = string.Empty;
	string tmpTouchNameMain = string.Empty;
	
	/// <summary>
	/// Target color for all menu items. Alpha 1 shows the menu and alpha 0 hides it. speedFadeAlpha
	/// is the Lerp rate.
	/// </summary>
	Color fadeColor = new Color(1,1,1,1);
	float speedFadeAlpha = 1;
	
	/// <summary>
	/// Toggled by Escape while the queued destination is the main pose. It also gates the
	/// return-to-main part of the Escape handling.
	/// </summary>
	bool popupAskQuitActive = false;
	public Transform[] popupAskQuit;
	public Collider[] mainColliderMenu;
	
	/// <summary>
	/// Indexed by (int)LocalizeManager.language, so it needs one entry per language value.
	/// </summary>
	public Texture[] overScreenTexture;
	
	
	/// <summary>
	/// Its texture is picked from textureMap or textureMapCN by the saved missionUnlock value, so
	/// each array needs at least missionUnlock + 1 entries.
	/// </summary>
	public Material matMap;
	
	public Texture[] textureMap;
	public Texture[] textureMapCN;
	
	/// <summary>
	/// Mission-screen colliders. Element 5 also has its renderer shown and hidden along with the
	/// panel.
	/// </summary>
	public Collider[] playColliderMenu;
	public Transform[] missionTagName;
	public Transform missionBar;
	Vector3 posMissionBarOrigin;
	
	Vector3 scaleTagOrigin;
	/// <summary>
	/// -1 means no map is selected. Values 0 to 4 select the tutorial, missions 1 to 3 and the
	/// arena, and they also index missionTagName.
	/// </summary>
	int missionActiveIndex = -1;
	bool isActiveMissionMode;
		
	/// <summary>
	/// Loaded from PlayerPrefs in initMissionMode. A map button n other than the tutorial only
	/// responds when this is at least n.
	/// </summary>
	public int missionUnlock;
	
	public UILabel textShowMissionDetail;
	public UILabel textBtGO;
	/// <summary>
	/// Rest position of the GO label, captured in Start before updateMissionMode begins nudging it.
	/// </summary>
	Vector3 textBtGOTmpPos;
	
	
	/// <summary>
	/// Objects of the continue prompt. activeMissionMode shows them only when the saved continue
	/// flag is 1.
	/// </summary>
	public Transform bgContinue;
	public Transform showTxtContinue;
	public Transform btContinueYes;
	public Transform btContinueNo;
	
	
	/// <summary>
	/// While true, updateCredits scrolls the credits each frame.
	/// </summary>
	bool isActiveCredits;

	/// <summary>
	/// Places the camera at camPointUp, so the menu opens with a descent from there.
	/// </summary>
	void Awake () {
		toMainMenuCount++;
		
		mainCam.transform.position = camPointUp.position;
		mainCam.transform.rotation = camPointUp.rotation;
	}
	
	void Start () {
		// Captured first because updateMissionMode later moves the label relative to this
		// position.
		textBtGOTmpPos = textBtGO.transform.position;
		
		// deltaTime and WaitForSeconds both follow timeScale, so a scale of 0 would freeze every
		// Lerp and delay in this class.
		Time.timeScale = 1;
		
		// Loads missionUnlock, picks the map texture and hides all mission-mode UI before the
		// first frame.
		initMissionMode();
		
		// Targets the main pose while the camera sits at Up, so it eases down at the initial speed
		// of 0.5. Next equals current here, so a later swap by fix() changes nothing.
		camMovePos = camPointMain.transform.position;	
		camMoveRotation = camPointMain.transform.rotation;
		
	    mainCam.transform.position = camPointUp.position;	
		mainCam.transform.rotation = camPointUp.rotation;
		
		camMovePosNext = camMovePos;
		camMoveRotationNext = camMoveRotation;
		
		
		// Items start transparent. fadeColor starts with alpha 1, so updateRenderGui fades them
		// in.
		menuLogo.renderer.material.color = Color.clear;
		menuPlay.renderer.material.color = Color.clear;
		menuAchive.renderer.material.color = Color.clear;
		menuCredits.renderer.material.color = Color.clear;
		menuSound.renderer.material.color = Color.clear;
		menuSoundMark.renderer.material.color = Color.clear;
		
		if(menuLanguage != null)
		{
			menuLanguage.renderer.material.color = Color.clear;
		}
		
		
		for(int i = 0; i < popupAskQuit.Length; i++)
		{
			popupAskQuit[i].gameObject.SetActive(false);
		}
		
		
		// The mark is shown when sound is muted, meaning any volume other than 1.
		if(GlobalVar.soundVolume == 1)
		{
			menuSoundMark.renderer.enabled = false;	
		}
		else
		{
			menuSoundMark.renderer.enabled = true;	
		}
		
		//check save file
		if(PlayerPrefs.GetInt("FirstSave") == 0)
		{
			PlayerPrefs.SetInt("continue", 0);
			PlayerPrefs.SetInt("FirstSave", 1);
			PlayerPrefs.SetInt("level", 0);
			PlayerPrefs.SetInt("exp", 0);
			PlayerPrefs.SetInt("money", 100);
			PlayerPrefs.SetInt("atkLevel", 0);
			PlayerPrefs.SetInt("defLevel", 0);
			PlayerPrefs.SetInt("comboLevel", 0);
			PlayerPrefs.SetInt("agiLevel", 0);
			PlayerPrefs.SetInt("skillLevel", 0);
			PlayerPrefs.SetInt("statPoint", 0);
			PlayerPrefs.SetInt("missionUnlock", 0);

			
			PlayerPrefs.SetInt("statModeAtkL0", 2);
			PlayerPrefs.SetInt("statModeAtkL1", 3);			
			PlayerPrefs.SetInt("statModeAtkL2", 0);
			PlayerPrefs.SetInt("statModeAtkL3", 0);
			PlayerPrefs.SetInt("statModeAtkL4", 0);
			
			PlayerPrefs.SetInt("statModeDefL0", 2);
			PlayerPrefs.SetInt("statModeDefL1", 3);			
			PlayerPrefs.SetInt("statModeDefL2", 0);
			PlayerPrefs.SetInt("statModeDefL3", 0);
			PlayerPrefs.SetInt("statModeDefL4", 0);
			
			PlayerPrefs.SetInt("statModeComboL0", 2);
			PlayerPrefs.SetInt("statModeComboL1", 3);			
			PlayerPrefs.SetInt("statModeComboL2", 0);
			PlayerPrefs.SetInt("statModeComboL3", 0);
			PlayerPrefs.SetInt("statModeComboL4", 0);
			
			PlayerPrefs.SetInt("statModeAgiL0", 2);
			PlayerPrefs.SetInt("statModeAgiL1", 3);			
			PlayerPrefs.SetInt("statModeAgiL2", 0);
			PlayerPrefs.SetInt("statModeAgiL3", 0);
			PlayerPrefs.SetInt("statModeAgiL4", 0);
			
			PlayerPrefs.SetInt("statModeSkillL0", 2);
			PlayerPrefs.SetInt("statModeSkillL1", 3);			
			PlayerPrefs.SetInt("statModeSkillL2", 0);
			PlayerPrefs.SetInt("statModeSkillL3", 0);
			PlayerPrefs.SetInt("statModeSkillL4", 0);
			
		}
	}
	
	/// <summary>
	/// Writes a fully progressed save: level 25, money 1000000, every stat level 4, 50 stat points,
	/// missionUnlock 4 and continueMission Mission2_4. It leaves the continue flag untouched.
	/// </summary>
	void SuperAdventurer(){
		PlayerPrefs.SetInt("level", 25);
		PlayerPrefs.SetInt("exp", 0);
		PlayerPrefs.SetInt("money", 1000000);
		PlayerPrefs.SetInt("atkLevel", 4);
		PlayerPrefs.SetInt("defLevel", 4);
		PlayerPrefs.SetInt("comboLevel", 4);
		PlayerPrefs.SetInt("agiLevel", 4);
		PlayerPrefs.SetInt("skillLevel", 4);
		PlayerPrefs.SetInt("statPoint", 50);
		PlayerPrefs.SetInt("missionUnlock", 4);
		
		PlayerPrefs.SetString("continueMission", "Mission2_4");
	}
	
	
	void Update () 
	{	
		// Input runs before the camera Lerp, so a target set by a click takes effect in the same
		// frame.
		inputTouch();
		
		
		
		// The camera closes a fraction of the remaining distance each frame, so it slows as it
		// approaches and never lands exactly on the target. This is why fix() uses a distance
		// threshold.
		mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, camMovePos, Time.deltaTime * speedCamMove);	
		mainCam.transform.rotation = Quaternion.Lerp(mainCam.transform.rotation, camMoveRotation, Time.deltaTime * speedCamMove);		
		
		updateRenderGui();
		
		fix();
		
		// Returns to the main pose through Up at speed 4. Unlike Escape, it leaves the mission and
		// credits panels as they are.
		if(Input.GetKeyDown(KeyCode.Backspace))
		{
			setMoveTo(camPointUp);
			setMoveToNext(camPointMain);	
			speedCamMove = 4;
		}
		
		updateMissionMode();
		updateCredits();
	}
	
	/// <summary>
	/// Called on every sound toggle. Presses 31 through 42 each store a continueMission and set
	/// continue to 1. For example, the 31st press stores Mission1_1 and the 38th stores Mission2_4.
	/// Presses below 31 or above 42 write nothing.
	/// </summary>
	void CheckHackStage(){
		soundCount++;
		
		if(soundCount == 31)
		{
			PlayerPrefs.SetString("continueMission", "Mission1_1");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 32)
		{
			PlayerPrefs.SetString("continueMission", "Mission1_2");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 33)
		{
			PlayerPrefs.SetString("continueMission", "Mission1_3");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 34)
		{
			PlayerPrefs.SetString("continueMission", "Mission1_4");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 35)
		{
			PlayerPrefs.SetString("continueMission", "Mission2_1");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 36)
		{
			PlayerPrefs.SetString("continueMission", "Mission2_2");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 37)
		{
			PlayerPrefs.SetString("continueMission", "Mission2_3");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 38)
		{
			PlayerPrefs.SetString("continueMission", "Mission2_4");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 39)
		{
			PlayerPrefs.SetString("continueMission", "Mission3_1");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 40)
		{
			PlayerPrefs.SetString("continueMission", "Mission3_2");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 41)
		{
			PlayerPrefs.SetString("continueMission", "Mission3_3");
			PlayerPrefs.SetInt("continue", 1);
		}
		else if(soundCount == 42)
		{
			PlayerPrefs.SetString("continueMission", "Mission3_4");
			PlayerPrefs.SetInt("continue", 1);
		}
	}
	
	
	/// <summary>
	/// Makes two passes. The first raycasts from guiCam for the main menu buttons, and the second
	/// raycasts from mainCam for the mission and credits buttons. Editor, web player and OS X
	/// builds read the mouse; all other platforms read input only when exactly one touch is
	/// present.
	/// </summary>
	void inputTouch(){
		
		if(Application.isEditor || Application.isWebPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			if(Input.GetMouseButtonDown(0))
			{	
				RaycastHit hit;
				if(Physics.Raycast(guiCam.ScreenPointToRay(new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 20) )
				{
					tmpTouchName = hit.collider.name;
				}
				else
				{
					tmpTouchName = string.Empty;	
				}
			}
			else
			if(Input.GetMouseButtonUp(0))
			{	
				RaycastHit hit;
				
				if(Physics.Raycast(guiCam.ScreenPointToRay(new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 20) )
				{
					Collider collider = hit.collider;
					
					if(tmpTouchName == collider.name)
					{
						if(tmpTouchName == "btPlay")
						{
							// Heads to Up and then to the play pose at speed 7. Alpha 0 hides the
							// menu, and isMoveTo lets fix() swap the target at Up. The mission
							// panel is enabled by the coroutine after 1.5 s. initMissionMode then
							// reloads missionUnlock and the map texture. Unlike the touch path,
							// this path also hides version.
							setMoveTo(camPointUp);
							setMoveToNext(camPointPlay);	
							speedCamMove = 7;
							speedFadeAlpha = 7;
							fadeColor.a = 0;
							isMoveTo = true;
							
							StartCoroutine(activeMissionMode());
							
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
							PlaytomicManager.ClickPlayGame();
							version.SetActive(false);
							
							initMissionMode();
						}
						else if(tmpTouchName == "btLanguage")
						{
							// Flips between En and Cn and saves the choice. Any other language
							// value is left as it is. Every LocalizeObject in the scene is then
							// refreshed through Set.
							if(LocalizeManager.language == Language.En)
							{
								PlayerPrefs.SetInt("Language", (int)Language.Cn);
							    LocalizeManager.language = Language.Cn;
							}
							else if(LocalizeManager.language == Language.Cn)
							{
							    PlayerPrefs.SetInt("Language", (int)Language.En);
							    LocalizeManager.language = Language.En;
							}
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
							
							LocalizeObject[] allLocalizeObjects = GameObject.FindObjectsOfType(typeof(LocalizeObject)) as LocalizeObject[];
            				foreach (LocalizeObject loc in allLocalizeObjects) {
                				loc.Set();
            				}
		
						}
						else if(tmpTouchName == "btAchive")
						{
							setMoveTo(camPointUp);
							setMoveToNext(camPointAchive);	
							speedCamMove = 7;
							speedFadeAlpha = 7;
							fadeColor.a = 0;
							isMoveTo = true;
							
							StartCoroutine(activeAchivementMode());
							
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
							PlaytomicManager.ClickAchievement();
							version.SetActive(false);
						}
						else
						if(tmpTouchName == "btCredits")
						{
							setMoveTo(camPointUp);
							setMoveToNext(camPointCredits);	
							speedCamMove = 7;
							speedFadeAlpha = 7;
							fadeColor.a = 0;
							isMoveTo = true;	
							
							isCreditsMode = true;
							
							// Started by name so that the string form of StopCoroutine can find
							// it. Stopping it first keeps repeated presses from running more than
							// one delayed activation.
							StopCoroutine("activeCreditsMode");
							StartCoroutine("activeCreditsMode");
							
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
							PlaytomicManager.ClickCredit();
							version.SetActive(false);
						}
						else
						if(tmpTouchName == "btSound")
						{
							// Counts the press before toggling. The click has no volume argument,
							// so it plays at full volume even when it mutes sound.
							CheckHackStage();							
							if(GlobalVar.soundVolume == 1)
							{
								GlobalVar.soundVolume = 0;	
								menuSoundMark.renderer.enabled = true;	
							}
							else
							{
								GlobalVar.soundVolume = 1;
								menuSoundMark.renderer.enabled = false;
							}
							
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero);
							PlaytomicManager.ClickSoundOnOff();
						}
						else
						if(tmpTouchName == "TextAskYes")
						{
							// Application.Quit has no effect in the editor.
							Application.Quit();	
						}
						else
						if(tmpTouchName == "TextAskNo")
						{
							popupAskQuitActive = false;
							
							for(int i = 0; i < popupAskQuit.Length; i++)
							{
								popupAskQuit[i].gameObject.SetActive(false);
							}
						}		
						else
						if(tmpTouchName == "MoreGameBT")
						{
						}							
					}
				}
			}
		}
		else
		if(Input.touchCount == 1)
		{
			foreach(Touch touch in Input.touches)
			{		
				if(touch.phase == TouchPhase.Began)
				{	
					RaycastHit hit;
					if(Physics.Raycast(guiCam.ScreenPointToRay(new Vector3 (touch.position.x, touch.position.y, 0)), out hit, 20) )
					{
						Collider collider = hit.collider;
						
						tmpTouchName = collider.name;
					}
					else
					{
						tmpTouchName = string.Empty;	
					}
				}
				else
				if(touch.phase == TouchPhase.Ended)
				{	
					RaycastHit hit;
					
					if(Physics.Raycast(guiCam.ScreenPointToRay(new Vector3 (touch.position.x, touch.position.y, 0)), out hit, 20) )
					{
						Collider collider = hit.collider;
						
						if(tmpTouchName == collider.name)
						{
							if(tmpTouchName == "btPlay")
							{
								setMoveTo(camPointUp);
								setMoveToNext(camPointPlay);	
								speedCamMove = 7;
								speedFadeAlpha = 7;
								fadeColor.a = 0;
								isMoveTo = true;
								
								StartCoroutine(activeMissionMode());
								
								AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
								PlaytomicManager.ClickPlayGame();
							}
							else
							if(tmpTouchName == "btAchive")
							{
								setMoveTo(camPointUp);
								setMoveToNext(camPointAchive);	
								speedCamMove = 7;
								speedFadeAlpha = 7;
								fadeColor.a = 0;
								isMoveTo = true;
								
								StartCoroutine(activeAchivementMode());
								
								AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
								PlaytomicManager.ClickAchievement();
							}
							else
							if(tmpTouchName == "btLanguage")
							{
								if(LocalizeManager.language == Language.En)
								{
									PlayerPrefs.SetInt("Language", (int)Language.Cn);
									LocalizeManager.language = Language.Cn;
								}
								else if(LocalizeManager.language == Language.Cn)
								{
									PlayerPrefs.SetInt("Language", (int)Language.En);
									LocalizeManager.language = Language.En;
								}

								AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
															
								LocalizeObject[] allLocalizeObjects = GameObject.FindObjectsOfType(typeof(LocalizeObject)) as LocalizeObject[];
								foreach (LocalizeObject loc in allLocalizeObjects) {
									loc.Set();
								}
							}
							else
							if(tmpTouchName == "btCredits")
							{
								setMoveTo(camPointUp);
								setMoveToNext(camPointCredits);	
								speedCamMove = 7;
								speedFadeAlpha = 7;
								fadeColor.a = 0;
								isMoveTo = true;	
								
								isCreditsMode = true;
								
								StopCoroutine("activeCreditsMode");
								StartCoroutine("activeCreditsMode");
								
								AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
								PlaytomicManager.ClickCredit();
							}
							else
							if(tmpTouchName == "btSound")
							{
								CheckHackStage();
								
								if(GlobalVar.soundVolume == 1)
								{
									GlobalVar.soundVolume = 0;	
									menuSoundMark.renderer.enabled = true;	
								}
								else
								{
									GlobalVar.soundVolume = 1;
									menuSoundMark.renderer.enabled = false;
								}
								
								AudioSource.PlayClipAtPoint(sf_click, Vector3.zero);
								PlaytomicManager.ClickSoundOnOff();
							}
							else
							if(tmpTouchName == "TextAskYes")
							{
								Application.Quit();	
							}
							else
							if(tmpTouchName == "TextAskNo")
							{
								popupAskQuitActive = false;
								
								for(int i = 0; i < popupAskQuit.Length; i++)
								{
									popupAskQuit[i].gameObject.SetActive(false);
								}
							}
							else
							if(tmpTouchName == "MoreGameBT")
							{
							}		
						}
					}
				}
			}	
		}

		
		
		
		// MAIN MENU MISSION MODE
		
		if(Application.isEditor || Application.isWebPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// Same press-and-release matching as the first pass, but it raycasts from mainCam up
			// to 50 units and records into tmpTouchNameMain.
			if(Input.GetMouseButtonDown(0))
			{	
				RaycastHit hit;
				if(Physics.Raycast(mainCam.ScreenPointToRay(new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 50) )
				{
					tmpTouchNameMain = hit.collider.name;
				}
				else
				{
					tmpTouchNameMain = string.Empty;	
				}
			}
			else
			if(Input.GetMouseButtonUp(0))
			{	
				RaycastHit hit;
				
				if(Physics.Raycast(mainCam.ScreenPointToRay(new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0)), out hit, 50) )
				{
					Collider collider = hit.collider;
					
					if(tmpTouchNameMain == collider.name)
					{
						// The tutorial is always selectable. Locked maps ignore the press without
						// any sound or feedback.
						if(tmpTouchNameMain == "btMapTu")
						{						
							missionActiveIndex = 0;
							AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);
						}
						else
						if(tmpTouchNameMain == "btMapM1")
						{
							if(missionUnlock >= 1)
							{	
								missionActiveIndex = 1;
								AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);								
							}
						}
						else
						if(tmpTouchNameMain == "btMapM2")
						{
							if(missionUnlock >= 2)
							{
								missionActiveIndex = 2;
								AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);								
							}
						}
						else
						if(tmpTouchNameMain == "btMapM3")
						{
							if(missionUnlock >= 3)
							{
								missionActiveIndex = 3;
								AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);								
							}
						}
						else
						if(tmpTouchNameMain == "btMapArena")
						{
							if(missionUnlock >= 4)
							{
								missionActiveIndex = 4;
								AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);								
							}
						}
						else
						if(tmpTouchNameMain == "btMapBack")
						{	
							// Returns through Up to the main pose. fix() restores the menu alpha
							// on arrival because the queued pose is camPointMain.
							setMoveTo(camPointUp);
							setMoveToNext(camPointMain);	
							speedCamMove = 4;
							
							deactiveMissionMode();
							
							AudioSource.PlayClipAtPoint(sf_backToMain, Vector3.zero, GlobalVar.soundVolume);
						}
						else
						if(tmpTouchNameMain == "btBackCredits")
						{	
							// Stops any pending credits activation before resetting, so the
							// credits cannot restart after the camera leaves.
							if(isCreditsMode)
							{
								setMoveTo(camPointUp);
								setMoveToNext(camPointMain);	
								speedCamMove = 4;
							
								isCreditsMode = false;
								StopCoroutine("activeCreditsMode");
								deactiveCreditsMode();
							
								AudioSource.PlayClipAtPoint(sf_backToMain, Vector3.zero, GlobalVar.soundVolume);
							}
						}
						else
						if(tmpTouchNameMain == "TextBtGO")
						{
							// Loads the scene for the selected map and clears the continue flag,
							// so starting a fresh mission drops the saved continue point. With
							// index -1 only the button sound plays.
							if(missionActiveIndex == 0)
							{
								StartCoroutine(changeScene("MissionTutorial"));
								PlayerPrefs.SetInt("continue", 0);		
								PlaytomicManager.ClickPlayTutorail();
							}
							else
							if(missionActiveIndex == 1)
							{
								StartCoroutine(changeScene("CutSceneMission1"));
								PlayerPrefs.SetInt("continue", 0);	
								PlaytomicManager.ClickPlayMission1();
							}
							else
							if(missionActiveIndex == 2)
							{
								StartCoroutine(changeScene("CutSceneMission2"));
								PlayerPrefs.SetInt("continue", 0);	
								PlaytomicManager.ClickPlayMission2();
							}
							else
							if(missionActiveIndex == 3)
							{
								StartCoroutine(changeScene("CutSceneMission3"));
								PlayerPrefs.SetInt("continue", 0);	
								PlaytomicManager.ClickPlayMission3();
							}
							else
							if(missionActiveIndex == 4)
							{
								StartCoroutine(changeScene("MissionArena"));
								PlayerPrefs.SetInt("continue", 0);	
								PlaytomicManager.ClickPlayArena();
							}
						
							AudioSource.PlayClipAtPoint(sf_button, Vector3.zero, GlobalVar.soundVolume);
						}
						else
						if(tmpTouchNameMain == "btContinueYes")
						{
							// The flag is cleared before loading, so the saved mission is offered
							// only once.
							if(PlayerPrefs.GetInt("continue") == 1)
							{	
								PlayerPrefs.SetInt("continue", 0);
								StartCoroutine(changeScene(PlayerPrefs.GetString("continueMission")));
								PlaytomicManager.ClickContinue();
							}
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
						}
						else
						if(tmpTouchNameMain == "btContinueNo")
						{
							// Hides the prompt but keeps the continue flag, so the prompt returns
							// the next time activeMissionMode runs. On this path the click plays
							// even when the flag is not 1, but on the touch path it plays only
							// inside the check.
							if(PlayerPrefs.GetInt("continue") == 1)
							{	
								bgContinue.renderer.enabled = false;
								bgContinue.collider.enabled = false;
								showTxtContinue.gameObject.SetActive(false);
								btContinueYes.gameObject.SetActive(false);
								btContinueNo.gameObject.SetActive(false);
							}
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
						}
					}
				}
			}
		}
		else
		if(Input.touchCount == 1)
		{
			foreach(Touch touch in Input.touches)
			{		
				if(touch.phase == TouchPhase.Began)
				{	
					RaycastHit hit;
					if(Physics.Raycast(mainCam.ScreenPointToRay(new Vector3 (touch.position.x, touch.position.y, 0)), out hit, 50) )
					{
						Collider collider = hit.collider;
						
						tmpTouchNameMain = collider.name;
					}
					else
					{
						tmpTouchNameMain = string.Empty;	
					}
				}
				else
				if(touch.phase == TouchPhase.Ended)
				{	
					RaycastHit hit;
					
					if(Physics.Raycast(mainCam.ScreenPointToRay(new Vector3 (touch.position.x, touch.position.y, 0)), out hit, 50) )
					{
						Collider collider = hit.collider;
						
						if(tmpTouchNameMain == collider.name)
						{
							if(tmpTouchNameMain == "btMapTu")
							{						
								missionActiveIndex = 0;
								AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);
							}
							else
							if(tmpTouchNameMain == "btMapM1")
							{
								if(missionUnlock >= 1)
								{	
									missionActiveIndex = 1;
									AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);
								}
							}
							else
							if(tmpTouchNameMain == "btMapM2")
							{
								if(missionUnlock >= 2)
								{	
									missionActiveIndex = 2;
									AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);
								}
							}
							else
							if(tmpTouchNameMain == "btMapM3")
							{
								if(missionUnlock >= 3)
								{	
									missionActiveIndex = 3;
									AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);
								}
							}
							else
							if(tmpTouchNameMain == "btMapArena")
							{
								if(missionUnlock >= 4)
								{	
									missionActiveIndex = 4;
									AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero, GlobalVar.soundVolume);
								}
							}
							else
							if(tmpTouchNameMain == "btMapBack")
							{	
								setMoveTo(camPointUp);
								setMoveToNext(camPointMain);	
								speedCamMove = 4;
								
								deactiveMissionMode();		
								
								AudioSource.PlayClipAtPoint(sf_backToMain, Vector3.zero, GlobalVar.soundVolume);
							}
							else
							if(tmpTouchNameMain == "btBackCredits")
							{	
								if(isCreditsMode)
								{
									setMoveTo(camPointUp);
									setMoveToNext(camPointMain);	
									speedCamMove = 4;
								
									isCreditsMode = false;
									StopCoroutine("activeCreditsMode");
									deactiveCreditsMode();
								
									AudioSource.PlayClipAtPoint(sf_backToMain, Vector3.zero, GlobalVar.soundVolume);
								}
							}
							else
							if(tmpTouchNameMain == "TextBtGO")
							{
								if(missionActiveIndex == 0)
								{	
									StartCoroutine(changeScene("MissionTutorial"));
									PlayerPrefs.SetInt("continue", 0);	
									
									PlaytomicManager.ClickPlayTutorail();
								}
								else
								if(missionActiveIndex == 1)
								{
									StartCoroutine(changeScene("CutSceneMission1"));
									PlayerPrefs.SetInt("continue", 0);	
									
									PlaytomicManager.ClickPlayMission1();
								}
								else
								if(missionActiveIndex == 2)
								{
									StartCoroutine(changeScene("CutSceneMission2"));		
									PlayerPrefs.SetInt("continue", 0);	
									
									PlaytomicManager.ClickPlayMission2();
								}
								else
								if(missionActiveIndex == 3)
								{
									StartCoroutine(changeScene("CutSceneMission3"));
									PlayerPrefs.SetInt("continue", 0);	
									
									PlaytomicManager.ClickPlayMission3();
								}
								else
								if(missionActiveIndex == 4)
								{
									StartCoroutine(changeScene("MissionArena"));		
									PlayerPrefs.SetInt("continue", 0);	
									
									PlaytomicManager.ClickPlayArena();
								}								
							
								AudioSource.PlayClipAtPoint(sf_button, Vector3.zero, GlobalVar.soundVolume);
							}
							else
							if(tmpTouchNameMain == "btContinueYes")
							{
								if(PlayerPrefs.GetInt("continue") == 1)
								{	
									PlayerPrefs.SetInt("continue", 0);
									StartCoroutine(changeScene(PlayerPrefs.GetString("continueMission")));
									AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
									
									PlaytomicManager.ClickContinue();
								}
							}	
							else
							if(tmpTouchNameMain == "btContinueNo")
							{
								if(PlayerPrefs.GetInt("continue") == 1)
								{	
									bgContinue.renderer.enabled = false;
									bgContinue.collider.enabled = false;
									showTxtContinue.gameObject.SetActive(false);
									btContinueYes.gameObject.SetActive(false);
									btContinueNo.gameObject.SetActive(false);
								
									AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
								}
							}
						}
					}
				}
			}
		}
		
		// On the main pose, the first Escape opens the quit popup and skips the return block. A
		// second Escape closes the popup, then runs the return block, which deactivates the panels
		// without moving the camera because the queued pose is already main. Away from main,
		// Escape returns the camera there, deactivates both panels and the achievements, and stops
		// all coroutines, including a pending changeScene.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Exact Vector3 comparison. It matches because camMovePosNext is copied from this same
			// transform's position, as long as camPointMain has not moved since.
			if(camMovePosNext.Equals(camPointMain.position))
			{
				if(!popupAskQuitActive)
				{	
					popupAskQuitActive = true;
					
					for(int i = 0; i < popupAskQuit.Length; i++)
					{
						popupAskQuit[i].gameObject.SetActive(true);
					}
				}
				else
				{
					popupAskQuitActive = false;
					
					for(int i = 0; i < popupAskQuit.Length; i++)
					{
						popupAskQuit[i].gameObject.SetActive(false);
					}
				}
			}
			
			if(!popupAskQuitActive)
			{		
				if(!camPointMain.position.Equals(camMovePosNext))
				{
					setMoveTo(camPointUp);
					setMoveToNext(camPointMain);	
				}
				speedCamMove = 4;
				
				
				deactiveMissionMode();
				deactiveCreditsMode();
				// GameObject.Find returns null when no object has this name, so this call needs an
				// object named Achivement in the scene.
				GameObject.Find("Achivement").SendMessage("mesBack");
				StopAllCoroutines();
			}
			AudioSource.PlayClipAtPoint(sf_backToMain, Vector3.zero, GlobalVar.soundVolume);
		}
		
	}
	
	/// <summary>
	/// Same return to the main pose as Escape, but it leaves the panels and coroutines as they are.
	/// The route through Up is set only when main is not already the queued pose.
	/// </summary>
	void messageBack(){
		if(!camPointMain.position.Equals(camMovePosNext))
		{
			setMoveTo(camPointUp);
			setMoveToNext(camPointMain);	
		}
		speedCamMove = 4;
	}
	
	/// <summary>
	/// Sets the pose the camera eases toward right away.
	/// </summary>
	void setMoveTo(Transform _transform){
		camMovePos = _transform.position;
		camMoveRotation = _transform.rotation;		
	}
	
	/// <summary>
	/// Sets the pose that fix() promotes once the camera reaches Up.
	/// </summary>
	void setMoveToNext(Transform _transform){
		camMovePosNext = _transform.position;
		camMoveRotationNext = _transform.rotation;			
	}
	
	/// <summary>
	/// While the camera is within 0.2 units of Up, it promotes the queued pose and sets speed 4. It
	/// does this on every such frame, which reassigns the same values. A destination of main also
	/// restores alpha 1 so the menu fades back in.
	/// </summary>
	void fix(){
		if(isMoveTo)
		{
			if(Vector3.Distance(mainCam.transform.position, camPointUp.position) < 0.2f)
			{
				camMovePos = camMovePosNext;
				camMoveRotation = camMoveRotationNext;	
				
				speedCamMove = 4;
				
				if(camMovePosNext.Equals(camPointMain.position))
				{
					fadeColor.a = 1;
				}
			}
		}
		else
		{
			// The camera starts at Up, so without this gate the swap would run at once and raise
			// the speed from 0.5 to 4 during the opening descent.
			if(Vector3.Distance(mainCam.transform.position, camPointUp.position) > 1)
			{
				isMoveTo = true;		
			}
		}
	}
	
	/// <summary>
	/// Brings the menu back by restoring the target alpha. It keeps the current fade speed.
	/// </summary>
	public void SetUIEnable(){
		fadeColor.a = 1;
	}
	
	/// <summary>
	/// Hides the menu at fade speed 4. updateRenderGui disables its colliders on the next frame.
	/// </summary>
	public void SetUIUnEnable(){
		fadeColor.a = 0;
		speedFadeAlpha = 4;
	}
	
	/// <summary>
	/// Eases each item's color toward fadeColor. At speed 7 and 60 fps the alpha keeps about 88% of
	/// its gap per frame, so a fade from 1 reaches about 0.08 after 20 frames.
	/// </summary>
	void updateRenderGui(){
		
		menuLogo.renderer.material.color 		= Color.Lerp(menuLogo.renderer.material.color, 		fadeColor, Time.deltaTime * speedFadeAlpha);
		menuPlay.renderer.material.color 		= Color.Lerp(menuPlay.renderer.material.color, 			fadeColor, Time.deltaTime * speedFadeAlpha);
		menuAchive.renderer.material.color 		= Color.Lerp(menuAchive.renderer.material.color, 		fadeColor, Time.deltaTime * speedFadeAlpha);
		menuCredits.renderer.material.color 	= Color.Lerp(menuCredits.renderer.material.color, 		fadeColor, Time.deltaTime * speedFadeAlpha);
		menuSound.renderer.material.color 		= Color.Lerp(menuSound.renderer.material.color, 		fadeColor, Time.deltaTime * speedFadeAlpha);		
		menuSoundMark.renderer.material.color 	= Color.Lerp(menuSoundMark.renderer.material.color, 	fadeColor, Time.deltaTime * speedFadeAlpha);
		
		if(menuLanguage != null)
		{
			menuLanguage.renderer.material.color 	= Color.Lerp(menuLanguage.renderer.material.color, 	fadeColor, Time.deltaTime * speedFadeAlpha);
		}

		if(touchActive)
		{
			// Tests the target alpha rather than the rendered one, so buttons go dead as soon as a
			// fade-out starts and come back as soon as a fade-in starts.
			if(fadeColor.a == 0)
			{
				// menu deactive
				foreach(Collider col in mainColliderMenu)
				{
					col.enabled = false;	
				}		
			}
			else
			{
				// menu active
				foreach(Collider col in mainColliderMenu)
				{
					// version is re-enabled inside the loop, so this happens only when
					// mainColliderMenu has at least one entry.
					col.enabled = true;	
					version.SetActive(true);
				}
			}
		}
		else
		{
			foreach(Collider col in mainColliderMenu)
			{
				col.enabled = false;	
			}	
		}
	}		
	
	/// <summary>
	/// Waits out most of the camera move, then tells the object named Achivement to show itself.
	/// </summary>
	IEnumerator activeAchivementMode(){
		yield return new WaitForSeconds(1.5f);
		
		GameObject.Find("Achivement").SendMessage("activeAchivement");
	}

	/// <summary>
	/// Disables the play colliders first so GO cannot be pressed twice. It fades in the overlay for
	/// the current language over 1 s, fades out the music, then loads the scene after 1 s of scaled
	/// time.
	/// </summary>
	IEnumerator changeScene(string nameScene){
		
		foreach(Collider col in playColliderMenu)
		{
			col.enabled = false;	
		}
		
		// The as-cast yields null if the entry is not a Texture2D.
		iTween.CameraFadeAdd(overScreenTexture[(int)LocalizeManager.language] as Texture2D);
        iTween.CameraFadeTo(1, 1);
		
		GameObject.Find("SoundControl").SendMessage("fadeOutSound");
		
		yield return new WaitForSeconds(1f);
		
		Application.LoadLevel(nameScene);
	}	
	
	
	/// <summary>
	/// Resets the mission screen to hidden and reloads missionUnlock. A language other than En or
	/// Cn keeps the current map texture.
	/// </summary>
	void initMissionMode(){
		
		
		missionUnlock = PlayerPrefs.GetInt("missionUnlock");
		
		if(LocalizeManager.language == Language.En)
		{
			matMap.mainTexture = textureMap[PlayerPrefs.GetInt("missionUnlock")];
		}
		else
		if(LocalizeManager.language == Language.Cn)
		{
			matMap.mainTexture = textureMapCN[PlayerPrefs.GetInt("missionUnlock")];
		}
		

		foreach(Transform tran in missionTagName)
		{
			tran.renderer.enabled = false;
		}
		
		foreach(Collider col in playColliderMenu)
		{
			col.enabled = false;	
		}
				              
		// The tag pulse in updateMissionMode is computed around this base scale.
		scaleTagOrigin = Vector3.one;
			
		playColliderMenu[5].enabled = false;
		playColliderMenu[5].renderer.enabled = false;
				
		missionBar.GetComponent<UITexture>().enabled = false;
		
		textShowMissionDetail.text = string.Empty;
		
		textBtGO.collider.enabled = false;
		textBtGO.text = string.Empty;
		
		bgContinue.renderer.enabled = false;
		bgContinue.collider.enabled = false;
		showTxtContinue.gameObject.SetActive(false);
		btContinueYes.gameObject.SetActive(false);
		btContinueNo.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs after the camera move. It clears the selection and enables the panel and its colliders,
	/// then disables GO's collider again so GO stays inactive until a map is picked.
	/// </summary>
	IEnumerator activeMissionMode(){
		
		yield return new WaitForSeconds(1.5f);
		
		isActiveMissionMode = true;
		
		missionActiveIndex = -1;
		
		playColliderMenu[5].enabled = true;
		playColliderMenu[5].renderer.enabled = true;
		missionBar.GetComponent<UITexture>().enabled = true;
		
		foreach(Collider col in playColliderMenu)
		{
			col.enabled = true;	
		}
		

		if(LocalizeManager.language == Language.En)
		{
			textShowMissionDetail.text = "Select Mission Map";
		}
		else
		if(LocalizeManager.language == Language.Cn)
		{
			textShowMissionDetail.text = "选择任务地图";
		}		
		
	
		textBtGO.collider.enabled = false;
		textBtGO.text = string.Empty;
		
		
		// The continue prompt appears only while a continue point is saved.
		if(PlayerPrefs.GetInt("continue") == 1)
		{
			bgContinue.renderer.enabled = true;
			bgContinue.collider.enabled = true;
			showTxtContinue.gameObject.SetActive(true);
			btContinueYes.gameObject.SetActive(true);
			btContinueNo.gameObject.SetActive(true);
		
		}
		
	}	
	
	/// <summary>
	/// Runs each frame while the mission panel is active. It nudges the GO label and, once a map is
	/// selected, rewrites the detail text and pulses that map's tag.
	/// </summary>
	void updateMissionMode(){
		
		if(isActiveMissionMode)
		{
			
			// Splits each 0.4 s cycle into halves. For the first 0.2 s the label eases toward an
			// offset of right/40, and for the rest it eases back to rest, which gives a small
			// jitter.
			if(Time.time % 0.4f < 0.2f)
			{
				textBtGO.transform.position = Vector3.Lerp(textBtGO.transform.position, textBtGOTmpPos + textBtGO.transform.right/40, Time.deltaTime * 5);
			}
			else
			{
				textBtGO.transform.position = Vector3.Lerp(textBtGO.transform.position, textBtGOTmpPos, Time.deltaTime * 2);
			}
			
			if(missionActiveIndex != -1)
			{
				if(missionActiveIndex == 0)
				{
					if(LocalizeManager.language == Language.En)
					{
						textShowMissionDetail.text = "Mission Tutorial";
					}
					else
					if(LocalizeManager.language == Language.Cn)
					{
						textShowMissionDetail.text = "任务指导";
					}				
					
				
					// The text and the GO collider are rewritten every frame while a map is
					// selected.
					textBtGO.collider.enabled = true;
					textBtGO.text = "GO>";
		
					
				}
				else
				if(missionActiveIndex == 1)
				{
					if(LocalizeManager.language == Language.En)
					{
						textShowMissionDetail.text = "Mission 1 Forest";
					}
					else
					if(LocalizeManager.language == Language.Cn)
					{
						textShowMissionDetail.text = " 任务1  丛林";
					}					
					
				
					textBtGO.collider.enabled = true;
					textBtGO.text = "GO>";				
				}
				else
				if(missionActiveIndex == 2)
				{
					if(LocalizeManager.language == Language.En)
					{
						textShowMissionDetail.text = "Mission 2 Snow Valley";
					}
					else
					if(LocalizeManager.language == Language.Cn)
					{
						textShowMissionDetail.text = "任务2 雪谷";
					}						
					
				
					textBtGO.collider.enabled = true;
					textBtGO.text = "GO>";				
				}
				else
				if(missionActiveIndex == 3)
				{
					if(LocalizeManager.language == Language.En)
					{
						textShowMissionDetail.text = "Mission 3 Graveyard";
					}
					else
					if(LocalizeManager.language == Language.Cn)
					{
						textShowMissionDetail.text = "任务3  墓地";
					}					
			
					textBtGO.collider.enabled = true;
					textBtGO.text = "GO>";				
				}
				else
				if(missionActiveIndex == 4)
				{
					if(LocalizeManager.language == Language.En)
					{
						textShowMissionDetail.text = "Mission Arena";
					}
					else
					if(LocalizeManager.language == Language.Cn)
					{
						textShowMissionDetail.text = "任务 竞技场";
					}

					textBtGO.collider.enabled = true;
					textBtGO.text = "GO>";				
				}
				
				// Hides every tag, then shows only the selected one. missionTagName therefore
				// needs at least 5 entries.
				foreach(Transform tran in missionTagName)
				{
					tran.renderer.enabled = false;
				}
				
				missionTagName[missionActiveIndex].renderer.enabled = true;
				// With a base of one, the scale is 1.5 + sin(15t)/10 on each axis, swinging
				// between 1.4 and 1.6 about every 0.42 s.
				missionTagName[missionActiveIndex].localScale = scaleTagOrigin + (scaleTagOrigin/2 + Vector3.one * (Mathf.Sin(Time.time * 15) / 10));
			}
		}
	}
		
	/// <summary>
	/// Hides the panel like initMissionMode, and also clears the active flag and the selection. It
	/// does not reload missionUnlock.
	/// </summary>
	void deactiveMissionMode(){
		isActiveMissionMode = false;
		
		missionActiveIndex = -1;
		
		playColliderMenu[5].enabled = false;
		playColliderMenu[5].renderer.enabled = false;
		
		foreach(Transform tran in missionTagName)
		{
			tran.renderer.enabled = false;
		}
		
		foreach(Collider col in playColliderMenu)
		{
			col.enabled = false;	
		}
		
		missionBar.GetComponent<UITexture>().enabled = false;
		
		textShowMissionDetail.text = string.Empty;
		
		textBtGO.collider.enabled = false;
		textBtGO.text = string.Empty;
		
		bgContinue.renderer.enabled = false;
		bgContinue.collider.enabled = false;
		showTxtContinue.gameObject.SetActive(false);
		btContinueYes.gameObject.SetActive(false);
		btContinueNo.gameObject.SetActive(false);
		
	}
	
	
	/// <summary>
	/// After 1 s, places the credits at their start position in world space and starts the scroll.
	/// </summary>
	IEnumerator activeCreditsMode(){		
		yield return new WaitForSeconds(1);
		
		isActiveCredits = true;
		credits.transform.position = new Vector3(0.2f, 0, 3.7f);
	}

	void updateCredits(){		
		if(isActiveCredits)
		{
			// Adds the credits' world-space up direction, scaled by deltaTime, to their local
			// position. The credits move one unit per second along that axis.
			credits.transform.localPosition += credits.transform.up * Time.deltaTime;
			
			// Once past local y 38, they jump back to the world position used when parked, so the
			// scroll loops.
			if(credits.transform.localPosition.y > 38)
			{
				credits.transform.position = new Vector3(0.2f, -2, 3.7f);
			}
		}				
	}

	/// <summary>
	/// Parks the credits and stops the scroll. A pending activeCreditsMode has to be stopped
	/// separately, which the back button and Escape handling both do.
	/// </summary>
	void deactiveCreditsMode(){
		credits.transform.position = new Vector3(0.2f, -2, 3.7f);
		isActiveCredits = false;
	}
}
