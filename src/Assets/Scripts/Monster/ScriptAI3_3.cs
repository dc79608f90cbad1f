/*
 * A Unity MonoBehaviour drives one enemy through a timer-based state machine. Update measures the
 * horizontal distance to the player, counts down aiCounter, runs the current state's handler and,
 * when the timer expires, picks the next state at random using distance rules. Handlers write the
 * velocity field, and FixedUpdate applies it to the rigidbody on the x axis only, damping it in
 * states that do not move. Attacks time bullet spawns, sounds and a hit box to animation frames at
 * 24 per second. Damage arrives through SendMessage calls: it flashes the materials red and may
 * interrupt into Dam or Knock. Death grants exp, drops money and destroys the root after 3.5
 * seconds.
 */
using UnityEngine;
using System.Collections;
public class ScriptAI3_3 : MonoBehaviour
{

	/// <summary>
	/// When the timer expires, aiUpdate chooses a successor for Stay, Dam, Evade, Atk, Knock and
	/// MoveToCenter. Chase and Die get no successor there, and Die is never left once entered.
	/// </summary>
	enum AIEvent{
		Stay,
		Chase,
		Evade,
		Atk,
		Dam,
		Knock,
		Die,
		MoveToCenter
	}

	public Transform targetAtk1_1;
	public Transform targetAtk1_2;
	public Transform boundAtk2;
	/// <summary>
	/// Local position of the Atk2 hit box, saved in Start. The box is parked 1000 units up whenever
	/// it should not hit, and restored to this position during the strike windows.
	/// </summary>
	Vector3 tmpBoundAtk2Pos;
	
	public GameObject magicBullet;
	
	public Renderer[] matRenderer;
	/// <summary>
	/// When true, colour blending stops. Each accepted hit clears it, and aiDie sets it once the
	/// colour reaches gray.
	/// </summary>
	bool isBlendColorStop;
	public ParticleEmitter effectDam;
	
	AIEvent aiEvent;
	bool isAiNext;
	/// <summary>
	/// Distance to the player in the XZ plane, refreshed at the start of every Update before the AI
	/// runs.
	/// </summary>
	float distance;
	Transform player;
	
	/// <summary>
	/// Timer that repeats the red flash every 0.25 s while in Knock.
	/// </summary>
	float countKrapib;
	
	public GameObject money;
	
	public Transform iTransform;
	public Rigidbody iRigidbody;
	public Animation iAnimation;
	
	public GameObject textShowDamage;
	
	/// <summary>
	/// Base hit points; Start multiplies them by GlobalVar.monsterHpMutiply.
	/// </summary>
	float hp = 60;
	float atkDamage = 8;
	int exp = 7;
	
	/// <summary>
	/// The two entries indexed by GlobalVar.indexPathFightMode bound the fight area on x.
	/// </summary>
	Vector3[] path;
	
	/// <summary>
	/// Seconds left before the next state choice. Its 1.5 starting value means the first choice
	/// comes 1.5 s after spawning.
	/// </summary>
	float aiCounter = 1.5f;
	
	/// <summary>
	/// Distance at which Chase stops to attack. A value of 1 selects melee Atk2, and 5 to 6.5
	/// selects ranged Atk1 or Evade.
	/// </summary>
	float rangeAtk = 5;
	
	/// <summary>
	/// FixedUpdate applies only the x component, keeping the rigidbody's own y and forcing z to
	/// zero.
	/// </summary>
	Vector3 velocity = Vector3.zero;
	float isRunSpeed = 5;
	float isWalkSpeed = 2;
	
	/// <summary>
	/// Allows one bullet per Atk1 fire window. It is cleared between windows and in Dam, Knock, Die
	/// and MoveToCenter.
	/// </summary>
	bool isFire;
	
	string useAtkAniName = string.Empty;
	
	/// <summary>
	/// Seconds since the last accepted hit; hits arriving within 0.05 s of it are ignored.
	/// </summary>
	float countReciveDamaeAgin;
	
