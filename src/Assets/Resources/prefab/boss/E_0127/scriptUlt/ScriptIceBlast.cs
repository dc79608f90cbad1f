/*
 * Ice blast effect that grows slowly for 0.2 seconds, then shrinks and sinks quickly until it is
 * destroyed at the one-second mark; waitForHide sets mode to 1, which switches the motion in
 * Update.
 */
using UnityEngine;
using System.Collections;

public class ScriptIceBlast : MonoBehaviour {
	private Transform player;
	private int mode = 0;
	private float atkDamage = 7f;
	
	private void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform; 
		Destroy(gameObject, 1f);
		StartCoroutine (waitForHide ());
	}
	
	private void Update () {
		if(mode == 1) {
			transform.localScale -= Vector3.one * Time.deltaTime * 10;
			transform.position += Vector3.down * Time.deltaTime * 10;
		} else {
			transform.localScale += Vector3.one * Time.deltaTime;
		}
	}
	
	private void messageSendDamage() {
		// Integer Random.Range excludes the upper bound 2, so the damage sent is 6, 7 or 8.
		player.SendMessage("messageGetDamageKnock", atkDamage + Random.Range(-1, 2));
	}
	
	IEnumerator waitForHide() {
		yield return new WaitForSeconds(0.2f);
		mode = 1;
	}
}
