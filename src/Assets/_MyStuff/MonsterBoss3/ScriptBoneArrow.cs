/*
 * A bone projectile that flies forward at 15 units per second, tumbles about its local right axis
 * and is destroyed after 6 s; striking terrain or a player attack disarms it.
 */
using UnityEngine;

public class ScriptBoneArrow : MonoBehaviour {
	private Transform player;
	private float atkDamage = 4;
	private bool isNotDamage;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		rigidbody.velocity = transform.forward * 15;
		Destroy(gameObject, 6);
	}
	void Update () {
		if (!isNotDamage) transform.RotateAroundLocal(transform.right, Time.deltaTime * 2);
	}
	void OnTriggerEnter (Collider hit) {
		// Once stuck in terrain the arrow is kinematic and ignores further triggers; a player
		// attack knocks it backward at 2.
		if (!rigidbody.isKinematic) {
			if (hit.name == "BoundPlayer") {
				Destroy(gameObject);
			} else if (hit.tag == "Terrain") {
				isNotDamage = true;
				rigidbody.isKinematic = true;
				Destroy(gameObject, 3);
			} else if (hit.tag == "BoundPlayerAtk") {
				isNotDamage = true;
				Destroy(gameObject, 1);
				rigidbody.velocity = -transform.forward * 2;
			} else if (hit.tag == "BoundPlayerAtkOut") {
				isNotDamage = true;
				Destroy(gameObject, 1);
				rigidbody.velocity = -transform.forward * 2;
			}
		}
	}
	void messageSendDamage () {
		if (!isNotDamage) player.SendMessage("messageGetDamage", atkDamage + Random.Range(-1, 2));
	}
}