	bool isDie;
	
	/// <summary>
	/// Parallel arrays hold one entry per effect transform: its renderer, active flag, alpha, fade
	/// phase and colour. initEffectAtk sizes them all.
	/// </summary>
	public Transform[] effectAtk;
	Renderer[] renEffectAtk;
	bool[] activeEffectAtkIsUse;
	float[] alphaValue;
	bool[] fadeOut;
	Color[] effectAtkColor;
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	
	void InitPerformance()
	{
	}
	
	void setupPath()
	{
		// Set in Awake because aiOutOfRange indexes path on the first Update.
		path = iTweenPath.GetPath(GlobalVar.usePathName);
	}
	
	void Awake()
	{
		InitPerformance();
		setupPath();
	}

	// Use this for initialization
	void Start ()
	{
		// Requires an object tagged Player; all distance and facing logic reads this transform.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		
		tmpBoundAtk2Pos = boundAtk2.localPosition;
		// Hide the melee hit box until an Atk2 window opens.
		boundAtk2.position = Vector3.up*1000;
	
		animationSetup();
		
		hp = hp*GlobalVar.monsterHpMutiply;
		
		initEffectAtk();
	}
	
	void animationSetup()
	{
		// Layer 1 lets the attack, hit, knock and death clips play over the layer-0 movement
		// loops.
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Hit"].layer = 1;
		iAnimation["Knockback"].layer = 1;
		iAnimation["Death"].layer = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		countReciveDamaeAgin += Time.deltaTime;
		
		// y is dropped so height differences do not affect range checks.
		distance = Vector3.Distance(new Vector3(iTransform.position.x, 0, iTransform.position.z), 
			new Vector3(player.position.x, 0, player.position.z));
		
		// Timer first, then AI, so a state chosen this frame runs its handler from the next frame.
		cooldownUpdate();
		aiUpdate();
	
		// Knock re-flashes red every 0.25 s, and the blend below fades each flash.
		if(aiEvent==AIEvent.Knock)
		{
			countKrapib += Time.deltaTime;
			if(countKrapib>.25f)
			{
				foreach(Renderer ren in matRenderer)
					ren.material.color = Color.red;
				countKrapib = 0;
			}
		}
		
		if(aiEvent!=AIEvent.Die && !isBlendColorStop)
		{
			if(matRenderer[0].material.color.r>.05f)
			foreach(Renderer ren in matRenderer)
				ren.material.color = Color.Lerp(ren.material.color, Color.white, Time.deltaTime*10);
			else
				isBlendColorStop = true;
		}
		
		updateEffectAtk();
	}
	
	void FixedUpdate()
	{
		// Outside the moving states, x speed decays by 0.5 per physics step, clamped at zero. For
		// example, a knock speed of 8 stops after 16 steps.
		if(aiEvent!=AIEvent.Chase && aiEvent!=AIEvent.Evade && aiEvent!=AIEvent.MoveToCenter)
		{
			if(velocity.x>0)
			{
				velocity.x -= .5f;
				if(velocity.x<0)
					velocity.x = 0;
			}
			else if(velocity.x<0)
			{
				velocity.x += .5f;
				if(velocity.x>0)
					velocity.x = 0;
			}
		}
		
		iRigidbody.velocity = new Vector3(velocity.x, iRigidbody.velocity.y, 0);
	}
	
	void cooldownUpdate()
	{
		// Counts down only while no choice is pending; handlers that set aiCounter restart the
		// wait.
		if(!isAiNext && aiCounter>0)
		{
			aiCounter -= Time.deltaTime;
			if(aiCounter<0)
			{
				aiCounter = 0;
				isAiNext = true;
			}
		}
	}
	
