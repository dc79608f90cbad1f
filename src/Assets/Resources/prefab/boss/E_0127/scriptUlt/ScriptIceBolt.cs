/*
 * Ice bolt that flies straight: Start launches it along its forward axis at 7 units per second
 * with a five-second lifetime. OnTriggerEnter either removes it or, when the player's attack
 * strikes it, knocks it back under gravity. That case also sets isNotDamage, so messageSendDamage
 * stops hurting and Update starts spinning it.
 */
using UnityEngine;

public class ScriptIceBolt : MonoBehaviour {
	private Transform player;
	private Transform iTransform;
	private Rigidbody iRigidbody;

	private bool isNotDamage = false;
	private float atkDamage = 5f;
	
	private void Awake () {
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
	}
	
	private void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform; 
		Destroy(gameObject, 5f);
		iRigidbody.velocity = iTransform.forward * 7f;
	}
	
	private void messageSendDamage() {
		if(!isNotDamage) {
			// A base of 5 plus an offset of -1, 0 or 1 gives 4 to 6 damage.
			player.SendMessage("messageGetDamage", atkDamage + Random.Range(-1, 2));
		}
	}
	
	private void Update () {
		if(isNotDamage) {
			transform.RotateAround(transform.position, Time.deltaTime * 20f);
		}
	}
	
	private void OnTriggerEnter (Collider hit) {
		// A kinematic body skips every branch, so after a terrain hit any further triggers before
		// removal are ignored.
		if(rigidbody.isKinematic == false) {
			if(hit.name == "BoundPlayer") {
				Destroy(gameObject);
			}
			else if(hit.tag == "Terrain") {
				isNotDamage = true;
				rigidbody.isKinematic = true;
				Destroy(gameObject);
			}
			else if(hit.tag == "BoundPlayerAtk") {
				isNotDamage = true;
				Destroy(gameObject, 2f);
				rigidbody.velocity = -transform.forward * Random.Range(1f, 1.75f);
				// The push points back and up at 45 degrees, with a size of about 566.
				rigidbody.AddForceAtPosition((-transform.forward * 2f + Vector3.up * 2f) * 200f, transform.position);
				rigidbody.useGravity = true;
			}
			else if(hit.tag == "BoundPlayerAtkOut") {
				isNotDamage = true;
				Destroy(gameObject, 2f);
				rigidbody.velocity = -transform.forward * Random.Range(1f, 1.75f);
				rigidbody.AddForceAtPosition((-transform.forward * 2f + Vector3.up * 2f) * 200f, transform.position);
				rigidbody.useGravity = true;
			}		
		}
	}
}
