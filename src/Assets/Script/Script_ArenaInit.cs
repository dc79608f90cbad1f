/*
 * Runs an arena scene. Awake registers this object, the player and the camera in GlobalVar and
 * sends the path name to the player and camera. Each frame the scene handles slow motion, switches
 * to fight mode once the player passes a point on the path, and spawns monsters around that
 * segment. monCount sets difficulty and the live cap, messageDie lowers monMissionCount, and
 * messageRespawnPlayer saves the best count and resets the run.
 */
using UnityEngine;
using System.Collections;

public class ScriptArenaInit : MonoBehaviour
{
 	Vector3[] path;
	public GameObject[] monster;
 	public Transform backKO;
 	int monCount;
 	int monMissionCount;
	int monMisionCountMax=3;
	
	public tk2dTextMesh showKillCount;
	
	int monKillCount;
	float isSlowCounter;
	
	public Transform checkPoint;
	
	public tk2dTextMesh txtHighScore;
	public tk2dTextMesh txtYouScore;
	
	float slowValue = 0.5f;
	
	public string pathName;
	
	/// <summary>
	/// Awake runs before any Start or update, so the player and camera receive their path before
	/// they read it.
	/// </summary>
	void Awake()
	{
		if(LunarAdmob.cur != null) {
			LunarAdmob.cur.ShowFullScreen(TYPEADSFull.Video);
		}
		
		if(LunarAdmob.cur != null) {
			LunarAdmob.cur.ShowBanner();
		}
		
		GlobalVar.init = transform;
		GlobalVar.player = GameObject.FindGameObjectWithTag("Player").transform;
		GlobalVar.cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		GlobalVar.usePathName = pathName;
		
		GlobalVar.player.SendMessage("initPathMoveMessage",pathName);
		GlobalVar.cam.SendMessage("initPathMoveMessage",pathName);
	}
	void Start()
	{
		// The path needs at least three points, because updateSpawnMonster reads indexes 1 and 2.
		path = iTweenPath.GetPath(GlobalVar.usePathName);
		GlobalVar.resetParamiterMission();
	}
	void Update()
	{
		// Time.deltaTime is itself scaled, so a slow-down of t lasts about t / slowValue real
		// seconds: t = 1 at 0.5 lasts about 2 seconds. While paused, the time scale is left alone.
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
		
		updateSpawnMonster();
		updateWave();
	}
	/// <summary>
	/// A new slow-down is ignored while another is still running, so repeated calls don't extend or
	/// change it. slowMotion below overrides it every time.
	/// </summary>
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
	void slowMotion(float t,float val)
	{
		slowValue = val;
		isSlowCounter = t;
	}
	void updateSpawnMonster()
	{
		if(!GlobalVar.fightMode)
		{
			// Fight mode starts once the player passes the midpoint between path[1] and path[2].
			// With x values 10 and 30, that is x > 20.
			int indexPath_ = 1;
			
			if(GlobalVar.player.position.x > path[indexPath_].x + (path[(indexPath_+1)].x-path[indexPath_].x)/2)
			{
				GlobalVar.indexPathFightMode[0] = indexPath_;
				GlobalVar.indexPathFightMode[1] = indexPath_+1;
				GlobalVar.fightMode = true;
			}
		}
	}
	