	void aiUpdate()
	{
		switch(aiEvent)
		{
		case AIEvent.Stay :
			aiStay();
			break;
		case AIEvent.Chase :
			aiChase();
			break;
		case AIEvent.Evade :
			aiEvade();
			break;
		case AIEvent.Atk :
			aiAtk();
			break;
		case AIEvent.Dam :
			aiDam();
			break;
		case AIEvent.Knock :
			aiKnock();
			break;
		case AIEvent.Die :
			aiDie();
			break;
		case AIEvent.MoveToCenter :
			aiMoveToCenter();
			break;
		}
		
		// Chase and Die have no branch here, so for them the flag is simply cleared.
		if(isAiNext)
		{
			isAiNext = false;
			if(aiEvent==AIEvent.Stay)
			{
				if(distance<3)
				{
					// Integer Random.Range excludes its maximum, so (1,3) gives 1 or 2, an even
					// chance.
					if(Random.Range(1,3)==1)
					{
						aiEvent = AIEvent.Chase;
						rangeAtk = 1;
					}
					else
					{
						aiEvent = AIEvent.Evade;
						aiCounter = Random.Range(.5f, 1.5f);
					}	
				}
				else
				{
					aiEvent = AIEvent.Chase;
					if(distance<=4)
					{
						rangeAtk = 1;
					}
					else
					{
						// When the player is far, a ranged stop point is picked, for example 5.8,
						// at which aiChase rolls Atk1 or Evade.
						rangeAtk = Random.Range(5f,6.5f);
					}
				}
			}
			else if(aiEvent==AIEvent.Dam)
			{
				if(Random.Range(1,3)==1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(.25f, 1.5f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(.1f, .25f);
				}
			}
			else if(aiEvent==AIEvent.Evade)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(.5f, 1);
			}
			
			else if(aiEvent==AIEvent.Atk)
			{
				if(Random.Range(1,3)==1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(.25f, 1.5f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(.25f, .5f);
				}
			}
			else if(aiEvent == AIEvent.Knock) 
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(.5f, 1);
			}
			else if(aiEvent == AIEvent.MoveToCenter) 
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(.25f, .5f);
			}
		}
		
		// Runs after the choice, so leaving the x bounds overrides any state picked this frame.
		aiOutOfRange();
		
