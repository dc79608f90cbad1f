using UnityEngine;

public class ScriptBoundSkill1Atk : MonoBehaviour {
	private Transform iTransform;
	private Rigidbody iRigidbody;
	
	void Awake(){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
	}
	
	// Use this for initialization
	void Start () {
		// Flies along the player's facing at 10 units per second and is destroyed after 1.5 s,
		// about 15 units out.
		iRigidbody.velocity = GlobalVar.player.forward*10;
		Object.Destroy(this.gameObject, 1.5f);
		iTransform.localScale = Vector3.one*0.75f;
	}
	
	// Update is called once per frame
	void Update () {
		iTransform.RotateAround(iTransform.forward, Time.deltaTime*30);
	}
}
