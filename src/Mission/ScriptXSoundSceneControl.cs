using UnityEngine;

// The stage's music ("XSoundSceneControl"): it fades down when the pause menu leaves for the main menu,
// and plays the victory tune when a boss dies.
public class ScriptXSoundSceneControl : MonoBehaviour {
	public AudioClip soundVictory;
	bool isMusicDown;
	
	void changeSceneMusicDown () {
		isMusicDown = true;
	}
	
	void changeSoundVictory () {
		audio.clip = soundVictory;
		audio.Play();
	}
	
	void Update () {
		if (isMusicDown) audio.volume = Mathf.Lerp(audio.volume, 0, Time.deltaTime * 3);
	}
}