		// Resetting the timer every frame keeps the AI in Stay for as long as the player has no
		// hp.
		if(GlobalVar.hp<=0 && aiEvent!=AIEvent.Die)
		{
			aiEvent = AIEvent.Stay;
			aiCounter = 5f;
		}
		
	}
	
	void aiStay()
	{
		Vector3 targetPos = player.position-iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
			Quaternion.LookRotation(new Vector3(targetPos.x, 0, targetPos.z), Vector3.up), Time.deltaTime*5);
		
		if(!iAnimation.IsPlaying("Idle"))
		{
			iAnimation.CrossFade("Idle");
		}
	}
	
	void aiChase()
	{
		if(distance>rangeAtk)
		{
			Vector3 targetPos = player.position-iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
				Quaternion.LookRotation(new Vector3(targetPos.x, 0, targetPos.z), Vector3.up), Time.deltaTime*5);
			
			// With rangeAtk 5, it runs while farther than 6 and walks between 5 and 6.
			if(distance>rangeAtk+1)
			velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x*isRunSpeed, Time.deltaTime*isRunSpeed);
			else
			velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x*isWalkSpeed, Time.deltaTime*isWalkSpeed*4);
		}
		else
		{
			Vector3 targetPos = player.position-iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(targetPos.x, 0, targetPos.z), Vector3.up);
				
			// Melee fires only at distance 1 or less; until then velocity is left unchanged here.
			if(rangeAtk==1)
			{
				if(distance<=1)
				useAtk(2);
			}
			else
			{
				if(Random.Range(1, 3)==1)
				useAtk(1);
				else
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(.5f, 1.5f);
				}
			}
		}
		
		// Resets speed to 1 because aiMoveToCenter plays the same clip at speed 2.
		if(!iAnimation.IsPlaying("Stepforward"))
		{
			iAnimation["Stepforward"].speed = 1;
			iAnimation.CrossFade("Stepforward");
		}
		
	}
	
	void aiEvade()
	{
		Vector3 targetPos = player.position-iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
			Quaternion.LookRotation(new Vector3(targetPos.x, 0, targetPos.z), Vector3.up), Time.deltaTime*5);
		
		// Backs away along x, opposite its facing, toward 1.6 units/s (2 / 1.25).
		velocity.x = Mathf.Lerp(velocity.x, -iTransform.forward.x*(isWalkSpeed/1.25f), Time.deltaTime*isWalkSpeed*4);
		if(!iAnimation.IsPlaying("Stepbackward"))
		{
			iAnimation.CrossFade("Stepbackward");
		}
	}
	
	void aiAtk()
	{
		if(!iAnimation.IsPlaying("Idle"))
		{
			iAnimation.CrossFade("Idle");
		}
		
		// The layer-1 attack clip plays over Idle, and its time decides when hits fire.
		useBoundAtkCounterTime();
	}
	
	void aiDam()
	{
		isFire = false;
	}
	
	void aiKnock()
	{
		isFire = false;
	}
	
	void aiDie()
	{
		isFire = false;
		if(!isBlendColorStop)
		{
			// Fades toward gray, then snaps to gray and stops blending.
			if(matRenderer[0].material.color.r>Color.gray.r)
			foreach(Renderer ren in matRenderer)
				ren.material.color = Color.Lerp(ren.material.color, Color.gray, Time.deltaTime);
			else
			{
				foreach(Renderer ren in matRenderer)
				{
					ren.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}
		}
	}
	
	void aiMoveToCenter()
	{
		// Heads for the midpoint of the two fight-area points, p1 - (p1 - p0)/2. For example, x
		// values of 10 and 30 give 20.
		Vector3 targetPos = path[GlobalVar.indexPathFightMode[1]]-(path[GlobalVar.indexPathFightMode[1]]-path[GlobalVar.indexPathFightMode[0]])/2-iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, 
			Quaternion.LookRotation(new Vector3(targetPos.x, 0, targetPos.z), Vector3.up), Time.deltaTime*5);
		
		velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x*isRunSpeed*2, Time.deltaTime*isRunSpeed);
		if(!iAnimation.IsPlaying("Stepforward"))
		{
			iAnimation["Stepforward"].speed = 2;
			iAnimation.CrossFade("Stepforward");
		}
		isFire = false;
	}
	
	void aiOutOfRange()
	{
		// Knockback can carry the monster out of bounds in Knock or Stay, and it recentres only
		// after switching to another state.
		if(aiEvent!=AIEvent.Die && aiEvent!=AIEvent.Knock && aiEvent!=AIEvent.Stay)
		{
			if(iTransform.position.x<path[GlobalVar.indexPathFightMode[0]].x || 
				iTransform.position.x>path[GlobalVar.indexPathFightMode[1]].x)
			{
				aiEvent = AIEvent.MoveToCenter;
				aiCounter = Random.Range(.1f, .3f);
			}
		}
	}
	
	void useAtk(int i)
	{
		string useAniName = string.Empty;
		
		if(i==1)
		{
			useAniName = "Atk1";
			
			// Atk1 snaps facing to pure left or right so bullets travel along x. Sounds are
			// scheduled at frames 33 and 51 of the clip.
			if(player.position.x-iTransform.position.x>0)
			iTransform.rotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
			else
			iTransform.rotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
			
			StartCoroutine(playSoundShot(sf_atk[0], 33/24f));
			StartCoroutine(playSoundShot(sf_atk[0], 51/24f));
		}
		else if(i==2)
		{
			useAniName = "Atk2";
			StartCoroutine(playSoundShot(sf_atk[1], 35/24f));
			StartCoroutine(playSoundShot(sf_atk[1], 50/24f));
		}
		
		iAnimation.CrossFade(useAniName, .1f);
		aiEvent = AIEvent.Atk;
		// Atk lasts the clip length plus 1 s, after which aiUpdate picks Evade or Stay.
		aiCounter = iAnimation[useAniName].length+1;
		useAtkAniName = useAniName;
	}
	
	void useBoundAtkCounterTime()
	{
		// Frame windows at 24 fps are 32–34 and 50–52 for Atk1 bullets, and 34–36 and 49–51 for
		// the Atk2 hit box. Each Atk1 window spawns one bullet and recoils the monster backward at
		// 4 units/s.
		if(useAtkAniName=="Atk1")
		{
			if(iAnimation[useAtkAniName].time>=32/24f && 
				iAnimation[useAtkAniName].time<=34/24f)
			{
				if(!isFire)
				{
					isFire = true;
					Instantiate(magicBullet, targetAtk1_1.position, transform.rotation);
					velocity.x = iTransform.forward.x*-4;
				}
			}
			else if(iAnimation[useAtkAniName].time>=50/24f && 
				iAnimation[useAtkAniName].time<=52/24f)
			{
				if(!isFire)
				{
					isFire = true;
					Instantiate(magicBullet, targetAtk1_2.position, transform.rotation);
					velocity.x = iTransform.forward.x*-4;
				}
			}
			else
			{
				isFire = false;
			}
		}
		else if(useAtkAniName=="Atk2")
		{
			if((iAnimation[useAtkAniName].time>=34/24f && 
				iAnimation[useAtkAniName].time<=36/24f) || 
				(iAnimation[useAtkAniName].time>=49/24f && 
				iAnimation[useAtkAniName].time<=51/24f))
			{
				boundAtk2.localPosition = tmpBoundAtk2Pos;
				activeEffectAtk(0);
			}
			else
			{
				boundAtk2.position = Vector3.up*1000;
			}
		}
	}
	
	
	/// <summary>
	/// Unless recentring, enters Dam with a 0.01 s timer, so the next state is chosen almost at
	/// once.
	/// </summary>
	void ReciveDamageFromPlayer()
	{
		if(aiEvent!=AIEvent.Die && aiEvent!=AIEvent.Knock && aiEvent!=AIEvent.Dam)
		{
			if(countReciveDamaeAgin>.05f)
			{
				countReciveDamaeAgin = 0;
				foreach(Renderer ren in matRenderer)
				{
					ren.material.color = Color.red;
					isBlendColorStop = false;
				}
				
				if(aiEvent!=AIEvent.MoveToCenter)
				{
					aiEvent = AIEvent.Dam;
					aiCounter = .01f;
					iAnimation.Stop("Hit");
					iAnimation.Play("Hit");
					velocity = player.transform.parent.forward*.5f;
					// This also cancels pending attack sounds.
					StopAllCoroutines();
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
			
				GlobalVar.plusCombo();
			}
		}
	}
	
	void messageHitDamage(Collider hit)
	{
		// Falling into CheckDownFall kills outright regardless of hp, subject only to the 0.05 s
		// gap.
		if(hit.collider.name=="CheckDownFall")
		if(countReciveDamaeAgin>.05f)
		{
			countReciveDamaeAgin = 0;
			activeDie();
		}
		
		if(aiEvent!=AIEvent.Die && aiEvent!=AIEvent.Knock && aiEvent!=AIEvent.Dam)
		{
			if(countReciveDamaeAgin>.05f)
			{
				countReciveDamaeAgin = 0;
				
				// BoundPlayerAtk hits reset the gap timer but cause no other reaction here.
				if(hit.collider.tag=="BoundPlayerAtk")
				{
					
				}
				else if(hit.collider.tag=="BoundPlayerAtkOut")
				{
					foreach(Renderer ren in matRenderer)
					{
						ren.material.color = Color.red;
						isBlendColorStop = false;
					}
					
					if(aiEvent!=AIEvent.MoveToCenter)
					{
						// An Atk2 strike is not interrupted by these hits.
						if(!iAnimation.IsPlaying("Atk2"))
						{
							aiEvent = AIEvent.Dam;
							aiCounter = .01f;
							iAnimation.Stop("Hit");
							iAnimation.Play("Hit");
							velocity = hit.transform.parent.forward*2.5f;
							StopAllCoroutines();
						}
					}
				
					StopCoroutine("StartEmit");
					StartCoroutine(StartEmit(effectDam));
				
					// Reports back to the hitting object through messageSendDamage.
					hit.transform.SendMessage("messageSendDamage", gameObject);
					GlobalVar.plusCombo();
				}
			}
		}
	}
	
	void messageGetDamage(float damage)
	{
		if(!isDie)
		{
			// hp may go below zero; isDie makes activeDie run only once.
			if(hp>0)
			hp -= damage;
		
			if(hp<=0)
			activeDie();
			
			GlobalVar.cam.SendMessage("messageChakeMin", .1f);
			
			GameObject obj = (GameObject)Instantiate(textShowDamage, 
				iTransform.position+Vector3.up, Quaternion.identity);
			// The floating number is truncated, so 7.8 shows as 7.
			obj.SendMessage("setText", ((int)damage).ToString());
			obj.SendMessage("setColor", Color.yellow);
		}
	}

	void messageGetDamageKnock(float damage)
	{
		if(!isDie)
		{
			if(hp>0)
			hp -= damage;
		
			// A surviving target enters Knock instead of only flashing; its number is orange and
			// slightly larger.
			if(hp<=0)
			activeDie();
			else
			activeKnock();
			
			GameObject obj = (GameObject)Instantiate(textShowDamage, 
				iTransform.position+Vector3.up, Quaternion.identity);
			obj.SendMessage("setText", ((int)damage).ToString());
			obj.SendMessage("setColor", new Color(1, .5f, 0, 1));
			obj.transform.localScale += Vector3.one*.05f;
		}
	}
	
	void messageSendDamage()
	{
		// Damage depends on the playing clip. Atk1 deals 8 plus -1..1 (7–9); Atk2 deals 12 plus
		// -1..1 (11–13) and knocks the target back.
		if(iAnimation.IsPlaying("Atk1"))
		player.SendMessage("messageGetDamage", atkDamage+Random.Range(-1,2));
		else if(iAnimation.IsPlaying("Atk2"))
		player.SendMessage("messageGetDamageKnock", atkDamage*1.5f+Random.Range(-1,2));
	}
	
	void activeDie()
	{
		if(!isDie)
		{
			isDie = true;
			iAnimation.Stop();
			iAnimation.CrossFade("Death", .1f);
			aiEvent = AIEvent.Die;
			aiCounter = 0;
			
			Vector3 targetPos = player.position-iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(targetPos.x, 0, targetPos.z), Vector3.up);
			
			// Two deaths in three slide at 10–14 units/s along the player's facing; the rest get a
			// 30 units/s push.
			if(Random.Range(1,4)>1)
			velocity.x = Random.Range(10,15)*player.forward.x;
			else
			{
				velocity.y = 5;
				velocity.x = 30*player.forward.x;
			}
			GlobalVar.cam.SendMessage("messageChakeMid", .1f);
			GlobalVar.init.SendMessage("messageDie");
			
			// Delaying destruction by 3.5 s lets the death animation and gray fade play.
			Destroy(gameObject.transform.root.gameObject, 3.5f);
			
			dropMoney();
			
			StartCoroutine(playSoundShot(sf_die, 0f));	
		}
	}
	
	void dropMoney()
	{
		// Kill counter kept in PlayerPrefs and capped at 150; reaching 150 adds an achievement
		// name in the current language.
		if(PlayerPrefs.GetInt("aHunM33")<150)
		{
			PlayerPrefs.SetInt("aHunM33", PlayerPrefs.GetInt("aHunM33")+1);
			if(PlayerPrefs.GetInt("aHunM33")>=150)
			{
				PlayerPrefs.SetInt("aHunM33", 150);
				if(LocalizeManager.language==Language.Eng)
				GlobalVar.achiveUnlock.Add("Skeleton Shaman Master");
				else if(LocalizeManager.language==Language.Cn)
				GlobalVar.achiveUnlock.Add("萨满之师");
			}
		}
		
		// Gives 1–2 coins and 7 exp, or after 150 kills 2–3 coins and 11 exp.
		int rand3 = Random.Range(1, 3);
		int tmpExp = exp;
		if(PlayerPrefs.GetInt("aHunM33")>=150)
		{
			rand3 += 1;
			tmpExp += 4;
		}
		GlobalVar.giveExp(tmpExp);
		
		GameObject obj = (GameObject)Instantiate(textShowDamage, 
			iTransform.position+Vector3.up*1.5f, Quaternion.identity);
		obj.transform.localScale += Vector3.one*.002f;
		obj.SendMessage("setText", "EXP+"+tmpExp);
		obj.SendMessage("setColor", Color.white);
		
		for(int i=0; i<rand3; i++)
		{
			// Coins spawn at the player's z so they lie in the play plane.
			Instantiate(money, new Vector3(iTransform.position.x, iTransform.position.y+1,
				player.position.z), Quaternion.identity);
		}
	}
	
	void activeKnock()
	{
		iAnimation.CrossFade("Knockback", .1f);
		aiEvent = AIEvent.Knock;
		// Knock lasts the clip length, then aiUpdate returns to Stay.
		aiCounter = iAnimation["Knockback"].length;
		
		Vector3 targetPos = player.position-iTransform.position;
		iTransform.rotation = Quaternion.LookRotation(new Vector3(targetPos.x, 0, targetPos.z), Vector3.up);
		
		// Pushed at 6–9 units/s along the player's facing, then decayed by FixedUpdate.
		velocity.x = Random.Range(6,10)*player.forward.x;
		GlobalVar.cam.SendMessage("messageChakeMid", .1f);
	}
	
	IEnumerator StartEmit(ParticleEmitter emit)
	{
		emit.emit = true;
		// Emits for maxEnergy seconds.
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit = false;
	}
	
	void initEffectAtk()
	{
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		renEffectAtk = new Renderer[effectAtk.Length];
		// Each effect transform needs a renderer; every effect starts hidden, transparent and
		// blue.
		for(int i=0; i<effectAtk.Length; i++)
		{
			renEffectAtk[i] = effectAtk[i].renderer;
		}
		for(int i=0; i<alphaValue.Length; i++)
		{
			activeEffectAtkIsUse[i] = false;
			alphaValue[i] = 0;
			fadeOut[i] = false;
			renEffectAtk[i].enabled = false;
			effectAtkColor[i] = Color.blue;
		}
	}
	
	void updateEffectAtk()
	{
		// An active effect rises in alpha at 4/s until past 0.5 (about 0.13 s), then fades at 1/s
		// (about 0.5 s) and is hidden once below zero. Alpha is written every frame.
		for(int i=0; i<alphaValue.Length; i++)
		{
			if(activeEffectAtkIsUse[i])
			{
				if(!fadeOut[i])
				{
					if(alphaValue[i]<=.5f)
					{
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(.5f,.5f,.25f), Time.deltaTime*15);
						alphaValue[i] += Time.deltaTime*4;
					}
					else
					fadeOut[i] = true;
				}
				else
				{
					if(alphaValue[i]>=0)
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
	
	void activeEffectAtk(int indexEffectAtk)
	{
		// Calling this during the fade restarts the rise from the current alpha.
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}
	
	IEnumerator playSoundShot(AudioClip soundClip, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Plays at the world origin at GlobalVar.soundVolume.
		AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
}
