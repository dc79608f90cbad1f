using UnityEngine;

// The music of a scene: the main menu's "SoundControl" fades it out when a scene is chosen (fadeOutSound), a stage's
// "XSoundSceneControl" fades it down when the pause menu leaves for the main menu (changeSceneMusicDown) and plays
// the victory tune when a boss dies (changeSoundVictory).
public class ScriptSoundControl : MonoBehaviour {
	public AudioClip soundVictory;
	bool isFadeOut;
	
	void fadeOutSound () {
		isFadeOut = true;
	}
	
	void changeSceneMusicDown () {
		isFadeOut = true;
	}
	
	void changeSoundVictory () {
		audio.clip = soundVictory;
		audio.Play();
	}
	
	void Update () {
		if (isFadeOut) audio.volume = Mathf.Lerp(audio.volume, 0, Time.deltaTime * 3);
	}
}
