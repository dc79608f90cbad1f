/*
 * Acts as a checkpoint trigger. The first time the player enters, it lights the fire effect, plays
 * a sound and reports checkPointIndex to GlobalVar.init. While the player stays inside, it heals
 * hp toward 100.
 */
using UnityEngine;

public class ScriptCheckPoint : MonoBehaviour
{
	public int checkPointIndex;
	
	public int resetInMissionMonsterSetWin;
	
	bool checkPointActive = false;
	
	public ParticleEmitter effectHeal;
	public ParticleEmitter effectFire;
	
	public AudioClip sf_savePoint;
	
	float countOnStart;
	
	void Start()
	{
		effectHeal.emit = false;
		effectFire.emit = false;
	}
	
	void messageIsLastCheckPoint()
	{
		GlobalVar.init.SendMessage("messageSetInMissionWin",resetInMissionMonsterSetWin);
	}
	
	void Update()
	{
		if(countOnStart < 60)
		{
			countOnStart+=Time.deltaTime;
		}
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if(hit.tag=="Player")
		{
			if(!checkPointActive)
			{
				effectFire.emit = true;
				checkPointActive = true;
				GlobalVar.init.SendMessage("messsageSetCheckPointActive",checkPointIndex);
				AudioSource.PlayClipAtPoint(sf_savePoint, Vector3.zero, GlobalVar.soundVolume);
			}
		}
	}
	
	/// <summary>
	/// Heals 0.25 per physics step, so going from 90 to the cap of 100 takes 40 steps.
	/// </summary>
	void OnTriggerStay(Collider hit)
	{
		if(hit.tag=="Player")
		{
			if(GlobalVar.hp < 100)
			{
				GlobalVar.hp += 0.25f;
				effectHeal.emit = true;
			}
			else
			{
				GlobalVar.hp = 100;
				effectHeal.emit = false;
			}
		}
	}
	
	void OnTriggerExit(Collider hit)
	{
		if(hit.tag=="Player")
		{
			effectHeal.emit = false;
		}
	}
}
