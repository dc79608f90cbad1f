/*
 * Shows a level-select grid of mission buttons and loads the chosen scene by name; Start first
 * sets the time scale back to 1 so the menu runs at normal speed.
 */
using UnityEngine;

public class ScriptGUITest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Time scale carries over between scene loads, so a paused value left by another scene
		// would otherwise stay in effect here.
		Time.timeScale = 1.0f;
	}
	
	void OnGUI () {
		// Buttons sit 210 pixels apart horizontally; within a row the else-if chain stops at the
		// first clicked button.
		if(GUI.Button(new Rect(10, 10, 200, 80), "Mission 1-1"))
			Application.LoadLevel("Mission1_1");
		else if(GUI.Button(new Rect(220, 10, 200, 80), "Mission 1-2"))
			Application.LoadLevel("Mission1_2");
		else if(GUI.Button(new Rect(430, 10, 200, 80), "Mission 1-3"))
			Application.LoadLevel("Mission1_3");
		else if(GUI.Button(new Rect(640, 10, 200, 80), "Mission 1-Boss"))
			Application.LoadLevel("Mission1_4");

		// Each row repeats this layout, and its Boss button loads the scene ending in _4.
		if(GUI.Button(new Rect(10, 100, 200, 80), "Mission 2-1"))
			Application.LoadLevel("Mission2_1");
		else if(GUI.Button(new Rect(220, 100, 200, 80), "Mission 2-2"))
			Application.LoadLevel("Mission2_2");
		else if(GUI.Button(new Rect(430, 100, 200, 80), "Mission 2-3"))
			Application.LoadLevel("Mission2_3");
		else if(GUI.Button(new Rect(640, 100, 200, 80), "Mission 2-Boss"))
			Application.LoadLevel("Mission2_4");

		if(GUI.Button(new Rect(10, 200, 200, 80), "Mission 3-1"))
			Application.LoadLevel("Mission3_1");
		else if(GUI.Button(new Rect(220, 200, 200, 80), "Mission 3-2"))
			Application.LoadLevel("Mission3_2");
		else if(GUI.Button(new Rect(430, 200, 200, 80), "Mission 3-3"))
			Application.LoadLevel("Mission3_3");
		else if(GUI.Button(new Rect(640, 200, 200, 80), "Mission 3-Boss"))
			Application.LoadLevel("Mission3_4");

		if(GUI.Button(new Rect(10, 300, 200, 80), "MissionArena"))
			Application.LoadLevel("MissionArena");
	}
}
