using UnityEngine;

// The main menu's music ("SoundControl"): fadeOutSound fades it out while the scene changes.
public class ScriptSoundControl : MonoBehaviour {
	bool isFadeOut;
	
	void fadeOutSound () {
		isFadeOut = true;
	}
	
	void Update () {
		if (isFadeOut) audio.volume = Mathf.Lerp(audio.volume, 0, Time.deltaTime * 3);
	}
}
