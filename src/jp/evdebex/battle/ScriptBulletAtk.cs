using UnityEngine;
public class ScriptBulletAtk : MonoBehaviour {
	public ParticleEmitter emit;
	Transform player;
	float atkDamage = 6;	
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
	
	}
	void messageSendDamage(){
		// Integer Random.Range excludes its upper bound, so the damage sent is 5, 6 or 7.
		player.SendMessage("messageGetDamage",atkDamage+Random.Range(-1,2));
		// Destroy is deferred to the frame's end, so the lines below still run.
		Destroy(gameObject);
		emit.emit = true;
		// Detached children are not destroyed with this object.
		transform.DetachChildren();
	}
	void OnTriggerEnter(Collider hit){
		if(hit.tag=="BoundPlayerAtk"){
			Destroy(gameObject);
			GlobalVar.cam.SendMessage("messageChakeMin", 0.2f);
			emit.emit = true;
			transform.DetachChildren();
		}
		else if(hit.tag=="BoundPlayerAtkOut"){
			Destroy(gameObject);
			GlobalVar.cam.SendMessage("messageChakeMin", 0.2f);
			emit.emit = true;
			transform.DetachChildren();
		}
	}
}
