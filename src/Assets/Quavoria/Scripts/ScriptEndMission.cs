/*
 * On Awake, plays a full-screen video ad when the shared ad instance exists; on Start, sets the
 * time scale back to normal.
 */
using UnityEngine;

public class ScriptEndMission : MonoBehaviour {
	public int mission;
	public Texture overScreenTexture;
	// Use this for initialization
	void Awake () {
		if(LunarAdmob.cur != null) {
			LunarAdmob.cur.ShowFullScreen(TYPEADSFull.Video);
		}
	}
	
	void Start () {
		Time.timeScale = 1.0f;
	}
	
}
