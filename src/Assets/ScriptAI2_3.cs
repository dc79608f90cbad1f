/*
 * Drives one enemy through a timer-based state machine: every Update measures the flat XZ distance
 * to the player, counts down aiCounter, runs the current state's per-frame method, and picks a new
 * state once the timer runs out. FixedUpdate pushes only the x part of the shared velocity into
 * the rigidbody, so every movement choice ends there. Attack hit volumes stay parked 1000 units up
 * and return to their saved local positions only inside set animation-time windows. Damage arrives
 * through trigger contacts and SendMessage calls (messageGetDamage, messageGetDamageKnock,
 * messageSendDamage). Death grants exp and money, updates a PlayerPrefs counter, and destroys the
 * object 3.5 s later.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI2_3 : MonoBehaviour {
	
	/// <summary>
	/// aiUpdate runs the per-frame method of the current value; most changes happen when aiCounter
	/// runs out, and hits, deaths and the fight-zone check can also change it directly.
	/// </summary>
	private enum AIEvent{Stay,Chase,Evade,Atk,Dam,Knock,HpLose,Die,MoveToCenter} // moveToCenterคืออยู่insideนอกกรอบboundary,ให้วิ๋งเข้าไปจุดศูนย์กลาง
	
	// hp,atk
	private float hp = 80f;
	/// <summary>
	/// Base damage that messageSendDamage scales per attack: with 6 and an integer jitter of -1..1,
	/// Atk1 deals 5–7, Atk2 2–4 and Atk3 8–10.
	/// </summary>
	private float atkDamage = 6f;
	/// <summary>
	/// Base reward; dropMoney adds 3 once the kill counter has reached 150, giving 8.
	/// </summary>
	private int exp = 5;
	
	/// <summary>
	/// Attack hit volumes; "off" means placed at Vector3.up*1000 rather than disabled.
	/// </summary>
	public Transform boundAtk1,boundAtk2,boundAtk3;
	/// <summary>
	/// Local poses captured in Start so each volume can be snapped back when its hit window opens.
	/// </summary>
	private Vector3 tmpBound1Pos,tmpBound2Pos,tmpBound3Pos,tmpAtk3Scale;
	
	// renderer
	public Renderer[] matRenderer;
	/// <summary>
	/// Set once a color blend reaches its end; every accepted hit sets it false again so the red
	/// flash fades.
	/// </summary>
	private bool isBlendColorStop = false;
	public ParticleEmitter effectDam;
	
	// ai
	private AIEvent aiEvent;
	/// <summary>
	/// Seconds left in the current state; a value of exactly 0 never counts down, so a state given
	/// 0 (Chase, Die) lasts until something else changes it.
	/// </summary>
	private float aiCounter = 1f;
	private bool isAiNext = false;
	/// <summary>
	/// Picked on entering Chase, and the value itself chooses the attack: 1.75 gives Atk1, 3.5
	/// gives Atk3, and anything else (4.5–5) gives Atk2. Exact float comparison works because it is
	/// only ever set from these same literals.
	/// </summary>
	private float rangeAtk = 2;
	private float distance;
	private Transform player;
	
	private float countKrapib; // นับการกระพริบ
	/// <summary>
	/// Only x reaches the rigidbody; FixedUpdate keeps physics' y and forces z to 0.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	public GameObject money;
	
	// performance
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	private float isRunSpeed = 3;
	private float isWalkSpeed = 1.5f;
	
	// effect
	public GameObject textShowDamage;
	/// <summary>
	/// Waypoints of the active path; the entries at indexPathFightMode[0] and [1] give the left and
	/// right x limits of the fight zone.
	/// </summary>
	private Vector3[] path;
	public ParticleSystem parHpLose;
	
	/// <summary>
	/// Seconds since the last accepted hit; damage paths need it above 0.02 or 0.05 s, which stops
	/// one contact from counting over several frames.
	/// </summary>
	private float countReciveDamaeAgin = 0;
	/// <summary>
	/// Makes activeHpLose start the HpLose phase only once, until that phase ends.
	/// </summary>
	private bool isHpLose = false;
	private bool isDie = false;
	
	/// <summary>
	/// The arrays below run in parallel, one slot per effect, and are sized in initEffectAtk.
	/// </summary>
	public Transform[] effectAtk;
	private Renderer[] renEffectAtk;
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;//effect
	private bool[] fadeOut;//effect
	private Color[] effectAtkColor;
	
	/// <summary>
	/// Last attack started by useAtk; useBoundAtkCounterTime reads that clip's time to open hit
	/// windows.
	/// </summary>
	private string useAtkAniName = string.Empty;
	
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	
	private void InitPerformance()
	{
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		iAnimation = gameObject.animation;
	}
	
	private void setupPath()//effect
	{
		path = iTweenPath.GetPath(GlobalVar.usePathName);
	}
	
	private void Awake()
	{
		InitPerformance();
		setupPath();
	}
	
	private void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
		
		// setup bound
		tmpBound1Pos = boundAtk1.localPosition;
		tmpBound2Pos = boundAtk2.localPosition;
		tmpBound3Pos = boundAtk3.localPosition;
		tmpAtk3Scale = boundAtk3.localScale;
		// Atk3's volume starts at 20% scale; useBoundAtkCounterTime grows it during the charge and
		// sets it back to the saved scale outside the hit window.
		boundAtk3.localScale = tmpAtk3Scale*0.2f;
		
		animationSetup();
		
		// difficult setting
		hp *= GlobalVar.monsterHpMutiply;
		
		// effect
		initEffectAtk();
	}
	
	private void animationSetup()//initialise
	{
		// Layer 1 lets attacks, hits and death override Idle and StepForward on layer 0 while both
		// are crossfading.
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Atk3"].layer = 1;
		
		iAnimation["Hit"].layer = 1;
		iAnimation["Death"].layer = 1;
	}
	
	private void Update()
	{
		// other update --->>>
		countReciveDamaeAgin += Time.deltaTime;
		// Height is ignored so slopes and jumps don't change attack ranges.
		distance = Vector3.Distance(new Vector3(iTransform.position.x,0,iTransform.position.z),new Vector3(player.position.x,0,player.position.z));
		// Counting down first lets a timer that runs out this frame be handled by aiUpdate in the
		// same frame.
		cooldownUpdate();
		aiUpdate();
		// other update ---<<<
		
		if(aiEvent == AIEvent.Knock)
		{
			countKrapib += Time.deltaTime;
			// During Knock the materials are set back to red every 0.25 s, which gives the
			// flashing.
			if(countKrapib > 0.25f)
			{
				foreach(Renderer rend in matRenderer)
				{
					rend.material.color = Color.red;
				}
				countKrapib = 0;
			}
		}
		
		if((aiEvent != AIEvent.Die && !isBlendColorStop))//blend color to white
		{
			// The first renderer's red channel decides for all of them; blending stops once it is
			// 0.05 or lower.
			if(matRenderer[0].material.color.r > 0.05f)
			{
				foreach(Renderer rend in matRenderer)
				{
					rend.material.color =  Color.Lerp(rend.material.color,Color.white,Time.deltaTime*10);
				}
			}
			else
			{
				isBlendColorStop = true;
			}
			
		}
		
		// effect
		updateEffectAtk();
		
		// sound
		if(GlobalVar.soundVolume > 0)
			updateSoundPlay();
	}
	
	private void FixedUpdate()
	{
		// check move
		if(aiEvent != AIEvent.Chase && aiEvent != AIEvent.Evade && aiEvent != AIEvent.MoveToCenter)
		{
			if(velocity.x > 0)
			{
				velocity.x -= 0.5f;
				if(velocity.x < 0)velocity.x=0;
			}
			else if(velocity.x < 0)
			{
				velocity.x += 0.5f;
				if(velocity.x > 0)velocity.x=0;
			}
			
		}

		// setup rigidbody velocity
		iRigidbody.velocity = new Vector3(velocity.x,iRigidbody.velocity.y,0);
	}
	
	private void cooldownUpdate()
	{
		if(!isAiNext)
		{
			
			// Example: from 1, about one second of frames pushes it below 0; it is clamped to 0
			// and isAiNext fires once.
			if(aiCounter > 0)
			{
				aiCounter -= Time.deltaTime;
				if(aiCounter < 0)
				{
					aiCounter = 0;
					isAiNext = true;
				}
			}
		}
	}
	
	private void  aiUpdate()
	{
		switch(aiEvent)
		{
		case AIEvent.Stay:
			aiStay();
			break;
		case AIEvent.Chase:
			aiChase();
			break;
		case AIEvent.Evade:
			aiEvade();
			break;
		case AIEvent.Atk:
			aiAtk();
			break;
		case AIEvent.Dam:
			aiDam();
			break;
		case AIEvent.Knock:
			aiKnock();
			break;
		case AIEvent.HpLose:
			aiHpLose();
			break;
		case AIEvent.Die:
			aiDie();
			break;
		case AIEvent.MoveToCenter:
			aiMoveToCenter();
			break;
		}
		
		
		if(isAiNext)
		{
			isAiNext = false;
			

			if(aiEvent == AIEvent.Stay)
			{
				// If the player is almost on top of it (under 0.25), it backs off for 0.5–1.5 s.
				// Otherwise Chase begins with the counter at 0, so only an attack, a hit or the
				// fight-zone check ends it.
				if(distance < 0.25f)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.5f,1.5f);
				}
				else
				{
					aiEvent = AIEvent.Chase;
					// random range atk
					if(distance <= 3)
					{
						// Random.Range(1,3) on ints returns 1 or 2, so this is a coin flip. Up
						// close it is Atk1 or Atk3 at 50% each; farther away it is Atk1 50%, Atk2
						// range 25% and Atk3 25%.
						if(Random.Range(1,3) == 1)rangeAtk = 1.75f;
						else rangeAtk = 3.5f;
						
					}
					else
					{
						if(Random.Range(1,3) == 1)rangeAtk = 1.75f;
						else if(Random.Range(1,3) == 1)rangeAtk = Random.Range(4.5f,5);
						else rangeAtk = 3.5f;
					}
					// random range atk
				}
				
			}
			else if(aiEvent == AIEvent.Dam)
			{
				// A hit sets aiCounter to 0.01, so this runs within a frame or two of the hit.
				if(hp <= 0)
				{
					aiEvent = AIEvent.HpLose;
					aiCounter = 1.25f;
				}
				else if(Random.Range(1,3) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.25f,1.5f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.1f,0.5f);
				}
				
			}
			else if(aiEvent == AIEvent.Evade)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.5f,1f);
			}
			else if(aiEvent == AIEvent.Atk)
			{
				
				// random next ev
				if(Random.Range(1,3) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.25f,1.5f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.5f,1.5f);
				}
				// random next ev
				 
			}
			else if(aiEvent == AIEvent.Knock) 
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.5f,1f);
			}
			else if(aiEvent == AIEvent.MoveToCenter) 
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.25f,0.5f);
			}
			else if(aiEvent == AIEvent.HpLose)
			{
				// hpลดบรรทัด --->>>
				aiEvent = AIEvent.Stay;
				// HpLose never kills: it ends by restoring 5 hp and returning to Stay. Only
				// activeDie, reached through knock damage or CheckDownFall, removes the enemy.
				aiCounter = 0.01f;
				hp = 5;
				isHpLose = false;
				if(parHpLose.isPlaying)parHpLose.Stop();
				// hpลดบรรทัด ---<<<
			}
			
		}
		
		// out of range 

		aiOutOfRange();
		
		// playerตาย
		if(GlobalVar.hp <= 0)
		{
			// Applied every frame while the player is dead, so the 5 s counter keeps being reset
			// and the enemy stays idle.
			if(aiEvent != AIEvent.Die)
			{
				aiEvent = AIEvent.Stay; // หยุดถ้ามีaiEvกำลังทำทุกครั้งที่end
				aiCounter = 5; // หยุดถ้ามีaiEvกำลังทำทุกครั้งที่end
			}
			
		}
			
	}
	
	private void aiStay()
	{
		Vector3 dirToPlayer = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(dirToPlayer.x,0,dirToPlayer.z),Vector3.up),Time.deltaTime*5);
		
		if(!iAnimation.IsPlaying("Idle"))
		{
			iAnimation.CrossFade("Idle");
		}
		
		// Standing idle means no attack may hit, so all three volumes are parked.
		boundAtk1.position = Vector3.up*1000;
		boundAtk2.position = Vector3.up*1000;
		boundAtk3.position = Vector3.up*1000;
		
		
	}
	
	private void aiChase()
	{	
		// Run when more than 1 unit beyond range and walk within that band; with range 1.75 that
		// means running past 2.75 and walking between 1.75 and 2.75. Only the x part of forward is
		// used.
		if(distance > rangeAtk)//เดินchaseหา
		{
			// rotation
			Vector3 dirToPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(dirToPlayer.x,0,dirToPlayer.z),Vector3.up),Time.deltaTime*5);
			// rotation
			
			if(distance > rangeAtk+1)// วิ่งตาม
			{
				velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x*isRunSpeed,Time.deltaTime*isRunSpeed);
			}
			else// เดินตามเล็กน้อย
			{	

				velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x*isWalkSpeed,Time.deltaTime*isWalkSpeed*4);
			}
				
				
		}
		else// อยู่ในระยะโจมตี
		{
			// rotation
			Vector3 dirToPlayer = player.position - iTransform.position;
			// Snaps to face the player so the attack starts aimed at it.
			iTransform.rotation = Quaternion.LookRotation(new Vector3(dirToPlayer.x,0,dirToPlayer.z),Vector3.up);
			// rotation
			
			if(rangeAtk == 1.75f)//atk1
			{
				
				if(distance <= 1.75f)
				{
					useAtk(1);
				}				

			}
			else if(rangeAtk == 3.5f)//atk3
			{
				
				
				if (distance <= 3.5f)
				{
					useAtk(3);
				}
				
				
				
			}
			else
			{
				
				// Atk2 starts only between 4 and the chosen range (4.5–5); if the player is nearer
				// than 4, no attack starts and the state stays Chase.
				if(distance > 4)//atk2
				{
					useAtk(2);
				}
				
				
			}
			

		}
		
		if(!iAnimation.IsPlaying("StepForward"))
		{
			iAnimation["StepForward"].speed = 1;
			iAnimation.CrossFade("StepForward");
		}
	}
	
	private void aiEvade()
	{
		// rotation
		Vector3 dirToPlayer = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(dirToPlayer.x,0,dirToPlayer.z),Vector3.up),Time.deltaTime*5);
		// rotation
		
		velocity.x = Mathf.Lerp(velocity.x,-iTransform.forward.x*(isWalkSpeed/1.25f),Time.deltaTime*isWalkSpeed*4);
		
		
		
		if(!iAnimation.IsPlaying("StepForward"))
		{
			// The step clip plays backwards at half speed to match the retreat.
			iAnimation["StepForward"].speed = -0.5f;
			iAnimation.CrossFade("StepForward");
		}
	}
	
	private void aiAtk()
	{		
		
		// Idle is only queued; the attack clip on layer 1 still shows until it ends.
		if(!iAnimation.IsPlaying("Idle"))
		{
			iAnimation.CrossFade("Idle");
		}
		
		// Opens and closes the hit volumes each frame while the attack is underway.
		useBoundAtkCounterTime();
			
		
	}

	private void aiDam()
	{		
		// Volume 1 is left alone here; its own timing branch parks it outside its window.
		boundAtk2.position = Vector3.up*1000;
		boundAtk3.position = Vector3.up*1000;

	}
	
	private void aiKnock()
	{		
		
		boundAtk2.position = Vector3.up*1000;
		boundAtk3.position = Vector3.up*1000;
		
	}
	
	private void aiHpLose()
	{
		// The particle effect is started once and spun each frame for as long as the phase lasts.
		if(!parHpLose.isPlaying)parHpLose.Play();
		
		if(parHpLose.isPlaying)
		{
			parHpLose.transform.RotateAroundLocal(Vector3.up,Time.deltaTime*5);
		}
		
	}
	
	private void aiDie()
	{
		if(!isBlendColorStop)//blend color to gray
		{
			// Fades toward gray (red 0.5), then snaps every renderer to gray and stops.
			if(matRenderer[0].material.color.r > Color.gray.r)
			{
				foreach(Renderer rend in matRenderer)
				{
					rend.material.color =  Color.Lerp(rend.material.color,Color.gray,Time.deltaTime);
				}
			}
			else
			{
				foreach(Renderer rend in matRenderer)
				{
					rend.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}
			
		}
		
		boundAtk2.position = Vector3.up*1000;
		boundAtk3.position = Vector3.up*1000;
	}
	
	private void aiMoveToCenter()
	{		
		// Midpoint of the two bounds: b-(b-a)/2 = (a+b)/2; with x values of 0 and 10 it aims at 5.
		Vector3 pathCenter = path[GlobalVar.indexPathFightMode[1]]-((path[GlobalVar.indexPathFightMode[1]] - path[GlobalVar.indexPathFightMode[0]])/2);
		
		// rotation
		Vector3 dirToCenter = pathCenter - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(dirToCenter.x,0,dirToCenter.z),Vector3.up),Time.deltaTime*5);
		// rotation
		
		velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x*isRunSpeed*2,Time.deltaTime*isRunSpeed);
		
		if(!iAnimation.IsPlaying("StepForward"))
		{
			iAnimation["StepForward"].speed = 2;
			iAnimation.CrossFade("StepForward");
		}
		
	}
	
	private void aiOutOfRange()
	{
		if(aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock)
		{
			if(aiEvent != AIEvent.Stay)
			{
				// Any state except Stay, Die and Knock is switched to MoveToCenter while outside
				// the bounds. Because MoveToCenter is checked too, its short timer keeps being
				// reset until the enemy is back inside, and only then does it return to Stay.
				if(iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x || iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x)//ออกกรอบของfight
				{
					aiEvent = AIEvent.MoveToCenter;
					aiCounter = Random.Range(0.1f,0.5f);
				}
			}
		}
	}
	
	// เลือกท่าโจมตี ตั้งaiEvent เป็น Atk และตั้งaiCounterตามความยาวอนิเมชั่น
	private void useAtk(int i)
	{
		string atkAniName = string.Empty;
		
		if(i == 1)
		{
			atkAniName = "Atk1";
			// Each attack sound is delayed by a fixed number of seconds after the clip starts.
			StartCoroutine(playSoundShot(sf_atk[0],0.7083333f));
		}
		else if(i == 2)
		{
			atkAniName = "Atk2";
			StartCoroutine(playSoundShot(sf_atk[1],19/24f));
		}
		else if(i == 3)
		{
			atkAniName = "Atk3";
			StartCoroutine(playSoundShot(sf_atk[2],0.75f));
		}
		
		
		iAnimation.CrossFade(atkAniName,0.1f);
		aiEvent = AIEvent.Atk;
		// The state lasts the clip length plus 1 s, during which aiAtk queues Idle before the next
		// pick.
		aiCounter = iAnimation[atkAniName].length+1;
		
		useAtkAniName = atkAniName;
	}
		
	
	/// <summary>
	/// Clip times are written as frame/24: Atk1 lunges and hits on frames 15–18, Atk2 lunges over
	/// frames 18–32 and opens three separate windows, so it can hit up to three times, and Atk3 is
	/// active on frames 17–26.
	/// </summary>
	private void useBoundAtkCounterTime()// เช็คเวลาอนิเมชั่นเพื่อเปิดใช้boundโจมตี
	{
		if(useAtkAniName == "Atk1")
		{
			if(iAnimation[useAtkAniName].time >= 15/24f && iAnimation[useAtkAniName].time <= 18/24f)
			{
				
				boundAtk1.localPosition = tmpBound1Pos;
				velocity.x = iTransform.forward.x*4;
				activeEffectAtk(0);
				
			}
			else
			{
				boundAtk1.position = Vector3.up*1000;
			}
		}
		else if(useAtkAniName == "Atk2")
		{
			if(iAnimation[useAtkAniName].time >= 18/24f && iAnimation[useAtkAniName].time <= 32/24f)velocity.x = iTransform.forward.x*7.5f;
			
			if((iAnimation[useAtkAniName].time >= 18/24f && iAnimation[useAtkAniName].time <= 22/24f)
				||(iAnimation[useAtkAniName].time >= 24/24f && iAnimation[useAtkAniName].time <= 27/24f)
				||(iAnimation[useAtkAniName].time >= 29/24f && iAnimation[useAtkAniName].time <= 32/24f))
			{
				boundAtk2.localPosition = tmpBound2Pos;
				activeEffectAtk(1);
			}
			else
			{
				boundAtk2.position = Vector3.up*1000;
			}
		}
		else if(useAtkAniName == "Atk3")
		{
			if(iAnimation[useAtkAniName].time >= 17/24f && iAnimation[useAtkAniName].time <= 26/24f)
			{
				boundAtk3.localPosition = tmpBound3Pos;
				velocity.x = iTransform.forward.x*1;
			}
			else
			{
				boundAtk3.position = Vector3.up*1000;
				boundAtk3.localScale = tmpAtk3Scale;
			}
			
			if(iAnimation[useAtkAniName].time >= 17/24f && iAnimation[useAtkAniName].time <= 19/24f)
			{
				// Frames 17–19 grow the volume and shake the camera, and frames 22–26 shrink it;
				// both changes add to whatever scale is current.
				boundAtk3.localScale += Vector3.one*Time.deltaTime*5;
				GlobalVar.cam.SendMessage("messageChakeMin",0.2f);//กำลังชาร์จกล้องสั่น
			}
			if(iAnimation[useAtkAniName].time >= 22/24f && iAnimation[useAtkAniName].time <= 26/24f)boundAtk3.localScale -= Vector3.one*Time.deltaTime*10;
				
		}
	}
	
	private void ReciveDamageFromPlayer()
	{
		if(aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam 
			&& countReciveDamaeAgin > 0.02f)
		{
			countReciveDamaeAgin = 0;
			
			foreach(Renderer rend in matRenderer)
			{
				rend.material.color = Color.red;
				isBlendColorStop = false;
			}
			
			// The integer range is 1 to 9-comboLevel inclusive, so with comboLevel 0 and atkLevel
			// 3 the stagger chance is 3/9. A failed roll still flashes red and plays the hit
			// effect.
			if(Random.Range(1,10-GlobalVar.comboLevel) <= GlobalVar.atkLevel)
			{
				aiEvent = AIEvent.Dam;
				aiCounter = 0.01f;
				
				iAnimation.Stop("Hit");
				iAnimation.Play("Hit");
				
				// Also cancels attack sounds still waiting to play.
				StopAllCoroutines();
				
			}
			
			StopCoroutine("StartEmit");
			StartCoroutine(StartEmit(effectDam));
			
			GlobalVar.plusCombo();
		}
	}
	
	private void OnTriggerEnter(Collider hit)
	{
		// Falling into CheckDownFall kills outright, whatever the state.
		if(hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > 0.05f){countReciveDamaeAgin = 0;activeDie();}
		
		if(aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam 
			&& countReciveDamaeAgin > 0.05f)
		{
			countReciveDamaeAgin = 0;
			
			// A contact with this tag does nothing except reset the hit timer.
			if(hit.collider.tag == "BoundPlayerAtk")//atk1
			{
				
			}
			else if(hit.collider.tag == "BoundPlayerAtkOut")//atk2+atk3
			{
				foreach(Renderer rend in matRenderer)
				{
					rend.material.color = Color.red;
					isBlendColorStop = false;
				}
				
				if(aiEvent != AIEvent.MoveToCenter)
				{
					aiEvent = AIEvent.Dam;
					aiCounter = 0.01f;
					
					iAnimation.Stop("Hit");
					iAnimation.Play("Hit");
					
					// Knockback follows the hitting object's parent's forward at 2.5; only its x
					// part gets through FixedUpdate.
					velocity = hit.transform.parent.forward*2.5f;
					
					
					StopAllCoroutines();
					
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				


				// Passes this enemy to the hitting object, which is then expected to deal damage
				// back through the damage messages.
				hit.transform.SendMessage("messageSendDamage",gameObject);
				
				
				GlobalVar.plusCombo();
			}
		}
	}
	
	private void messageGetDamage(float damage)
	{
		if(!isDie)
		{
			// Damage is taken only while hp is above zero; reaching zero starts HpLose instead of
			// death.
			if(hp > 0)hp -= damage;
			
			
			if(hp <= 0)
			{
				activeHpLose();
				
			}

			GlobalVar.cam.SendMessage("messageChakeMin",0.1f);//กล้องสั่น
			
			// text show damage
			GameObject textHit = (GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up,Quaternion.identity);
			textHit.SendMessage("setText",((int)damage).ToString());
			textHit.SendMessage("setColor",Color.yellow);
			// text show damage
		}
	}
	
	private void activeHpLose()
	{
		if(!isHpLose)
		{
			isHpLose = true;
			iAnimation.Stop();
			iAnimation.Play("Idle");
			aiEvent = AIEvent.HpLose;
			aiCounter = 1;
		}
		
	}
	
	private void messageGetDamageKnock(float damage)
	{
		if(!isDie)
		{
			// Unlike messageGetDamage, reaching zero here calls activeDie.
			if(hp > 0)hp -= damage;
			
			
			if(hp <= 0)
			{
				activeDie();
			}

			// text show damage
			GameObject textHit = (GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up,Quaternion.identity);
			textHit.SendMessage("setText",((int)damage).ToString());
			textHit.SendMessage("setColor",new Color(1f,0.5f,0,1f));
			textHit.transform.localScale += Vector3.one*0.05f;
			// text show damage
		}
	}
	
	private void messageSendDamage()// ส่งdamageให้Playerตามท่าโจมตี
	{
		// The attack is chosen from whichever clip is playing, checked in the order Atk3, Atk2,
		// Atk1; only Atk3 sends the knock message.
		if(iAnimation.IsPlaying("Atk3"))
		{
			player.SendMessage("messageGetDamageKnock",atkDamage*1.5f+Random.Range(-1,2));
		}
		else if(iAnimation.IsPlaying("Atk2"))
		{
			player.SendMessage("messageGetDamage",atkDamage/2+Random.Range(-1,2));
		}
		else if(iAnimation.IsPlaying("Atk1"))
		{
			player.SendMessage("messageGetDamage",atkDamage+Random.Range(-1,2));
		}
	}
	
	private void activeDie()
	{
		if(!isDie)
		{
			
			if(parHpLose.IsAlive())parHpLose.Clear();
			
			isDie = true;
			iAnimation.Stop();
			iAnimation.CrossFade("Death",0.1f);
			
			aiEvent = AIEvent.Die;
			// A counter of 0 never runs down, so Die stays the final state until Destroy removes
			// the object.
			aiCounter = 0;
			
			Vector3 dirToPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(dirToPlayer.x,0,dirToPlayer.z),Vector3.up);
			velocity.y = 5;
			// Random.Range on ints gives 5–9, so the enemy is flung along the player's facing.
			velocity.x = Random.Range(5,10)*player.forward.x;
			
			GlobalVar.cam.SendMessage("messageChakeMid",0.1f);//กล้องสั่น
			GlobalVar.init.SendMessage("messageDie");
			
			Destroy(gameObject,3.50f);
			
			// drop money ---<<<
			dropMoney();
			// drop money --->>>
			
			StartCoroutine(playSoundShot(sf_die,0));
		}
	}
	
	private void dropMoney()
	{
		//achive Record ---<<<
		if(PlayerPrefs.GetInt("aHunM23") < 150)
		{
			PlayerPrefs.SetInt("aHunM23",PlayerPrefs.GetInt("aHunM23")+1);
			if(PlayerPrefs.GetInt("aHunM23") >= 150)
			{
				PlayerPrefs.SetInt("aHunM23",150);
				if(LocalizeManager.language == Language.En)
				{
					GlobalVar.achiveUnlock.Add("Snow Sorceror Master");
				}
				else if(LocalizeManager.language == Language.Cn)
				{
					GlobalVar.achiveUnlock.Add("智擒雪巫");
				}
			}
		}
		//achive Record --->>>
		
		int useMoney = Random.Range(1,3);
		int addExp = exp;
		if(PlayerPrefs.GetInt("aHunM23") >= 150)
		{
			useMoney += 1;
			addExp += 3;
		}
		
		GlobalVar.giveExp(addExp); // เพิ่มexp
		
		// text expได้ ---<<<
		GameObject textHit = (GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up*1.5f,Quaternion.identity);
		textHit.transform.localScale += Vector3.one*0.002f;
		textHit.SendMessage("setText","EXP+"+addExp.ToString());
		textHit.SendMessage("setColor",Color.white);
		// text expได้ --->>>
		
		for(int i=0;i<useMoney;i++)
		{
			// Coins spawn one unit up, at the player's z so they are on the player's line.
			Instantiate(money,new Vector3(iTransform.position.x,iTransform.position.y+1,player.position.z),Quaternion.identity);
		}
	}
	
	//----- Effect Start ---->>>
	
	private IEnumerator StartEmit(ParticleEmitter emit)
	{	
		emit.emit = true;
		// Emits for one particle lifetime and then stops.
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit = false;
	}
	
	private void initEffectAtk()
	{
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		
		renEffectAtk = new Renderer[effectAtk.Length];
		for(int i=0;i<effectAtk.Length;i++)
			renEffectAtk[i] = effectAtk[i].renderer;
		
		for(int i=0;i<alphaValue.Length;i++)
		{
			activeEffectAtkIsUse[i] = false;
			alphaValue[i] = 0;
			fadeOut[i] = false;
			renEffectAtk[i].enabled = false;
			effectAtkColor[i] = Color.blue;
		}
	}
	
	/// <summary>
	/// An active effect fades alpha in at 4/s toward yellow until it passes 0.5 (about 0.13 s),
	/// then fades out at 1/s back to blue and is disabled. Color is written every frame, even for
	/// inactive slots.
	/// </summary>
	private void updateEffectAtk()
	{
		for(int i=0;i<alphaValue.Length;i++)
		{
			if(activeEffectAtkIsUse[i])
			{
				if(!fadeOut[i])
				{
					if(alphaValue[i] <= 0.5f)
					{
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i],new Color(0.5f,0.5f,0.25f),Time.deltaTime*15);
						alphaValue[i] += Time.deltaTime*4;
					}
					else fadeOut[i] = true;
				}
				else
				{
					if(alphaValue[i] >= 0)
					{
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i],Color.blue,Time.deltaTime*10);
						alphaValue[i]-=Time.deltaTime*1;
					}
					else
					{
						alphaValue[i] = 0;
						renEffectAtk[i].enabled = false;
						activeEffectAtkIsUse[i] = false;
						fadeOut[i] = false;
					}
				}
				
			}
			
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r,effectAtkColor[i].g,effectAtkColor[i].b,alphaValue[i]);
		}
	}
	
	/// <summary>
	/// Called every frame during a hit window; it clears fadeOut but keeps the current alpha.
	/// </summary>
	private void activeEffectAtk(int indexEffectAtk)
	{
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}
	
	//----- Effect End ----<<<
	
	//--- Sound Start --->>>
	
	private IEnumerator playSoundShot(AudioClip soundClip,float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Played at the world origin at the global volume.
		AudioSource.PlayClipAtPoint(soundClip,Vector3.zero,GlobalVar.soundVolume);
	}
	
	private float aniTimeWalk = 0;
	private bool isPlaySoundWalk = false;
	
	private void updateSoundPlay()
	{
		if(iAnimation.IsPlaying("StepForward"))
		{
			// Keeps its own clock for the step clip and wraps it at the clip length divided by
			// |speed|.
			aniTimeWalk += Time.deltaTime*Mathf.Abs(iAnimation["StepForward"].speed);
			if(aniTimeWalk >= iAnimation["StepForward"].length/Mathf.Abs(iAnimation["StepForward"].speed))aniTimeWalk = 0;
		}
		
		if(aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade || aiEvent == AIEvent.MoveToCenter)
			{
				if(iAnimation.IsPlaying("StepForward"))
				{
					// Plays a footstep once when the clock enters either window; isPlaySoundWalk
					// stops the sound repeating within the same window.
					if((aniTimeWalk >= 3/36f && aniTimeWalk <= 6/36f)
						|| (aniTimeWalk >= 33/36f && aniTimeWalk <= 1))
					{
						if(!isPlaySoundWalk)
						{
							isPlaySoundWalk = true;
							audio.Play();
						}
					}
					else
					{
						isPlaySoundWalk = false;
					}
				}
			}
	}
	
	//--- Sound End ----<<<
}
