/*
 * Holds the dialogue lines, speaker name, label sides and next scene name that ScriptBlackCut
 * reads.
 */
using UnityEngine;

public class ScriptCutSceneDialog : MonoBehaviour {
	
	public string nextSceneName;
	public string saidName;
	public bool[] isShowOnTop;
	public string[] dialogAll;
	
}
