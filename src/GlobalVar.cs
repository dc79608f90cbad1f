using UnityEngine;
using System.Collections.Generic;

public class GlobalVar : MonoBehaviour {
	
	
	////////////////// INIT Component in scene ///////////////////
	public static Transform init = GameObject.Find("0INIT").transform;
	public static Transform player;
	public static Transform cam;
	public static string usePathName;
	
	
	
	////////////////// Misc ///////////////////
	public static float soundVolume = 1; 
	public static bool isPause = false;
	public static bool isCutScene = false;
	public static bool fightMode = false; // true เมื่อ player สามารถตีโดนเป้าหมาย
	public static bool fightModeBoss = false; // true เมื่อ player สามารถตีโดนเป้าหมายที่เป็นบอส
	public static int[] indexPathFightMode = new int[]{1,2}; // ใช้ในการส่งไปกำหนด Init path ที่จะให้ Player เป็นมอนสเตอร์มายังักษณะนั้น
	public static float monsterHpMutiply = 1;
	public static int bonusSkillDamage = 0;
	
	
	
	////////////////// Achivement ///////////////////
	public static List<string> achiveUnlock = new List<string>(); // บันทึกรายชือ ความสำเร็จ
	
	
	
	////////////////// Parameter in Game ///////////////////
	public static int level = 0;
	public static int exp = 0;
	/// <summary>
	/// Indexed by level only while level &lt; 25, so it needs exactly 25 entries. For example,
	/// level 0 needs 10 exp to reach level 1.
	/// </summary>
	public static int[] expLevelGage = new int[]{10,20,30,40,50,70,90,110,130,160,190,220,250,280,310,350,390,430,470,510,560,620,690,780,1000}; // เป็นตัวแปรบ่งบอกถึง ค่า คสป ที่ กำหนด level up ไว้ ทั้ง 25 level
	public static bool isCanControl = true; // true เมือสามารถบังคับ player ได้ // สำหรับ Pad ในตอนต้นเกม
	public static float isCanControlCounter = 0; // สำหรับ Pad ในตอนต้นเกม
	public static float hp = 100; // คสป ที่ player มี
	public static float sp = 100; // พลังที่จะใช้เพื่อเรียก Skill มาใช้
	public static int money = 100; // ใช้เก็บเงิน
	public static int comboCount = 0; // เพิ่มทีละ 1 ทุกครั้งที่ Player ตี ภาย env CountComboCooldown สำหรับ Combo System
	public static float countComboCooldown = 0; // จำนวนเวลาที่ให้ นับ Combo สำหรับ Combo System
	public static int atkLevel = 0; // ใช้คิดจาก Color ในช่อง Stat
	public static int defLevel = 0; // ใช้คิดจาก Color ในช่อง Stat
	public static int comboLevel = 0; // ใช้คิดจาก Color ในช่อง Stat
	public static int agiLevel = 0; // ใช้คิดจาก Color ในช่อง Stat
	public static int skillLevel = 0; // ใช้คิดจาก Color ในช่อง Stat
	public static int statPoint = 0; // ใช้ตรวจสอบค่า point ว่ายังพอ add Stat ได้ไหม
	/// <summary>
	/// These five tables are indexed by a stat level from 0 to 4. The defaults below equal each
	/// table's index 0 entry.
	/// </summary>
	public static float[] atkDamageValue = new float[]{10,12,14,16,20}; // value ของค่าพลัง ATK
	public static float[] defPercentValue = new float[]{0,15,30,45,70}; // value ของค่าป้องกัน DEF (เป็น percent)
	public static int[] maxComboValue = new int[]{4,5,6,7,8}; // value ของค่า Combo
	public static float[] agilityValue = new float[]{0,1,2,3,4}; // value ของค่าคล่องแคล่ว ใช้ในการ add ให้ Player เดินไวขึ้น
	public static float[] skillDamageValue = new float[]{1,1.2f,1.4f,1.6f,2.0f}; // value ของความแรง Skill
	public static float atkDamage = 10; // อ้างอิงตาม Level ของ atkLevel
	public static float defPercent = 0; // อ้างอิงตาม Level ของ defLevel
	public static int maxCombo = 4; // อ้างอิงตาม Level ของ comboLevel
	public static float agility = 0; // อ้างอิงตาม Level ของ agiLevel
	public static float skillDamage = 1; // ใช้คูณค่า atkDamageSkill1, 2, 3 // อ้างอิงตาม Level ของ skillLevel
	
