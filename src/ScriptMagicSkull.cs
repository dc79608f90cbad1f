/*
 * Falling skull attack. It spawns at 0.025 scale and hangs kinematic for 1.25 s, growing one unit
 * of scale per second and jittering within 0.2 units of its spawn point. Then it drops at 15
 * units/s. On hitting Terrain it shakes the camera, plays a sound and starts particles; its
 * collider is disabled after 1 s and the particles stop at 2 s. It self-destructs after 5 s.
 */
using UnityEngine;
using System.Collections;

public class ScriptMagicSkull : MonoBehaviour {
	Transform player;
	Transform iTransform;
	Rigidbody iRigidbody;
	
	float atkDamage = 40;
	
	Vector3 tmpPos;
	
	public ParticleEmitter emit;
	
	public AudioClip sf_down;
	
	void Awake (){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		
		iTransform.localScale = Vector3.one * 0.025f;
	}
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		Destroy(gameObject,5);
		
		iRigidbody.isKinematic = true;
		
		tmpPos = iTransform.position;
		
		StartCoroutine (callDown());
	}
	
	void messageSendDamage (){
		// The integer Random.Range(-4,4) gives -4 to 3, so knockback damage is 36–43.
		player.SendMessage("messageGetDamageKnock",(atkDamage + Random.Range(-4,4)));
	}
	
	void OnCollisionEnter (Collision hit){
		if (hit.collider.tag == "Terrain"){
			GlobalVar.cam.SendMessage("messageChakeMid",0.3f);
			emit.emit = true;
			StartCoroutine(emitEnd());
			StartCoroutine(endBound());
			
			AudioSource.PlayClipAtPoint(sf_down,Vector3.zero,GlobalVar.soundVolume);
		}
	}

	void Update (){
		// Growth and jitter run only while kinematic, that is, until callDown releases the skull.
		if (iRigidbody.isKinematic){
			iTransform.localScale += Vector3.one * Time.deltaTime;
			
			iTransform.position = tmpPos + Random.insideUnitSphere * 0.2f;
		}
	}
	
	IEnumerator callDown (){
		yield return new WaitForSeconds(1.25f);
		
		iRigidbody.isKinematic = false;
		iRigidbody.velocity = Vector3.down * 15;
	}
	
	IEnumerator emitEnd (){
		yield return new WaitForSeconds(2);
		emit.emit = false;
		collider.enabled = false;
	}
	
	IEnumerator endBound (){
		yield return new WaitForSeconds(1);
		collider.enabled = false;
	}
}
