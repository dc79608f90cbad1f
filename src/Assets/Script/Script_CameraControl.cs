/*
 * Each physics step, moves the camera toward a point offset from the player. The target is clamped
 * so the view stays inside the path ends, or inside the fight segment in
 * GlobalVar.indexPathFightMode during a fight. In a cutscene the camera takes control from the
 * player and frames the segment end instead. Shake and zoom messages change the offsets briefly,
 * and a particle object is kept in front of the camera. initPathMoveMessage must set path before
 * the first FixedUpdate.
 */
using UnityEngine;

public class ScriptCameraControl : MonoBehaviour
{
	Vector3[] path;
	
	/// <summary>
	/// These values last one step. countZoom starts at 0, so the first updateZoom replaces them
	/// with the default set.
	/// </summary>
	private float limitCamRange = 7.5f;
	private float rangeCamForwardPlayer = 2.0f;
	private float rangeCamUpPlayer = 2.5f;
	private float rangeCamBackPlayer = -7.0f;
	private float speedLerp = 3;
	
	float upVolume;
	
	bool inCutScenePlayerStop = false;
	Transform iTransform;
	Transform parScene;
	float chakeTime;
	float chakeValue;
	
	float chakeValueMin = 0.1f;
	float chakeValueMid = 0.25f;
	float chakeValueMax = 0.5f;
	
	float countZoom;
	
	void Awake()
	{
		iTransform = gameObject.transform;
		
		// upVolume is 1 on these platforms and 0 elsewhere. It enters only through the zoom
		// presets.
		if(Application.isEditor || Application.isWebPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			upVolume = 1;
		}
	}
	void Start()
	{
		parScene = GameObject.Find("ParticleScene").transform;
	}
	public void initPathMoveMessage(string nameOfPath)
	{
		path = iTweenPath.GetPath(nameOfPath);
	}
	void FixedUpdate()
	{
		if(!GlobalVar.isCutScene)
		{
			if(inCutScenePlayerStop)
			{
				inCutScenePlayerStop = false;
				GlobalVar.isCanControl = true;
			}
			
			if(!GlobalVar.fightMode)
			{
				// Outside a fight, the camera x stops at limitCamRange from each path end. With
				// path[0].x = 0 and a range of 5.5, it holds at 5.5 while the player is left of
				// that.
				if(GlobalVar.player.position.x <= path[0].x + limitCamRange)
				{
					iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(path[0].x + limitCamRange, GlobalVar.player.position.y + rangeCamUpPlayer, GlobalVar.player.position.z + rangeCamBackPlayer), Time.fixedDeltaTime * speedLerp);
				}
				
				else if(GlobalVar.player.position.x >= path[path.Length-1].x - limitCamRange)
				{
					iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(path[path.Length-1].x - limitCamRange, GlobalVar.player.position.y + rangeCamUpPlayer, GlobalVar.player.position.z + rangeCamBackPlayer), Time.fixedDeltaTime * speedLerp);
				}
				else
				{
					iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(GlobalVar.player.position.x + GlobalVar.player.forward.x * rangeCamForwardPlayer, GlobalVar.player.position.y + rangeCamUpPlayer, GlobalVar.player.position.z + rangeCamBackPlayer), Time.fixedDeltaTime * speedLerp);
				}
				
