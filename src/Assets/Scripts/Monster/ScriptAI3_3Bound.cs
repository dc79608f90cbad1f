/*
 * Relays every collider entering this trigger to goScript's messageHitDamage, while following
 * goRoot's position each physics step.
 */
using UnityEngine;

public class ScriptAI3_3Bound : MonoBehaviour {

	public Transform goScript;
	public Transform goRoot;
	Transform iTransform;
	
	// Use this for initialization
	void Start () {
		iTransform = gameObject.transform;
	}
	
	void OnTriggerEnter(Collider hit)
	{
		goScript.SendMessage("messageHitDamage", hit);
	}
	
	void FixedUpdate()
	{
		if(iTransform!=null)
		{
			iTransform.position = goRoot.position;
		}
		
	}
}