	public static float chargeSpeed = 1;
	public static int chargeIndex = 0;
	public static float Skill1ChargeTime = 0.5f;
	public static float Skill1SP = 30;
	public static float atkDamageSkill1 = 3;
	public static float Skill2ChargeTime = 1;
	public static float Skill2SP = 60;
	public static float atkDamageSkill2 = 1;
	public static float Skill3ChargeTime = 1.5f;
	public static float Skill3SP = 100;
	public static float atkDamageSkill3 = 10;
	
	/// <summary>
	/// Rows are atk, def, combo, agi and skill, in the order saveGame uses. Columns are stat levels
	/// 0 to 4.
	/// </summary>
	public static int[,] statMode = new int[,]{{3,4,1,1,1},{3,4,1,1,1},{3,4,1,1,1},{3,4,1,1,1},{3,4,1,1,1}};	// ตัวแปรเก็บค่า mode ของ level up statut แต่ละอย่าง
	public static int[,] statPrice = new int[,]{{0,50,100,250,600},{0,50,100,250,600},{0,50,100,250,600},{0,50,100,250,600},{0,50,100,250,600}};	// ตัวแปร ค่าลด รายการ level up statut แต่ละอย่าง
	public static int[,] statReqPoint = new int[,]{{0,1,4,8,16},{0,1,4,8,16},{0,1,4,8,16},{0,1,4,8,16},{0,1,4,8,16}}; // ตัวแปร การที่ต้องใช้ stat point ที่ confirm statut แต่ละอย่าง
	
	public static bool isChangeSword = false; // สำหรับฟังชั่นออก effect level up player
	public static bool isCheatGodmode = false; // สำหรับ cheat ใน InitG.U.I. GodMode
	public static bool isCheatUnlimitSP = false; // สำหรับ cheat ใน InitG.U.I. UnlimitSP
	public static bool isCheatUnlimitMoney = false; // สำหรับ cheat ใน InitG.U.I. UnlimitMoney
	public static bool isCheatUnlimitPoint = false; // สำหรับ cheat ใน InitG.U.I. UnlimitPoint
	
	////////////////// Function ///////////////////	
	// Accumulation Combo
	static float bonusComboTime = 0; // ตัวแปรเก็บเวลา Combo Master และ Combo Rookie
	/// <summary>
	/// comboCount stops at 1000, but the cooldown is still recalculated on every call. For example,
	/// maxCombo 6 with Combo Rookie gives 1.5 + 0.5 + 0.25 = 2.25 seconds.
	/// </summary>
	public static void plusCombo(){
		if(comboCount < 1000){
			comboCount ++;
			if(comboCount >= 300){
				if(PlayerPrefs.GetInt("aComboMaster") == 0){
					PlayerPrefs.SetInt("aComboMaster", 1);
				}
			}else if(comboCount >= 100){
				if(PlayerPrefs.GetInt("aComboRookie") == 0){
					PlayerPrefs.SetInt("aComboRookie", 1);
				}
			}
			
			// The bonus comes from the stored achievement flag, so it applies again after a
			// restart.
			if(PlayerPrefs.GetInt("aComboMaster") >= 1){ // Achivement Combo Master 
				bonusComboTime = 0.50f;
			}else if(PlayerPrefs.GetInt("aComboRookie") >= 1){ // Achivement Combo Rookie 
				bonusComboTime = 0.25f;
			}else{
				bonusComboTime = 0;
			}
		}
		countComboCooldown = 1.5f + ((maxCombo - 4) * 0.25f) + bonusComboTime;
	}
	
