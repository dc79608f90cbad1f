/*
 * Weaving projectile. Each frame it tilts its spawn rotation about the left axis by 40·sin(5t)
 * degrees and sets velocity to 10 units/s along the resulting forward. It spawns 0.25 units
 * higher, is destroyed after 5 s, and messageSendDamage deals 19–21 without removing it.
 */
using UnityEngine;

public class ScriptMagicSkullBullet : MonoBehaviour {
	Transform player;
	Transform iTransform;
	Rigidbody iRigidbody;
	
	Quaternion tmp;
	float tmpTime;
	
	float atkDamage = 20;

	void Awake (){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
	}
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		Destroy(gameObject,5);
		
		tmp = iTransform.rotation;
		
		iTransform.position += Vector3.up * 0.25f;
	}
	
	void Update (){
		tmpTime += Time.deltaTime;
		
		iTransform.rotation = tmp * Quaternion.AngleAxis(Mathf.Sin(tmpTime * 5) * 40,Vector3.left);
		
		iRigidbody.velocity = iTransform.forward * 10;
	}
	
	void messageSendDamage (){
		player.SendMessage("messageGetDamage",atkDamage + Random.Range(-1,2));
	}
}
