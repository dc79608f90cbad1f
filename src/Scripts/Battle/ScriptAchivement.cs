/*
 * Runs an achievement viewer screen with three modes (medals, monsters, swords), each a list of
 * entries paged with next and back buttons. While the screen is shown, Update spins and grows the
 * three icon groups and text labels, then turns mouse or touch press-and-release pairs into button
 * actions by raycasting through camAchive and comparing collider names. Mode and page changes go
 * through activeAchivement, which rebuilds the whole screen from the static indices and
 * PlayerPrefs progress values. deaciveAchivement hides everything and turns off the camera; Awake
 * calls it, so the screen starts hidden and Update ignores input until activeAchivement has run.
 */
using UnityEngine;

/// <summary>
/// Every array and label below is set in the Inspector; the code indexes the arrays with fixed
/// numbers, so their sizes and order must match the comments beside them.
/// </summary>
public class ScriptAchivement : MonoBehaviour {

	/// <summary>
	/// Used both to cast input rays and as the on/off switch for drawing the screen:
	/// activeAchivement enables it and deaciveAchivement disables it.
	/// </summary>
	public Camera camAchive;
	/// <summary>
	/// Update spins index 0 back and forth, index 1 at half speed and index 2 at full speed, and
	/// all three are scaled up from 0.01 toward one after each rebuild.
	/// </summary>
	public Transform[] groupAchive;				// 0-Group_Medel, 1-Group_Monster, 2-Group_Sword
	
	/// <summary>
	/// Indexed directly by indexMedelAchivement, which is clamped to 0..13, so this array needs at
	/// least 14 entries or activeAchivement throws when it shows the selected icon.
	/// </summary>
	public Transform[] medel;
	/// <summary>
	/// Indexed by indexMonsterAchivement, which is clamped to 0..11, so at least 12 entries are
	/// needed.
	/// </summary>
	public Transform[] monster;
	/// <summary>
	/// Indexed by indexSwordAchivement, which is clamped to 0..7, so at least 8 entries are needed.
	/// </summary>
	public Transform[] sword;
	
	/// <summary>
	/// Only element 0 has its collider switched on and off as well as its renderer, so while the
	/// screen is shown it is a raycast target; a press on it matches no button name and does
	/// nothing.
	/// </summary>
	public Renderer[] bgAchivement;				// 0-BlackBorder, 1-MuraQuadAchive, 2-AchiveTable
	/// <summary>
	/// Shown and hidden as a group; Update identifies them by the collider names btModeMedel,
	/// btModeMonster and btModeSword, not by their position in this array.
	/// </summary>
	public Transform[] btMode;					// 0-BT_Medel, 1-BT_Monster, 2-BT_Sword
	
	/// <summary>
	/// Entries 0 to 2 are turned on together whenever the screen is rebuilt, while only one of
	/// entries 3 to 5 is on at a time: the one at 3 plus indexModeAchivement.
	/// </summary>
	public Renderer[] activeModeStatus;			// 0-mode1Stat,1-mode2Stat,2-mode3Stat,3-activeMode1 ,4-activeMode2 ,5-activeMode3
	/// <summary>
	/// Each collider is matched by name (btIndexNext, btIndexBack) in Update; activeAchivement
	/// hides btBack on the first entry of a mode and btNext on the last.
	/// </summary>
	public Transform btNext,btBack;
	
	/// <summary>
	/// Title label; its colour is yellow when the entry is earned and white when it is not.
	/// </summary>
	public UILabel TxtAchivementName;
	/// <summary>
	/// Condition text; for counter entries it includes the live PlayerPrefs count, such as 42/150.
	/// </summary>
	public UILabel TxtDetail;
	/// <summary>
	/// Reward text, split over two labels; both turn green when the entry is earned.
	/// </summary>
	public UILabel TxtGetAchivement1, TxtGetAchivement2;
	
	// 0-Medel, 1-Monster, 2-Sword
	private static int indexMedelAchivement      = 0;
	private static int indexMonsterAchivement    = 0;
	private static int indexSwordAchivement      = 0;
	
	/// <summary>
	/// Selects the mode: 0 medals, 1 monsters, 2 swords. It decides which icon array, which index
	/// and which clamp bound the navigation buttons use.
	/// </summary>
	private static int indexModeAchivement       = 0;
	
	/// <summary>
	/// Gate for all of Update; it is true only between activeAchivement and deaciveAchivement.
	/// </summary>
	private bool isActiveAchivement = false;
	
	/// <summary>
	/// Name of the collider under the pointer when the press began; a release only triggers an
	/// action if it lands on a collider with the same name, so dragging off a button cancels it.
	/// </summary>
	private string tmpTouchName = string.Empty;
	
	/// <summary>
	/// Reset to 1.5 on every rebuild and advanced by frame time while shown; Update uses it only as
	/// the input to Mathf.Sin for the medal group's swing.
	/// </summary>
	private float timer = 1.5f;
	
	/// <summary>
	/// Sound effects played at the world origin at GlobalVar.soundVolume: sf_openMode on mode
	/// buttons, sf_click on paging, sf_backToMain on leaving.
	/// </summary>
	public AudioClip sf_click, sf_openMode, sf_backToMain;
	/// <summary>
	/// Swapped into each icon material's _ToonShade texture slot: goldShade for earned entries,
	/// blackShade for the rest.
	/// </summary>
	public Texture2D goldShade,blackShade;
	// Use this for initialization
	