	// Plus EXP
	public static void giveExp(int valueEXP){
		exp += valueEXP;
		// Calls SendMessage on player when leveling, so player must be assigned first.
		if(level < 25){
			if(exp >= expLevelGage[level]){
				exp -= expLevelGage[level];
				level ++;
				statPoint ++;
				isChangeSword = true;
				hp = 100;
				player.SendMessage("activeEffectLevelUp");
			}
		}else if(level >= 25 && level < 50){ // level มากกว่า 25 หรือ 50
			if(exp > 2000){
				exp -= 2000;
				level ++;
				statPoint ++;
				hp = 100;
				player.SendMessage("activeEffectLevelUp");
			}
		}
		
		//Achivement Levele reached 10, 20, 25
		if(level == 10){
			if(PlayerPrefs.GetInt("aSlayer") < 1){ // Slayer ที่ level 10
				PlayerPrefs.SetInt("aSlayer", 1);
				if(LocalizeManager.language == Language.English){
					achiveUnlock.Add("Slayer");
				}else if(LocalizeManager.language == Language.Cn){
					achiveUnlock.Add("杀手");
				}
			}
		}else if(level == 20){
			if(PlayerPrefs.GetInt("aChampion") < 1){ // Champion ที่ level 20
				PlayerPrefs.SetInt("aChampion", 1);
				if(LocalizeManager.language == Language.English){
					achiveUnlock.Add("Champion");
				}else if(LocalizeManager.language == Language.Cn){
					achiveUnlock.Add("冠军");
				}
			}
		}else if(level == 25){
			if(PlayerPrefs.GetInt("aHero") < 1){ // Hero ที่ level 25
				PlayerPrefs.SetInt("aHero", 1);
				if(LocalizeManager.language == Language.English){
					achiveUnlock.Add("Hero");
				}else if(LocalizeManager.language == Language.Cn){
					achiveUnlock.Add("英雄");
				}
			}
		}	
		
	}
	
	////////////////// Save and Load ///////////////////
	// Save Game 
	public static void saveGame(){	
		PlayerPrefs.SetInt("level", level);
		PlayerPrefs.SetInt("exp", exp);
		PlayerPrefs.SetInt("money", money);
		
		PlayerPrefs.SetInt("atkLevel", atkLevel);
		PlayerPrefs.SetInt("defLevel", defLevel);
		PlayerPrefs.SetInt("comboLevel", comboLevel);		
		PlayerPrefs.SetInt("agiLevel", agiLevel);
		PlayerPrefs.SetInt("skillLevel", skillLevel);
		
		PlayerPrefs.SetInt("statPoint", statPoint);
	
		// statMode
		PlayerPrefs.SetInt("statModeAtkL0", statMode[0,0]-1);
		PlayerPrefs.SetInt("statModeAtkL1", statMode[0,1]-1);
		PlayerPrefs.SetInt("statModeAtkL2", statMode[0,2]-1);
		PlayerPrefs.SetInt("statModeAtkL3", statMode[0,3]-1);
		PlayerPrefs.SetInt("statModeAtkL4", statMode[0,4]-1);			
		PlayerPrefs.SetInt("statModeDefL0", statMode[1,0]-1);
		PlayerPrefs.SetInt("statModeDefL1", statMode[1,1]-1);
		PlayerPrefs.SetInt("statModeDefL2", statMode[1,2]-1);
		PlayerPrefs.SetInt("statModeDefL3", statMode[1,3]-1);
		PlayerPrefs.SetInt("statModeDefL4", statMode[1,4]-1);		
		PlayerPrefs.SetInt("statModeComboL0", statMode[2,0]-1);
		PlayerPrefs.SetInt("statModeComboL1", statMode[2,1]-1);
		PlayerPrefs.SetInt("statModeComboL2", statMode[2,2]-1);
		PlayerPrefs.SetInt("statModeComboL3", statMode[2,3]-1);
		PlayerPrefs.SetInt("statModeComboL4", statMode[2,4]-1);			
		PlayerPrefs.SetInt("statModeAgiL0", statMode[3,0]-1);
		PlayerPrefs.SetInt("statModeAgiL1", statMode[3,1]-1);
		PlayerPrefs.SetInt("statModeAgiL2", statMode[3,2]-1);
		PlayerPrefs.SetInt("statModeAgiL3", statMode[3,3]-1);
		PlayerPrefs.SetInt("statModeAgiL4", statMode[3,4]-1);					
		PlayerPrefs.SetInt("statModeSkillL0", statMode[4,0]-1);
		PlayerPrefs.SetInt("statModeSkillL1", statMode[4,1]-1);
		PlayerPrefs.SetInt("statModeSkillL2", statMode[4,2]-1);
		PlayerPrefs.SetInt("statModeSkillL3", statMode[4,3]-1);
		PlayerPrefs.SetInt("statModeSkillL4", statMode[4,4]-1);
	}
	
