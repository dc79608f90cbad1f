/*
 * Lets other code re-enable this object's collider, and when activeButton runs, starts a coroutine
 * that only waits 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptMoreGames : MonoBehaviour {
	public GameObject MoreGameManager;

	// Use this for initialization
	void Start () {
	
	}
	
	void activeButton(){
		StartCoroutine(ShowMoreApps());
	}
	
	public void EnableCollider(){
		this.gameObject.collider.enabled = true;
	}
	
	
	public static void ShowMoreAppS(){
	 
	}
	
	IEnumerator ShowMoreApps () {
		yield return new WaitForSeconds(0.1f);
	}
}