	void Awake() {
		// Hides every part of the screen and turns the camera off before the first frame, so
		// nothing is drawn or clickable until activeAchivement runs.
		deaciveAchivement();
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing below runs while the screen is hidden, including input handling, so the buttons
		// do nothing until the screen is shown.
		if(isActiveAchivement) {
			// Starting from 1.5, Sin(timer) begins near 1 and later turns negative, so the medal
			// group swings back and forth instead of turning one way.
			timer += Time.deltaTime;
			// The turn amount is Sin(timer) times frame time divided by 1.75, so its sign follows
			// the sine and it never exceeds dt/1.75 in size.
			groupAchive[0].RotateAround( Vector3.up, Mathf.Sin(timer) *Time.deltaTime/1.75f );
			// Steady turn at half the rate of the sword group.
			groupAchive[1].RotateAround( Vector3.up, Time.deltaTime/2 );
			groupAchive[2].RotateAround( Vector3.up, Time.deltaTime );
			// Each frame moves the scale a fixed share of the remaining distance toward one. For
			// example, from 0.01 at 60 fps the factor is about 0.016*5=0.08, so the next scale is
			// 0.01+0.99*0.08≈0.089, and growth slows as it nears one.
			foreach(Transform zoomIn in groupAchive) {
				zoomIn.localScale = Vector3.Lerp(zoomIn.localScale,Vector3.one, Time.deltaTime *5f);
			}
			// The labels ease toward their own fixed target scales at twice the group rate,
			// starting from the 0.01 that activeAchivement sets.
			TxtAchivementName.transform.localScale = Vector3.Lerp(TxtAchivementName.transform.localScale, Vector3.one * 0.00429f,Time.deltaTime *10f);
			TxtDetail.transform.localScale = Vector3.Lerp(TxtDetail.transform.localScale, Vector3.one * 0.005802664f, Time.deltaTime *10f);
			TxtGetAchivement1.transform.localScale= Vector3.Lerp(TxtGetAchivement1.transform.localScale, Vector3.one * 0.0048f,Time.deltaTime *10f);
			TxtGetAchivement2.transform.localScale= Vector3.Lerp(TxtGetAchivement2.transform.localScale, Vector3.one * 0.0048f,Time.deltaTime *10f);
			
			#region -------------------------- Touch Control Function ----------------------------
			// The editor, web player and macOS player read the left mouse button; every other
			// platform reads touches instead.
			if(Application.isEditor || Application.isWebPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			// On press, remember what was hit; a press over empty space clears the name so that a
			// later release cannot match a stale button.
			if (Input.GetMouseButtonDown(0)) {
				RaycastHit hit;
				// The ray starts at the mouse position on camAchive and is limited to 20 units, so
				// colliders farther away are ignored.
				if (Physics.Raycast(camAchive.ScreenPointToRay(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0)), out hit, 20)) {
					tmpTouchName = hit.collider.name;
				}else{
					tmpTouchName = string.Empty;
				}
			}
			else if (Input.GetMouseButtonUp(0)) {
				RaycastHit hit;
				if (Physics.Raycast(camAchive.ScreenPointToRay(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0)), out hit, 20)) {
					Collider col = hit.collider;
					// Acts only when press and release hit colliders with the same name, which
					// also means two colliders sharing a name would count as one button.
					if(tmpTouchName == col.name) {
						if(tmpTouchName == "btModeMedel") {
							// The mode buttons set only the mode and leave the page indices
							// untouched, so each mode reopens on its own last page.
							indexModeAchivement = 0;
							activeAchivement();
							AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero ,GlobalVar.soundVolume);
						}else if(tmpTouchName == "btModeMonster") {
							indexModeAchivement = 1; 
							activeAchivement();
							AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero ,GlobalVar.soundVolume);
						}else if(tmpTouchName == "btModeSword") {
							indexModeAchivement = 2; 
							activeAchivement();
							AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero ,GlobalVar.soundVolume);
						}else if(tmpTouchName == "btIndexBack") {
							// Back decrements the current mode's page and then clamps it. For
							// example, on medal page 0 it becomes -1, hits the <= 0 test and
							// returns to 0.
							if(indexModeAchivement == 0) {
								indexMedelAchivement --;
								// The lower clamp is checked first; the upper clamp here can only
								// matter if the stored index was already past the end.
								if(indexMedelAchivement <= 0) {
									indexMedelAchivement = 0;
								}else if(indexMedelAchivement >= 13) {
									indexMedelAchivement = 13;
								}
							}else if(indexModeAchivement == 1) {
								indexMonsterAchivement --;
								if(indexMonsterAchivement <= 0) {
									indexMonsterAchivement = 0;
								}else if(indexMonsterAchivement >= 11) {
									indexMonsterAchivement = 11;
								}
							}else if(indexModeAchivement == 2) {
								indexSwordAchivement --;
								if(indexSwordAchivement <= 0) {
									indexSwordAchivement = 0;
								}else if(indexSwordAchivement >= 7) {
									indexSwordAchivement = 7;
								}			
							}
							// The screen is rebuilt after every page change, which also resets the
							// spin and zoom, so each new entry grows in from 0.01.
							activeAchivement();
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
						}else if(tmpTouchName == "btIndexNext") {
							// Next increments and clamps the same way. For example, on medal page
							// 13 it becomes 14, fails the <= 0 test, hits >= 13 and returns to 13.
							if(indexModeAchivement == 0) {
								indexMedelAchivement ++;
								if(indexMedelAchivement <= 0) {
									indexMedelAchivement = 0;
								}else if(indexMedelAchivement >= 13) {
									indexMedelAchivement = 13;
								}
							}else if(indexModeAchivement == 1) {
								// Monster paging stops at 11.
								indexMonsterAchivement ++;
								if(indexMonsterAchivement <= 0) {
									indexMonsterAchivement = 0;
								}else if(indexMonsterAchivement >= 11) {
									indexMonsterAchivement = 11;
								}
							}else if(indexModeAchivement == 2) {
								// Sword paging stops at 7.
								indexSwordAchivement ++;
								if(indexSwordAchivement <= 0) {
									indexSwordAchivement = 0;
								}else if(indexSwordAchivement >= 7) {
									indexSwordAchivement = 7;
								}			
							}
							// Redraws the new entry and updates which navigation buttons are
							// shown.
							activeAchivement();
							AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
						}else if(tmpTouchName == "btBack") {
							// Notifies the object named MainMenuControl before hiding;
							// GameObject.Find returns null when no such object exists, and the
							// SendMessage call would then throw before the screen is hidden.
							GameObject.Find("MainMenuControl").SendMessage("messageBack");
							// Hides the screen after the notification; Update stops handling input
							// from the next frame.
							deaciveAchivement();
							AudioSource.PlayClipAtPoint(sf_backToMain, Vector3.zero, GlobalVar.soundVolume);
						}
						
					}
				}
			}
			}else{
			
			// Touch input is handled only while exactly one finger is down; with two or more
			// fingers, presses and releases are ignored until only one remains.
			if(Input.touchCount == 1) {
				foreach(Touch tc in Input.touches) {
					// Same as a mouse press: record the collider name under the finger, or clear
					// it when the ray hits nothing within 20 units.
					if(tc.phase == TouchPhase.Began) {
						RaycastHit hit;
			    	    if (Physics.Raycast(camAchive.ScreenPointToRay(new Vector3(tc.position.x,tc.position.y,0)), out hit, 20)) {
							Collider col = hit.collider;
							tmpTouchName = col.name;
						}else{
							tmpTouchName = string.Empty;
						}
					}
					else if(tc.phase == TouchPhase.Ended) {
						RaycastHit hit;
			    	    if (Physics.Raycast(camAchive.ScreenPointToRay(new Vector3(tc.position.x,tc.position.y,0)), out hit, 20)) {
							Collider col = hit.collider;
							// The branches below repeat the mouse handling one for one, including
							// the clamp bounds 13, 11 and 7.
							if(tmpTouchName == col.name) {
								if(tmpTouchName == "btModeMedel") {
									indexModeAchivement = 0; 
									activeAchivement();
									AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero ,GlobalVar.soundVolume);
								}else if(tmpTouchName == "btModeMonster") {
									indexModeAchivement = 1; 
									activeAchivement();
									AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero ,GlobalVar.soundVolume);
								}else if(tmpTouchName == "btModeSword") {
									indexModeAchivement = 2; 
									activeAchivement();
									AudioSource.PlayClipAtPoint(sf_openMode, Vector3.zero ,GlobalVar.soundVolume);
								}else if(tmpTouchName == "btIndexBack") {
									// Back on touch, with the same clamp to 0 as the mouse path.
									if(indexModeAchivement == 0) {
										indexMedelAchivement --;
										if(indexMedelAchivement <= 0) {
											indexMedelAchivement = 0;
										}else if(indexMedelAchivement >= 13) {
											indexMedelAchivement = 13;
										}
									}else if(indexModeAchivement == 1) {
										indexMonsterAchivement --;
										if(indexMonsterAchivement <= 0) {
											indexMonsterAchivement = 0;
										}else if(indexMonsterAchivement >= 11) {
											indexMonsterAchivement = 11;
										}
									}else if(indexModeAchivement == 2) {
										indexSwordAchivement --;
										if(indexSwordAchivement <= 0) {
											indexSwordAchivement = 0;
										}else if(indexSwordAchivement >= 7) {
											indexSwordAchivement = 7;
										}			
									}
									activeAchivement();
									AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
								}else if(tmpTouchName == "btIndexNext") {
									// Next on touch, with the same per-mode upper bounds as the
									// mouse path.
									if(indexModeAchivement == 0) {
										indexMedelAchivement ++;
										if(indexMedelAchivement <= 0) {
											indexMedelAchivement = 0;
										}else if(indexMedelAchivement >= 13) {
											indexMedelAchivement = 13;
										}
									}else if(indexModeAchivement == 1) {
										indexMonsterAchivement ++;
										if(indexMonsterAchivement <= 0) {
											indexMonsterAchivement = 0;
										}else if(indexMonsterAchivement >= 11) {
											indexMonsterAchivement = 11;
										}
									}else if(indexModeAchivement == 2) {
										indexSwordAchivement ++;
										if(indexSwordAchivement <= 0) {
											indexSwordAchivement = 0;
										}else if(indexSwordAchivement >= 7) {
											indexSwordAchivement = 7;
										}			
									}
									activeAchivement();
									AudioSource.PlayClipAtPoint(sf_click, Vector3.zero, GlobalVar.soundVolume);
								}else if(tmpTouchName == "btBack") {
									// The same MainMenuControl lookup as the mouse path, with the
									// same null behaviour if that object is absent.
									GameObject.Find("MainMenuControl").SendMessage("messageBack");
									deaciveAchivement();
									AudioSource.PlayClipAtPoint(sf_backToMain, Vector3.zero, GlobalVar.soundVolume);
								}
							}
						}
					}
				}
			}
			
			}
			#endregion
		}
	}
	
	/// <summary>
	/// Hides the screen only; unlike the btBack button path, it neither calls messageBack on
	/// MainMenuControl nor plays a sound.
	/// </summary>
	private void mesBack() {
		deaciveAchivement();
	}
	
	/// <summary>
	/// Rebuilds the whole screen for the current mode and page: it resets the animation, shows the
	/// frame and mode buttons, shows one icon with a gold or black shade, fills the three labels
	/// from PlayerPrefs and the current language, then sets which navigation buttons and mode
	/// markers are visible.
	/// </summary>
	private void activeAchivement() {
		// Turns the camera and the Update gate on first, so the very next frame both animates and
		// accepts input.
		camAchive.enabled = true;
		isActiveAchivement = true;
		// Resets the swing so that every rebuild starts the medal sine at the same phase.
		timer = 1.5f;
		
		// All three groups restart facing 180 degrees about world up, so each new page starts its
		// spin from the same pose.
		groupAchive[0].rotation = Quaternion.AngleAxis(180f,Vector3.up);
		groupAchive[1].rotation = Quaternion.AngleAxis(180f,Vector3.up);
		groupAchive[2].rotation = Quaternion.AngleAxis(180f,Vector3.up);
		// Shrinks everything to 0.01 so that Update's lerp makes it grow back in.
		foreach(Transform zoomIn in groupAchive) {
			zoomIn.localScale = Vector3.one * 0.01f;
		}
		TxtAchivementName.transform.localScale = Vector3.one * 0.01f;
		TxtDetail.transform.localScale = Vector3.one * 0.01f;
		TxtGetAchivement1.transform.localScale= Vector3.one * 0.01f;
		TxtGetAchivement2.transform.localScale= Vector3.one * 0.01f;
		
		// Label objects are turned on here and off in deaciveAchivement; the active property
		// switches the whole object.
		TxtAchivementName.gameObject.active = true;
		TxtDetail.gameObject.active = true;
		TxtGetAchivement1.gameObject.active = true;
		TxtGetAchivement2.gameObject.active = true;
		// Text is cleared first, so with any language other than En or Cn the switches below leave
		// the labels empty rather than showing the previous entry's text.
		TxtAchivementName.text = string.Empty;
		TxtDetail.text = string.Empty;
		TxtGetAchivement1.text = string.Empty;
		TxtGetAchivement2.text = string.Empty;
		
		// Background element 0 gets its collider back as well as its renderer, matching what
		// deaciveAchivement turned off.
		bgAchivement[0].renderer.enabled = true;
		bgAchivement[0].collider.enabled = true;
		bgAchivement[1].renderer.enabled = true;
		bgAchivement[2].renderer.enabled = true;
		
		// Mode buttons are always shown while the screen is open, whatever the mode.
		foreach(Transform bt in btMode) {
			bt.renderer.enabled = true;
			bt.collider.enabled = true;
		}
		
		// Set Achivement Medels
	    foreach(Transform medelIcon in medel) {
			medelIcon.renderer.enabled = false;
		}
		foreach(Transform monsterIcon in monster) {
			monsterIcon.renderer.enabled = false;
		}
		foreach(Transform swordIcon in sword) {
			swordIcon.renderer.enabled = false;
		}
		
		// Set Achivement actived models
		
		if(indexModeAchivement == 0) {
			switch(indexMedelAchivement) {
			case 0:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Flag entries count as earned only when the stored value is exactly 1;
				// PlayerPrefs.GetInt returns 0 for a key that was never saved, so such an entry
				// shows as not earned.
				if(PlayerPrefs.GetInt("aComboRookie") == 1) {
					// Earned entries get the gold shade together with a yellow title and green
					// reward lines; the else branch sets black and white, so the colours from the
					// previous entry never carry over.
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				// Each label has its own language switch; only En and Cn are handled.
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Combo Rookie"; break;
				case Language.Cn:
					TxtAchivementName.text = "连击新秀";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Complete 100 Combos"; break;
				case Language.Cn:
					TxtDetail.text = "完成100个连击"; 
					break;
				}
				
				// Medal rewards use only the second reward line, so the first is set empty.
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Combo Duration Time +0.25 sec."; break;
				case Language.Cn:
					TxtGetAchivement2.text = "连击持续时间+0.25秒"; 
					break;
				}
				break;
			case 1:
				medel[indexMedelAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aComboMaster") == 1) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Combo Genius"; break;
				case Language.Cn:
					TxtAchivementName.text = "连击达人";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Complete 300 Combos"; break;
				case Language.Cn:
					TxtDetail.text = "完成300个连击"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Combo Duration Time +0.5 sec."; break;
				case Language.Cn:
					TxtGetAchivement2.text = "连击持续时间+0.5秒";
					break;
				}
				
				break;
			case 2:
				medel[indexMedelAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aYouRich") == 1) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Dollar Man"; break;
				case Language.Cn:
					TxtAchivementName.text = "富甲一方";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Collect the Money over than 3000"; break;
				case Language.Cn:
					TxtDetail.text = "收集金钱超过3000"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Money+1 when get Money."; break;
				case Language.Cn:
					TxtGetAchivement2.text = "得到金钱时额外+1"; 
					break;
				}
				
				break;
			case 3:
				medel[indexMedelAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aDodgeMaster") == 1) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Fly Like a Butterfly"; break;
				case Language.Cn:
					TxtAchivementName.text = "身轻如燕";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Clear the Mission without taking any hit"; break;
				case Language.Cn:
					TxtDetail.text = "不受任何伤害完成任务"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Character Defence + 3%"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "防御能力+3%";
					break;
				}
				
				break;
			case 4:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Counter entries compare with >= instead of == 1. For example, a stored 149 shows
				// black and a stored 150 or more shows gold.
				if(PlayerPrefs.GetInt("aSkillMaster") >= 150) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Skill Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "技能大师";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					// The live count is put into the condition text. For example, a stored 42
					// gives "Used Character Skill 42/150 times"; the count is shown as stored,
					// even above 150.
					TxtDetail.text = "Used Character Skill "+ PlayerPrefs.GetInt("aSkillMaster").ToString() + "/150 times"; break;
				case Language.Cn:
					TxtDetail.text = "使用人物技能 "+ PlayerPrefs.GetInt("aSkillMaster").ToString() + "/150 次"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Character Skill damage +10%"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "技能伤害+10%"; 
					break;
				}
				
				break;
			case 5:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Earned at 25 or more.
				if(PlayerPrefs.GetInt("aZombi") >= 25) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Zombie Hero"; break;
				case Language.Cn:
					TxtAchivementName.text = "僵尸英雄";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					// Shows the stored count out of 25.
					TxtDetail.text = "Died "+ PlayerPrefs.GetInt("aZombi").ToString() + "/25 times"; break;
				case Language.Cn:
					TxtDetail.text = "死亡 "+ PlayerPrefs.GetInt("aZombi").ToString() + "/25 次"; 
					break;
				}

				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Character Defence + 2%"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "防御能力 + 2%";
					break;
				}
				
				break;
			case 6:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Earned at 500 or more.
				if(PlayerPrefs.GetInt("aJumper") >= 500) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "The Grasshopper"; break;
				case Language.Cn:
					TxtAchivementName.text = "一飞冲天";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Jump "+ PlayerPrefs.GetInt("aJumper").ToString() + "/500 times"; break;
				case Language.Cn:
					TxtDetail.text = "跳跃 "+ PlayerPrefs.GetInt("aJumper").ToString() + "/500 次"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Gained Higher Jump"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "跳跃高度增加";
					break;
				}
				break;
			case 7:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Earned at 500 or more, the same bound as the previous page.
				if(PlayerPrefs.GetInt("aDashMaster") >= 500) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Sprinter"; break;
				case Language.Cn:
					TxtAchivementName.text = "冲击能手";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Dash "+ PlayerPrefs.GetInt("aDashMaster").ToString() + "/500 times"; break;
				case Language.Cn:
					TxtDetail.text = "前冲 "+ PlayerPrefs.GetInt("aDashMaster").ToString() + "/500 次"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Gained Longer Dash"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "前冲距离增加";
					break;
				}
				break;
			case 8:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Earned at 100 or more.
				if(PlayerPrefs.GetInt("aKnocker") >= 100) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Drunken Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "醉拳宗师";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Knockdown "+ PlayerPrefs.GetInt("aKnocker").ToString() + "/100 times"; break;
				case Language.Cn:
					TxtDetail.text = "击倒 "+ PlayerPrefs.GetInt("aKnocker").ToString() + "/100 次"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Defense +2%"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "防御能力 +2%"; 
					break;
				}
				
				break;
			case 9:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Earned at 1000 or more, the highest bound among the medal counters.
				if(PlayerPrefs.GetInt("aInstantTarget") >= 1000) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Last Man Standing"; break;
				case Language.Cn:
					TxtAchivementName.text = "终极悍将";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Taking "+ PlayerPrefs.GetInt("aInstantTarget").ToString() + "/1000 hits."; break;
				case Language.Cn:
					TxtDetail.text = "被击中 "+ PlayerPrefs.GetInt("aInstantTarget").ToString() + "/1000 次."; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Defense +3%"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "防御能力 +3%";
					break;
				}
				
				break;
			case 10:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Back to a flag entry: earned only when the stored value equals 1.
				if(PlayerPrefs.GetInt("aSwordMaster") == 1) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				#region Sword Master Details
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Sword Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "剑圣";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Clear the Mission without using Skill"; break;
				case Language.Cn:
					TxtDetail.text = "不适用技能完成任务"; 
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "Attack +10%"; break;
				case Language.Cn:
					TxtGetAchivement2.text = "攻击力 +10%";
					break;
				}
				
				#endregion
				break;
			case 11:
				medel[indexMedelAchivement].renderer.enabled = true;
				// The last three medal pages are flag entries and have no reward text, so both
				// reward lines stay empty and only the title colour shows whether they are earned.
				if(PlayerPrefs.GetInt("aWoodsman") == 1) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Woodsman"; break;
				case Language.Cn:
					TxtAchivementName.text = "丛林之子";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Clear The Forest World"; break;
				case Language.Cn:
					TxtDetail.text = "完成丛林世界任务";
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				// Cleared in every language, so a title and condition appear with no reward lines.
				TxtGetAchivement2.text = string.Empty;
				break;
			case 12:
				medel[indexMedelAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aSnowman") == 1) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Snowman"; break;
				case Language.Cn:
					TxtAchivementName.text = "冰雪王者";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Clear The Snow Mt. World"; break;
				case Language.Cn:
					TxtDetail.text = "完成雪山世界任务"; 
					break;
				}	
				
				TxtGetAchivement1.text = string.Empty;
				
				TxtGetAchivement2.text = string.Empty;
				break;
			case 13:
				medel[indexMedelAchivement].renderer.enabled = true;
				// Page 13 is the last medal page; at this index the navigation block below hides
				// btNext.
				if(PlayerPrefs.GetInt("aUnderTaker") == 1) {
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					medel[indexMedelAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "UnderTaker"; break;
				case Language.Cn:
					TxtAchivementName.text = "黑暗勇士";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Clear The Graveyard World"; break;
				case Language.Cn:
					TxtDetail.text = "完成墓地世界任务";
					break;
				}
				
				TxtGetAchivement1.text = string.Empty;
				
				TxtGetAchivement2.text = string.Empty;
				break;
			}
		}
		
		// Set active Monster Achivement Medel
		else if(indexModeAchivement == 1) {
			switch(indexMonsterAchivement) {
			case 0:
				monster[indexMonsterAchivement].renderer.enabled = true;
				// Earned at 150 or more kills; the three boss pages in this mode use 10.
				if(PlayerPrefs.GetInt("aHunM11") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Forest Guard Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "丛林守护大师";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					// For example, a stored 37 gives "Slay 37/150 Forest Guard" and stays black
					// until the count reaches 150.
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM11").ToString() +"/150 Forest Guard"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM11").ToString() + "/150 丛林守卫";
					break;
				}
				
				// In English the reward sentence runs across both lines; the Chinese text fits in
				// line one, which is why the Cn case clears line two below.
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+2, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉丛林守卫后 经验值+2金钱+1";
					break;
				}

				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Forest Guard."; break;
				case Language.Cn:
					// Cleared for Cn so that only the single-line reward shows.
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 1:
				monster[indexMonsterAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aHunM12") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Forest Gunner Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "丛林神枪手";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM12").ToString() +"/150 Forest Gunner"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM12").ToString() + "/150 丛林枪手";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+2, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉丛林枪手后 经验值+2金钱+1";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Forest Gunner."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 2:
				monster[indexMonsterAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aHunM13") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Forest Assasin Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "丛林刺客";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM13").ToString() +"/150 Forest Assasin"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM13").ToString() + "/150 丛林刺客";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+2, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉丛林刺客后 经验值+2金钱+1";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Forest Assasin."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 3:
				monster[indexMonsterAchivement].renderer.enabled = true;
				// Boss page: earned at 10 or more kills, and the reward text lists larger bonuses
				// than the regular monster pages.
				if(PlayerPrefs.GetInt("aHunM1B") >= 10) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Ancient Golem Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "巨人之师";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM1B").ToString() +"/10 Ancient Golem"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM1B").ToString() + "/10 远古巨人";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+10, Money+10"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉远古巨人后 经验值+10金钱+10";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Ancient Golem."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 4:
				monster[indexMonsterAchivement].renderer.enabled = true;
				// Regular monster pages continue with a threshold of 150.
				if(PlayerPrefs.GetInt("aHunM21") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Snow Bandit Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "雪魔克星";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM21").ToString() +"/150 Snow Bandit"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM21").ToString() + "/150 雪怪";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+3, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉雪怪后 经验值+3 金钱+1"; 
					break;
				}			
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Snow Bandit."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 5:
				monster[indexMonsterAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aHunM22") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Snow Warrior Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "雪地勇士";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM22").ToString() +"/150 Snow Warrior"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM22").ToString() + "/150 雪地战士";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+3, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉雪地战士后 经验值+3金钱+1";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Snow Warrior."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 6:
				monster[indexMonsterAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aHunM23") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Snow Sorcerer Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "智擒雪巫";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM23").ToString() +"/150 Snow Sorcerer"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM23").ToString() + "/150 雪巫";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp + 3 and Money + 1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉雪巫后 经验值+3金钱+1";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Snow Sorcerer."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 7:
				monster[indexMonsterAchivement].renderer.enabled = true;
				// Boss page with a threshold of 10.
				if(PlayerPrefs.GetInt("aHunM2B") >= 10) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "King Yeti Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "勇斗雪王";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM2B").ToString() +"/10 King Yeti"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM2B").ToString() + "/10 雪人王";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+15, Money+15"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉雪人王后 经验值+15 金钱+15";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down King Yeti."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 8:
				monster[indexMonsterAchivement].renderer.enabled = true;
				// Regular monster pages with a threshold of 150.
				if(PlayerPrefs.GetInt("aHunM31") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Skeleton Soldier Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "骷髅兵师";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM31").ToString() +"/150 Skeleton Soldier"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM31").ToString() + "/150 骷髅士兵";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+4, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉骷髅士兵后 经验值+4金钱+1";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Skeleton Soldier."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 9:
				monster[indexMonsterAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aHunM32") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Skeleton Archer Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "骷髅神射手";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM32").ToString() +"/150 Skeleton Archer"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM32").ToString() + "/150 骷髅射手";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+4, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉骷髅射手后 经验值+4 金钱+1";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down Skeleton Archer."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 10:
				monster[indexMonsterAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aHunM33") >= 150) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Skeleton Shaman Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "萨满之师";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM33").ToString() +"/150 Skeleton Shaman"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM33").ToString() + "/150 骷髅萨满";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+4, Money+1"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉骷髅散漫后 经验值+4金钱+1";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down the Skeleton Shaman."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 11:
				monster[indexMonsterAchivement].renderer.enabled = true;
				// Last monster page (11), a boss page with a threshold of 10; the navigation block
				// hides btNext here.
				if(PlayerPrefs.GetInt("aHunM3B") >= 10) {
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					monster[indexMonsterAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Lord Necromancer Master"; break;
				case Language.Cn:
					TxtAchivementName.text = "大战法王";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Slay "+ PlayerPrefs.GetInt("aHunM3B").ToString() +"/10 Lord Necromancer"; break;
				case Language.Cn:
					TxtDetail.text = "杀掉 "+ PlayerPrefs.GetInt("aHunM3B").ToString() + "/10 死灵法王";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Received Bonus Exp+20, Money+20"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "杀掉死灵法王后 经验值+20金钱+20";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "After slay down Lord Necromancer."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			}
		}
		
		// Set Active Sword Achivement Medel
		
		else if(indexModeAchivement == 2) {
			switch(indexSwordAchivement) {
			case 0:
				sword[indexSwordAchivement].renderer.enabled = true;
				// Earned only when the stored value equals 1.
				if(PlayerPrefs.GetInt("aSlayer") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Slayer"; break;
				case Language.Cn:
					TxtAchivementName.text = "杀手";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					// This condition text is fixed and shows no live count, unlike the medal and
					// monster counters.
					TxtDetail.text = "Character Level 10"; break;
				case Language.Cn:
					TxtDetail.text = "人物等级达到10级"; 
					break;
				}		
				
				// English splits the sentence across the two reward lines; Cn puts all of it in
				// line one.
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级为杀手之刃";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Slayer."; break;
				case Language.Cn:
					// Cleared for Cn, as on the monster pages.
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				break;
			case 1:
				sword[indexSwordAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aChampion") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Champion"; break;
				case Language.Cn:
					TxtAchivementName.text = "冠军";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Character Level 20"; break;
				case Language.Cn:
					TxtDetail.text = "人物等级达到20级"; 
					break;
				}	
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级为王者之剑";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Champion."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				break;
			case 2:
				sword[indexSwordAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aHero") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Hero"; break;
				case Language.Cn:
					TxtAchivementName.text = "英雄";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Character Level 25"; break;
				case Language.Cn:
					TxtDetail.text = "人物等级达到25级"; 
					break;
				}	
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级为英雄宝剑";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Hero."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 3:
				sword[indexSwordAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aDestroyer") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Destroyer"; break;
				case Language.Cn:
					TxtAchivementName.text = "毁灭者";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					// From this page on, the condition text names a fully upgraded stat instead of
					// a level.
					TxtDetail.text = "Atk is fully upgraded."; break;
				case Language.Cn:
					TxtDetail.text = "攻击能力完全升级"; 
					break;
				}	
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级为毁灭之刃";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Destroyer."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 4:
				sword[indexSwordAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aGuardian") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Guardian"; break;
				case Language.Cn:
					TxtAchivementName.text = "守卫者";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Def is fully upgraded."; break;
				case Language.Cn:
					TxtDetail.text = "防御能力完全升级"; 
					break;
				}	
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级为守卫者之剑";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Guardian."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 5:
				sword[indexSwordAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aWindRunner") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "WindRunner"; break;
				case Language.Cn:
					TxtAchivementName.text = "风行者";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Agi is fully upgraded."; break;
				case Language.Cn:
					TxtDetail.text = "敏捷性完全升级"; 
					break;
				}	
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级风行之刃";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Runner."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 6:
				sword[indexSwordAchivement].renderer.enabled = true;
				if(PlayerPrefs.GetInt("aBladeDancer") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "BladeDancer"; break;
				case Language.Cn:
					TxtAchivementName.text = "剑舞者";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Combo is fully upgraded."; break;
				case Language.Cn:
					TxtDetail.text = "连击完全升级"; 
					break;
				}	
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级为飞舞之刃";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Blade Dancer."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			case 7:
				sword[indexSwordAchivement].renderer.enabled = true;
				// Page 7 is the last sword page; the navigation block below hides btNext here.
				if(PlayerPrefs.GetInt("aTemplar") == 1) {
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", goldShade);
					TxtAchivementName.color = Color.yellow;
					TxtGetAchivement1.color = Color.green;
					TxtGetAchivement2.color = Color.green;
				}else{
					sword[indexSwordAchivement].renderer.material.SetTexture("_ToonShade", blackShade);
					TxtAchivementName.color = Color.white;
					TxtGetAchivement1.color = Color.white;
					TxtGetAchivement2.color = Color.white;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtAchivementName.text = "Templar"; break;
				case Language.Cn:
					TxtAchivementName.text = "圣堂武士";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtDetail.text = "Skill is fully upgraded."; break;
				case Language.Cn:
					TxtDetail.text = "技能完全升级"; 
					break;
				}	
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement1.text = "Character sword transform"; break;
				case Language.Cn:
					TxtGetAchivement1.text = "人物所用宝剑升级为武士之刃";
					break;
				}
				
				switch(LocalizeManager.language) {
				case Language.En:
					TxtGetAchivement2.text = "into Templar."; break;
				case Language.Cn:
					TxtGetAchivement2.text = string.Empty;
					break;
				}
				
				break;
			}
		}
		
		// 0-Medel, 1-Monster, 2-Sword
		if(indexModeAchivement == 0) {
			// First medal page: nothing to go back to.
			if(indexMedelAchivement == 0) {
				btBack.collider.enabled = false;
				btBack.renderer.enabled = false;
				btNext.collider.enabled = true;
				btNext.renderer.enabled = true;
			}else if(indexMedelAchivement == 13) {
				btBack.collider.enabled = true;
				btBack.renderer.enabled = true;
				btNext.collider.enabled = false;
				btNext.renderer.enabled = false;
			}else{
				btBack.collider.enabled = true;
				btBack.renderer.enabled = true;
				btNext.collider.enabled = true;
				btNext.renderer.enabled = true;
			}
		}else if(indexModeAchivement == 1) {
			// First monster page.
			if(indexMonsterAchivement == 0) {
				btBack.collider.enabled = false;
				btBack.renderer.enabled = false;
				btNext.collider.enabled = true;
				btNext.renderer.enabled = true;
			}else if(indexMonsterAchivement == 11) {
				btBack.collider.enabled = true;
				btBack.renderer.enabled = true;
				btNext.collider.enabled = false;
				btNext.renderer.enabled = false;
			}else{
				btBack.collider.enabled = true;
				btBack.renderer.enabled = true;
				btNext.collider.enabled = true;
				btNext.renderer.enabled = true;
			}
		}else if(indexModeAchivement == 2) {
			// First sword page.
			if(indexSwordAchivement == 0) {
				btBack.collider.enabled = false;
				btBack.renderer.enabled = false;
				btNext.collider.enabled = true;
				btNext.renderer.enabled = true;
			}else if(indexSwordAchivement == 7) {
				btBack.collider.enabled = true;
				btBack.renderer.enabled = true;
				btNext.collider.enabled = false;
				btNext.renderer.enabled = false;
			}else{
				btBack.collider.enabled = true;
				btBack.renderer.enabled = true;
				btNext.collider.enabled = true;
				btNext.renderer.enabled = true;
			}
		}else{
			btBack.collider.enabled = false;
			btBack.renderer.enabled = false;
			btNext.collider.enabled = false;
			btNext.renderer.enabled = false;
		}
		
		// Entries 0 to 2 are always on, and of 3 to 5 only the one at 3 plus the mode. For
		// example, with mode 1, i=3 gives 0≠1 (off), i=4 gives 1=1 (on) and i=5 gives 2≠1 (off).
		// The array needs at least six entries.
		for(int i=0 ; i<6; i++) {
			if(i < 3) {
				activeModeStatus[i].enabled = true;
			}else if(i-3 == indexModeAchivement) {
				activeModeStatus[i].enabled = true;
			}else{
				activeModeStatus[i].enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Undoes everything activeAchivement turns on; called from Awake, from the btBack press in
	/// both input paths and from mesBack.
	/// </summary>
	private void deaciveAchivement() {
		// With the camera off the screen is not drawn, and with the gate false Update stops
		// reading input.
		camAchive.enabled = false;
		isActiveAchivement = false;
		// All icons in every mode are hidden; the page indices are static and are left unchanged,
		// so reopening returns to the same pages.
		foreach(Transform medelIcon in medel) {
			medelIcon.renderer.enabled = false;
		}
		foreach(Transform monsterIcon in monster) {
			monsterIcon.renderer.enabled = false;
		}
		foreach(Transform swordIcon in sword) {
			swordIcon.renderer.enabled = false;
		}
		// The label objects are switched off as a whole, so their text and scale are not reset
		// here; activeAchivement clears and shrinks them again before showing them.
		TxtAchivementName.gameObject.active = false;
		TxtDetail.gameObject.active = false;
		TxtGetAchivement1.gameObject.active = false;
		TxtGetAchivement2.gameObject.active = false;
		// Background element 0 loses its collider too, so it no longer catches raycasts while the
		// screen is hidden.
		bgAchivement[0].renderer.enabled = false;
		bgAchivement[0].collider.enabled = false;
		bgAchivement[1].renderer.enabled = false;
		bgAchivement[2].renderer.enabled = false;
		
		// The mode buttons lose their colliders as well, so they cannot match a name in Update
		// even when the gate is open.
		foreach(Transform bt in btMode) {
			bt.renderer.enabled = false;
			bt.collider.enabled = false;
		}
		
		// Both navigation buttons are hidden here whatever the page; activeAchivement decides
		// again which to show the next time it runs.
		btBack.collider.enabled = false;
		btBack.renderer.enabled = false;
		btNext.collider.enabled = false;
		btNext.renderer.enabled = false;
		
		// Every mode marker, including the three that activeAchivement always turns on, is hidden.
		foreach(Renderer rb in activeModeStatus) {
			rb.renderer.enabled = false;
		}
	}
	
	
}
