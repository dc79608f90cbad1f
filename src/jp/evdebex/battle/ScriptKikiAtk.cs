using UnityEngine;
public class ScriptKikiAtk : MonoBehaviour {
	
	Transform player;
	Transform iTransform;
	Rigidbody iRigidbody;
	public float atkDamage = 4;
	
	void Awake(){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
	}
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		animation["Run"].speed = 2;
		// Removes the object six seconds after it starts.
		Destroy(gameObject,6);
		
	}
	void FixedUpdate () {
		// Keeps the vertical velocity so gravity still acts, drives x by the facing direction at
		// 10, and zeroes z.
		iRigidbody.velocity = new Vector3(iTransform.forward.x*10, iRigidbody.velocity.y, 0);
	}
	void messageSendDamage () {
		// The offset is -1, 0 or 1, so the default damage is 3, 4 or 5.
		player.SendMessage("messageGetDamage",atkDamage+Random.Range(-1,2));
	}
	
}
