using UnityEngine;

// The money a monster drops (its `money` prefab): the player picks it up by touching it.
// Dollar Man (aYouRich) is won with more than 3000 money, and then every pickup gives one more.
public class ScriptMoney : MonoBehaviour {
	public int value = 5;
	bool isPicked;
	
	void OnTriggerEnter (Collider hit) {
		if (hit.tag == "Player" && !isPicked) {
			isPicked = true;
			GlobalVar.money += value;
			
			if (PlayerPrefs.GetInt("aYouRich") >= 1) {
				GlobalVar.money += 1;
			} else if (GlobalVar.money > 3000) {
				PlayerPrefs.SetInt("aYouRich", 1);
				if (LocalizeManager.language == Language.En) GlobalVar.achiveUnlock.Add("Dollar Man");
				else if (LocalizeManager.language == Language.Cn) GlobalVar.achiveUnlock.Add("富甲一方");
			}
			Destroy(gameObject);
		}
	}
}
