/*
 * Drives a boss enemy as a timer-driven state machine: Update counts aiCounter down, and when it
 * runs out aiUpdate picks the next AIEvent from the horizontal distance to the player and from
 * random rolls, while the method for the current state runs every frame. Attack states open hitbox
 * windows tied to the current animation time by moving hitbox transforms between saved local
 * positions and a far-off parking spot. FixedUpdate turns the shared velocity field into rigidbody
 * motion on X only. Damage arrives through SendMessage handlers; ordinary damage only pushes the
 * boss into a short HpLose phase, and only knock damage or the fall trigger calls activeDie, which
 * pays rewards and schedules the level change.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI2_Boss : MonoBehaviour 
{
	public Transform boundAtk1;
	public Transform boundAtk2;
	public Transform TargetAtk2;
	public Transform boundAtk4;
	/// <summary>
	/// Local positions of the three hitboxes saved in Start, restored whenever an attack window
	/// opens.
	/// </summary>
	private Vector3 tmpBoundPos1;
	private Vector3 tmpBoundPos2;
	private Vector3 tmpBoundPos4;
	
	public GameObject iceDrop;
	public GameObject iceSmoke;
	
	public TrailRenderer[] trail;
	
	private Transform HpBar;
	public Vector3 tmpPosHpBar;
	private Transform gradeHpBar;
	/// <summary>
	/// Base HP captured before the difficulty multiplier is applied; showBossHP divides by it.
	/// </summary>
	private float maxHP;
	
	public Renderer[] matRenderer;
	private bool isBlendColorStop = false;
	public ParticleEmitter effectDam;
	
	private bool isAiNext = false;
	private bool isPlayIntro = false;
	private bool isPlayerDead = false;
	
	private float distance;
	private Transform player;
	
	public GameObject money;
	
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	
	public GameObject textShowDamage;
	
	public ParticleSystem parHpLose;
	
	private bool isFire = false;
	private float cooldownFire = 0;
	/// <summary>
	/// Seconds since the last accepted hit; both hit paths require it to exceed a small threshold,
	/// so one strike can't register on consecutive frames.
	/// </summary>
	private float countReciveDamaeAgin = 0;
	private bool isHpLose = false;
	private bool isDie = false;
	
	public Transform[] effectAtk;
	private Renderer[] renEffectAtk;
	/// <summary>
	/// Per-slot state for the attack flash effects, all sized to effectAtk.Length in initEffectAtk
	/// and indexed together.
	/// </summary>
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;
	private bool[] fadeOut;
	private Color[] effectAtkColor;
	
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	public AudioClip sf_intro;
	private bool isPlaySoundWalk = false;
	private float aniTimeWalk = 0;
	
	void InitPerformance()
	{		
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		iAnimation = gameObject.animation;
	}
	
	void Awake()
	{
		InitPerformance();	
	}
	
	void Start() 
	{
		// Requires exactly one object tagged "Player"; distance and facing are all measured
		// against it.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		
		tmpBoundPos1 = boundAtk1.localPosition;
		tmpBoundPos2 = boundAtk2.localPosition;
		tmpBoundPos4 = boundAtk4.localPosition;
		
		// Hitboxes are parked 1000 units up so they can't touch the player until an attack window
		// moves them back.
		boundAtk1.position = Vector3.up*1000;
		boundAtk2.position = Vector3.up*1000;
		boundAtk4.position = Vector3.up*1000;
		
		animationSetup();
		
		// The boss stays invisible until the intro transition in aiUpdate enables these renderers.
		foreach (Renderer mat in matRenderer)
		{			
			mat.enabled = false;
		}
		
		HpBar = GameObject.Find ("HP_boss").transform;
		tmpPosHpBar = HpBar.position;
		gradeHpBar = GameObject.Find ("Boss HP_Bar").transform;
		maxHP = hp_;
		// With a multiplier of 1, hp_ stays 1500 and the bar starts full (1500/1500).
		hp_ = hp_*GlobalVar.monsterHpMutiply;
		
		initEffectAtk();
		
		StartCoroutine(playSoundShot(sf_intro,0));
	}
	
	/// <summary>
	/// Attack and cutscene clips go on layer 1 so they override the layer-0 Idle and StepForward
	/// loops.
	/// </summary>
	void animationSetup()
	{
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Atk3"].layer = 1;
		iAnimation["Atk4"].layer = 1;
		iAnimation["Atk2"].speed = 0.75f;
		
		iAnimation["Intro"].layer = 1;
		iAnimation["Hate"].layer = 1;
		iAnimation["Death"].layer = 1;
	}
	
	void Update() 
	{
		countReciveDamaeAgin += Time.deltaTime;
		// Distance ignores height: only X and Z of both positions are compared, and every decision
		// threshold in aiUpdate uses this value.
		distance = Vector3.Distance(new Vector3(iTransform.position.x, 0, iTransform.position.z), new Vector3(player.position.x, 0, player.position.z));
		
		cooldownUpdate();
		
		aiUpdate();
		
		// After a hit turns the materials red, this eases them back toward white at rate 5 per
		// second; Die is excluded so aiDie's gray blend is not overwritten.
		if (aiEvent != AIEvent.Die && !isBlendColorStop)
		{
			if (matRenderer[0].material.color.r > 0.05f)
			{
				foreach (Renderer mat in matRenderer)
				{
					mat.material.color = Color.Lerp(mat.material.color, Color.white, Time.deltaTime*5);
				}
			}
			else
			{
				isBlendColorStop = true;
			}
		}
		
		// While the fight is live the HP bar slides 3 units below its stored position; otherwise
		// it slides back.
		if (isPlayIntro && hp_ > 0)
		{
			showBossHP();
			HpBar.position = Vector3.Lerp(HpBar.position, tmpPosHpBar-Vector3.up*3, Time.deltaTime*15);
		}
		else
		{
			HpBar.position = Vector3.Lerp(HpBar.position, tmpPosHpBar, Time.deltaTime*15);
		}
		
		updateEffectAtk();
		
		if (GlobalVar.soundVolume > 0)
		{
			updateSoundPlay();
		}
	}
	
	void FixedUpdate()
	{
		// Outside Chase and Evade, X speed bleeds off by 0.5 per physics step until it reaches
		// zero; for example a 6 lunge from Atk1 stops after 12 steps.
		if (aiEvent != AIEvent.Chase && aiEvent != AIEvent.Evade)
		{
			if (velocity.x > 0)
			{
				velocity.x -= 0.5f;
				if (velocity.x < 0)
				{
					velocity.x = 0;
				}
			}
			else if (velocity.x < 0)
			{
				velocity.x += 0.5f;
				if (velocity.x > 0)
				{
					velocity.x = 0;
				}
			}	
		}
		
		// Z velocity is forced to 0 and Y is left to physics, so the boss only moves along X.
		iRigidbody.velocity = new Vector3(velocity.x, iRigidbody.velocity.y, 0);
	}
	
	/// <summary>
	/// Counts the current state's time down; when it crosses zero it raises isAiNext once. A
	/// counter set to exactly 0 never triggers, so a state entered with 0 only ends by its own
	/// code.
	/// </summary>
	void cooldownUpdate()
	{
		if (!isAiNext && aiCounter > 0)
		{
			aiCounter -= Time.deltaTime;
			if (aiCounter < 0)
			{
				aiCounter = 0;
				isAiNext = true;
			}
		}
	}
	
	void aiUpdate()
	{
		switch (aiEvent)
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
		
		if (isAiNext)
		{
			isAiNext = false;
			
			// Not followed by else: when Intro ends, the state becomes Stay and the Stay block
			// below runs in the same call, so a first action is chosen at once and usually
			// replaces the counter of 2.
			if (aiEvent == AIEvent.Intro)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = 2;
				
				GlobalVar.isCutScene = false;
			}
			
			if (aiEvent == AIEvent.Stay)
			{
				// The initial Stay (counter 0.5) is routed into Intro once; isPlayIntro keeps this
				// from repeating.
				if (!isPlayIntro)
				{
					isPlayIntro = true;
					aiEvent = AIEvent.Intro;
					aiCounter = iAnimation["Intro"].length;
					
					if (!iAnimation.IsPlaying("Intro"))
					{
						iAnimation.Play("Intro");
					}		
				
					foreach (Renderer mat in matRenderer)
					{
						mat.enabled = true;
					}
				}
				else
				{
					// Random.Range with ints excludes the upper bound, so Range(1, 4) == 1 is a
					// one-in-three chance and Range(1, 3) == 1 is one-in-two.
					if (distance <= 0.5)
					{
						if (Random.Range(1, 4) == 1)
						{
							aiEvent = AIEvent.Evade;
							aiCounter = Random.Range(0.5f, 1.25f);
						}
						else
						{
							useAtk2();
						}
					}
					else if (distance <= 2.5f)
					{
						if (Random.Range(1, 3) == 1)
						{
							useAtk1();
						}
						else
						{
							aiEvent = AIEvent.Evade;
							aiCounter = Random.Range(0.5f, 1f);
						}
					}
					else if (distance <= 4.5f)
					{
						if (Random.Range(1, 4) == 1)
						{
							useAtk2();
						}
						else if (Random.Range(1, 4) == 1)
						{
							useAtk4();
						}
						else if (Random.Range(1, 4) == 1)
						{
							useAtk3();
						}
						else
						{
							aiEvent = AIEvent.Chase;
							aiCounter = Random.Range(0.5f, 2.25f);
						}
					}
					else if (distance <= 6.5f)
					{
						if (Random.Range(1, 3) == 1)
						{
							aiEvent = AIEvent.Stay;
							aiCounter = Random.Range(0.5f, 2.25f);
						}
						else if (Random.Range(1, 3) == 1)
						{
							aiEvent = AIEvent.Chase;
							aiCounter = Random.Range(0.5f, 2.25f);
						}
						else
						{
							useAtk3();
						}
					}
					else
					{
						// No counter is set here, and it was zeroed when it ran out, so this Chase
						// ends only when aiChase closes within 3.5 units.
						aiEvent = AIEvent.Chase;
					}
				}
			}
			else if (aiEvent == AIEvent.Chase)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = 0.01f;
			}
			else if (aiEvent == AIEvent.Evade)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.2f, 1f);
			}
			else if (aiEvent == AIEvent.Atk1)
			{
				// After any attack there is a one-in-nine chance to back off; otherwise the boss
				// waits 0.2 to 2.5 seconds.
				if (Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.2f, 2.5f);
				}
			}
			else if (aiEvent == AIEvent.Atk2)
			{
				if (Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.2f, 2.5f);
				}
			}
			else if (aiEvent == AIEvent.Atk3)
			{
				if (Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.2f, 2.5f);
				}
			}
			else if (aiEvent == AIEvent.Atk4)
			{
				if (Random.Range(1, 10) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.2f, 1f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.2f, 2.5f);
				}
			}
			else if (aiEvent == AIEvent.HpLose)
			{
				// HpLose is left with hp_ set to 5 so the boss can be hit again; hitting through
				// those 5 with ordinary damage repeats HpLose, while knock damage kills.
				aiEvent = AIEvent.Stay;
				aiCounter = 0.01f;
				hp_ = 5;
				isHpLose = false;
				if (parHpLose.isPlaying)
				{
					parHpLose.Stop();
				}
			}
		}
		
		// While the player is dead this resets Stay with 5 seconds every frame, so the boss idles;
		// isPlayerDead limits the report to the frame the player's HP first reaches zero.
		if (GlobalVar.hp <= 0 && aiEvent != AIEvent.Die)
		{
			aiEvent = AIEvent.Stay;
			aiCounter = 5;
			
			if (!isPlayerDead)
			{
				PlaytomicManager.deadAtBossHP(Application.loadedLevelName,hp_);
			}
		}		
		isPlayerDead = GlobalVar.hp <= 0;
	}
	
	/// <summary>
	/// Sends a camera shake every frame of the intro and shows the weapon trails.
	/// </summary>
	void aiIntro()
	{	
		GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);	
		
		trail[0].enabled = true;
		trail[1].enabled = true;
	}
	
	/// <summary>
	/// Turns smoothly toward the player on the horizontal plane at rate 5 and loops Idle.
	/// </summary>
	void aiStay()
	{
		Vector3 direction = (player.position - iTransform.position);
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up), Time.deltaTime*5);
		if (!iAnimation.IsPlaying("Idle"))
		{
			iAnimation.CrossFade("Idle");
		}
		
		trail[0].enabled = false;
		trail[1].enabled = false;
	}
	
	void aiHate()
	{
		
	}
	
	/// <summary>
	/// Beyond 3.5 units, eases X speed toward forward.x times walkSpeed; StepForward speed follows
	/// the actual velocity, e.g. moving at 1.5 while facing +X plays it at 0.5.
	/// </summary>
	void aiChase()
	{
		if (distance > 3.5f)
		{
			Vector3 direction = (player.position - iTransform.position);
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up), Time.deltaTime*5);
			
			velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x*walkSpeed, Time.deltaTime*walkSpeed*4);
			iAnimation["StepForward"].speed = (iRigidbody.velocity.x*iTransform.forward.x)/walkSpeed;
			iAnimation.CrossFade("StepForward");
			
			trail[0].enabled = false;
			trail[1].enabled = false;
		}
		else
		{
			// Close enough: snap to face the player and hand back to Stay almost at once (0.01 s).
			aiEvent = AIEvent.Stay;
			aiCounter = 0.01f;
			
			Vector3 direction = (player.position - iTransform.position);
			iTransform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up);
			
			trail[0].enabled = false;
			trail[1].enabled = false;
		}
	}
	
	/// <summary>
	/// Backs away at walkSpeed/1.25 = 2.4 units/s along the opposite of the facing X, with the walk
	/// clip played in reverse.
	/// </summary>
	void aiEvade()
	{
		Vector3 direction = (player.position - iTransform.position);
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up), Time.deltaTime*5);
		
		velocity.x = -iTransform.forward.x*(walkSpeed/1.25f);
		iAnimation["StepForward"].speed = -1;
		iAnimation.CrossFade("StepForward");
		
		trail[0].enabled = false;
		trail[1].enabled = false;
	}
	
	void aiAtk1()
	{
		useBoundAtk1CounterTime();
	}
	
	void aiAtk2()
	{
		useBoundAtk2CounterTime();
		
		trail[0].enabled = true;
		trail[1].enabled = true;
	}
	
	void aiAtk3()
	{
		useBoundAtk3CounterTime();
	}
	
	void aiAtk4()
	{
		useBoundAtk4CounterTime();
		
		trail[0].enabled = true;
		trail[1].enabled = true;
	}
	
	void aiHpLose()
	{
		// The halo particles are started once and spun around local up while they play.
		if (!parHpLose.isPlaying)
		{
			parHpLose.Play();
		}
		
		if (parHpLose.isPlaying)
		{
			parHpLose.transform.RotateAroundLocal(Vector3.up, Time.deltaTime*5);
		}

	}
	
	void aiDie()
	{
		// Blends toward gray once per frame until the red channel reaches gray's, then snaps all
		// materials to gray and stops blending.
		if (!isBlendColorStop)
		{
			if (matRenderer[0].material.color.r > Color.gray.r)
			{
				foreach (Renderer mat in matRenderer)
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

		trail[0].enabled = false;
		trail[1].enabled = false;
	}
	
	/// <summary>
	/// Each useAtk sets the state, a counter of clip length plus 1 second so the boss rests after
	/// the swing, and useAtkAniName, which the hitbox windows and messageSendDamage both read.
	/// </summary>
	void useAtk1()
	{
		iAnimation.CrossFade("Idle", 0.1f);
		
		string animationName = string.Empty;
			
		animationName = "Atk1";
		
		iAnimation.CrossFade(animationName, 0.1f);
		
		aiEvent = AIEvent.Atk1;
		aiCounter = iAnimation[animationName].length + 1;
		
		useAtkAniName = animationName;
		// Sound delays are in seconds; 12/24 = 0.5 and 19/24 ≈ 0.79 fall inside the two Atk1 hit
		// windows below.
		StartCoroutine(playSoundShot(sf_atk[0], 12.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[0], 19.0f/24.0f));
	}
	
	void useAtk2()
	{
		iAnimation.CrossFade("Idle", 0.1f);
		
		string animationName = string.Empty;
			
		animationName = "Atk2";
		
		iAnimation.CrossFade(animationName, 0.1f);
		
		aiEvent = AIEvent.Atk2;
		aiCounter = iAnimation[animationName].length + 1;
		
		useAtkAniName = animationName;
		StartCoroutine(playSoundShot(sf_atk[1], 34.0f/24.0f));
	}
	
	void useAtk3()
	{
		iAnimation.CrossFade("Idle", 0.1f);
		
		string animationName = string.Empty;
			
		animationName = "Atk3";
		
		iAnimation.CrossFade(animationName, 0.1f);
		
		aiEvent = AIEvent.Atk3;
		aiCounter = iAnimation[animationName].length + 1;
		
		useAtkAniName = animationName;
		StartCoroutine(playSoundShot(sf_atk[2], 11.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[2], 17.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[2], 23.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[2], 29.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[2], 35.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[2], 41.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[2], 47.0f/24.0f));
	}
	
	void useAtk4()
	{
		iAnimation.CrossFade("Idle", 0.1f);
		
		string animationName = string.Empty;
			
		animationName = "Atk4";
		
		iAnimation.CrossFade(animationName, 0.1f);
		
		aiEvent = AIEvent.Atk4;
		aiCounter = iAnimation[animationName].length + 1;
		
		useAtkAniName = animationName;
		StartCoroutine(playSoundShot(sf_atk[3], 11.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[3], 14.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[3], 18.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[3], 22.0f/24.0f));
		StartCoroutine(playSoundShot(sf_atk[3], 26.0f/24.0f));
	}
	
	/// <summary>
	/// Two windows on the Atk1 clip: during each, the hitbox returns to its saved spot, the boss
	/// lunges at 6 along its facing X, and one flash effect is kept lit.
	/// </summary>
	void useBoundAtk1CounterTime()
	{
		if (iAnimation[useAtkAniName].time >= 0.45833334f && iAnimation[useAtkAniName].time <= 0.5416667f)
        {
			boundAtk1.localPosition = tmpBoundPos1;
			velocity.x = iTransform.forward.x*6;
			
			activeEffectAtk(0);
        }
		else if (iAnimation[useAtkAniName].time >= 0.7916667f && iAnimation[useAtkAniName].time <= 0.875f)
        {
			boundAtk1.localPosition = tmpBoundPos1;
			velocity.x = iTransform.forward.x*6;
			
			activeEffectAtk(1);
        }
		else
		{
			boundAtk1.position = Vector3.up*1000;
		}
	}
	
	void useBoundAtk2CounterTime()
	{
        if (iAnimation[useAtkAniName].time >= 1 && iAnimation[useAtkAniName].time <= 1.3333334f)
        {
			boundAtk2.localPosition = tmpBoundPos2;
			// isFire allows one smoke spawn per window; it is cleared once the clip time leaves
			// the window.
			if (!isFire)
			{
				Instantiate(iceSmoke, TargetAtk2.position, Quaternion.identity);
				isFire = true;
			}
			velocity.x = iTransform.forward.x*1;
			
			GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);
        }
		else
		{
			boundAtk2.localPosition = Vector3.up*1000;
			isFire = false;
		}
	}
	
	/// <summary>
	/// Between 0.5 and 2 seconds of clip time, drops one ice object every 0.3 s, 7 units up and up
	/// to 5 units left or right; the cooldown keeps falling outside the window, so the first drop
	/// comes at once.
	/// </summary>
	void useBoundAtk3CounterTime()
	{
		if (iAnimation[useAtkAniName].time >= 0.5f && iAnimation[useAtkAniName].time <= 2f)
        { 
			if (cooldownFire <= 0)
			{
				cooldownFire = 0.3f;
				Instantiate(iceDrop, iTransform.position+(Vector3.up*7)+(Vector3.right*Random.Range(-5f,5f)), Quaternion.identity);
				
				GlobalVar.cam.SendMessage("messageChakeMid", 0.15f);
			}
        }
		
		cooldownFire -= Time.deltaTime;
	}
	
	/// <summary>
	/// Five short windows, each placing the hitbox and pushing the boss at 3 along its facing X.
	/// </summary>
	void useBoundAtk4CounterTime()
	{
		if (
			(iAnimation[useAtkAniName].time >= 0.41666666f && iAnimation[useAtkAniName].time <= 0.5f) ||
			(iAnimation[useAtkAniName].time > 0.58333334f && iAnimation[useAtkAniName].time <= 0.6666667f) ||
			(iAnimation[useAtkAniName].time >= 0.75f && iAnimation[useAtkAniName].time <= 0.83333334f) ||
			(iAnimation[useAtkAniName].time > 0.91666666f && iAnimation[useAtkAniName].time <= 1f) ||
			(iAnimation[useAtkAniName].time >= 1.0833334f && iAnimation[useAtkAniName].time <= 1.1666666f)
		)
        {
			boundAtk4.localPosition = tmpBoundPos4;
			velocity.x = iTransform.forward.x*3;
        }
		else
		{
			boundAtk4.localPosition = Vector3.up*1000;
		}
	}
	
	/// <summary>
	/// Hit feedback only: flashes red, runs the damage particles and adds combo, with no HP change.
	/// </summary>
	void ReciveDamageFromPlayer()
	{
			if (aiEvent != AIEvent.Die && countReciveDamaeAgin > 0.02f)
			{
				countReciveDamaeAgin = 0;
				
				foreach (Renderer mat in matRenderer)
				{
					mat.material.color = Color.red;
					isBlendColorStop = false;
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				GlobalVar.plusCombo();
			}
	}
	
	void OnTriggerEnter(Collider hit)
	{
		// Touching the fall check kills outright, subject only to the hit timer.
		if (hit.collider.name == "CheckDownFall")
        {
			if (countReciveDamaeAgin > 0.05f)
			{
				countReciveDamaeAgin = 0;
				
				activeDie();
			}
        }
		
		// The timer resets for any trigger entered after 0.05 s, whatever its tag; only the
		// player's attack bound then gets feedback and is told to send damage, with this boss as
		// argument.
		if (aiEvent != AIEvent.Die && countReciveDamaeAgin > 0.05f)
		{
			countReciveDamaeAgin = 0;
			if (hit.collider.tag == "BoundPlayerAtkOut")
			{
				foreach (Renderer mat in matRenderer)
				{
					mat.material.color = Color.red;
					isBlendColorStop = false;
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				
				hit.transform.SendMessage("messageSendDamage", gameObject);
				GlobalVar.plusCombo();
			}
		}
	}
	
	/// <summary>
	/// Ordinary damage can't kill: reaching 0 HP enters HpLose, and further hits are ignored while
	/// hp_ is at or below 0.
	/// </summary>
	void messageGetDamage(float damage)
	{
		if (!isDie && hp_ > 0) 
		{
			hp_ -= damage;
			if (hp_ <= 0)
			{
				activeHpLose();
			}
			
			GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
			GameObject dmgTxt = (GameObject) Instantiate(textShowDamage, iTransform.position+Vector3.up, Quaternion.identity);
			dmgTxt.SendMessage("setText", ((int)damage).ToString());
			dmgTxt.SendMessage("setColor", Color.yellow);
		}
	}
	
	/// <summary>
	/// Freezes the boss on Idle for 1 second of HpLose; isHpLose keeps repeated zero-HP hits from
	/// restarting it.
	/// </summary>
	void activeHpLose()
	{
		if (!isHpLose)
		{
			isHpLose = true;
			iAnimation.Stop();
			iAnimation.Play("Idle");
			aiEvent = AIEvent.HpLose;
			aiCounter = 1f;
		}
	}
	
	/// <summary>
	/// Knock damage is the killing path; it runs even with isDie set, but hp_ must still be above
	/// 0.
	/// </summary>
	void messageGetDamageKnock(float damage)
	{
		if (hp_ > 0)
		{
			hp_ -= damage;
			if (hp_ <= 0)
			{
				activeDie();
			}
			
			GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
			GameObject dmgTxt = (GameObject) Instantiate(textShowDamage, iTransform.position+Vector3.up, Quaternion.identity);
			dmgTxt.SendMessage("setText", ((int)damage).ToString());
			dmgTxt.SendMessage("setColor", new Color(1f, 0.5f, 0f, 1));
			dmgTxt.transform.localScale += Vector3.one*(0.05f);
		}
	}
	
	/// <summary>
	/// Damage dealt to the player is chosen by the last attack started: atkDamage plus -1, 0 or 1
	/// (14 to 16) as knock damage, except Atk4, which sends (7.5 + r)/2, i.e. 3.25, 3.75 or 4.25,
	/// as ordinary damage.
	/// </summary>
	void messageSendDamage()
	{
		if (useAtkAniName == "Atk1")
		{
			player.SendMessage("messageGetDamageKnock", atkDamage+(Random.Range(-1,2)));
		}
		else if (useAtkAniName == "Atk4")
		{
			player.SendMessage("messageGetDamage", (atkDamage/2+(Random.Range(-1,2)))/2);
		}
		else
		{
			player.SendMessage("messageGetDamageKnock", atkDamage+(Random.Range(-1,2)));
		}
	}
	
	/// <summary>
	/// Finishes the fight: clears the halo, stores one-time unlock flags, slows time, plays Death,
	/// and enters Die with a counter of 0, so aiUpdate never leaves it.
	/// </summary>
	void activeDie()
	{
		if (parHpLose.IsAlive())
		{
			parHpLose.Clear();
		}
		
		isDie = true;
		
		if (PlayerPrefs.GetInt("aSnowman") < 1)
		{
			PlayerPrefs.SetInt("aSnowman", 1);
			if (LocalizeManager.language == Language.English)
			{
				GlobalVar.achiveUnlock.Add("Snowman");
			}
			else if (LocalizeManager.language == Language.Cn)
			{
				GlobalVar.achiveUnlock.Add("冰雪王者");
			}
		}
		
		if (PlayerPrefs.GetInt("missionUnlock") < 3)
		{
			PlayerPrefs.SetInt("missionUnlock", 3);
		}
		
		GlobalVar.init.SendMessage("messageSlowTimeMore", 1);
		iAnimation.Stop();
		iAnimation.CrossFade("Death", 0.1f);
		
		aiEvent = AIEvent.Die;
		aiCounter = 0;
		
		Vector3 direction = (player.position - iTransform.position);
		iTransform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up);
		// Knocked back 15 to 19 along the player's facing X; FixedUpdate then decays it by 0.5 per
		// step.
		velocity.x = Random.Range(15,20)*player.forward.x;
		
		GlobalVar.cam.SendMessage("messageChakeMid", 0.15f);
		
		dropMoney();
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag("BoundMonsterAtk");
		// Removes objects with this tag only when their root carries the same tag.
		foreach (GameObject go in gos)
		{
			if (go.transform.root.tag == "BoundMonsterAtk")
			{
				Destroy(go);
			}
		}
		
		StartCoroutine(playSoundShot(sf_die,0));
		
		PlaytomicManager.timePlayToWinBoss(Application.loadedLevelName, PlaytomicManager.getTimer());
		PlaytomicManager.bossDeadPlayerHPLeft(Application.loadedLevelName, GlobalVar.hp);
	}
	
	void dropMoney()
	{
		// Kill counter capped at 10; the achievement is added only on the kill that reaches 10.
		if (PlayerPrefs.GetInt("aHunM2B") < 10)
		{
			PlayerPrefs.SetInt("aHunM2B", (PlayerPrefs.GetInt("aHunM2B")+1));
			if (PlayerPrefs.GetInt("aHunM2B") >= 10)
			{
				PlayerPrefs.SetInt("aHunM2B", 10);
				
				if (LocalizeManager.language == Language.English)
				{
					GlobalVar.achiveUnlock.Add("King Yeti Master");
				}
				else if (LocalizeManager.language == Language.Cn)
				{
					GlobalVar.achiveUnlock.Add("勇斗雪王");
				}
			}
		}
		
		// 12 or 13 coins and 70 EXP, or 27/28 coins and 85 EXP once the counter has reached 10.
		int moneyRandom = Random.Range(12,14);
		int tmpExp = exp;
		
		if (PlayerPrefs.GetInt("aHunM2B") >= 10)
		{
			moneyRandom += 15;
			tmpExp += 15;
		}
		
		GlobalVar.giveExp(tmpExp);
		GameObject dmgTxt = (GameObject) Instantiate(textShowDamage, iTransform.position+(Vector3.up*1.5f), Quaternion.identity);
		dmgTxt.transform.localScale += Vector3.one*(0.002f);
		dmgTxt.SendMessage("setText", "EXP+"+tmpExp);
		dmgTxt.SendMessage("setColor", Color.white);
		for (int i = 0; i < moneyRandom; i++)
		{
			// Coins spawn one unit above the boss at the player's Z depth.
			Instantiate(money, new Vector3(iTransform.position.x, iTransform.position.y+1, player.position.z), Quaternion.identity);
		}
		
		StartCoroutine(WaitCutScene());
	}
	
	/// <summary>
	/// Emits for the emitter's maximum particle lifetime, then stops.
	/// </summary>
	IEnumerator StartEmit(ParticleEmitter emit)
	{
		emit.emit = true;
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit = false;
	}
	
	/// <summary>
	/// Same as StartEmit but for a given number of seconds.
	/// </summary>
	IEnumerator StartEmitTime(ParticleEmitter emit, float times)
	{
		emit.emit = true;
		yield return new WaitForSeconds(times);
		emit.emit = false;
	}
	
	/// <summary>
	/// Bar height is HP over the base; 750 of 1500 gives a scale of 0.5.
	/// </summary>
	void showBossHP()
	{
		gradeHpBar.localScale = new Vector3(1, (hp_/maxHP), 1);
	}
	
	/// <summary>
	/// Victory music starts 0.5 s after the kill and the next level loads 5.75 s later, 6.25 s in
	/// total.
	/// </summary>
	IEnumerator WaitCutScene()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("XSoundSceneControl").SendMessage("changeSoundVictory");
		GlobalVar.fightModeBoss = false;
		yield return new WaitForSeconds(5.75f);
		Application.LoadLevel("EndMission2");
	}
	
	#region Color Atk Control
	/// <summary>
	/// Every flash slot starts hidden, transparent and blue.
	/// </summary>
	void initEffectAtk()
	{
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		
		
		alphaValue = new float[effectAtk.Length];
		
		fadeOut = new bool[effectAtk.Length];
		
		effectAtkColor = new Color[effectAtk.Length];
		
		renEffectAtk = new Renderer[effectAtk.Length];
		for (int i = 0; i < effectAtk.Length; i++)
		{
			renEffectAtk[i] = effectAtk[i].renderer;
		}
		
		for (int i = 0; i < alphaValue.Length; i++)
		{
			activeEffectAtkIsUse[i] = false;
			alphaValue[i] = 0;
			fadeOut[i] = false;
			renEffectAtk[i].enabled = false;
			effectAtkColor[i] = Color.blue;
		}
	}
	
	/// <summary>
	/// An active slot fades in at 4 alpha/s toward a dim yellow until alpha passes 0.5, then fades
	/// out at 1/s back toward blue and is disabled. The color and alpha are written every frame for
	/// every slot.
	/// </summary>
	void updateEffectAtk()
	{
		for (int i = 0; i < alphaValue.Length; i++)
		{
			if (activeEffectAtkIsUse[i])
			{
				if (!fadeOut[i])
				{
					if (alphaValue[i] <= 0.5f)
					{
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(0.5f, 0.5f, 0.25f), Time.deltaTime*15);
						alphaValue[i] += Time.deltaTime*4;
					}
					else
					{
						fadeOut[i] = true;
					}
				}
				else
				{
					if (alphaValue[i] >= 0)
					{
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], Color.blue, Time.deltaTime*10);
						alphaValue[i] -= Time.deltaTime*1;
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
			
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r, effectAtkColor[i].g, effectAtkColor[i].b, alphaValue[i]);
		}
	}
	
	/// <summary>
	/// Called every frame of an Atk1 window, so clearing fadeOut here holds the flash near its peak
	/// until the window closes.
	/// </summary>
	void activeEffectAtk(int indexEffectAtk)
	{
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		
		renEffectAtk[indexEffectAtk].enabled = true;
	}
	#endregion
	#region
	/// <summary>
	/// Waits, then plays the clip once at the world origin at the global volume.
	/// </summary>
	IEnumerator playSoundShot(AudioClip soundClip, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
	
	/// <summary>
	/// Called only when sound is on; aniTimeWalk tracks the walk cycle and wraps at its scaled
	/// length.
	/// </summary>
	void updateSoundPlay()
	{
		if (iAnimation.IsPlaying("StepForward"))
		{
			aniTimeWalk += Time.deltaTime*Mathf.Abs(iAnimation["StepForward"].speed);
			if (aniTimeWalk >= iAnimation["StepForward"].length / Mathf.Abs(iAnimation["StepForward"].speed))
			{
				aniTimeWalk = 0;
			}
		}
		
		if (aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade)
		{
			if (iAnimation.IsPlaying("StepForward"))
			{
				// One footstep per window: isPlaySoundWalk latches after playing and clears once
				// the time leaves both windows.
				if (aniTimeWalk >= 0.25f && aniTimeWalk <= 0.333333343f || aniTimeWalk >= 1.1250f && aniTimeWalk <= 1.2083334f)
				{
					if (!isPlaySoundWalk)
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
	#endregion
	private enum AIEvent
	{
		Intro,
		Stay,
		Hate,
		Chase,
		Evade,
		Atk1,
		Atk2,
		Atk3,
		Atk4,
		HpLose,
		Die,
	}
	
	private float hp_ = 1500;
	private float atkDamage = 15;
	private int exp = 70;
	
	/// <summary>
	/// The boss starts in Stay with 0.5 s, which aiUpdate then turns into Intro.
	/// </summary>
	private AIEvent aiEvent = AIEvent.Stay;
	/// <summary>
	/// Seconds left in the current state; 0 means no timed transition.
	/// </summary>
	private float aiCounter = 0.5f;
	/// <summary>
	/// Only X is used; the AI states write it and FixedUpdate applies it.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	private float walkSpeed = 3;
	private float posShowHPY = 1002;
	private string useAtkAniName = string.Empty;
}
