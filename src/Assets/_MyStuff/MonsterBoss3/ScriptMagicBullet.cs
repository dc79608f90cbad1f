/*
 * A magic projectile that waits 0.2 s, then flies forward at 6 units per second and is destroyed 3
 * s after launch; player attack hitboxes destroy it early.
 */
using UnityEngine;
using System.Collections;

public class ScriptMagicBullet : MonoBehaviour {
	private Transform player;
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private float atkDamage = 3;

	void Awake () {
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
	}
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		StartCoroutine(waitFire());
	}
	IEnumerator waitFire () {
		yield return new WaitForSeconds(.2f);
		Destroy(gameObject, 3);
		iRigidbody.velocity = iTransform.forward * 6;
	}
	void messageSendDamage () {
		// Deals 3 + (-1..1) = 2..4, then removes the bullet so it hits only once.
		player.SendMessage("messageGetDamage", atkDamage + Random.Range(-1, 2));
		Destroy(gameObject);
	}
	void OnTriggerEnter (Collider hit) {
		if (!rigidbody.isKinematic) {
			if (hit.tag == "BoundPlayerAtk") {
				Destroy(gameObject);
			} else if (hit.tag == "BoundPlayerAtkOut") {
				Destroy(gameObject);
			}
		}
	}
}
