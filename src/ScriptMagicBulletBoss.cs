/*
 * Boss projectile that flies along its forward axis at 6 units/s and, after a random delay of
 * 0–0.5 s, replaces itself with eight fireBullet instances. They are aimed in the XY plane at 45°
 * steps: up, down, left, right and the four diagonals. A messageSendDamage call before that
 * damages the player and removes the projectile at once.
 */
using UnityEngine;
using System.Collections;

public class ScriptMagicBulletBoss : MonoBehaviour {
	Transform player;
	
	public GameObject fireBullet;
	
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
		iRigidbody.velocity = iTransform.forward * 6;
		StartCoroutine (explo());
	}
	
	void messageSendDamage (){
		// The integer Random.Range(-1,2) gives -1, 0 or 1, so damage is 14–16.
		player.SendMessage("messageGetDamage",atkDamage + Random.Range(-1,2));
		Destroy(gameObject);
	}
	
	IEnumerator explo (){
		float r = Random.Range(0,0.5f);
		yield return new WaitForSeconds(r);
		// Destroy takes effect at the end of the frame, so iTransform.position is still readable
		// by the Instantiate calls below.
		Destroy (gameObject);
		
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(0,-1f,0)));
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(0,1f,0)));
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(1f,1f,0)));
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(1f,-1f,0)));
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(-1f,0,0)));
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(1f,0,0)));
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(-1f,1f,0)));
		Instantiate(fireBullet,iTransform.position,Quaternion.LookRotation(new Vector3(-1f,-1f,0)));
	}
}
