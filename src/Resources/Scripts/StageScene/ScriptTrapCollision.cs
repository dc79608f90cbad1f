using UnityEngine;

// A trap: the player's hurtbox touches it (ScriptBoundCharacter), the player answers with messageSendDamage,
// and the trap hurts the player as the monster projectiles do.
public class ScriptTrapCollision : MonoBehaviour {
	public float atkDamage = 5;
	Transform player;
	
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void messageSendDamage () {
		player.SendMessage("messageGetDamage", atkDamage + Random.Range(-1, 2));
	}
}
