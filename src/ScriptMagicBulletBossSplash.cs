/*
 * Split projectile that flies forward at 10 units/s, reverses along the same axis after 1.5 s and
 * destroys itself at 3.075 s. messageSendDamage hurts the player for 14–16 without destroying the
 * projectile, so it can hit more than once.
 */
using UnityEngine;
using System.Collections;

public class ScriptMagicBulletBossSplash : MonoBehaviour {
	Transform player;
	Transform iTransform;
	Rigidbody iRigidbody;
	
	float atkDamage = 15;

	void Awake (){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
	}
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		iRigidbody.velocity = iTransform.forward * 10;
		Destroy(gameObject,3.075f);
		StartCoroutine (speedback());
	}
	
	void messageSendDamage (){
		player.SendMessage("messageGetDamage",atkDamage + Random.Range(-1,2));
	}
	
	IEnumerator speedback (){
		yield return new WaitForSeconds(1.5f);
		iRigidbody.velocity = -iTransform.forward * 10;
	}
}
