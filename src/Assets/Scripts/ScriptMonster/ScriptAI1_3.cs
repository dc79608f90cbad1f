/*
 * Drives one melee enemy as a timer-based state machine: aiEvent holds the current state,
 * aiCounter counts down its time, and isAiNext flags that a new state should be chosen. Each
 * frame, Update measures the flat distance to the player, counts down the timer and moves the
 * attack hitbox, then runs the current state's behaviour and any state change. FixedUpdate pushes
 * only velocity.x into the rigidbody. Player hits arrive through trigger contacts and SendMessage
 * handlers; these cut hp and force the Dam, Knock, HpLose or Die states. Death gives experience,
 * money and progress toward an achievement stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI1_3 : MonoBehaviour
{
	/// <summary>
	/// Hit volume of this enemy's attack; it is live only while it sits at tmpBoundPos, and is
	/// otherwise parked 1000 units up in local space.
	/// </summary>
	public Transform boundAtk;
	private Vector3 tmpBoundPos;

	/// <summary>
	/// Flashed red on a hit and blended back each frame; element 0 alone decides when a blend has
	/// finished, so the array must not be empty.
	/// </summary>
	public Renderer[] matRenderer;
	/// <summary>
	/// Set once a colour blend has finished so it stops running, and cleared again by every
	/// accepted hit.
	/// </summary>
	private bool isBlendColorStop;
	public ParticleEmitter effectDam;
	
	private enum AIEvent
	{
		Stay=0,
		Chase,
		Evade,
		Atk,
		Dam,
		Knock,
		HpLose,
		Die,
		MoveToCenter
	}
	
	private AIEvent aiEvent;
	/// <summary>
	/// Raised by cooldownUpdate when aiCounter runs out, and cleared by aiUpdate once it has picked
	/// the next state.
	/// </summary>
	private bool isAiNext;
	
	private float distance;
	private Transform player;
	
	/// <summary>
	/// Timer that re-tints the renderers red every 0.25 s while in Knock.
	/// </summary>
	private float countKrapib;
	public GameObject money;

	//Performance
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	/// <summary>
	/// Base value, scaled in Start by GlobalVar.monsterHpMutiply; with a multiplier of 2 it becomes
	/// 130.
	/// </summary>
	private float hp=65f;
	private float atkDamage=2.5f;

	private int exp=3;

	public GameObject textShowDamage;

	/// <summary>
	/// Seconds left in the current state; the starting 1 delays the first decision by about a
	/// second.
	/// </summary>
	private float aiCounter=1f;
	private float rangeAtk=2.5f;

	/// <summary>
	/// Only x reaches the rigidbody in FixedUpdate; movement stays on the world x axis.
	/// </summary>
	private Vector3 velocity=Vector3.zero;
	private float isRunSpeed=4f;
	private float isWalkSpeed=2f;

	/// <summary>
	/// Waypoints whose two entries picked by GlobalVar.indexPathFightMode mark the x bounds of the
	/// fight area.
	/// </summary>
	private Vector3[] path;

	
	public ParticleSystem parHpLose;

	
	
	private void InitPerformance()
	{
		iTransform=gameObject.transform;
		iRigidbody=gameObject.rigidbody;
		iAnimation=gameObject.animation;
	}
	
	
	private void setupPath()
	{
		path=iTweenPath.GetPath(GlobalVar.usePathName);
	}
	
	
	void Awake()
	{
		InitPerformance();
		setupPath();
	}
	
	void Start()
	{		
		player=GameObject.FindGameObjectWithTag("Player").transform;

		// Captured before anything parks the hitbox, so the live position can be restored later.
		tmpBoundPos=boundAtk.localPosition;
		
		animationSetup();
		
		//Hp Setting
		hp=hp*GlobalVar.monsterHpMutiply;
		
		initEffectAtk();
	}
	
	private void animationSetup()
	{
		// Layer 1 lets these clips override the layer-0 Idle and StepForward cross-fades.
		iAnimation["Atk1"].layer=1;
		iAnimation["Hit"].layer=1;
		iAnimation["KnockBack"].layer=1;
		iAnimation["Death"].layer=1;
		iAnimation["Death"].layer=1;
	}
	
	void Update()
	{
		
		// Time since the last accepted hit; the hit handlers need more than 0.02 s or 0.05 s here,
		// so one contact is not counted many times.
		countReciveDamaeAgin+=Time.deltaTime;
		
		// Height is left out, so only the gap in x and z counts toward the attack and evade
		// ranges.
		distance=Vector3.Distance(new Vector3(iTransform.position.x,0f,iTransform.position.z),new Vector3(player.position.x,0f,player.position.z));

		cooldownUpdate();
			
		aiUpdate();
			
		if(aiEvent==AIEvent.Knock)
		{
			// While knocked back, red is re-applied every 0.25 s while the blend below pulls
			// toward white, which makes the enemy flicker.
			countKrapib+=Time.deltaTime;
			if(countKrapib>0.25f)
			{
				foreach(Renderer ren in matRenderer)ren.material.color=Color.red;
				countKrapib=0f;
			}
		}

		if(aiEvent!=AIEvent.Die && !isBlendColorStop)
		{
			// The blend ends once the red channel of renderer 0 falls to 0.05 or lower.
			if(matRenderer[0].material.color.r>0.05f)
			{
				foreach(Renderer ren in matRenderer)ren.material.color=Color.Lerp(ren.material.color,Color.white,Time.deltaTime*5f);
			}else
			{
				isBlendColorStop=true;
			}
		}

		
		updateEffectAtk();

		
		if(GlobalVar.soundVolume>0f)
		{
			updateSoundPlay();
		}

	}
	
	void FixedUpdate()
	{
		// Outside the moving states, x speed slows by 0.5 per physics step and does not pass zero;
		// 2.5 reaches 0 after five steps.
		if(!(aiEvent==AIEvent.Chase || aiEvent==AIEvent.Evade || aiEvent==AIEvent.MoveToCenter))
		{
			if(velocity.x>0f)
			{
				velocity.x-=0.5f;
				if(velocity.x<0f)velocity.x=0f;
			}else if(velocity.x<0f)
			{
				velocity.x+=0.5f;
				if(velocity.x>0f)velocity.x=0f;
			}
		}
		
		
	
		// Keeps the rigidbody's own y speed so gravity still acts, and sets z to 0.
		iRigidbody.velocity=new Vector3(velocity.x,iRigidbody.velocity.y,0f);
	}
	

	private void cooldownUpdate()
	{

		// Counts down only while no decision is pending; a counter set to exactly 0, as in
		// activeDie, never fires again.
		if(!isAiNext && aiCounter>0f)
		{
			aiCounter-=Time.deltaTime;
			if(aiCounter<0f)
			{
				aiCounter=0f;
				isAiNext=true;
			}

		}
		

	
		switchBoundAtk();
	}
	
	
	/// <summary>
	/// Runs the current state's per-frame behaviour first and then, if the timer fired, picks the
	/// next state with a random duration; Chase and Die have no timed exit here.
	/// </summary>
	private void aiUpdate()
	{

		switch(aiEvent)
		{
		case AIEvent.Stay:aiStay();break;
		case AIEvent.Chase:aiChase();break;
		case AIEvent.Evade:aiEvade();break;
		case AIEvent.Atk:aiAtk();break;
		case AIEvent.Dam:aiDam();break;
		case AIEvent.Knock:aiKnock();break;
		case AIEvent.HpLose:aiHpLose();break;
		case AIEvent.Die:aiDie();break;
		case AIEvent.MoveToCenter:aiMoveToCenter();break;
		}


		if( isAiNext)
		{
			isAiNext=false;

			if(aiEvent==AIEvent.Stay)
			{
				// Closer than 1 unit it backs off; otherwise Chase, which runs until the player is
				// within rangeAtk.
				if(distance<1f)
				{
					aiEvent=AIEvent.Evade;
					aiCounter=Random.Range(1f,1.5f);
				}else
				{
					aiEvent=AIEvent.Chase;
				}
			}else if(aiEvent==AIEvent.Dam)
			{
				if(hp<=0f)
				{
					aiEvent=AIEvent.HpLose;
					aiCounter=1.25f;
				}else
				{
					// Random.Range(1,3) returns 1 or 2, so a hit enemy evades half the time.
					if(Random.Range(1,3)==1)
					{
						aiEvent=AIEvent.Evade;
						aiCounter=Random.Range(0.25f,1.5f);
					}else
					{
						aiEvent=AIEvent.Stay;
						aiCounter=Random.Range(0.1f,0.25f);
					}
				}
			}else if(aiEvent==AIEvent.Evade)
			{
				aiEvent=AIEvent.Stay;
				aiCounter=Random.Range(0.5f,1f);
			}else if(aiEvent==AIEvent.Atk)
			{
				// Values 1 to 4, so one attack in four is followed by an evade.
				if(Random.Range(1,5)==1)
				{
					aiEvent=AIEvent.Evade;
					aiCounter=Random.Range(0.5f,1.5f);
				}else
				{
					aiEvent=AIEvent.Stay;
					aiCounter=Random.Range(0.5f,0.75f);
				}
			}else if(aiEvent==AIEvent.Knock)
			{
				aiEvent=AIEvent.Stay;
				aiCounter=Random.Range(0.5f,1f);
			}else if(aiEvent==AIEvent.MoveToCenter)
			{
				aiEvent=AIEvent.Stay;
				aiCounter=Random.Range(0.25f,0.5f);
			}else if(aiEvent==AIEvent.HpLose)
			{
				// Leaving the downed state heals to 5 hp and re-arms activeHpLose, so the enemy
				// gets up again instead of dying.
				aiEvent=AIEvent.Stay;
				aiCounter=0.01f;
				hp=5f;
				
				isHpLose=false;
				if(parHpLose.isPlaying)parHpLose.Stop();

			}
			
		}
			

		
		

		// Runs after the transition, so being outside the fight area overrides the state just
		// chosen.
		aiOutOfRange();

		// While the player is dead this is re-applied every frame, keeping the enemy idle.
		if(GlobalVar.hp<=0f && aiEvent!=AIEvent.Die)
		{
			aiEvent=AIEvent.Stay;
			aiCounter=5f;
		}
	}

	
	private void aiStay()
	{
		Vector3 relative = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
			                               Quaternion.LookRotation(new Vector3(relative.x, 0f, relative.z), 
			                               Vector3.up), Time.deltaTime*5f);

		
		if(!iAnimation.IsPlaying("Idle"))iAnimation.CrossFade("Idle");
		
	}
	
	
	/// <summary>
	/// Beyond rangeAtk it turns and walks in; inside it snaps to face the player and commits to an
	/// attack or an evade.
	/// </summary>
	private void aiChase()
	{
		if(distance>rangeAtk)
		{
			Vector3 relative = player.position - iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
			                                   Quaternion.LookRotation(new Vector3(relative.x, 0f, relative.z), 
			                                   Vector3.up), Time.deltaTime*5f);		
			
			// With rangeAtk 2.5, more than 3.5 units away it eases toward run speed 4; closer it
			// eases toward walk speed 2 at a faster rate.
			if(distance>rangeAtk+1f)
			{
				velocity.x=Mathf.Lerp(velocity.x,iTransform.forward.x*isRunSpeed,Time.deltaTime*isRunSpeed);
			}else
			{
				velocity.x=Mathf.Lerp(velocity.x,iTransform.forward.x*isWalkSpeed,Time.deltaTime*isWalkSpeed*4f);
			}
			
			// Playback follows the real speed along the facing; moving forward at 4 it plays at
			// 4/2 = 2x.
			iAnimation["StepForward"].speed=iRigidbody.velocity.x*iTransform.forward.x/isWalkSpeed;
			iAnimation.CrossFade("StepForward");

		}else
		{
			Vector3 relative = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(relative.x, 0f, relative.z), 
			                                   Vector3.up);
			
			// Values 1 to 9, so eight times in nine it attacks.
			if(Random.Range(1,10)>1)
			{
				useAtk();
				
			}else
			{
				aiEvent=AIEvent.Evade;
				aiCounter=Random.Range(0.5f,1.5f);
			}
		
		

		}

	}
	
	private void aiEvade()
	{
		Vector3 relative = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
			                                   Quaternion.LookRotation(new Vector3(relative.x, 0f, relative.z), 
			                                   Vector3.up), Time.deltaTime*5f);

		
		// Backs away at 2/1.25 = 1.6 while still facing the player, playing the step clip in
		// reverse.
		velocity.x=-iTransform.forward.x*(isWalkSpeed/1.25f);
		
		iAnimation["StepForward"].speed=-1f;
		iAnimation.CrossFade("StepForward");
		
	}
	
	private void aiAtk()
	{
		useBoundAtkCounterTime();

	
		
	}
	
	private void aiDam()
	{
		// Cancels any live attack window so a hit enemy cannot keep hurting the player.
		useBoundAtkTime=0f;
		boundAtk.localPosition=Vector3.up*1000f;
	}
	
	private void aiKnock()
	{
		useBoundAtkTime=0f;
		boundAtk.localPosition=Vector3.up*1000f;
	}



	/// <summary>
	/// Spins the particle effect slowly while the enemy is down; aiUpdate ends this state.
	/// </summary>
	private void aiHpLose()
	{
		if(!parHpLose.isPlaying)
		{
			parHpLose.Play();
		}

		if(parHpLose.isPlaying)
		{
			parHpLose.transform.RotateAroundLocal(Vector3.up,Time.deltaTime*5f);
		}
	}
	
	private void aiDie()
	{
		
		if(!isBlendColorStop)
		{
			// Color.gray has red 0.5; the fade runs at rate 1 until renderer 0 reaches that, then
			// snaps every renderer to gray.
			if(matRenderer[0].material.color.r>Color.gray.r)
			{
				foreach(Renderer ren in matRenderer)ren.material.color=Color.Lerp(ren.material.color,Color.gray,Time.deltaTime*1f);
			}else
			{
				foreach(Renderer ren in matRenderer)
				{
					ren.material.color=Color.gray;
					isBlendColorStop=true;
				}
			}
		}
	}


	private void aiMoveToCenter()
	{
		// Equals the midpoint of the two bound waypoints: with x at 0 and 10 the target x is 5.
		Vector3 semiCenterPath=path[GlobalVar.indexPathFightMode[1]]-(path[GlobalVar.indexPathFightMode[1]]-path[GlobalVar.indexPathFightMode[0]])/2f;
		

		
		Vector3 relative = semiCenterPath - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
		                                      Quaternion.LookRotation(new Vector3(relative.x, 0f, relative.z), 
		                                                              Vector3.up), Time.deltaTime*5f);

		// Eases toward twice run speed, 8, to get back quickly.
		velocity.x=Mathf.Lerp(velocity.x,iTransform.forward.x*isRunSpeed*2f,Time.deltaTime*isRunSpeed);
		iAnimation["StepForward"].speed=iRigidbody.velocity.x*iTransform.forward.x/isWalkSpeed;


		// Cross-fades only when the clip is not already playing, so it is not restarted each
		// frame.
		if(!iAnimation.IsPlaying("StepForward"))
		{
			iAnimation.CrossFade("StepForward");
		}
	


	}
	
	
	private void aiOutOfRange()
	{
		// MoveToCenter is itself checked, so while still outside the timer is reset each frame and
		// the enemy keeps heading in until x lies between the two bound waypoints.
		if((aiEvent!=AIEvent.Die && aiEvent!=AIEvent.Knock && aiEvent!=AIEvent.Stay))
		{

			{
				if(iTransform.position.x<path[GlobalVar.indexPathFightMode[0]].x
				    || iTransform.position.x>path[GlobalVar.indexPathFightMode[1]].x)
				{
					aiEvent=AIEvent.MoveToCenter;
					aiCounter=Random.Range(0.1f,1f);
				}
			}
						
		}
	}
	
	private string useAtkAniName=string.Empty;
	/// <summary>
	/// Only Atk1 is used; the state lasts exactly the clip length, and the name is kept for frame
	/// checks.
	/// </summary>
	private void useAtk()
	{
		iAnimation.CrossFade("Idle",0.1f);
		
		string ani=string.Empty;
		
		ani="Atk1";
		
		iAnimation.CrossFade(ani,0.1f);
		aiEvent=AIEvent.Atk;
		aiCounter=iAnimation[ani].length;
		
		useAtkAniName=ani;
		
	}
	
	/// <summary>
	/// Seconds the hitbox stays live; each attack frame window refreshes it to 0.15.
	/// </summary>
	private float useBoundAtkTime;
	private float useBoundAtkTimeMax=0.15f;
	
	/// <summary>
	/// Clip time is split into 0.02 s frames: windows 32–36, 39–43 and 45–50 (0.64–0.72, 0.78–0.86
	/// and 0.90–1.00 s) light effects 0, 1 and 0 and refresh the hitbox. Each window plays the
	/// sound once. Between windows the sound latch resets and the hitbox is parked.
	/// </summary>
	private void useBoundAtkCounterTime()
	{
		//Atk1

		if(iAnimation[useAtkAniName].time>(0.02f*32f) && iAnimation[useAtkAniName].time<=(0.02f*36f))
		{
			useBoundAtkTime=useBoundAtkTimeMax;
			activeEffectAtk(0);
			if(!isPlaySoundAtk)
			{
				StartCoroutine(playSoundShot(sf_atk[0],0f));
				isPlaySoundAtk=true;
			}
		}else if(iAnimation[useAtkAniName].time>(0.02f*39f) && iAnimation[useAtkAniName].time<=(0.02f*43f))
		{
			useBoundAtkTime=useBoundAtkTimeMax;
			activeEffectAtk(1);
			if(!isPlaySoundAtk)
			{
				StartCoroutine(playSoundShot(sf_atk[0],0f));
				isPlaySoundAtk=true;
			}
		}else if(iAnimation[useAtkAniName].time>(0.02f*45f) && iAnimation[useAtkAniName].time<=(0.02f*50f))
		{
			useBoundAtkTime=useBoundAtkTimeMax;
			activeEffectAtk(0);
			if(!isPlaySoundAtk)
			{
				StartCoroutine(playSoundShot(sf_atk[0],0f));
				isPlaySoundAtk=true;
			}
		}else
		{
			isPlaySoundAtk=false;
			useBoundAtkTime=0f;
			boundAtk.localPosition=Vector3.up*1000f;
		}

		// Frames 20–60 (0.4–1.2 s) lunge forward at 5.5 units per second.
		if(iAnimation[useAtkAniName].time>(0.02f*20f) && iAnimation[useAtkAniName].time<=(0.02f*60f))
		{
			velocity.x=iTransform.forward.x*5.5f;
		}
	}
	
	
	
	/// <summary>
	/// Runs in cooldownUpdate before aiUpdate, so a window opened by aiAtk makes the hitbox live
	/// from the next frame.
	/// </summary>
	private void switchBoundAtk()
	{

			if(useBoundAtkTime>0f)
			{
				useBoundAtkTime-=Time.deltaTime;
				boundAtk.localPosition=tmpBoundPos;
				
				
				
			}else
			{
				useBoundAtkTime=0f;
				boundAtk.localPosition=Vector3.up*1000f;

			}


	}
	
	private float countReciveDamaeAgin;

	private void ReciveDamageFromPlayer()
	{
		// Ignored during Die, Knock and Dam, so a stagger cannot be stacked.
		if(aiEvent!=AIEvent.Die && aiEvent!=AIEvent.Knock && aiEvent!=AIEvent.Dam)
		{
		

			if(countReciveDamaeAgin>0.02f)
			{
				countReciveDamaeAgin=0f;
				foreach(Renderer ren in matRenderer){ren.material.color=Color.red;isBlendColorStop=false;}
			
				// While returning to the area the enemy flashes and counts for combo but is not
				// staggered.
				if(aiEvent!=AIEvent.MoveToCenter)
				{
					aiEvent=AIEvent.Dam;
					// 0.01 s makes the Dam branch of aiUpdate choose a follow-up state almost at
					// once.
					aiCounter=0.01f;
					iAnimation.CrossFade("Hit",0.1f);
					velocity=player.parent.forward*2.5f;
					// Also stops pending attack-sound coroutines.
					StopAllCoroutines();
				}

				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));


				GlobalVar.plusCombo();
			}
		}
	}
	
	private bool isPlaySoundAtk;
	
	private void OnTriggerEnter(Collider hit)
	{
		// Falling into this trigger kills at once, regardless of state or hp.
		if(hit.collider.name=="CheckDownFall" && countReciveDamaeAgin>0.05f)
		{
			countReciveDamaeAgin=0f;
			activeDie();
		}

		
		if(aiEvent!=AIEvent.Die && aiEvent!=AIEvent.Knock && aiEvent!=AIEvent.Dam)
		{
	
			if(countReciveDamaeAgin>0.05f)
			{
				countReciveDamaeAgin=0f;
				
				if(hit.collider.tag=="BoundPlayerAtk")
				{
					// This tag does no damage here; one touch in nine pushes the enemy 1 unit
					// along the attacker's parent's forward.
					if(Random.Range(1,10)>1)
					{
						
					}else
					{
						iTransform.position+=hit.transform.parent.forward*1f;
					}
					
				}else if(hit.collider.tag=="BoundPlayerAtkOut")
				{
					
					foreach(Renderer ren in matRenderer){ren.material.color=Color.red;isBlendColorStop=false;}
					
					if(aiEvent!=AIEvent.MoveToCenter)
					{
						aiEvent=AIEvent.Dam;
						aiCounter=0.01f;
						iAnimation.CrossFade("Hit",0.1f);
						velocity=hit.transform.parent.forward*2.5f;
						StopAllCoroutines();
					}

					StopCoroutine("StartEmit");
					StartCoroutine(StartEmit(effectDam));
					
					
					
					// Passes this enemy to the hitting object through SendMessage.
					hit.transform.SendMessage("messageSendDamage",gameObject);

					GlobalVar.plusCombo();
				}
				
	
			}

			

		}
			
	}
	
	/// <summary>
	/// After death nothing happens. hp reaching 0 downs the enemy through activeHpLose instead of
	/// killing it. The number shown is cut to an int: 7.8 shows "7".
	/// </summary>
	private void messageGetDamage(float damage)
	{
		if(!isDie)
		{

			if(hp>0f)hp-=damage;

			if(hp<=0f)
			{
				activeHpLose();
			}

			GlobalVar.cam.SendMessage("messageChakeMin",0.1f);
			
			
			GameObject text=(GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up*1f,Quaternion.identity);
			text.SendMessage("setText",((int)damage).ToString());
			text.SendMessage("setColor",Color.yellow);

		}
		
	}

	/// <summary>
	/// Latch that stops activeHpLose from restarting the downed state; aiUpdate clears it when the
	/// state ends.
	/// </summary>
	private bool isHpLose;
	private void activeHpLose()
	{
		if(!isHpLose)
		{
			isHpLose=true;

			iAnimation.Stop();
			iAnimation.Play("Idle");

			aiEvent=AIEvent.HpLose;
			aiCounter=1f;

	
		}


	}
	
	
	private bool isDie;
	/// <summary>
	/// Unlike messageGetDamage this can kill: while downed, hp is already 0 or less, so any knock
	/// finishes the enemy.
	/// </summary>
	private void messageGetDamageKnock(float damage)
	{
		
		if(!isDie)
		{
			
			if(hp>0f)hp-=damage;
			
			if(hp<=0f)
			{
				activeDie();
				
			
			}else
			{
				activeKnock();
			}
			
			
			
			GameObject text=(GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up*1f,Quaternion.identity);
			text.SendMessage("setText",((int)damage).ToString());
			text.SendMessage("setColor",new Color(1f,0.5f,0f,1f));
			text.transform.localScale+=Vector3.one*0.05f;
			
		}
		
		
	}
	
	private void messageSendDamage()
	{
		// atkDamage plus -1, 0 or 1 gives 1.5, 2.5 or 3.5.
		player.SendMessage("messageGetDamage",atkDamage+Random.Range(-1,2));	
	}
	
	
	/// <summary>
	/// Parallel arrays, one slot per effect transform; attack windows use slots 0 and 1.
	/// </summary>
	public Transform[] effectAtk;
	private Renderer[] renEffectAtk;
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;
	private bool[] fadeOut;
	private Color[] effectAtkColor;
	
	/// <summary>
	/// Starts every effect hidden, blue and fully transparent; must run before updateEffectAtk uses
	/// the arrays.
	/// </summary>
	private void initEffectAtk()
	{
		
		activeEffectAtkIsUse=new bool[effectAtk.Length];
		alphaValue=new float[effectAtk.Length];
		fadeOut=new bool[effectAtk.Length];
		effectAtkColor=new Color[effectAtk.Length];
		
		
		renEffectAtk=new Renderer[effectAtk.Length];
		for(int i=0;i<effectAtk.Length;i++)
		{
			renEffectAtk[i]=effectAtk[i].renderer;
		}
		
		for(int i=0;i<alphaValue.Length;i++)
		{
			activeEffectAtkIsUse[i]=false;
			alphaValue[i]=0f; 
			fadeOut[i]=false;
			
			renEffectAtk[i].enabled=false;
			
			effectAtkColor[i]=Color.blue;
			
		}
		
	}
	
	private void updateEffectAtk()
	{
		// Fades in at 4 per second up to just over 0.5 (about 0.125 s) while tinting toward a pale
		// yellow. It then fades out at 1 per second toward blue, about 0.5 s, and hides the slot.
		// Alpha is written every frame.
		for(int i=0;i<alphaValue.Length;i++)
		{
			if(activeEffectAtkIsUse[i])
			{
				if(!fadeOut[i])
				{
					if(alphaValue[i]<=0.5f)
					{
						effectAtkColor[i]=Color.Lerp(effectAtkColor[i],new Color(0.5f,0.5f,0.25f),Time.deltaTime*15f);
						alphaValue[i]+=Time.deltaTime*4f;
					}else
					{
						fadeOut[i]=true;
						
					}
					
				}else
				{
					if(alphaValue[i]>=0f)
					{
						effectAtkColor[i]=Color.Lerp(effectAtkColor[i],Color.blue,Time.deltaTime*10f);
						alphaValue[i]-=Time.deltaTime*1f;
					}else
					{
						alphaValue[i]=0f;
						
						renEffectAtk[i].enabled=false;
						
						
						activeEffectAtkIsUse[i]=false;
						fadeOut[i]=false;
					}
					
					
					
				}
				
			}
			renEffectAtk[i].material.color=new Color(effectAtkColor[i].r,effectAtkColor[i].g,effectAtkColor[i].b,alphaValue[i]);
			
		}
		
	}
	


	
	/// <summary>
	/// Firing a slot that is fading out restarts the fade-in from its current alpha.
	/// </summary>
	private void activeEffectAtk(int indexEffectAtk)
	{

		activeEffectAtkIsUse[indexEffectAtk]=true;
		fadeOut[indexEffectAtk]=false;

		renEffectAtk[indexEffectAtk].enabled=true;
		
	}

	
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	
	IEnumerator playSoundShot(AudioClip soundClip,float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Plays at the world origin with the global volume.
		AudioSource.PlayClipAtPoint(soundClip,Vector3.zero,GlobalVar.soundVolume);
		
		
	}
	
	private bool isPlaySoundWalk;
	private float aniTimeWalk;
	private void updateSoundPlay()
	{

		// Walk
		if(iAnimation.IsPlaying("StepForward"))
		{
			// Walk time advances by the clip speed and wraps at length/|speed|.
			aniTimeWalk+=Time.deltaTime*Mathf.Abs(iAnimation["StepForward"].speed);
			if(aniTimeWalk>=iAnimation["StepForward"].length/Mathf.Abs(iAnimation["StepForward"].speed))
			{
				aniTimeWalk=0f;
			}
			
			
		}

		if(aiEvent==AIEvent.Chase || aiEvent==AIEvent.Evade || aiEvent==AIEvent.MoveToCenter)
		{
			if(iAnimation.IsPlaying("StepForward"))
			{
				// Step sounds fall in two windows, 0.125–0.208 s and 0.542–0.625 s;
				// isPlaySoundWalk limits each window to one play.
				if((aniTimeWalk>=6f/48f && aniTimeWalk<=10f/48f) || (aniTimeWalk>=26f/48f && aniTimeWalk<=30f/48f))
				{
					if(!isPlaySoundWalk)
					{
						isPlaySoundWalk=true;
						audio.Play();
					}
				}else
				{
					isPlaySoundWalk=false;
				}
			}
		}
		
		

	}
	
	private void activeDie()
	{


		// Runs once. aiCounter 0 stops any further decision, the enemy is thrown 8–14 units per
		// second along the player's forward x, and the object is destroyed after 4 s.
		if(!isDie)
		{

			if(parHpLose.IsAlive())
			{
				parHpLose.Clear();
			}
			
			
			isDie=true;
			
			iAnimation.Stop();
			iAnimation.CrossFade("Death",0.1f);
			
			
			aiEvent=AIEvent.Die;
			aiCounter=0f;
			
			
			Vector3 relative = player.position - iTransform.position;
			iTransform.rotation=Quaternion.LookRotation(new Vector3(relative.x,0f,relative.z), 
			                                            Vector3.up);
			
			
			velocity.y=5f;
			velocity.x=Random.Range(8,15)*player.forward.x;
			
			
			GlobalVar.cam.SendMessage("messageChakeMid",0.1f);
			GlobalVar.init.SendMessage("messageDie");
			
			Destroy(gameObject,4f);
			
			dropMoney();
			
			StartCoroutine(playSoundShot(sf_die,0f));

		}

	}
	
	/// <summary>
	/// Has no death check of its own; its caller runs it only when hp is still above 0.
	/// Random.Range(9,10) always yields 9.
	/// </summary>
	private void activeKnock()
	{

		iAnimation.CrossFade("KnockBack",0.1f);
		
		aiEvent=AIEvent.Knock;
		aiCounter=iAnimation["KnockBack"].length;
		
		
		Vector3 relative = player.position - iTransform.position;
		iTransform.rotation=Quaternion.LookRotation(new Vector3(relative.x,0f,relative.z), 
		                                            Vector3.up);

		
		velocity.x=Random.Range(9,10)*player.forward.x;
		
		GlobalVar.cam.SendMessage("messageChakeMid",0.1f);
	}
	

	private void dropMoney()
	{
		//Achive
		if(   PlayerPrefs.GetInt("aHunM13")   <150   )
		{
			PlayerPrefs.SetInt("aHunM13",PlayerPrefs.GetInt("aHunM13") +1);
			if(PlayerPrefs.GetInt("aHunM13")>=150)
			{
				PlayerPrefs.SetInt("aHunM13",150);
				if(LocalizeManager.language==Language.En)
				{
					GlobalVar.achiveUnlock.Add ("Forest Assasin Master");
					
				}else if(LocalizeManager.language==Language.Cn)
				{
					GlobalVar.achiveUnlock.Add ("丛林刺客");
					
				}
			}
		}
		
		
		
		int amountMoney=Random.Range(1,3);
		
		
		int tmpExp=exp;
		// At the cap each kill gives one extra coin (2–3 instead of 1–2) and 5 exp instead of 3.
		if(PlayerPrefs.GetInt("aHunM13")>=150)
		{
			amountMoney++;
			tmpExp=exp+2;
			
		}
		
		GlobalVar.giveExp(tmpExp);

		GameObject text=(GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up*1.5f,Quaternion.identity);
		text.transform.localScale+=Vector3.one*0.002f;
		text.SendMessage("setText","EXP+"+tmpExp.ToString());
		text.SendMessage("setColor",Color.white);
		

		
		for(int i=0;i<amountMoney;i++)
		{
			// Coins appear 1 unit above the enemy at the player's z, so they lie on the player's
			// line.
			Instantiate(money,new Vector3(iTransform.position.x,iTransform.position.y+1f,player.position.z),
			                                     Quaternion.identity);
		}

	}


	/// <summary>
	/// Emits for maxEnergy seconds, the longest particle life, and then turns emission off.
	/// </summary>
	IEnumerator StartEmit (ParticleEmitter emit) 
	{
		emit.emit = true;
		yield return new WaitForSeconds (emit.maxEnergy);
		
		emit.emit = false;
	}



}
