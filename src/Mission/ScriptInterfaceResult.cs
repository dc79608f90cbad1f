using UnityEngine;
using System.Collections;

// The arena's result screen ("Interface_Result"): activeResult shows its panel, where the arena writes the kill count
// and the high score, for showTime seconds.
public class ScriptInterfaceResult : MonoBehaviour {
	public GameObject panel;
	public float showTime = 4;
	
	void Start () {
		panel.SetActive(false);
	}
	
	void activeResult () {
		StartCoroutine(showResult());
	}
	
	IEnumerator showResult () {
		panel.SetActive(true);
		yield return new WaitForSeconds(showTime);
		panel.SetActive(false);
	}
}
