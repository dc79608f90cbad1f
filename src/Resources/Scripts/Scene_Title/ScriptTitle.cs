using UnityEngine;

public class ScriptTitle : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Moves straight on to MainMenu as soon as the title scene starts.
		Application.LoadLevel("MainMenu");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
