using UnityEngine;

public class ScriptSoldierMainMenu : MonoBehaviour {
	private float timeForChange;
	
	// Use this for initialization
	void Start () {
		// The integer overload excludes the maximum, so the first change comes after 1 to 4
		// seconds and later ones after 5 to 7.
		timeForChange = Random.Range(1,5);
        animation["Relax1"].layer = 1;
		animation["Relax2"].layer = 1;
	}
	
	// Update is called once per frame
	void Update () {
		timeForChange -= Time.deltaTime;
		if (timeForChange<=0){
			//change animation
			if (Random.Range(1, 100) > 50)
			{
				animation.CrossFade("Relax1");
				timeForChange = Random.Range(5,8);
			}else{
				animation.CrossFade("Relax2");
				timeForChange = Random.Range(5,8);
			}
			
			
		}
	}
}
