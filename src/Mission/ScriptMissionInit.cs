using UnityEngine;
using System.Collections;

// The mission controller on "0INIT" for the tutorial and the stages Mission1_1..3_4, in the manner of ScriptArenaInit.
// The stage's fight zones lie along its path: passing the middle of zone i (between the path nodes fightZonePathIndex[i]
// and the next) starts its fight and wakes its monsters, the next fightZoneMonsterCount[i] of fightZoneMonster, kept
// inactive till then. When they are all dead and gone (messageDie counts them down; a boss's summons count too, so the
// zone also waits for its own monsters to leave the scene) the fight ends; clearing the last zone wins the stage and
// loads nextSceneName.
public class ScriptMissionInit : MonoBehaviour
{
	Vector3[] path;
	public string pathName;
	public string nextSceneName;
	public int missionUnlockOnWin;
	public int[] fightZonePathIndex;
	public int[] fightZoneMonsterCount;
	public GameObject[] fightZoneMonster;
	public Transform[] checkPoint;
	
	int fightZoneIndex;
	int fightZoneMonsterFirst;
	int monAlive;
	bool isZoneStarted;
	int checkPointActiveIndex;
	bool isHit;
	bool isUseSkill;
	bool isWin;
	float isSlowCounter;
	float slowValue = 0.5f;
	
	void Awake()
	{
		GlobalVar.init = transform;
		GlobalVar.player = GameObject.FindGameObjectWithTag("Player").transform;
		GlobalVar.cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		GlobalVar.usePathName = pathName;
		
		GlobalVar.player.SendMessage("initPathMoveMessage",pathName);
		GlobalVar.cam.SendMessage("initPathMoveMessage",pathName);
	}
	void Start()
	{
		path = iTweenPath.GetPath(GlobalVar.usePathName);
		GlobalVar.resetParamiterMission();
	}
	void Update()
	{
		if(!GlobalVar.isPause)
		{
			if(isSlowCounter > 0)
			{
				isSlowCounter -= Time.deltaTime;
				Time.timeScale = slowValue;
			}
			else
			{
				isSlowCounter = 0;
				Time.timeScale = 1;
			}
		}
		
		updateFightZone();
		updateFightEnd();
	}
	void messageSlowTime(float t)
	{
		if(isSlowCounter <= 0.01f)
		{
			slowValue = 0.5f;
			isSlowCounter = t;
		}
	}
	void messageSlowTimeMore(float t)
	{
		if(isSlowCounter <= 0.01f)
		{
			slowValue = 0.3f;
			isSlowCounter = t;
		}
	}
	void updateFightZone()
	{
		if(!GlobalVar.fightMode && !isWin && fightZoneIndex < fightZonePathIndex.Length)
		{
			int indexPath_ = fightZonePathIndex[fightZoneIndex];
			
			if(GlobalVar.player.position.x > path[indexPath_].x + (path[(indexPath_+1)].x-path[indexPath_].x)/2)
			{
				GlobalVar.indexPathFightMode[0] = indexPath_;
				GlobalVar.indexPathFightMode[1] = indexPath_+1;
				GlobalVar.fightMode = true;
				
				// a zone left by the player's death goes on with the monsters it has
				if(!isZoneStarted)
				{
					isZoneStarted = true;
					monAlive = fightZoneMonsterCount[fightZoneIndex];
					for(int i = 0; i < monAlive; i++)
					{
						fightZoneMonster[fightZoneMonsterFirst + i].SetActive(true);
					}
				}
			}
		}
	}
	void messageDie()
	{
		monAlive--;
	}
	void updateFightEnd()
	{
		if(!isZoneStarted || monAlive > 0) return;
		
		for(int i = 0; i < fightZoneMonsterCount[fightZoneIndex]; i++)
		{
			if(fightZoneMonster[fightZoneMonsterFirst + i] != null) return;
		}
		
		GlobalVar.fightMode = false;
		isZoneStarted = false;
		fightZoneMonsterFirst += fightZoneMonsterCount[fightZoneIndex];
		fightZoneIndex++;
		
		if(fightZoneIndex >= fightZonePathIndex.Length)
		{
			StartCoroutine(missionWin());
		}
	}
	IEnumerator missionWin()
	{
		isWin = true;
		
		if(!isHit && PlayerPrefs.GetInt("aDodgeMaster") < 1)
		{
			PlayerPrefs.SetInt("aDodgeMaster", 1);
			if(LocalizeManager.language == Language.En) GlobalVar.achiveUnlock.Add("Fly Like a Butterfly");
			else if(LocalizeManager.language == Language.Cn) GlobalVar.achiveUnlock.Add("身轻如燕");
		}
		if(!isUseSkill && PlayerPrefs.GetInt("aSwordMaster") < 1)
		{
			PlayerPrefs.SetInt("aSwordMaster", 1);
			if(LocalizeManager.language == Language.En) GlobalVar.achiveUnlock.Add("Sword Master");
			else if(LocalizeManager.language == Language.Cn) GlobalVar.achiveUnlock.Add("剑圣");
		}
		if(PlayerPrefs.GetInt("missionUnlock") < missionUnlockOnWin)
		{
			PlayerPrefs.SetInt("missionUnlock", missionUnlockOnWin);
		}
		GlobalVar.saveGame();
		
		yield return new WaitForSeconds(3);
		
		Application.LoadLevel(nextSceneName);
	}
	void messsageSetCheckPointActive(int index)
	{
		checkPointActiveIndex = index;
	}
	void messageRespawnPlayer()
	{
		StartCoroutine(waitRespawnPlayer());
	}
	IEnumerator waitRespawnPlayer()
	{
		yield return new WaitForSeconds(1);
		
		GlobalVar.isCanControl = true;
		GlobalVar.player.position = checkPoint[checkPointActiveIndex].position + Vector3.up*2.5f;
		GlobalVar.hp = 100;
		GlobalVar.sp = 100;
		GlobalVar.fightMode = false;
	}
	void messageIsHit()
	{
		isHit = true;
	}
	void messageIsUseSkill()
	{
		isUseSkill = true;
	}
}
