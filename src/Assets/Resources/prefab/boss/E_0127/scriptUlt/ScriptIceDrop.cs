/*
 * Falling ice shard: for 0.5 seconds the body stays kinematic and Update jitters it within 0.1 of
 * its starting position, then countDown releases it to fall. Hitting terrain shakes the camera and
 * removes it 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ScriptIceDrop : MonoBehaviour {
	private Transform player;
	
	private Vector3 tmpPos;
	private float atkDamage = 6f;
	
	private void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform; 
		tmpPos = transform.position;
		StartCoroutine(countDown());
		
		Destroy(gameObject, 3f);
	}
	
	private void OnTriggerEnter (Collider hit) {
		if(hit.tag == "Terrain") {
			Destroy(gameObject, 0.1f);
			GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
		}
	}
	
	private void Update () {
		if(rigidbody.isKinematic == true) {
			transform.position = tmpPos + Random.insideUnitSphere * 0.1f;
		}
	}
	
	private void messageSendDamage() {
		// The damage sent is 5, 6 or 7.
		player.SendMessage("messageGetDamage", atkDamage + Random.Range(-1, 2));
	}
	
	IEnumerator countDown() {
		yield return new WaitForSeconds(0.5f);
		rigidbody.isKinematic = false;
	}
}
