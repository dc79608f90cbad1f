/*
 * Runs a cutscene. The letterbox bars and the camera start out of place and ease back to their
 * rest poses. The dialogue lines stored on the ScriptCutSceneDialog object are then typed one
 * character at a time into a top or bottom label. Start records the rest poses and calls
 * initDialog, whose coroutine turns on showDialog three seconds later; from then on Update drives
 * updateName and updateDialog every frame. After the last line, a tap or the Skip button starts
 * changeScene, which sets isGoNextScene so Update pulls the bars away and fades the music before
 * the next scene loads.
 */
using UnityEngine;
using System.Collections;

public class ScriptBlackCut : MonoBehaviour {
	public Transform[] blackCut;
	/// <summary>
	/// Rest positions of the two bars, saved in Start before they are pushed off screen.
	/// </summary>
	Vector3[] blackPosTmp;
	public Transform skip;
	Transform mainCam;
	
	/// <summary>
	/// SmoothDamp velocity, which must be kept between frames, so it is a field.
	/// </summary>
	Vector3 velocityCur;
	/// <summary>
	/// Camera pose saved before the intro offset; Update eases the camera back to it.
	/// </summary>
	Vector3 mainCamPosTmp;
	Quaternion mainCamQuaTmp;
	
	AudioSource audioBGM;
	
	//--- move to ngui
	public UILabel txtTopName;
	Vector3 tmpPosTxtTopName;
	public UILabel txtTop;
	public UILabel txtUnderName;
	Vector3 tmpPosTxtUnderName;
	public UILabel txtUnder;
	
	//--- load dialog from cutscene scripting
	bool[] showTop;
	/// <summary>
	/// Parallel to showTop: index stepDialog picks both the line and whether it goes in the top or
	/// bottom label, so showTop needs at least as many entries.
	/// </summary>
	string[] dialogAll;
	int stepDialog;
	bool showDialog;
	/// <summary>
	/// Once true, the bars retract, the music fades, and the last-line checks stop starting
	/// changeScene.
	/// </summary>
	bool isGoNextScene;
	
	//--- show text one bye one
	bool isShowName;
	/// <summary>
	/// A character is added once this passes 0.075 s, so a 20-character line takes about 1.5 s.
	/// </summary>
	float countTimerPlus;
	int indexTxt;
	bool isEndLine;
	/// <summary>
	/// Seconds spent on a fully shown line; after 2 s the dialogue advances.
	/// </summary>
	float endLineCounter;
	bool isLastLine;
	/// <summary>
	/// One overlay per language, indexed by the Language value cast to int.
	/// </summary>
	public Texture[] overScreenTexture;
	//---
	
	void Start(){
		if(LunarAdmob.cur!=null)
			LunarAdmob.cur.ShowBanner();
		
		Time.timeScale=1;
		// Covers the screen with this language's overlay and fades it from opaque to clear over
		// one second.
		iTween.CameraFadeAdd(overScreenTexture[(int)LocalizeManager.language] as Texture2D);
		iTween.CameraFadeFrom(1,1);
		
		// Only the first two bars are used, so blackCut needs at least two entries.
		blackPosTmp=new Vector3[blackCut.Length];
		
		blackPosTmp[0]=blackCut[0].position;
		blackPosTmp[1]=blackCut[1].position;
		// The top bar starts 2 units up and the bottom bar 2 units down; at Update's 1 unit per
		// second they settle in about 2 s.
		blackCut[0].position=blackPosTmp[0]+(Vector3.up*2);
		blackCut[1].position=blackPosTmp[1]-(Vector3.up*2);
		
		if(GameObject.Find("Main Camera")!=null){
			mainCam=GameObject.Find("Main Camera").transform;
			mainCamPosTmp=mainCam.position;
			mainCamQuaTmp=mainCam.rotation;
			
			// Moves the camera 1 unit along its up axis and 2 units back, then replaces its
			// rotation with a 45-degree tilt about its right axis.
			mainCam.position=mainCam.position+mainCam.up-(mainCam.forward*2);
			mainCam.rotation=Quaternion.AngleAxis(45f,mainCam.right);
		}
		
		// GameObject.Find returns null if no object has this name, so this line throws when the
		// music object is absent.
		audioBGM=GameObject.Find("SoundBGM_CutScene").audio;
		audioBGM.volume=GlobalVar.soundVolume;
		audioBGM.Play();
		
		//--- move to ngui
		initDialog();
		//---
		
		skip.gameObject.active=false;
	}
	