				if(GlobalVar.fightModeBoss)
				{
					GlobalVar.fightModeBoss = false;
				}
			}
			
			else if(!GlobalVar.isCanControl)
			{
				iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(GlobalVar.player.position.x, GlobalVar.player.position.y + rangeCamUpPlayer, GlobalVar.player.position.z + rangeCamBackPlayer), Time.fixedDeltaTime * speedLerp);
			}
			
			else
			{
				// In a fight, the test uses the look-ahead point (player x plus 2 in the facing
				// direction), so the clamp starts earlier when facing a wall.
				if(GlobalVar.player.position.x + GlobalVar.player.forward.x * rangeCamForwardPlayer <= path[GlobalVar.indexPathFightMode[0]].x + limitCamRange)
				{
					iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(path[GlobalVar.indexPathFightMode[0]].x + limitCamRange, GlobalVar.player.position.y + rangeCamUpPlayer, GlobalVar.player.position.z + rangeCamBackPlayer), Time.fixedDeltaTime * speedLerp);
				}
				
				else if(GlobalVar.player.position.x + GlobalVar.player.forward.x * rangeCamForwardPlayer >= path[GlobalVar.indexPathFightMode[1]].x - limitCamRange)
				{
					iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(path[GlobalVar.indexPathFightMode[1]].x - limitCamRange, GlobalVar.player.position.y + rangeCamUpPlayer, GlobalVar.player.position.z + rangeCamBackPlayer), Time.fixedDeltaTime * speedLerp);
				}
				else
				{
					iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(GlobalVar.player.position.x + GlobalVar.player.forward.x * rangeCamForwardPlayer, GlobalVar.player.position.y + rangeCamUpPlayer, GlobalVar.player.position.z + rangeCamBackPlayer), Time.fixedDeltaTime * speedLerp);
				}
			}
		}
		else
		{
			// inCutScenePlayerStop makes control be taken once on entering a cutscene and given
			// back once on leaving it.
			if(!inCutScenePlayerStop)
			{
				inCutScenePlayerStop = true;
				GlobalVar.isCanControl = false;
			}
			iTransform.position = Vector3.Lerp(iTransform.position, new Vector3(path[GlobalVar.indexPathFightMode[1]].x - 5, path[GlobalVar.indexPathFightMode[1]].y, path[GlobalVar.indexPathFightMode[1]].z + rangeCamBackPlayer-3), Time.fixedDeltaTime * 3);
		}
		
		updateChakeCamera();
		
		updateZoom();
		
		parScene.position = new Vector3(iTransform.position.x,iTransform.position.y+2,iTransform.position.z+9);
	}
	
	void updateChakeCamera()
	{
		if(chakeTime <= 0)
		{
			chakeTime = 0;
			chakeValue = 0;
		}
		else if(chakeTime > 0)
		{
			chakeTime -= Time.fixedDeltaTime;
			// The offset is added after the lerp, so the next step pulls the camera back and the
			// shake doesn't drift.
			iTransform.position += UnityEngine.Random.insideUnitSphere * chakeValue;
		}
	}
	/// <summary>
	/// A shake starts only if the current one is no stronger. During a 0.5 shake a Min call is
	/// ignored, and an equal call restarts the timer. When the timer ends, the strength drops to 0
	/// and any level can start again.
	/// </summary>
	void messageChakeMin(float t)
	{
		if(chakeValue <= chakeValueMin)
		{
			chakeValue = chakeValueMin;
			chakeTime = t;
		}
	}
	void messageChakeMid(float t)
	{
		if(chakeValue <= chakeValueMid)
		{
			chakeValue = chakeValueMid;
			chakeTime = t;
		}
	}
	void messageChakeMax(float t)
	{
		if(chakeValue <= chakeValueMax)
		{
			chakeValue = chakeValueMax;
			chakeTime = t;
		}
	}
	
	
	
	/// <summary>
	/// Each preset holds for countZoom seconds. After that, updateZoom restores the normal or boss
	/// offsets.
	/// </summary>
	void messageZoomAtkEnd()
	{
		countZoom = 0.25f;
		
		limitCamRange = 5.5f;
		rangeCamForwardPlayer = 1.5f;
		rangeCamUpPlayer = 2.25f + upVolume;
		rangeCamBackPlayer = -6.0f;
		speedLerp = 10;
	}
	
	
	
	void messageZoomCharge()
	{
		countZoom = 0.15f;
		
		limitCamRange = 5.5f;
		rangeCamForwardPlayer = 0;
		rangeCamUpPlayer = 2.0f + upVolume;
		rangeCamBackPlayer = -5.5f;
		speedLerp = 10;
	}
	
	void messageZoomBossSkill()
	{
		countZoom = 0.1f;
		
		limitCamRange = 5.5f;
		rangeCamForwardPlayer = 0;
		rangeCamUpPlayer = 3 + upVolume;
		rangeCamBackPlayer = -15.5f;
		speedLerp = 10;
	}
	
	
	
	void updateZoom()
	{
		if(countZoom > 0)
		{
			countZoom -= Time.fixedDeltaTime;
		}
		else
		{
			countZoom = 0;
			if(!GlobalVar.fightModeBoss)
			{
				limitCamRange = 5.5f;
				rangeCamForwardPlayer = 2.0f;
				rangeCamUpPlayer = 2.5f + upVolume;
				rangeCamBackPlayer = -7.0f;
				speedLerp = 3;
			}
			else
			{
				limitCamRange = 5.5f;
				rangeCamForwardPlayer = 2.0f;
				rangeCamUpPlayer = 4.0f + upVolume;
				rangeCamBackPlayer = -8.0f;
				speedLerp = 3;
			}
		}
	}


}
