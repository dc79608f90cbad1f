using UnityEngine;

public class ScriptEffectLvUp : MonoBehaviour {
	private float timer;
	
	// Use this for initialization
	void Start () {
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Opaque for 0.25 s, then alpha drops 2 per second; destroyed after 1 s.
		timer += Time.deltaTime;
		if (timer > 0.25f){
			renderer.material.color -= new Color(0f,0f,0f, Time.deltaTime*2); 
		}
		
		transform.localScale += new Vector3(Time.deltaTime/2, Time.deltaTime*2, Time.deltaTime/2);
		if (timer > 1f){
			Destroy(gameObject);
		}
	}
}