	void Update(){
		
		if(!isGoNextScene){
			blackCut[0].position=Vector3.MoveTowards(blackCut[0].position,blackPosTmp[0],Time.deltaTime);
			blackCut[1].position=Vector3.MoveTowards(blackCut[1].position,blackPosTmp[1],Time.deltaTime);
		}else{
			// On exit, the bars move to 4 units past rest at 2 units/s, and the volume drops 1 per
			// second, so a volume of 1 reaches 0 in the one second changeScene waits.
			blackCut[0].position=Vector3.MoveTowards(blackCut[0].position,blackPosTmp[0]+(Vector3.up*4),Time.deltaTime*2);
			blackCut[1].position=Vector3.MoveTowards(blackCut[1].position,blackPosTmp[1]-(Vector3.up*4),Time.deltaTime*2);
			audioBGM.volume-=Time.deltaTime;
		}
		
		if(mainCam!=null){
			// Lerp with t = deltaTime closes about 1/60 of the remaining angle per frame at 60
			// fps, so the tilt eases out gradually.
			mainCam.position=Vector3.SmoothDamp(mainCam.position,mainCamPosTmp,ref velocityCur,Time.deltaTime);
			mainCam.rotation=Quaternion.Lerp(mainCam.rotation,mainCamQuaTmp,Time.deltaTime);
		}
		
		if(isShowName){
			updateName();
		}
		
		if(showDialog){
			updateDialog();
		}
	}
	
	/// <summary>
	/// Saves the name labels' rest positions and moves them 10 units to the left and right, so that
	/// updateName can slide them in.
	/// </summary>
	void initDialog(){
		isShowName=false;
		stepDialog=0;
		showDialog=false;
		isLastLine=false;
		isGoNextScene=false;
		
		txtTopName.text=string.Empty;
		txtTop.text=string.Empty;
		txtUnderName.text=string.Empty;
		txtUnder.text=string.Empty;
		
		tmpPosTxtTopName=txtTopName.transform.position;
		tmpPosTxtUnderName=txtUnderName.transform.position;
		
		txtTopName.transform.position+=Vector3.left*10;
		txtUnderName.transform.position+=Vector3.right*10;
		
		showTop=GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().isShowOnTop;
		dialogAll=GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().dialogAll;
		
		StartCoroutine(waitStartDialog());
	}
	
	/// <summary>
	/// Waits 2 s before showing the names and 1 s more before Skip and the typing appear; for a
	/// language other than Eng or Cn, the bottom name stays empty.
	/// </summary>
	IEnumerator waitStartDialog(){
		yield return new WaitForSeconds(2);
		
		isShowName=true;
		txtTopName.text=GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().saidName;
		
		// localized name of the player
		if(LocalizeManager.language==Language.Eng)txtUnderName.text="Adventurer";
		else if(LocalizeManager.language==Language.Cn)txtUnderName.text="探险者";
		
		yield return new WaitForSeconds(1);
		
		skip.gameObject.active=true;
		showDialog=true;
	}
	
	/// <summary>
	/// A factor of 5×deltaTime closes about 8% of the gap per frame at 60 fps, so the names slow
	/// down as they arrive.
	/// </summary>
	void updateName(){
		txtTopName.transform.position=Vector3.Lerp(txtTopName.transform.position,tmpPosTxtTopName,Time.deltaTime*5);
		txtUnderName.transform.position=Vector3.Lerp(txtUnderName.transform.position,tmpPosTxtUnderName,Time.deltaTime*5);
	}
	
