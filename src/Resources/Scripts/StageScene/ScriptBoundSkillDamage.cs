/*
 * Sends damage equal to atkDamage times the skill's multiplier times skillDamage. Skills 1 and 3
 * always knock back, skill 2 about half the time, and other indices send nothing.
 */
using UnityEngine;

public class ScriptBoundSkillDamage : MonoBehaviour {
	public int skillIndex = 1;
	
	private void messageSendDamage(GameObject go){
		if (skillIndex==1){
			go.SendMessage("messageGetDamageKnock",  GlobalVar.atkDamage*GlobalVar.atkDamageSkill1*GlobalVar.skillDamage);
		}else if(skillIndex==2){
			if (Random.value>0.5f){
				go.SendMessage("messageGetDamageKnock",  GlobalVar.atkDamage*GlobalVar.atkDamageSkill2*GlobalVar.skillDamage);
			}else{
				go.SendMessage("messageGetDamage",  GlobalVar.atkDamage*GlobalVar.atkDamageSkill2*GlobalVar.skillDamage);
			}
		}else if(skillIndex==3){
			go.SendMessage("messageGetDamageKnock",  GlobalVar.atkDamage*GlobalVar.atkDamageSkill3*GlobalVar.skillDamage);
		}
	}
}
