/*
 * Animates tutorial pointer icons for the level-up and stat menus. Start stores each icon's
 * starting position or scale and hides every icon and label. activeIcon then shows at most one of
 * them. Update makes the level-up arrow bob sideways. OnGUI, only while Time.timeScale is 0,
 * pulses the scale of the visible icons around their stored sizes. stateTu is public and static
 * and is reset to 0 in Start.
 */
using UnityEngine;

public class ScriptTutorialIconControl : MonoBehaviour {
	public Transform iconArrowLvUp;
	Vector3 iconArrowLvUpPosTmp;
	public UILabel txtLvUp;
	float guiTime;
	public Transform iconSelectStat;
	Vector3 tmpScaleIconSelectStat;
	public UILabel txtSelectStat;
	public Transform iconBuy;
	Vector3 tmpScaleIconBuy;
	public Transform iconActive;
	Vector3 tmpScaleIconActive;
	public Transform iconClosePopup;
	public Transform iconCloseMenu;
	Vector3 tmpScaleIconCloseMenu;
	public static int stateTu = 0;
	
	void Start () {
		initLvUp();
		initSelectStat();
	}
	
	void Update () {
		updateLvUp();
		
	}
	
	// arrow lv up
	void initLvUp(){
		// Stored before any movement so the bob in updateLvUp swings around the arrow's starting
		// point instead of drifting.
		iconArrowLvUpPosTmp = iconArrowLvUp.position;
		iconArrowLvUp.renderer.enabled = false;
		txtLvUp.gameObject.active = false;

	}
	
	/// <summary>
	/// The target switches every 0.25 s of Time.time. It is the stored position, then a point a
	/// third of a unit back along the arrow's own right axis. Lerp by deltaTime*3 covers part of
	/// the gap each frame. This runs whether or not the arrow is visible. It stops while timeScale
	/// is 0, because Time.time and deltaTime stop then.
	/// </summary>
	void updateLvUp(){
		if(Time.time % 0.5f < 0.25f){
			iconArrowLvUp.position = Vector3.Lerp(iconArrowLvUp.position, iconArrowLvUpPosTmp, Time.deltaTime*3);
		}else{
			iconArrowLvUp.position = Vector3.Lerp(iconArrowLvUp.position, iconArrowLvUpPosTmp - iconArrowLvUp.right/3, Time.deltaTime*3);
		}
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Time.time does not advance while timeScale is 0, so guiTime is stepped by a fixed 0.03 per
	/// OnGUI call. When guiTime % 2 is below 1, each visible icon eases toward its stored scale;
	/// otherwise it eases toward that scale plus 0.2 on every axis.
	/// </summary>
	void OnGUI () {
		if(Time.timeScale == 0){
			guiTime += 0.03f;
			
			if(iconSelectStat.renderer.enabled){
				if(guiTime % 2f < 1){
					iconSelectStat.localScale = Vector3.Lerp(iconSelectStat.localScale, tmpScaleIconSelectStat, 3 * Time.deltaTime);
				}else{
					iconSelectStat.localScale = Vector3.Lerp(iconSelectStat.localScale, tmpScaleIconSelectStat + (Vector3.one/5), 3 * Time.deltaTime);
				}				
			}
			if(iconBuy.renderer.enabled){
				if(guiTime % 2f < 1){
					iconBuy.localScale = Vector3.Lerp(iconBuy.localScale, tmpScaleIconBuy, 0.03f);		
				}else{
					iconBuy.localScale = Vector3.Lerp(iconBuy.localScale, tmpScaleIconBuy + (Vector3.one/5), 3 * Time.deltaTime);
				}				
			}
			
			if(iconActive.renderer.enabled){
				if(guiTime % 2f < 1){
					iconActive.localScale = Vector3.Lerp(iconActive.localScale, tmpScaleIconActive, 0.03f);			
				}else{
					iconActive.localScale = Vector3.Lerp(iconActive.localScale, tmpScaleIconActive + (Vector3.one/5), 3 * Time.deltaTime);				
				}	
			}
			
			if(iconCloseMenu.renderer.enabled){
				if(guiTime % 2f < 1){
					iconCloseMenu.localScale = Vector3.Lerp(iconCloseMenu.localScale, tmpScaleIconCloseMenu, 0.03f);		
				}else{
					iconCloseMenu.localScale = Vector3.Lerp(iconCloseMenu.localScale, tmpScaleIconCloseMenu + (Vector3.one/5), 3 * Time.deltaTime);				
				}	
			}
		}
	}
	
	// tutorial select Stat
	void initSelectStat(){ 
		// The scales captured here are the base sizes OnGUI pulses around. They must be read
		// before any pulse changes them.
		iconSelectStat.renderer.enabled = false;
		txtSelectStat.gameObject.active = false;
		tmpScaleIconSelectStat = iconSelectStat.localScale;
		
		iconBuy.renderer.enabled = false;
		tmpScaleIconBuy = iconBuy.localScale;
		
		iconActive.renderer.enabled = false;
		tmpScaleIconActive = iconActive.localScale;
		
		iconClosePopup.renderer.enabled = false;
		
		iconCloseMenu.renderer.enabled = false;
		tmpScaleIconCloseMenu = iconCloseMenu.localScale;
		
		stateTu = 0;
	}
	//IconArrowLvUp, IconSelectState, IconBuy, IconActive, IconClosePopup, IconCloseMenu
	void activeIcon(int _index){
		// Hides every icon and label first, then shows only the one chosen by _index 1 to 6 in the
		// order of the list above. Any other index leaves everything hidden. iconClosePopup has no
		// stored scale and is not pulsed in OnGUI.
		iconArrowLvUp.renderer.enabled = false;
		txtLvUp.gameObject.active = false;
	
		iconSelectStat.renderer.enabled = false;
		txtSelectStat.gameObject.active = false;
		
		iconBuy.renderer.enabled = false;
		
		iconActive.renderer.enabled = false;
		
		iconClosePopup.renderer.enabled = false;
		
		iconCloseMenu.renderer.enabled = false;
		
		if(_index == 1){ // IconArrowLvUp
			iconArrowLvUp.renderer.enabled = true;
			txtLvUp.gameObject.active = true;

		}else if(_index == 2){ // IconSelectState
			iconSelectStat.renderer.enabled = true;
			txtSelectStat.gameObject.active = true;
		}else if(_index == 3){ // IconBuy
			iconBuy.renderer.enabled = true;
		}else if(_index == 4){ //IconActive
			iconActive.renderer.enabled = true;
		}else if(_index == 5){ // IconClosePopup
			iconClosePopup.renderer.enabled = true;
		}else if(_index == 6){ // IconCloseMenu
			iconCloseMenu.renderer.enabled = true;
		}
		
	}
	
	
	

}