	void updateDialog(){
		countTimerPlus+=Time.deltaTime;
		if(countTimerPlus>0.075f){
			
			//watch string type_for make to string slice
			if(showTop[stepDialog]){
				if(indexTxt<dialogAll[stepDialog].Length){
					
					// The typing sound plays only for non-space characters.
					if(dialogAll[stepDialog][indexTxt].ToString()!=" "){
						audio.volume=GlobalVar.soundVolume;
						audio.Play();
					}
					txtTop.text+=dialogAll[stepDialog][indexTxt].ToString();
					indexTxt++;
					countTimerPlus=0;
					isEndLine=false;
					
				}else{
					// Nothing is left to type, so the line counts as complete.
					isEndLine=true;
				}
			}else{
				if(indexTxt<dialogAll[stepDialog].Length){
					
					if(dialogAll[stepDialog][indexTxt].ToString()!=" "){
						audio.volume=GlobalVar.soundVolume;
						audio.Play();
					}
					txtUnder.text+=dialogAll[stepDialog][indexTxt].ToString();
					indexTxt++;
					countTimerPlus=0;
					isEndLine=false;
					
					audio.volume=GlobalVar.soundVolume;
					audio.Play();
				}else{
					isEndLine=true;
				}
			}
		}
		// nextLine clears the labels and advances, but on the final index it sets isLastLine
		// instead; the isGoNextScene check stops later frames from starting a second changeScene.
		if(isEndLine){
			endLineCounter+=Time.deltaTime;
			if(endLineCounter>2){
				
				nextLine();
				
				if(isLastLine && !isGoNextScene){
					StartCoroutine(changeScene(GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().nextSceneName));
				}
			}
		}else{
			// The wait restarts whenever a line is still being typed.
			endLineCounter=0;
			
			//--- for mobile tap screen
			if(Application.isWebPlayer || Application.isEditor || Application.platform==RuntimePlatform.WindowsWebPlayer){
				if(Input.GetMouseButtonDown(0)){
					// A tap partway through a line shows the whole line at once and marks it
					// complete.
					indexTxt=dialogAll[stepDialog].Length;
					isEndLine=true;
					if(showTop[stepDialog]){
						txtTop.text=dialogAll[stepDialog];
					}else{
						txtUnder.text=dialogAll[stepDialog];
					}
				}
			}else{
				if(Input.touchCount==1 && Input.touches[0].phase==TouchPhase.Began){
					indexTxt=dialogAll[stepDialog].Length;
					isEndLine=true;
					if(showTop[stepDialog]){
						txtTop.text=dialogAll[stepDialog];
					}else{
						txtUnder.text=dialogAll[stepDialog];
					}
				}
			}
			//--- for mobile tap screen
		}
		
		// On the last line, a tap leaves at once instead of waiting out the 2 s.
		if(isLastLine){
			if(Application.isWebPlayer || Application.isEditor || Application.platform==RuntimePlatform.WindowsWebPlayer){
				if(Input.GetMouseButtonDown(0)){
					if(!isGoNextScene){
						StartCoroutine(changeScene(GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().nextSceneName));
					}
				}
			}else{
				if(Input.touchCount==1 && Input.touches[0].phase==TouchPhase.Began){
					if(!isGoNextScene){
						StartCoroutine(changeScene(GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().nextSceneName));
					}
				}
			}
		}
		
		// Skip drifts right at 0.5 units/s while Time.time mod 0.4 is under 0.2, and left
		// otherwise; at 1.1 s the remainder is 0.3, so it moves left.
		skip.transform.position+= Time.time%0.4f<0.2f ? 
			Vector3.right* Time.deltaTime/2:
			Vector3.left * Time.deltaTime/2;
		
		//--- for mobile tap screen
		if(Application.isWebPlayer || Application.isEditor || Application.platform==RuntimePlatform.WindowsWebPlayer){
			if(Input.GetMouseButtonDown(0)){
				RaycastHit hit=new RaycastHit();
				// Casts a ray up to 50 units from this object's camera through the pointer; only a
				// collider named Skip leaves the scene.
				if(Physics.Raycast(camera.ScreenPointToRay(
				new Vector3(Input.mousePosition.x,Input.mousePosition.y,0)),out hit,50)){
					if(hit.collider.name=="Skip"){
						StartCoroutine(changeScene(GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().nextSceneName));
					}
				}
			}
		}else{
			if(Input.touchCount==1 && Input.touches[0].phase==TouchPhase.Began){
				RaycastHit hit=new RaycastHit();
				if(Physics.Raycast(camera.ScreenPointToRay(
				new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0)),out hit,50)){
					if(hit.collider.name=="Skip"){
						StartCoroutine(changeScene(GameObject.Find("All Dialogue Cut Scene").GetComponent<ScriptCutSceneDialog>().nextSceneName));
						PlaytomicManager.ClickSkipCutScene(Application.loadedLevelName);
					}
				}
			}
		}
		//--- for mobile tap screen
	}
	
	/// <summary>
	/// Clears both labels and restarts at character 0 for the next line; at the final index,
	/// stepDialog stays put and the last line is flagged.
	/// </summary>
	void nextLine(){
		if(stepDialog<dialogAll.Length-1){
			indexTxt=0;
			txtTop.text=string.Empty;
			txtUnder.text=string.Empty;
			stepDialog++;
		}else{
			isLastLine=true;
			PlaytomicManager.seeAllCutScene(Application.loadedLevelName);
		}
	}
	
	/// <summary>
	/// Turning off Skip's collider stops the raycast from hitting it again; setting isGoNextScene
	/// hands the bar and music exit to Update before the fade and the load.
	/// </summary>
	IEnumerator changeScene(string nameScene){
		skip.gameObject.active=false;
		skip.collider.enabled=false;
		
		txtTop.text=string.Empty;
		txtTop.gameObject.active=false;
		txtTopName.text=string.Empty;
		txtUnder.text=string.Empty;
		txtUnder.gameObject.active=false;
		txtUnderName.text=string.Empty;
		
		isGoNextScene=true;
		
		// localized overlay texture
		iTween.CameraFadeAdd(overScreenTexture[(int)LocalizeManager.language] as Texture2D);
		
		// Fades to the overlay over 1 s, and the wait matches it so the load happens on a covered
		// screen.
		iTween.CameraFadeTo(1,1);
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(nameScene);
	}

}
