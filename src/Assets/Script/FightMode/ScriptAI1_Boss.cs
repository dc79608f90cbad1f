/*
 * Drives a boss enemy through a timed state machine. Each frame Update measures the flat distance
 * to the player and counts down aiCounter. It then runs the current state's behaviour and, when
 * the counter expires, picks the next state from distance and dice rolls. Attacks are timed from
 * the playing clip: windows in each counter-time method restore a hit box to its saved local
 * position via switchBoundAtk, and the box is otherwise parked 1000 units up. Damage arrives
 * through SendMessage handlers, and hp at zero first triggers an HpLose pause that refills hp to
 * 5. Death comes through activeDie, which grants rewards and loads the next level, while
 * FixedUpdate alone writes the Rigidbody velocity from velocity.x.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI1_Boss : MonoBehaviour 
{
	/// <summary>
	/// The current state lives in aiEvent, and aiCounter holds the seconds until aiUpdate picks the
	/// next one.
	/// </summary>
	enum AIEvent {Intro, Stay,Hate, Chase, Evade, Atk1, Atk2, Atk3, Atk4, HpLose, Die};
	
	/// <summary>
	/// Attack hit boxes. Their Start-time local positions are kept in tmpBoundPos1..3 and restored
	/// only while an attack window is open; otherwise the boxes sit 1000 units up.
	/// </summary>
	public Transform boundAtk1, boundAtk2, boundAtk3;
	private Vector3 tmpBoundPos1, tmpBoundPos2, tmpBoundPos3;
	
	public ParticleEmitter effectSpawn, effectAtk1Dirt, effectAtk3Dirt;
	
    private Transform HpBar;
	private Vector3 tmpPosHpBar;	
	private Transform gradeHpBar;
	private float maxHP;
	
	public Renderer[] matRenderer;
	
	/// <summary>
	/// False while renderer colours are still blending (toward white after a hit, toward gray after
	/// death); once true, Update and aiDie stop touching the materials.
	/// </summary>
	private bool isBlendColorStop = false;
	
	public ParticleEmitter effectDam;
	
	/// <summary>
	/// Raised by cooldownUpdate when aiCounter runs out, and consumed once by aiUpdate to choose
	/// the next state.
	/// </summary>
	private bool isAiNext;
	/// <summary>
	/// False until the first Stay timeout starts the intro; it gates the HP bar and the choice
	/// between intro and combat.
	/// </summary>
	private bool isPlayIntro = false;
	/// <summary>
	/// The previous frame's player-dead flag, so the boss-HP report on player death is sent only on
	/// the first frame the player's hp is at or below 0.
	/// </summary>
	private bool isPlayerDead = false;
		
	private float hp = 1000;
	private float atkDamage = 10;
	private int exp = 50;
	
	private AIEvent aiEvent = AIEvent.Stay;
	/// <summary>
	/// Starting in Stay with 3 seconds means the intro begins 3 seconds after load.
	/// </summary>
	private float aiCounter = 3;
		
	private float distance = 0;
	private Transform player;
	
	/// <summary>
	/// Only x is used: FixedUpdate copies it to the Rigidbody with z forced to 0, so the boss moves
	/// along world x alone.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	public GameObject kiki, money;
	
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	
	public GameObject textShowDamage;
	public ParticleSystem parHpLose;
	
	private float walkSpeed = 3.5f;
	
	/// <summary>
	/// Refreshed to useBoundAtkTimeMax every frame an attack window is open and zeroed when it
	/// closes. switchBoundAtk runs before aiUpdate, so it reads last frame's value and the hit box
	/// follows the window one frame late.
	/// </summary>
	private float useBoundAtkTime = 0;
	private float useBoundAtkTimeMax = 0.2f;
	/// <summary>
	/// Clip name of the attack in progress; the counter-time methods read its playback time to open
	/// their windows.
	/// </summary>
	private string useAtkAniName = string.Empty;
	
	/// <summary>
	/// Cleared by useAtk4 so that each Atk4 spawns its kiki batch only once.
	/// </summary>
	private bool isSendKiki = false;
	/// <summary>
	/// Seconds since the last accepted hit. Hits are ignored until it passes 0.02 in
	/// ReciveDamageFromPlayer or 0.05 in OnTriggerEnter.
	/// </summary>
	private float countReciveDamaeAgin = 0;
	
	private bool isHpLose = false;
	private bool isDie = false;
	
	/// <summary>
	/// True while any StartEmit coroutine runs. The dirt effects start only when it is false, so a
	/// running damage flash holds them back.
	/// </summary>
	private bool emitStart = false;
		
	/// <summary>
	/// Attack trails, indexed 0..2 by Atk1..Atk3 through activeEffectAtk; the parallel arrays below
	/// hold each trail's fade state.
	/// </summary>
	public Transform[] effectAtk;
	private Renderer[] renEffectAtk;
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;
	private bool[] fadeOut;
	private Color[] effectAtkColor;
	
	
	/// <summary>
	/// Indexed 0..3 by useAtk1..useAtk4, so at least four clips are needed.
	/// </summary>
	public AudioClip[] sf_atk;
    public AudioClip sf_die, sf_intro;
	private bool isPlaySoundWalk = false;
	/// <summary>
	/// Walk-cycle clock used to time footstep sounds in updateSoundPlay.
	/// </summary>
	private float aniTimeWalk = 0;
	

	void InitPerformance ()
	{
	    // Component lookups are cached once here and reused by every per-frame method.
	    iTransform = gameObject.transform;
        iRigidbody = gameObject.rigidbody;
        iAnimation = gameObject.animation;
	}
	
	void Awake ()
	{
	    InitPerformance ();
	}

	void Start () 
	{
		// Needs an object tagged Player; later lines also need objects named HP_boss and Boss
		// HP_Bar.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		
		// Saved before anything parks the hit boxes, so switchBoundAtk can put them back.
		tmpBoundPos1 = boundAtk1.localPosition;
		tmpBoundPos2 = boundAtk2.localPosition;
		tmpBoundPos3 = boundAtk3.localPosition;
		animationSetup();
		
		// The boss stays hidden until aiUpdate starts the intro.
		foreach(Renderer mat in matRenderer)
		{
			mat.enabled = false;
		}
		
		HpBar = GameObject.Find("HP_boss").transform;
		// Resting place of the bar. Update slides it 3 units below this during combat and back
		// here when hp is 0 or below or the intro has not begun.
		tmpPosHpBar = HpBar.position;
		
		gradeHpBar = GameObject.Find("Boss HP_Bar").transform;
		
		// Taken before the multiplier, so showBossHP compares scaled hp with unscaled hp. For
		// example, a multiplier of 1.5 gives hp 1500 against maxHP 1000 and a bar scale of 1.5 at
		// the start.
		maxHP = hp;
		
        hp = hp * GlobalVar.monsterHpMutiply;
		
		initEffectAtk();
		
		StartCoroutine(playSoundShot(sf_intro, 0));
	}
	
	void animationSetup ()
	{
		// Putting these clips on layer 1 lets them override the layer-0 Idle and StepForward, so
		// movement CrossFades cannot cut an attack or the intro short.
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Atk3"].layer = 1;
		iAnimation["Atk4"].layer = 1;
		iAnimation["Intro"].layer = 1;
		iAnimation["Hate"].layer = 1;
		iAnimation["Death"].layer = 1;
	}
	
	void Update () 
	{
		// Order matters here: the distance first, then the countdown and hit-box placement, then
		// the state logic that reads both.
		countReciveDamaeAgin += Time.deltaTime;
		// Height is ignored, so a boss at (0,5,0) and a player at (3,0,4) are 5 apart.
		distance = Vector3.Distance(new Vector3(iTransform.position.x, 0, iTransform.position.z),
										 new Vector3(player.position.x, 0, player.position.z));
		
		cooldownUpdate();
		
		aiUpdate();	
		
		if(aiEvent != AIEvent.Die && !isBlendColorStop)
		{
			// The first renderer's red channel decides the blend for all of them; each frame eases
			// every colour toward white at rate 5 times deltaTime.
			if(matRenderer[0].material.color.r > 0.05f)
			{
				foreach(Renderer mat in matRenderer)
				{
				mat.material.color = Color.Lerp(mat.material.color, Color.white, Time.deltaTime * 5);
				}
			}
			else
			{
				isBlendColorStop = true;
			}
			
		}
		
		// During HpLose hp can be at or below 0, so the bar slides back up until aiUpdate resets
		// hp to 5.
		if(isPlayIntro && hp > 0)
		{
			showBossHP();
			
			HpBar.position = Vector3.Lerp(HpBar.position, tmpPosHpBar + Vector3.down * 3, Time.deltaTime * 15);
		}
		else
		{
			HpBar.position = Vector3.Lerp(HpBar.position, tmpPosHpBar, Time.deltaTime * 15);
		}
		
		updateEffectAtk();
		
		// At volume 0 updateSoundPlay is skipped, so the walk clock pauses as well.
		if(GlobalVar.soundVolume > 0)
		{
		    updateSoundPlay();
		}
	}
	
	void FixedUpdate ()
	{
		// Outside Chase and Evade, x speed shrinks by 0.5 per physics step and stops at 0 without
		// overshooting, so an Atk2 lunge of 6 stops 12 steps after its window ends.
		if(aiEvent != AIEvent.Chase && aiEvent != AIEvent.Evade)
		{
			if(velocity.x > 0)
			{
				velocity.x -= 0.5f;
				
				if(velocity.x < 0)
				{
					velocity.x = 0;
				}
			}
			else if(velocity.x < 0)
			{
				velocity.x += 0.5f;
				
				if(velocity.x > 0)
				{
					velocity.x = 0;
				}
			}
		}
		
		//MAIN
		iRigidbody.velocity = new Vector3(velocity.x, iRigidbody.velocity.y, 0);
	}
	
	void cooldownUpdate ()
	{
		// Counts down only while no transition is pending. A counter already at 0, as activeDie
		// sets it, never raises isAiNext, so the machine stays in Die.
		if(!isAiNext && aiCounter > 0)
		{
			aiCounter -= Time.deltaTime;
		
			if(aiCounter < 0)
			{
				aiCounter = 0;
				
				isAiNext = true;
			}
		}
		
		switchBoundAtk();
	}
	
	void aiUpdate ()
	{
		// The current state's per-frame behaviour runs before any transition, so a state ending
		// this frame still gets its last update.
		switch(aiEvent)
		{
		case AIEvent.Intro:
			aiIntro();
			break;
		
		case AIEvent.Stay:
			aiStay();
			break;
			
		case AIEvent.Hate:
			aiHate();
			break;
			
		case AIEvent.Chase:
			aiChase();
			break;
		
		case AIEvent.Evade:
			aiEvade();
			break;
		
		case AIEvent.Atk1:
			aiAtk1();
			break;
		
		case AIEvent.Atk2:
			aiAtk2();
			break;
			
		case AIEvent.Atk3:
			aiAtk3();
			break;
			
		case AIEvent.Atk4:
			aiAtk4();
			break;
		
		case AIEvent.HpLose:
			aiHpLose();
			break;
		
		case AIEvent.Die:
			aiDie();
			break;
		}
		
		
		
		// Transitions run once per expired counter. Intro becomes Stay and then falls straight
		// into the Stay check below, so the first combat choice happens the same frame and
		// overwrites the 2 seconds just set.
		if(isAiNext)
		{
		    isAiNext = false;
			
			if(aiEvent == AIEvent.Intro)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = 2;
				
				GlobalVar.isCutScene = false;
			}
			
			if(aiEvent == AIEvent.Stay)
			{
				// The first Stay timeout starts the intro. The counter is set to the clip length,
				// the spawn effect runs until one second before it ends, and the renderers are
				// shown.
				if(!isPlayIntro)
				{
					isPlayIntro = true;
					
					aiEvent = AIEvent.Intro;
					aiCounter = iAnimation["Intro"].length;
					
					StartCoroutine(StartEmitTime(effectSpawn, iAnimation["Intro"].length - 1));
					
					if(!iAnimation.IsPlaying("Intro"))
				    {
					    iAnimation.Play("Intro");
				    }
					
					foreach(Renderer mat in matRenderer)
					{
					    mat.enabled = true;
					}
				}
				else
				{
				
				// Choices by flat distance. Beyond 8: chase. Under 2: 1-in-9 evade, else Atk4 at 1
				// in 4 or Atk3. Otherwise a 1-in-3 roll, above 4, picks Atk4 or Atk3 the same way;
				// under 3.5, Atk1 or Atk2 evenly; then a 1-in-9 short evade or chase. Integer
				// Random.Range excludes its upper bound, so Range(1, 10) == 1 is 1 in 9.
				if(distance > 8)
				{
				    if(!isPlayIntro)
					{
						aiEvent = AIEvent.Stay;
					    aiCounter = 2;
					}
					else
					{
					    aiEvent = AIEvent.Chase;
					    aiCounter = Random.Range(1.50f, 2.25f);
					}
				}
				else if(distance < 2)
				{
					if(Random.Range(1, 10) == 1)
				    {
					    aiEvent = AIEvent.Evade;
					    aiCounter = Random.Range(1.5f, 3.00f);
				    }
				    else
				    {
					    if(Random.Range(1, 5) == 1)
					    {
						    useAtk4();
					    }
					    else
					    {
					        useAtk3();
					    }
				    }
				}
				else if(Random.Range(1, 4) == 1 && distance > 4)
				{
				    if(Random.Range(1, 5) == 1)
				    {
					    useAtk4();
				    }
				    else
				    {
					    useAtk3();
				    }
				}
				else if(distance < 3.5)
				{
				    if(Random.Range(1, 3) == 1)
				    {
					    useAtk1();
				    }
				    else
				    {
					    useAtk2();
				    }
				}
				else if(Random.Range(1, 10) == 1)
				{
				    aiEvent = AIEvent.Evade;
				    aiCounter = Random.Range(0.2f, 1.00f);
				}
				else
				{
				    aiEvent = AIEvent.Chase;
				    aiCounter = Random.Range(1.50f, 2.25f);
				}
				
				}
			}
			else if(aiEvent == AIEvent.Chase)
			{
				// Chase returns to Stay almost at once, so the next choice uses the new distance.
				aiEvent = AIEvent.Stay;
				aiCounter = 0.01f;
			}
			else if(aiEvent == AIEvent.Evade)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.50f, 1f);
			}
			else if(aiEvent == AIEvent.Atk1)
			{
				// After every attack the boss takes a short back-step 1 time in 9; otherwise it
				// idles for 1.2 to 2.5 s.
				if(Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1.00f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
				    aiCounter = Random.Range(1.2f, 2.50f);
				}
			}
			else if(aiEvent == AIEvent.Atk2)
			{
				if(Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1.00f);
				}
				else
				{
				    aiEvent = AIEvent.Stay;
				    aiCounter = Random.Range(1.2f, 2.50f);
				}
			}
			else if(aiEvent == AIEvent.Atk3)
			{
				if(Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1.00f);
				}
				else
				{
				    aiEvent = AIEvent.Stay;
				    aiCounter = Random.Range(1.2f, 2.50f);
				}
			}
			else if(aiEvent == AIEvent.Atk4)
			{
				if(Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1.00f);
				}
				else
				{
				    aiEvent = AIEvent.Stay;
				    aiCounter = Random.Range(1.2f, 2.50f);
				}
			}
			else if(aiEvent == AIEvent.HpLose)
			{
				// Ends the HpLose pause: hp is refilled to 5 and the fight goes on, since Die is
				// entered only through activeDie.
				aiEvent = AIEvent.Stay;
				aiCounter = 0.01f;
				
				hp = 5f;
				
				isHpLose = false;
				
				if(parHpLose.isPlaying)
				{
					parHpLose.Stop();
				}
			}
		}
		
		// While the player is dead, the counter is reset to 5 every frame, so it never expires and
		// the boss idles without choosing attacks.
		if(GlobalVar.hp <= 0 && aiEvent != AIEvent.Die)
		{
			aiEvent = AIEvent.Stay;
			aiCounter = 5;
			
			if(!isPlayerDead)
			{
				// Sent once, on the first frame the player's hp is at or below 0, because
				// isPlayerDead still holds the previous frame's value.
				PlaytomicManager.deadAtBossHP(Application.loadedLevelName, hp);
			}
		}
		isPlayerDead = GlobalVar.hp <= 0;
	}
	
	void aiIntro ()
	{
		// Keeps the camera shaking for the whole intro.
		GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
	}
	
	void aiStay ()
	{
		// The offset's y is dropped, so the boss turns toward the player without tilting.
		Vector3 relativePos = player.position - iTransform.position;
			
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
													  Quaternion.LookRotation(new Vector3(relativePos.x, 0, relativePos.z), Vector3.up), 
														Time.deltaTime * 5);
		
		if(!iAnimation.IsPlaying("Idle"))
		{
			iAnimation.CrossFade("Idle");
		}
	}
	
	void aiHate ()
	{
	}
	
	void aiChase ()
	{
		// Chasing stops 3.5 units short, which falls inside the Atk1/Atk2 range of the transition
		// table.
		if(distance > 3.5f)
		{
		Vector3 relativePos = player.position - iTransform.position;
			
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
													  Quaternion.LookRotation(new Vector3(relativePos.x, 0, relativePos.z), Vector3.up), 
														Time.deltaTime * 5);
		
		// Eases toward walkSpeed along the facing's x component; FixedUpdate drops any z.
		velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * walkSpeed, Time.deltaTime * walkSpeed * 4);
		
		
		// Walk clip speed follows the real Rigidbody speed. Full speed 3.5 while facing +x gives
		// 1, and half speed gives 0.5.
		iAnimation["StepForward"].speed = iRigidbody.velocity.x * iTransform.forward.x / walkSpeed;
		iAnimation.CrossFade("StepForward");
		
		}
		else
		{
			// Close enough: the boss snaps to face the player and decides again after 0.15 s.
			aiEvent = AIEvent.Stay;
			aiCounter = 0.150f;
			
			Vector3 relativePos = player.position - iTransform.position;
			
		    iTransform.rotation = Quaternion.LookRotation(new Vector3(relativePos.x, 0, relativePos.z), Vector3.up);
		}
	}
	
	void aiEvade ()
	{
		Vector3 relativePos = player.position - iTransform.position;
			
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
													  Quaternion.LookRotation(new Vector3(relativePos.x, 0, relativePos.z), Vector3.up), 
														Time.deltaTime * 5);
		
		// Backs off at 3.5 / 1.25 = 2.8 while still facing the player, with the walk clip running
		// backwards.
		velocity.x = -iTransform.forward.x * (walkSpeed / 1.25f);
		iAnimation["StepForward"].speed = -1;;
		iAnimation.CrossFade("StepForward");
	}
	
	void aiAtk1 ()
	{
		// Each attack state hands off to its counter-time method, which reads the clip's playback
		// time every frame.
		useBoundAtk1CounterTime();
	}
	
	void aiAtk2 ()
	{
		useBoundAtk2CounterTime();
	}
	
	void aiAtk3 ()
	{
		useBoundAtk3CounterTime();
	}
	
	void aiAtk4 ()
	{
		useBoundAtk4CounterTime();
	}
	
	void aiHpLose ()
	{
		// Plays and spins the parHpLose effect for the 1 s pause set by activeHpLose.
		if(!parHpLose.isPlaying)
		{
			parHpLose.Play();
		}
		
		if(parHpLose.isPlaying)
		{
			parHpLose.transform.RotateAroundLocal(Vector3.up, Time.deltaTime * 5);
		}
	}
	
	void aiDie ()
	{
		if(!isBlendColorStop)
		{
			// The first renderer's red channel controls the death fade. Once it reaches
			// Color.gray's 0.5, every renderer snaps to gray and the fade stops.
			if(matRenderer[0].material.color.r > Color.gray.r)
			{
				foreach(Renderer mat in matRenderer)
				{
				    mat.material.color = Color.Lerp(mat.material.color, Color.gray, Time.deltaTime);
				}
			}
			else
			{
				foreach(Renderer mat in matRenderer)
				{
				    mat.material.color = Color.gray;
				    isBlendColorStop = true;
				}
			}
		}
	}
	
	void useAtk1 ()
	{
		// Idle fades in on layer 0 first, so the base pose settles under the layer-1 attack clip.
		iAnimation.CrossFade("Idle", 0.1f);
		
		string aniName = string.Empty;
			aniName = "Atk1";
		iAnimation.CrossFade(aniName, 0.1f);
		
		aiEvent = AIEvent.Atk1;
		
		// The attack state outlasts its clip by 1 s before the transition table runs.
		aiCounter = iAnimation[aniName].length + 1;
		
		useAtkAniName = aniName;
		
		StartCoroutine(playSoundShot(sf_atk[0], 1.08333333f));
	}
	
	void useAtk2 ()
	{
		iAnimation.CrossFade("Idle", 0.1f);
		
		string aniName = string.Empty;
			aniName = "Atk2";
		iAnimation.CrossFade(aniName, 0.1f);
		
		aiEvent = AIEvent.Atk2;
		
		aiCounter = iAnimation[aniName].length + 1;
		
		useAtkAniName = aniName;
		
		StartCoroutine(playSoundShot(sf_atk[1], 0.83333333f));
	}
	
	void useAtk3 ()
	{
		iAnimation.CrossFade("Idle", 0.1f);
		
		string aniName = string.Empty;
			aniName = "Atk3";
		iAnimation.CrossFade(aniName, 0.1f);
		
		aiEvent = AIEvent.Atk3;
		
		aiCounter = iAnimation[aniName].length + 1;
		
		useAtkAniName = aniName;
		
		StartCoroutine(playSoundShot(sf_atk[2], 1f));
	}
	
	void useAtk4 ()
	{
		iAnimation.CrossFade("Idle", 0.1f);
		
		string aniName = string.Empty;
			aniName = "Atk4";
		iAnimation.CrossFade(aniName, 0.1f);
		
		aiEvent = AIEvent.Atk4;
		
		aiCounter = iAnimation[aniName].length + 1;
		
		useAtkAniName = aniName;
		
		// Re-arms the one-time kiki spawn for this Atk4.
		isSendKiki = false;
		
		StartCoroutine(playSoundShot(sf_atk[3], 0.75f));
	}
	
	void useBoundAtk1CounterTime ()
	{
		// From 1 s to the clip's length, the hit box stays active, the boss gets a forward push of
		// 1 and trail 0 shows; outside that span the box is parked at once.
		if(iAnimation[useAtkAniName].time > 1f && 
		   iAnimation[useAtkAniName].time <= iAnimation[useAtkAniName].length)
		{
			useBoundAtkTime = useBoundAtkTimeMax;
			
			velocity.x = iTransform.forward.x * 1;
			activeEffectAtk(0);
		}
		else
		{
			useBoundAtkTime = 0;
			
			boundAtk1.localPosition = Vector3.up * 1000;
			
			
		}
		
		// From 1.1 s on, the camera shakes every frame, and the dirt effect starts when no
		// StartEmit is running.
		if(iAnimation[useAtkAniName].time > 1.1f && 
		   iAnimation[useAtkAniName].time <= iAnimation[useAtkAniName].length)
		{
			GlobalVar.cam.SendMessage("messageChakeMin", 0.02f);
			
			if(!emitStart)
			{
				StartCoroutine(StartEmit(effectAtk1Dirt));
			}
		}
	}
	
	void useBoundAtk2CounterTime ()
	{
		// The window runs from 0.75 s to 0.1 s before the clip's end, for example 0.75 to 1.4 s in
		// a 1.5 s clip, with a lunge at x speed 6.
		if(iAnimation[useAtkAniName].time > 0.75f && 
		   iAnimation[useAtkAniName].time <= iAnimation[useAtkAniName].length - 0.1f)
		{
			useBoundAtkTime = useBoundAtkTimeMax;
			
			activeEffectAtk(1);
		}
		else
		{
			useBoundAtkTime = 0;
			
			boundAtk2.localPosition = Vector3.up * 1000;
		}
		
		if(iAnimation[useAtkAniName].time > 0.75f && 
		   iAnimation[useAtkAniName].time <= iAnimation[useAtkAniName].length - 0.1f)
		{
			velocity.x = iTransform.forward.x * 6;
		}
	}
	
	void useBoundAtk3CounterTime ()
	{
		// Active only in the last 0.2 s of the clip, for example 1.8 to 2.0 s in a 2 s clip.
		if(iAnimation[useAtkAniName].time > iAnimation[useAtkAniName].length - 0.2f && 
		   iAnimation[useAtkAniName].time <= iAnimation[useAtkAniName].length)
		{
			useBoundAtkTime = useBoundAtkTimeMax;
			
			activeEffectAtk(2);
		}
		else
		{
			useBoundAtkTime = 0;
			
			boundAtk3.localPosition = Vector3.up * 1000;
		}
		
		if(iAnimation[useAtkAniName].time > iAnimation[useAtkAniName].length - 0.2f && 
		   iAnimation[useAtkAniName].time <= iAnimation[useAtkAniName].length)
		{
			velocity.x = iTransform.forward.x * 1;
			
			GlobalVar.cam.SendMessage("messageChakeMid", 0.02f);
			
			if(!emitStart)
			{
				StartCoroutine(StartEmit(effectAtk3Dirt));
			}
		}
	}
	
	void useBoundAtk4CounterTime ()
	{
		// Half a second into Atk4, three kiki spawn once, 7, 8 and 9 units along x from a path
		// point, each with a random z shift within ±1.2. Facing +x uses point
		// indexPathFightMode[0], spawns on its -x side and turns them to +x; otherwise point [1]
		// is used with everything mirrored.
		if(iAnimation[useAtkAniName].time > 0.5f && !isSendKiki)
		{
			// Path points come from iTweenPath by the current path name; indexPathFightMode holds
			// the two anchor indices.
			Vector3[] pathSplit = iTweenPath.GetPath(GlobalVar.usePathName);
			
			if(iTransform.forward.x > 0)
			{
			Instantiate(kiki, 
						pathSplit[GlobalVar.indexPathFightMode[0]] + Vector3.left * 7 + 
							Vector3.forward * Random.Range(-1.2f, 1.2f), 
						Quaternion.AngleAxis(90,Vector3.up));
			}
			else
			{
				Instantiate(kiki, 
						pathSplit[GlobalVar.indexPathFightMode[1]] + Vector3.right * 7 + 
							Vector3.forward * Random.Range(-1.2f, 1.2f), 
						Quaternion.AngleAxis(-90,Vector3.up));
			}
			
			if(iTransform.forward.x > 0)
			{
			Instantiate(kiki, 
						pathSplit[GlobalVar.indexPathFightMode[0]] + Vector3.left * 8 + 
							Vector3.forward * Random.Range(-1.2f, 1.2f), 
						Quaternion.AngleAxis(90,Vector3.up));
			}
			else
			{
				Instantiate(kiki, 
						pathSplit[GlobalVar.indexPathFightMode[1]] + Vector3.right * 8 + 
							Vector3.forward * Random.Range(-1.2f, 1.2f), 
						Quaternion.AngleAxis(-90,Vector3.up));
			}
			
			if(iTransform.forward.x > 0)
			{
			Instantiate(kiki, 
						pathSplit[GlobalVar.indexPathFightMode[0]] + Vector3.left * 9 + 
							Vector3.forward * Random.Range(-1.2f, 1.2f), 
						Quaternion.AngleAxis(90,Vector3.up));
			}
			else
			{
				Instantiate(kiki, 
						pathSplit[GlobalVar.indexPathFightMode[1]] + Vector3.right * 9 + 
							Vector3.forward * Random.Range(-1.2f, 1.2f), 
						Quaternion.AngleAxis(-90,Vector3.up));
			}
			
			isSendKiki = true;
		}
	}
	
	void switchBoundAtk ()
	{
		// While the timer lasts it counts down, and each hit box whose clip is playing returns to
		// its saved position; once it runs out, all three boxes are parked.
		if(useBoundAtkTime > 0)
		{
			useBoundAtkTime -= Time.deltaTime;
			
			if(iAnimation.IsPlaying("Atk1"))
			{
				boundAtk1.localPosition = tmpBoundPos1;
			}
			
			if(iAnimation.IsPlaying("Atk2"))
			{
				boundAtk2.localPosition = tmpBoundPos2;
			}
			
			if(iAnimation.IsPlaying("Atk3"))
			{
				boundAtk3.localPosition = tmpBoundPos3;
			}
		}
		else
		{
			useBoundAtkTime = 0;
			
			boundAtk1.localPosition = Vector3.up * 1000;
			boundAtk2.localPosition = Vector3.up * 1000;
			boundAtk3.localPosition = Vector3.up * 1000;
		}
	}
	
	void ReciveDamageFromPlayer ()
	{
		// Reacts to a hit with a red flash, damage particles and a combo count. It accepts at most
		// one hit per 0.02 s, none after death, and leaves hp unchanged.
		if(aiEvent != AIEvent.Die && countReciveDamaeAgin > 0.02f)
		{
		foreach(Renderer mat in matRenderer)
			{
		   		mat.material.color = Color.red;
					isBlendColorStop = false;
			}
			
			countReciveDamaeAgin = 0;
			
			StopCoroutine("StartEmit");
			StartCoroutine(StartEmit(effectDam));
			
			GlobalVar.plusCombo();
		}
	}
	
	void OnTriggerEnter (Collider hit)
	{
		// The object named CheckDownFall kills the boss even at full hp, once 0.05 s have passed
		// since the last accepted hit.
		if(hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > 0.05f)
		{
			countReciveDamaeAgin = 0;
			
			activeDie();
		}
		
		// Any trigger resets the 0.05 s gate, whatever its tag.
		if(aiEvent != AIEvent.Die && countReciveDamaeAgin > 0.05f)
		{
			countReciveDamaeAgin = 0;
			
			if(hit.collider.tag == "BoundPlayerAtk")
			{
				
			}
			else if(hit.collider.tag == "BoundPlayerAtkOut")
		    {
		    foreach(Renderer mat in matRenderer)
			{
		   		mat.material.color = Color.red;
					isBlendColorStop = false;
			}
		    
			StopCoroutine("StartEmit");
			StartCoroutine(StartEmit(effectDam));
		    // Tells the player's attack object to deliver its damage, passing this boss as the
		    // target.
		    hit.transform.SendMessage("messageSendDamage", gameObject);
			
			GlobalVar.plusCombo();
		    }
		}
	}
	
	void messageGetDamage (float damage)
	{
		// Ignored after death or while hp is already at or below 0, as during the HpLose pause.
		// Falling to 0 here starts that pause instead of death.
		if(!isDie && hp > 0)
		{
		    hp -= damage;
		
		    if(hp <= 0)
		    {
		        activeHpLose();
		    }
		
		    GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
		
		    GameObject showDmg;
		
		    showDmg = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
		
		    // The text shows the truncated damage, so 12.7 displays as 12.
		    showDmg.SendMessage("setText", ((int)damage).ToString());
		    showDmg.SendMessage("setColor", Color.yellow);
		}
	}
	
	void activeHpLose ()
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
	
	void messageGetDamageKnock (float damage)
	{
		// Knock-back hits skip the isDie check, go straight to activeDie at hp 0 or below, and
		// show slightly larger orange text.
		if(hp > 0)
		{
		    hp -= damage;
		
		    if(hp <= 0)
		    {
		        activeDie();
		    }
		
		    GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
		
		    GameObject showDmg;
		
		    showDmg = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
		
		    showDmg.SendMessage("setText", ((int)damage).ToString());
		    showDmg.SendMessage("setColor", new Color(1.00f, 0.50f,0.00f, 1.00f));
		    showDmg.transform.localScale += Vector3.one * 0.05f;
		}
	}
	
	void messageSendDamage ()
	{
		// Player damage is atkDamage plus an integer from -1 to 2, so 9 to 12.
		player.SendMessage("messageGetDamageKnock", atkDamage + Random.Range(-1, 3));
	}
	
	void activeDie ()
	{
		// Clears the HpLose effect in case death comes during the pause.
		if(parHpLose.IsAlive())
		{
			parHpLose.Clear();
		}
		
		isDie = true;
		
		// The achievement flag is set once, and its display name is queued only for the En and Cn
		// languages.
		if(PlayerPrefs.GetInt("aWoodsman") < 1)
		{
		    PlayerPrefs.SetInt("aWoodsman", 1);
			
			if(LocalizeManager.language == Language.En)
			{
				GlobalVar.achiveUnlock.Add("Woodsman");
			}
			else if(LocalizeManager.language == Language.Cn)
			{
				GlobalVar.achiveUnlock.Add("丛林之子");
			}
		   
		}
		
		// Raises missionUnlock to 2 but never lowers a higher value.
		if(PlayerPrefs.GetInt("missionUnlock") < 2)
		{
			PlayerPrefs.SetInt("missionUnlock", 2);
		}
		
		GlobalVar.init.SendMessage("messageSlowTimeMore", 1);
		
		iAnimation.Stop();
		iAnimation.CrossFade("Death", 0.1f);
		
		aiEvent = AIEvent.Die;
		// A zero counter stops cooldownUpdate from ever raising isAiNext, so the boss stays in
		// Die.
		aiCounter = 0;
		
		Vector3 relativePos = player.position - iTransform.position;
			
		iTransform.rotation = Quaternion.LookRotation(new Vector3(relativePos.x, 0, relativePos.z), Vector3.up);
		
		// The boss is thrown at 15 to 19 along the player's facing x, then FixedUpdate slows it by
		// 0.5 per step, so 16 stops after 32 steps.
		velocity.x = Random.Range(15, 20) * player.forward.x;
		
		GlobalVar.cam.SendMessage("messageChakeMid", 0.15f);
		
		dropMoney();
		
		StartCoroutine(playSoundShot(sf_die, 0));
		
		PlaytomicManager.timePlayToWinBoss( Application.loadedLevelName, PlaytomicManager.getTimer() );
		PlaytomicManager.bossDeadPlayerHPLeft( Application.loadedLevelName, GlobalVar.hp );
	    
	}
	
	void dropMoney ()
	{
		// Kill counter capped at 10; the achievement is queued on the kill that brings it to 10.
		if(PlayerPrefs.GetInt("aHunM1B") < 10)
		{
		    PlayerPrefs.SetInt("aHunM1B", PlayerPrefs.GetInt("aHunM1B") + 1);
		    
		    if(PlayerPrefs.GetInt("aHunM1B") >= 10)
		    {
		        PlayerPrefs.SetInt("aHunM1B", 10);
				
				if(LocalizeManager.language == Language.En)
			    {
				    GlobalVar.achiveUnlock.Add("Ancient Golem Master");
			    }
			    else if(LocalizeManager.language == Language.Cn)
			    {
				    GlobalVar.achiveUnlock.Add("巨人之师");
			    }
		    }
		}
		
		// The base reward is 10 or 11 coins plus exp 50. From the tenth kill on, each gets 10
		// more, for example 21 coins and 60 exp.
		int amountMoney = Random.Range(10, 12);
		int amountExp = exp;
		
		if(PlayerPrefs.GetInt("aHunM1B") >= 10)
		{
			amountMoney += 10;
			amountExp += 10;
		}
		
		GlobalVar.giveExp(amountExp);
		
		GameObject showDmg;
		
		showDmg = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up * 1.5f, Quaternion.identity);
		
		showDmg.transform.localScale += Vector3.one * 0.002f;
		
		showDmg.SendMessage("setText", "EXP+".ToString() + amountExp.ToString());
		showDmg.SendMessage("setColor", Color.white);
		
		for(int i = 0; i < amountMoney; i++)
		{
		    // Coins spawn 1 unit above the boss at the player's z depth.
		    Instantiate(money, new Vector3(iTransform.position.x, 
									   iTransform.position.y + 1f, 
									   player.position.z), Quaternion.identity);
		}
		
		StartCoroutine(WaitCutScene());
	}
	
	IEnumerator StartEmit (ParticleEmitter emit)
	{
		// The flag is shared by all emitters, so it reflects whichever StartEmit started or ended
		// last. Each emitter runs for its own maxEnergy seconds.
		emitStart = true;
		
	    emit.emit = true;
		yield return new WaitForSeconds(emit.maxEnergy);
		emitStart = false;
		emit.emit = false;
	}
	
	IEnumerator StartEmitTime (ParticleEmitter emit, float times)
	{
	    emit.emit = true;
		yield return new WaitForSeconds(times);
		emit.emit = false;
	}
	
	void showBossHP ()
	{
		// Vertical scale is the hp ratio, so 250 of 1000 gives 0.25.
		gradeHpBar.localScale = new Vector3(1, hp / maxHP, 1);
	}
	
	IEnumerator WaitCutScene ()
	{
		// Death to loading EndMission1 takes 6.25 s in total; fightModeBoss is cleared after the
		// first 0.5 s.
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("XSoundSceneControl").SendMessage("changeSoundVictory");
		
		GlobalVar.fightModeBoss = false;
		
		yield return new WaitForSeconds(5.75f);
		Application.LoadLevel("EndMission1");
	}
	
	void initEffectAtk ()
	{
		// All arrays are sized from effectAtk so updateEffectAtk can index them together. Trails
		// start hidden, transparent and blue.
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		
		renEffectAtk = new Renderer[effectAtk.Length];
		for(int i = 0; i < effectAtk.Length; i++)
		{
			renEffectAtk[i] = effectAtk[i].renderer;
		}
		
		for(int i = 0; i < alphaValue.Length; i++)
		{
			activeEffectAtkIsUse[i] = false;
			alphaValue[i] = 0;
			fadeOut[i] = false;
			renEffectAtk[i].enabled = false;
			effectAtkColor[i] = Color.blue;
		}
	}
	
	void updateEffectAtk ()
	{
		// An active trail fades in at 4 per second while tinting toward (0.5, 0.5, 0.25) until
		// alpha passes 0.5. It then fades out at 1 per second toward blue and is hidden once alpha
		// drops below 0, roughly 0.13 s in and 0.5 s out. Colour is written every frame, even for
		// inactive trails.
		for(int i = 0; i < alphaValue.Length; i++)
		{
			if(activeEffectAtkIsUse[i])
			{
				if(!fadeOut[i])
				{
					if(alphaValue[i] <= 0.5f)
					{
						effectAtkColor[i] = Color.Lerp(
							effectAtkColor[i], new Color(0.5f, 0.5f, 0.25f), Time.deltaTime * 15);
						
						alphaValue[i] += Time.deltaTime * 4;
					}
					else
					{
						fadeOut[i] = true;
					}
				}
				else
				{
					if(alphaValue[i] >= 0)
					{
						effectAtkColor[i] = Color.Lerp(
							effectAtkColor[i], Color.blue, Time.deltaTime * 10);
						
						alphaValue[i] -= Time.deltaTime * 1;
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
			
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r, 
														effectAtkColor[i].g, 
															effectAtkColor[i].b, 
																alphaValue[i]);
		}
	}
	
	private void activeEffectAtk (int indexEffectAtk)
	{
		// Alpha is not reset, and fadeOut is cleared each frame of the window, so alpha holds just
		// above 0.5 and the fade-out starts only after the window closes.
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}
	
	IEnumerator playSoundShot (AudioClip soundClip, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Plays at the world origin at the global volume once the delay has passed.
		AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
	
	void updateSoundPlay ()
	{
		if(iAnimation.IsPlaying("StepForward"))
		{
			// Advances by the clip's absolute speed and wraps at length / |speed|, so a 2 s clip
			// at speed 0.5 wraps at 4.
			aniTimeWalk += Time.deltaTime * Mathf.Abs(iAnimation["StepForward"].speed);
			if(aniTimeWalk >= iAnimation["StepForward"].length / 
				Mathf.Abs(iAnimation["StepForward"].speed))
			{
				aniTimeWalk = 0;
			}
		}
		
		if(aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade)
		{
			if(iAnimation.IsPlaying("StepForward"))
			{
				// A footstep plays once on entering either window on this clock, about 0.17–0.25
				// or 1.17–1.25; leaving the window re-arms it.
				if( (aniTimeWalk >= 1f / 6f && aniTimeWalk <= 1f / 4f) ||
					(aniTimeWalk >= 7f / 6f && aniTimeWalk <= 1.25f))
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
}