	// Load Game 
	public static void loadGame(){	
		// PlayerPrefs.GetInt returns 0 for absent keys, so a fresh install loads level 0, money 0
		// and all stat levels 0. Only stored fields are restored. atkDamage, defPercent, maxCombo,
		// agility and skillDamage keep their current values.
		level = PlayerPrefs.GetInt("level");
		exp = PlayerPrefs.GetInt("exp");
		money = PlayerPrefs.GetInt("money");
		
		atkLevel = PlayerPrefs.GetInt("atkLevel");
		defLevel = PlayerPrefs.GetInt("defLevel");
		comboLevel = PlayerPrefs.GetInt("comboLevel");		
		agiLevel = PlayerPrefs.GetInt("agiLevel");
		skillLevel = PlayerPrefs.GetInt("skillLevel");
		
		statPoint = PlayerPrefs.GetInt("statPoint");
	
		// statMode
		statMode[0,0] = PlayerPrefs.GetInt("statModeAtkL0")+1;
		statMode[0,1] = PlayerPrefs.GetInt("statModeAtkL1")+1;
		statMode[0,2] = PlayerPrefs.GetInt("statModeAtkL2")+1;
		statMode[0,3] = PlayerPrefs.GetInt("statModeAtkL3")+1;
		statMode[0,4] = PlayerPrefs.GetInt("statModeAtkL4")+1;			
		statMode[1,0] = PlayerPrefs.GetInt("statModeDefL0")+1;
		statMode[1,1] = PlayerPrefs.GetInt("statModeDefL1")+1;
		statMode[1,2] = PlayerPrefs.GetInt("statModeDefL2")+1;
		statMode[1,3] = PlayerPrefs.GetInt("statModeDefL3")+1;
		statMode[1,4] = PlayerPrefs.GetInt("statModeDefL4")+1;		
		statMode[2,0] = PlayerPrefs.GetInt("statModeComboL0")+1;
		statMode[2,1] = PlayerPrefs.GetInt("statModeComboL1")+1;
		statMode[2,2] = PlayerPrefs.GetInt("statModeComboL2")+1;
		statMode[2,3] = PlayerPrefs.GetInt("statModeComboL3")+1;
		statMode[2,4] = PlayerPrefs.GetInt("statModeComboL4")+1;			
		statMode[3,0] = PlayerPrefs.GetInt("statModeAgiL0")+1;
		statMode[3,1] = PlayerPrefs.GetInt("statModeAgiL1")+1;
		statMode[3,2] = PlayerPrefs.GetInt("statModeAgiL2")+1;
		statMode[3,3] = PlayerPrefs.GetInt("statModeAgiL3")+1;
		statMode[3,4] = PlayerPrefs.GetInt("statModeAgiL4")+1;	
		statMode[4,0] = PlayerPrefs.GetInt("statModeSkillL0")+1;
		statMode[4,1] = PlayerPrefs.GetInt("statModeSkillL1")+1;
		statMode[4,2] = PlayerPrefs.GetInt("statModeSkillL2")+1;
		statMode[4,3] = PlayerPrefs.GetInt("statModeSkillL3")+1;
		statMode[4,4] = PlayerPrefs.GetInt("statModeSkillL4")+1;
	}
	
	////////////////// Reset parameters in Game ///////////////////
	public static void resetParamiterMission(){
		// Resets timeScale in case a mission ended while paused. Progress fields such as level,
		// exp, money and stats are left untouched.
		Time.timeScale = 1;
		isPause = false;
		isCutScene = false;
		fightMode = false;
		fightModeBoss = false;
		isCanControl = true;
		isCanControlCounter = 0;
		hp = 100;
		comboCount = 0;
		countComboCooldown = 0;
		bonusComboTime = 0;
		isChangeSword = false;
	}
	
	
}
