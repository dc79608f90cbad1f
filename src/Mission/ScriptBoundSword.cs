using UnityEngine;

// The sword's hitbox, a child of the player: it reaches the monsters only while an attack animation plays, each blow
// anew, and hands the messageSendDamage they send it on to the player (ScriptPlayerControl.messageSendDamage).
public class ScriptBoundSword : MonoBehaviour {
	static string[] atkAnimation = {"Atk1","Atk2","Atk3","Atk4","Atk5","Atk6","Atk7","AtkEnd1","AtkEnd2","AtkEnd3","AtkEnd4","AtkEnd5","JumpAtk1","JumpAtk2","JumpAtk3"};
	string lastSwing;
	
	void Update () {
		string swing = null;
		foreach (string aniName in atkAnimation) {
			if (transform.parent.animation.IsPlaying(aniName)) swing = aniName;
		}
		// the box leaves for the frame a new blow starts, so that the blow touches anew
		collider.enabled = swing != null && swing == lastSwing;
		lastSwing = swing;
	}
	
	void messageSendDamage (GameObject go) {
		transform.parent.SendMessage("messageSendDamage", go);
	}
}
