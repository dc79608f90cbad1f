/*
 * Keeps this trigger object riding on the player and relays hits from traps and the listed monster
 * attacks to the player through messageDamageFromBound. Each relayed hit raises the saved
 * PlayerPrefs counter aInstantTarget, and the hit that brings it to 1000 adds the achievement name
 * for English or Chinese to GlobalVar.achiveUnlock. The player field must be assigned, since
 * Update reads it every frame.
 */
using UnityEngine;

public class ScriptBoundCharacter : MonoBehaviour {
	public Transform player;
	
	private Transform iTransform;
	
	void Awake(){
		iTransform  = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Sits one unit along its own up axis above the player and 0.1 units ahead along the
		// player's forward.
		iTransform.position = player.position + iTransform.up + player.forward*0.1f ;
	}
	
	void OnTriggerEnter(Collider hit){
		if (hit.tag == "Trap"){
			
			if (hit.transform.GetComponent<ScriptTrapCollision>()!=null){
				player.SendMessage("messageDamageFromBound", hit.transform);
				// Once the counter reaches 1000 it stops growing, so the unlock is added only
				// once.
				if (PlayerPrefs.GetInt("aInstantTarget")<1000){
					PlayerPrefs.SetInt("aInstantTarget", PlayerPrefs.GetInt("aInstantTarget")+1);
					
					if (PlayerPrefs.GetInt("aInstantTarget")>=1000){
						PlayerPrefs.SetInt("aInstantTarget", 1000);
						
						if (LocalizeManager.language == Language.En)
							GlobalVar.achiveUnlock.Add("Last Man Standing");
						else if (LocalizeManager.language == Language.Cn)
							GlobalVar.achiveUnlock.Add("终极悍将");
					}		
				}
				
			}
			
		}else if (hit.tag == "BoundMonsterAtk"){
			
			// The listed projectile components send their own transform; any other attack collider
			// sends its parent's, so it must have a parent.
			if (hit.transform.GetComponent<ScriptBulletAtk>()!=null || hit.transform.GetComponent<ScriptKikiAtk>()!=null 
			    || hit.transform.GetComponent<ScriptIceBlast>()!=null || hit.transform.GetComponent<ScriptIceBolt>()!=null
			    || hit.transform.GetComponent<ScriptIceDrop>()!=null || hit.transform.GetComponent<ScriptBoneArrow>()!=null
			    || hit.transform.GetComponent<ScriptMagicBullet>()!=null || hit.transform.GetComponent<ScriptMagicBulletBoss>()!=null
			    || hit.transform.GetComponent<ScriptMagicBulletBossSplash>()!=null || hit.transform.GetComponent<ScriptMagicSkullBullet>()!=null
				|| hit.transform.GetComponent<ScriptMagicSkull>()!=null || hit.transform.GetComponent<ScriptKnifeThrow>()!=null
				){
				player.SendMessage("messageDamageFromBound", hit.transform);
			}else{
				player.SendMessage("messageDamageFromBound", hit.transform.parent.transform);
			}
			
			if (PlayerPrefs.GetInt("aInstantTarget")<1000){
				PlayerPrefs.SetInt("aInstantTarget", PlayerPrefs.GetInt("aInstantTarget")+1);
				
				if (PlayerPrefs.GetInt("aInstantTarget")>=1000){
					PlayerPrefs.SetInt("aInstantTarget", 1000);
					
					if (LocalizeManager.language == Language.En)
						GlobalVar.achiveUnlock.Add("Last Man Standing");
					else if (LocalizeManager.language == Language.Cn)
						GlobalVar.achiveUnlock.Add("终极悍将");
				}		
			}
			
		}
	}
}