	void updateWave()
	{
		if(GlobalVar.fightMode)
		{
					
			// The live cap grows with the number spawned this run. At most one monster spawns per
			// frame, so refilling the cap takes several frames.
			if(monCount < 100) monMisionCountMax = 3;
			else if(monCount < 250) monMisionCountMax = 4;
			else monMisionCountMax = 5;
		
			if(monMissionCount < monMisionCountMax)
			{
					spawnRandomMonster();
					
					monCount++;
					monMissionCount++;
			}

		}
		
		updateKillCount();
	}
	/// <summary>
	/// Rolls 0–99 against cumulative thresholds for the current monCount band. At monCount 120, a
	/// roll of 0–19 gives type 1, 20–39 type 2, 40–59 type 3 and 60–99 type 4. Types are 1-based,
	/// so monster needs nine entries.
	/// </summary>
	void spawnRandomMonster()
	{
		if(monCount <= 20)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 80) spawnMonster(1);
			else spawnMonster(2);
		}
		else if(monCount <= 50)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 60) spawnMonster(1);
			else if(rnd < 80) spawnMonster(2);
			else spawnMonster(3);
		}
		else if(monCount <= 70)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 40) spawnMonster(1);
			else if(rnd < 70) spawnMonster(2);
			else spawnMonster(3);
		}
		else if(monCount <= 100)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 30) spawnMonster(1);
			else if(rnd < 60) spawnMonster(2);
			else spawnMonster(3);
		}
		
		
		else if(monCount <= 120)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 20) spawnMonster(1);
			else if(rnd < 40) spawnMonster(2);
			else if(rnd < 60) spawnMonster(3);
			else spawnMonster(4);
		}
		else if(monCount <= 150)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 10) spawnMonster(1);
			else if(rnd < 20) spawnMonster(2);
			else if(rnd < 30) spawnMonster(3);
			else if(rnd < 80) spawnMonster(4);
			else spawnMonster(5);
		}
		else if(monCount <= 170)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 70) spawnMonster(4);
			else spawnMonster(5);
		}
		else if(monCount <= 200)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 60) spawnMonster(4);
			else if(rnd < 80) spawnMonster(5);
			else spawnMonster(6);
		}
		else if(monCount <= 220)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 40) spawnMonster(4);
			else if(rnd < 70) spawnMonster(5);
			else spawnMonster(6);
		}
		else if(monCount <= 250)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 20) spawnMonster(4);
			else if(rnd < 60) spawnMonster(5);
			else spawnMonster(6);
		}
		else if(monCount <= 270)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 20) spawnMonster(4);
			else if(rnd < 40) spawnMonster(5);
			else if(rnd < 60) spawnMonster(6);
			else spawnMonster(7);
		}
		else if(monCount <= 300)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 10) spawnMonster(4);
			else if(rnd < 20) spawnMonster(5);
			else if(rnd < 30) spawnMonster(6);
			else if(rnd < 80) spawnMonster(7);
			else spawnMonster(8);
		}
		else if(monCount <= 320)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 60) spawnMonster(7);
			else spawnMonster(8);
		}
		else if(monCount <= 350)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 50) spawnMonster(7);
			else if(rnd < 80) spawnMonster(8);
			else spawnMonster(9);
		}
		else if(monCount <= 370)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 40) spawnMonster(7);
			else if(rnd < 80) spawnMonster(8);
			else spawnMonster(9);
		}
		else if(monCount <= 400)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 40) spawnMonster(7);
			else if(rnd < 70) spawnMonster(8);
			else spawnMonster(9);
		}
		else
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 5) spawnMonster(1);
			else if(rnd < 10) spawnMonster(2);
			else if(rnd < 15) spawnMonster(3);
			else if(rnd < 20) spawnMonster(4);
			else if(rnd < 25) spawnMonster(5);
			else if(rnd < 40) spawnMonster(6);
			else if(rnd < 70) spawnMonster(7);
			else if(rnd < 90) spawnMonster(8);
			else spawnMonster(9);
		}
	}
	/// <summary>
	/// Each kill frees a slot under the cap and pops the counter to scale 5. updateKillCount then
	/// eases it back toward 1.
	/// </summary>
	void messageDie()
	{
		monMissionCount--;
		monKillCount++;
		
		showKillCount.text = "" + monKillCount;
		showKillCount.Commit();
		showKillCount.transform.localScale = Vector3.one * 5;
		
	}
	void updateKillCount()
	{
		showKillCount.transform.localScale = Vector3.Lerp(showKillCount.transform.localScale,Vector3.one,Time.deltaTime * 10);
	}
	void spawnMonster(int MonsterNumber1)
	{
		// The int form of Random.Range excludes its upper bound, so the result is 1 or 2. The
		// monster appears 4 units before the segment start or 4 after its end, with z jittered by
		// up to 0.75.
		GameObject.Instantiate(monster[MonsterNumber1 - 1], new Vector3((UnityEngine.Random.Range(1,3)==1) ? path[GlobalVar.indexPathFightMode[0]].x-4 : path[GlobalVar.indexPathFightMode[1]].x+4 ,path[GlobalVar.indexPathFightMode[1]].y,path[GlobalVar.indexPathFightMode[0]].z + UnityEngine.Random.Range(-0.75f,0.75f)),Quaternion.identity);
		
	}
	void messageRespawnPlayer()
	{
		PlaytomicManager.deadAtMonCount(Application.loadedLevelName,monKillCount);
		StartCoroutine(waitRespawnPlayer());
	}
	/// <summary>
	/// WaitForSeconds uses scaled time, so the delay stretches under slow motion. GetInt returns 0
	/// for a missing key, so the first run always stores its count.
	/// </summary>
	IEnumerator waitRespawnPlayer()
	{
		GameObject.Find("Interface_Result").SendMessage("activeResult");
		
		yield return new WaitForSeconds(1);
		
		GameObject[] monAll = GameObject.FindGameObjectsWithTag("Monster");
		for(int i=0;i<monAll.Length;i++)
		{
			Destroy(monAll[i]);
		}
		
		if(monKillCount > PlayerPrefs.GetInt("arenaKillCount"))
		{
			PlayerPrefs.SetInt("arenaKillCount",monKillCount);
		}
		
		txtHighScore.text = PlayerPrefs.GetInt("arenaKillCount").ToString();
		txtHighScore.Commit();
		
		txtYouScore.text = monKillCount.ToString();
		txtYouScore.Commit();
		
		GlobalVar.isCanControl = true;
		GlobalVar.player.position = checkPoint.position + Vector3.up*2.5f;
		GlobalVar.hp = 100;
		GlobalVar.sp = 100;
		// Clearing fightMode lets a new fight start when the player recrosses the midpoint. The
		// counters reset, so difficulty restarts from zero.
		GlobalVar.fightMode = false;
		
		monMissionCount = 0;
		monCount = 0;
		
		monKillCount = 0;
		showKillCount.text = "0";
		showKillCount.Commit();
	}
	void messageIsHit()
	{
		
	}
	void messageIsUseSkill()
	{
		
	}
	void messageToWarp()
	{
		
	}
	
	void messageSetInMissionWin(int _value)
	{
	}
}
