/*
 * Copies saved progress from PlayerPrefs into GlobalVar's static fields: level, experience, money,
 * the five stat levels, unspent stat points and a 5×5 statMode grid. All of it happens in XXX,
 * which reads each key once and writes it straight to its field.
 */
using UnityEngine;

public class LoadSave : MonoBehaviour {
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a key that was never saved, so on a fresh start every plain
	/// value loads as 0.
	/// </summary>
	void XXX(){
		GlobalVar.level=PlayerPrefs.GetInt("level");
		GlobalVar.exp=PlayerPrefs.GetInt("exp");
		GlobalVar.money=PlayerPrefs.GetInt("money");
		
		// --- load stat
		GlobalVar.atkLevel=PlayerPrefs.GetInt("atkLevel");
		GlobalVar.defLevel=PlayerPrefs.GetInt("defLevel");
		GlobalVar.comboLevel=PlayerPrefs.GetInt("comboLevel");
		GlobalVar.agiLevel=PlayerPrefs.GetInt("agiLevel");
		GlobalVar.skillLevel=PlayerPrefs.GetInt("skillLevel");
		
		// --- load stat point
		GlobalVar.statPoint=PlayerPrefs.GetInt("statPoint");
		
		// --- load upgrade stat
		GlobalVar.statMode[0,0]=PlayerPrefs.GetInt("statModeAtkL0")+1;
		// Each statMode cell, including the one above, adds 1 to its stored number, so a
		// never-saved key gives 0 + 1 = 1 and a stored 2 gives 3.
		GlobalVar.statMode[0,1]=PlayerPrefs.GetInt("statModeAtkL1")+1;
		GlobalVar.statMode[0,2]=PlayerPrefs.GetInt("statModeAtkL2")+1;
		GlobalVar.statMode[0,3]=PlayerPrefs.GetInt("statModeAtkL3")+1;
		GlobalVar.statMode[0,4]=PlayerPrefs.GetInt("statModeAtkL4")+1;
		GlobalVar.statMode[1,0]=PlayerPrefs.GetInt("statModeDefL0")+1;
		GlobalVar.statMode[1,1]=PlayerPrefs.GetInt("statModeDefL1")+1;
		GlobalVar.statMode[1,2]=PlayerPrefs.GetInt("statModeDefL2")+1;
		GlobalVar.statMode[1,3]=PlayerPrefs.GetInt("statModeDefL3")+1;
		GlobalVar.statMode[1,4]=PlayerPrefs.GetInt("statModeComboL4")+1;
		GlobalVar.statMode[2,0]=PlayerPrefs.GetInt("statModeComboL0")+1;
		GlobalVar.statMode[2,1]=PlayerPrefs.GetInt("statModeComboL1")+1;
		GlobalVar.statMode[2,2]=PlayerPrefs.GetInt("statModeComboL2")+1;
		GlobalVar.statMode[2,3]=PlayerPrefs.GetInt("statModeComboL3")+1;
		GlobalVar.statMode[2,4]=PlayerPrefs.GetInt("statModeComboL4")+1;
		GlobalVar.statMode[3,0]=PlayerPrefs.GetInt("statModeAgiL0")+1;
		GlobalVar.statMode[3,1]=PlayerPrefs.GetInt("statModeAgiL1")+1;
		GlobalVar.statMode[3,2]=PlayerPrefs.GetInt("statModeAgiL2")+1;
		GlobalVar.statMode[3,3]=PlayerPrefs.GetInt("statModeAgiL3")+1;
		GlobalVar.statMode[3,4]=PlayerPrefs.GetInt("statModeAgiL4")+1;
		GlobalVar.statMode[4,0]=PlayerPrefs.GetInt("statModeSkillL0")+1;
		GlobalVar.statMode[4,1]=PlayerPrefs.GetInt("statModeSkillL1")+1;
		GlobalVar.statMode[4,2]=PlayerPrefs.GetInt("statModeSkillL2")+1;
		GlobalVar.statMode[4,3]=PlayerPrefs.GetInt("statModeSkillL3")+1;
		GlobalVar.statMode[4,4]=PlayerPrefs.GetInt("statModeSkillL4")+1;
	}
}
