/*
 * Drives a ranged enemy that moves only along the X axis, using a timer-driven state machine and
 * Unity's legacy Animation. Each Update measures the enemy's distance to the player in the XZ
 * plane, counts aiCounter down, runs the handler for the current aiEvent, and picks the next state
 * once the timer runs out. FixedUpdate then writes velocity.x to the rigidbody. Damage arrives
 * through SendMessage handlers and trigger contacts, which can interrupt any state. The Atk state
 * fires a projectile near the end of the "Atk1" clip. Awake must cache the components and the path
 * before Start and Update use them.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI1_2 : MonoBehaviour {
	//[30:RangeAtk] AI2 FlyMonster -----------
	public GameObject boundAtkOut;
	public Transform boundAtk;
	/// <summary>
	/// Local position of boundAtk, captured in Start; switchBoundAtk puts the hit box back here
	/// while its timer runs and otherwise parks it 1000 units up.
	/// </summary>
	Vector3 tmpBoundPos;
	//[50:ReciveDamage]
	public Renderer[] matRenderer;
	/// <summary>
	/// Cleared whenever a hit paints the renderers red, and set once the death fade reaches gray.
	/// </summary>
	bool isBlendColorStop;
	public ParticleEmitter effectDam;
	//[01:AI] -----------
	enum AIEvent
	{
		Stay,
		Chase,
		Evade,
		Atk,
		Dam,
		Knock,
		HpLose,
		Die,
		MoveToCenter
	}
	/// <summary>
	/// Current state; aiUpdate dispatches on it each frame and changes it when isAiNext is raised.
	/// </summary>
	AIEvent aiEvent;
	/// <summary>
	/// Raised by cooldownUpdate when aiCounter expires, and consumed by aiUpdate in the same frame.
	/// </summary>
	bool isAiNext;
	/// <summary>
	/// Horizontal distance to the player; height is ignored so flying altitude does not affect the
	/// ranges.
	/// </summary>
	float distance;
	Transform player;
	//[00:Performance] -----------
	float countKrapib;
	#region 
	public GameObject money;
	Transform iTransform;
	Rigidbody iRigidbody;
	Animation iAnimation;
	public GameObject textShowDamage;
	Vector3 [] path;
	public ParticleSystem parHpLose;
	#endregion
	/// <summary>------------------------------
	/// useBoundAtk Time
	/// </summary>
	float useBoundAtkTime;
	/// <summary>
	/// One-shot latch for the projectile: set when it fires, cleared while the attack clip is
	/// before its last 0.2 s.
	/// </summary>
	bool isActiveAtkOut;
	//[10:Damage] -----------
	float countReciveDamaeAgin;
	/// <summary>
	/// Scaled in animationSetup by GlobalVar.monsterHpMutiply, e.g. a multiplier of 1.5 gives 90.
	/// </summary>
	float hp = 60f;
	float atkDamage = 5f;
	int exp = 3;
	bool isHpLose;
	bool isDie;
	//[20:Effectper] -----------
	public Transform[] effectAtk;
	/// <summary>
	/// These arrays are parallel to effectAtk: each index holds one effect's renderer, active flag,
	/// alpha, fade phase and color.
	/// </summary>
	Renderer[] renEffectAtk;
	bool[] activeEffectAtkIsUse;
	float[] alphaValue;
	bool[] fadeOut;
	Color []effectAtkColor;
	//[40:th.ai] -----------------------
	float aiCounter = 0.25f;
	/// <summary>
	/// Inside 6 units, chasing stops and an attack or evade is chosen; beyond 7 units the run speed
	/// is used.
	/// </summary>
	float rangeAtk = 6f;
	/// <summary>
	/// Only the x component reaches the rigidbody in FixedUpdate.
	/// </summary>
	Vector3 velocity = Vector3.zero;
	float isRunSpeed = 1f;
	float isWalkSpeed = 1f;
	string useAtkAniName = string.Empty;
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	bool isPlaySoundWalk;
	float aniTimeWalk;

	/// <summary>
	/// 監視啟動組件效能 !!!!
	/// </summary>
	void InitPerformance()
	{
		// Caches the components so the per-frame code does not look them up again.
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		iAnimation = gameObject.animation;
	}
	void setupPath()
	{
		// The two points picked by GlobalVar.indexPathFightMode bound the fight area in X for
		// aiOutOfRange and aiMoveToCenter.
		path = iTweenPath.GetPath(GlobalVar.usePathName);
	}
	void Awake () {
		InitPerformance();
		setupPath();
	}
	/// <summary>------------------------------
	/// Use this for initialization
	/// </summary>
	void Start () {
		// Requires an object tagged "Player" to exist at Start.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		tmpBoundPos = boundAtk.localPosition;
		animationSetup();
		initEffectAtk();
	}
	void animationSetup()
	{
		// Layer 1 lets these one-shot clips override the layer-0 locomotion clips (Idle,
		// StepForward, StepBackward) while they play.
		iAnimation["Atk1"].layer = 1;
		iAnimation["Hit"].layer = 1;
		iAnimation["KnockBack"].layer = 1;
		iAnimation["Death"].layer = 1;
		iAnimation["Death"].layer = 1;
		hp *= GlobalVar.monsterHpMutiply;
	}
	/// <summary>------------------------------
	/// Update is called once per frame
	/// </summary>
	void Update () {
		countReciveDamaeAgin += Time.deltaTime;

		distance = Vector3.Distance(new Vector3(iTransform.position.x,0,iTransform.position.z), new Vector3(player.position.x, 0, player.position.z));

		// Order matters: cooldownUpdate raises isAiNext and aiUpdate consumes it in the same
		// frame.
		cooldownUpdate();
		aiUpdate();
		if(aiEvent == AIEvent.Knock)
		{
			countKrapib += Time.deltaTime;
			if(countKrapib > 0.25f)
			{
				foreach(Renderer ren in matRenderer)ren.material.color = Color.red;
				countKrapib = 0;
			}
		}
		if(aiEvent != AIEvent.Die && !isBlendColorStop)
		{
			// While alive, the renderer colors ease toward white at a rate of 5 per second, fading
			// out the red hit tint.
			if(matRenderer[0].material.color.r > 0.05f)
				foreach(Renderer ren in matRenderer)ren.material.color = Color.Lerp(ren.material.color, Color.white, Time.deltaTime * 5);
			else isBlendColorStop = true;
		}
		updateEffectAtk();
		if(GlobalVar.soundVolume > 0) updateSoundPlay();
	}
	void FixedUpdate()
	{
		// In states that do not drive movement, x velocity decays by 0.5 per physics step and is
		// clamped at zero, e.g. 1.2 → 0.7 → 0.2 → 0.
		if(aiEvent != AIEvent.Chase && aiEvent != AIEvent.Evade && aiEvent != AIEvent.MoveToCenter)
		{
			if(velocity.x > 0)
			{
				velocity.x -= 0.5f;
				if(velocity.x < 0)velocity.x = 0;
			}
			else if(velocity.x < 0)
			{
				velocity.x += 0.5f;
				if(velocity.x > 0)velocity.x = 0;
			}
		}

		// Z is forced to 0 to keep the enemy on its track plane; y is left to physics.
		iRigidbody.velocity = new Vector3(velocity.x, iRigidbody.velocity.y, 0);
	}
	void cooldownUpdate()
	{
		// The timer runs only while no decision is pending. A counter of exactly 0, as activeDie
		// sets, never raises isAiNext, so Die is never left.
		if(!isAiNext && aiCounter > 0)
		{
			aiCounter -= Time.deltaTime;
			if(aiCounter < 0)
			{
				aiCounter = 0;
				isAiNext = true;
			}
		}
	}
	void aiUpdate()
	{
		// The old state's handler still runs on the frame its timer ends, before the transition
		// below.
		switch(aiEvent)
		{
		case AIEvent.Stay:aiStay();break;
		case AIEvent.Chase:aiChase();break;
		case AIEvent.Evade:aiEvade();break;
		case AIEvent.Atk: aiAtk();break;
		case AIEvent.Dam: aiDam();break;
		case AIEvent.Knock: aiKnock();break;
		case AIEvent.HpLose: aiHpLose();break;
		case AIEvent.Die:aiDie();break;
		case AIEvent.MoveToCenter:aiMoveToCenter();break;
		}
		if(isAiNext)
		{
			isAiNext = false;
			// From Stay, an enemy within 1 unit evades for 0.5–1 s, and otherwise chases. Chase
			// has no timer exit; aiChase leaves it by itself.
			if(aiEvent == AIEvent.Stay)
			{
				if(distance < 1f)
				{
                    aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.5f,1);
				}
				else
				{
                    aiEvent = AIEvent.Chase;
				}
			}
			else if(aiEvent == AIEvent.Dam)
			{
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
					aiCounter = Random.Range(0.1f,0.25f);
				}
			}
			else if(aiEvent == AIEvent.Evade)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.5f,1);
			}
			else if(aiEvent == AIEvent.Atk)
			{
				if(Random.Range(1,3) == 1)
				{
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.25f,1.5f);
				}
				else
				{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.25f,0.5f);
				}
			}
			else if(aiEvent == AIEvent.Knock)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.5f,1);
			}
			else if(aiEvent == AIEvent.MoveToCenter)
			{
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.25f,0.5f);
			}
			else if(aiEvent == AIEvent.HpLose)
			{
				// At the end of the stun, hp is restored to 5 and the next decision comes after
				// 0.01 s.
				aiEvent = AIEvent.Stay;
				aiCounter = 0.01f;
				hp = 5;
				isHpLose = false;
				if(parHpLose.isPlaying)parHpLose.Stop();
			}
		}
		// Runs after the transition, so leaving the fight area overrides the state just chosen.
		aiOutOfRange();
		// While the player's hp is at or below 0, the counter is refreshed to 5 every frame, which
		// keeps the enemy idling in Stay.
		if(GlobalVar.hp <= 0 && aiEvent != AIEvent.Die)
		{
			aiEvent = AIEvent.Stay;
			aiCounter = 5;
		}
	}
	void aiStay()
	{
		Vector3 lookPlayer = player.position - iTransform.position;
		// Turns only around the vertical axis, easing toward the player at 5 × deltaTime.
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(lookPlayer.x, 0, lookPlayer.z), Vector3.up), Time.deltaTime * 5);
		if(!iAnimation.IsPlaying("Idle"))iAnimation.CrossFade("Idle");
	}
	void aiChase()
	{
		// Beyond 7 units it uses run speed and between 6 and 7 walk speed. Within 6 it faces the
		// player at once. Under 1 unit it evades for 1–2 s. Otherwise Random.Range(1,10) yields
		// 1–9, so 8 in 9 times it attacks and the rest it evades.
		if(distance > rangeAtk)
		{
			Vector3 lookPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(lookPlayer.x, 0, lookPlayer.z), Vector3.up), Time.deltaTime * 5);
			if(distance > rangeAtk + 1)
			{
				velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isRunSpeed, Time.deltaTime * 10); 
			}
			else
			{
				velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isWalkSpeed, Time.deltaTime * 10); 
			}
		}
		else
		{
			Vector3 lookPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(lookPlayer.x, 0, lookPlayer.z), Vector3.up);
			if(distance < 1f)
			{
				aiEvent = AIEvent.Evade;
				aiCounter = Random.Range(1f,2f);
			}
			else if(Random.Range(1,10) > 1)
			{
				useAtk();
			}
			else
			{
				aiEvent = AIEvent.Evade;
				aiCounter = Random.Range(0.5f,1.5f);
			}
		}
		// Playback speed is the signed x velocity projected on the facing, so the stride matches
		// the speed of motion.
		iAnimation["StepForward"].speed = velocity.x * isRunSpeed * iTransform.forward.x;
		if(!iAnimation.IsPlaying("StepForward"))
		iAnimation.CrossFade("StepForward");
	}
	void aiEvade()
	{
		Vector3 lookPlayer = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(lookPlayer.x, 0, lookPlayer.z), Vector3.up), Time.deltaTime * 5);
		// Sets the retreat velocity directly, without easing.
		velocity.x = isRunSpeed * -iTransform.forward.x;
		// The sign is negated so the backward clip plays forward while retreating.
		iAnimation["StepBackward"].speed = -velocity.x * isRunSpeed * iTransform.forward.x;
		if(!iAnimation.IsPlaying("StepBackward"))
			iAnimation.CrossFade("StepBackward");
	}
	void aiAtk()
	{
		useBoundAtkCounterTime();
	}
	void aiDam()
	{
		useBoundAtkTime = 0;
	}
	void aiKnock()
	{
		useBoundAtkTime = 0;
	}
	/// <summary>
	/// The stun particles are started and spun around the local up axis for as long as the stun
	/// lasts.
	/// </summary>
	void aiHpLose()
	{
		if(!parHpLose.isPlaying)parHpLose.Play();
		if(parHpLose.isPlaying)
		{
			parHpLose.transform.RotateAroundLocal(Vector3.up, Time.deltaTime * 5);
		}
	}
	void aiDie()
	{
		if(!isBlendColorStop)
		{
			// Fades toward gray at 1 × deltaTime until the red channel reaches gray's, then snaps
			// to gray and stops blending.
			if(matRenderer[0].material.color.r > Color.gray.r)
				foreach(Renderer ren in matRenderer)
				ren.material.color = Color.Lerp(ren.material.color, Color.gray, Time.deltaTime);
			else
			{
				foreach(Renderer ren in matRenderer)
				{
					ren.material.color = Color.gray;isBlendColorStop = true;
				}
			}
		}
	}
	void aiMoveToCenter()
	{
		//move to center
		Vector3 lookPlayer = path[GlobalVar.indexPathFightMode[1]] - (path[GlobalVar.indexPathFightMode[1]] - path[GlobalVar.indexPathFightMode[0]]) / 2 - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(lookPlayer.x, 0, lookPlayer.z), Vector3.up), Time.deltaTime * 5);
		velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * 10, Time.deltaTime * 5); 
		iAnimation["StepForward"].speed = iTransform.forward.x * velocity.x;
		if(!iAnimation.IsPlaying("StepForward"))
			iAnimation.CrossFade("StepForward");
	}
	void aiOutOfRange()
	{
		// Stay, Knock and Die are exempt. The other states are sent back when x leaves the range
		// from point 0's x to point 1's x, which assumes point 0 has the smaller x.
		if(aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Stay)
			{
			if(iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x || iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x)
			{
					aiEvent = AIEvent.MoveToCenter;
					aiCounter = Random.Range(0.1f, 0.3f);	
			}
		}
	}

	//[20:function]
	void useAtk()
	{
		if(!iAnimation.IsPlaying("Idle"))iAnimation.CrossFade("Idle");
		string aniName = string.Empty;
		aniName = "Atk1";
		// The sound is timed for 0.2 s before the clip ends, the same moment
		// useBoundAtkCounterTime fires the projectile.
		StartCoroutine(playSoundShot(sf_atk[0], iAnimation[aniName].length - 0.2f));
		iAnimation.CrossFade(aniName, 0.1f);
		aiEvent = AIEvent.Atk;
		// The Atk state lasts the whole clip plus one second before the next decision.
		aiCounter = iAnimation[aniName].length + 1;
		useAtkAniName = aniName;
	}
	void useBoundAtkCounterTime()
	{
		// In the clip's last 0.2 s, a recoil of 7.5 units pushes back along the facing x and the
		// projectile fires once; before that, the latch is reset.
		if(iAnimation[useAtkAniName].time > iAnimation[useAtkAniName].length - 0.2f)//0.2s 左右
		{
			velocity.x = iTransform.forward.x * -7.5f;
			activeAtkOut();
		}
		else
		{
			useBoundAtkTime = 0;
			isActiveAtkOut = false;
		}
	}
	void activeAtkOut()
	{
		if(!isActiveAtkOut)
		{
			isActiveAtkOut = true;
			GameObject out1 = (GameObject)Instantiate(boundAtkOut, boundAtk.position, Quaternion.identity);
			// The projectile flies at 15 units/s along the facing and is destroyed after 3 s;
			// flash effect 0 starts with it.
			out1.rigidbody.velocity = iTransform.forward * 15;
			Destroy(out1, 3);
			activeEffectAtk(0);
		}
	}
	void switchBoundAtk()
	{
		// While useBoundAtkTime is positive, the hit box stays at its stored position and counts
		// down; otherwise it is parked far above.
		if(useBoundAtkTime > 0)
		{
			boundAtk.localPosition = tmpBoundPos;
			useBoundAtkTime -= Time.deltaTime;
		}
		else
		{
			useBoundAtkTime = 0;
			boundAtk.localPosition = Vector3.up * 1000;
		}
	}

	void ReciveDamageFromPlayer()
	{
		// Ignored while dying, knocked back or already in Dam, and within 0.05 s of the last hit.
		// Does not change hp, which only the messageGetDamage handlers reduce.
		if(aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam)
		{
			if(countReciveDamaeAgin > 0.05f)
			{
				countReciveDamaeAgin = 0;
				foreach(Renderer ren in matRenderer)
				{
					ren.material.color = Color.red;
					isBlendColorStop = false;
				}
				if(aiEvent != AIEvent.MoveToCenter)
				{
					//[10:AI event]
					aiEvent = AIEvent.Dam;
					// A 0.01 s counter makes the Dam transition in aiUpdate decide on the next
					// frame. StopAllCoroutines also cancels a pending attack sound.
					aiCounter = 0.01f;
					iAnimation.CrossFade("Hit", 0.1f);
					velocity = player.transform.parent.forward * 1.5f; 
					StopAllCoroutines();
				}
				StopCoroutine("StartEmit");
				// Turns the emitter on for maxEnergy seconds.
				StartCoroutine(StartEmit(effectDam));
				GlobalVar.plusCombo();
			}
		}
	}
	void OnTriggerEnter(Collider hit)
	{
		// A trigger named "CheckDownFall" kills the enemy whatever its state, subject only to the
		// 0.05 s gap.
		if(hit.GetComponent<Collider>().name == "CheckDownFall")
		{
			if(countReciveDamaeAgin > 0.05f)
			{
				countReciveDamaeAgin = 0;
				activeDie();
			}
		}
		if(aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam )
		{
			if(countReciveDamaeAgin > 0.05f)
			{
				countReciveDamaeAgin = 0;
				if(hit.GetComponent<Collider>().tag == "BoundPlayerAtk")
				{
				}
				else if(hit.GetComponent<Collider>().tag == "BoundPlayerAtkOut")
				{
					foreach(Renderer ren in matRenderer)
					{
						ren.material.color = Color.red;
						isBlendColorStop = false;
					}
					if(aiEvent != AIEvent.MoveToCenter)
					{
						//[10:AI event]
						aiEvent = AIEvent.Dam;
						aiCounter = 0.01f;
						iAnimation.CrossFade("Hit", 0.1f);
						velocity = hit.transform.parent.forward * 2.5f; 
						StopAllCoroutines();
					}
					StopCoroutine("StartEmit");
					StartCoroutine(StartEmit(effectDam));
					// Sends "messageSendDamage" to the object that hit, passing this enemy as the
					// argument.
					hit.transform.SendMessage("messageSendDamage",gameObject);
					GlobalVar.plusCombo();
				}
			}
		}
	}
	void messageGetDamage(float damage)
	{
		if(!isDie)
		{
			// Reaching 0 starts the HpLose stun, not death; in this class only
			// messageGetDamageKnock and the "CheckDownFall" trigger call activeDie.
			if(hp > 0)hp -= damage;
			if(hp <= 0)
			{
				activeHpLose();
			}
			GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
			GameObject showDamage = (GameObject)Instantiate(textShowDamage,iTransform.position + Vector3.up, Quaternion.identity);
			showDamage.SendMessage("setText", ((int)damage).ToString());
			showDamage.SendMessage("setColor", Color.yellow);
		}
		
	}
	void activeHpLose()
	{
		// The latch stops a running stun from restarting; aiUpdate clears it when the stun ends.
		if(!isHpLose)
		{
			isHpLose = true;
			iAnimation.Stop();
			iAnimation.Play("Idle");
			aiEvent = AIEvent.HpLose;
			aiCounter = 1f;
		}
	}
	void messageGetDamageKnock(float damage)
	{
		if(!isDie)
		{
			if(hp > 0)hp -= damage;
			// Knock damage kills at 0 or below and otherwise knocks back. Its number is orange and
			// drawn slightly larger.
			if(hp <= 0)
			{
				activeDie();
			}
			else
			{
				activeKnock();
			}
			GameObject showDamage = (GameObject)Instantiate(textShowDamage,iTransform.position + Vector3.up, Quaternion.identity);
			showDamage.SendMessage("setText", ((int)damage).ToString());
			showDamage.SendMessage("setColor", new Color(1,0.5f,0,1));
			showDamage.transform.localScale += Vector3.one * 0.05f;
			
		}
	}
	void messageSendDamage()
	{
		// The integer Random.Range(-1,2) gives −1, 0 or 1, so each hit deals 4–6.
		player.SendMessage("messageGetDamage",(atkDamage + Random.Range(-1,2)) );
	}
	void activeDie()
	{
		if(!isDie)
		{
			// Clears the stun particles; a counter of 0 freezes the state machine. The death push
			// is 2–4 units along the player's facing x, and the object is destroyed after 4 s.
			if(parHpLose.IsAlive())parHpLose.Clear();
			isDie = true;
			iAnimation.Stop();
			iAnimation.CrossFade("Death", 0.1f);
			aiEvent = AIEvent.Die;
			aiCounter = 0;
			Vector3 lookPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(lookPlayer.x, 0, lookPlayer.z), Vector3.up);
			velocity.x = Random.Range(2,5) * (player.forward.x);
			GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);//搖晃鏡頭 +0.1
			GlobalVar.init.SendMessage("messageDie");
			Destroy(gameObject, 4);
			dropMoney();
			StartCoroutine(playSoundShot(sf_die,0));
		}
	}
	void activeKnock()
	{
		//knock
		iAnimation.CrossFade("KnockBack", 0.1f);
		aiEvent = AIEvent.Knock;
		aiCounter = iAnimation["KnockBack"].length;
		Vector3 lookPlayer = player.position - iTransform.position;
		iTransform.rotation = Quaternion.LookRotation(new Vector3(lookPlayer.x, 0, lookPlayer.z), Vector3.up);
		GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);
	}
	void dropMoney()
	{
		//achive
		if (PlayerPrefs.GetInt("aHunM12") < 150) {
			// A kill counter in PlayerPrefs, capped at 150; the kill that reaches 150 adds the
			// achievement name for the current language.
			PlayerPrefs.SetInt("aHunM12",PlayerPrefs.GetInt("aHunM12") + 1 );
			if(PlayerPrefs.GetInt("aHunM12") >= 150)
			{
				PlayerPrefs.SetInt("aHunM12",150);	
				if(LocalizeManager.language == Language.Us)GlobalVar.achiveUnlock.Add("Forest Gunner Master");
				else if(LocalizeManager.language == Language.Cn)GlobalVar.achiveUnlock.Add("丛林神枪手");
			}
		}
		//achive
		int value = Random.Range(1,3);
		int valueExp = exp;
		if(PlayerPrefs.GetInt("aHunM12") >= 150) {value += 1;valueExp += 2;}
		
		GlobalVar.giveExp(valueExp);
		GameObject showExp = (GameObject)Instantiate(textShowDamage,iTransform.position + Vector3.up * 1.5f, Quaternion.identity);
		showExp.transform.localScale += Vector3.one * 0.002f;
		showExp.SendMessage("setText", "EXP+" + valueExp.ToString());
		showExp.SendMessage("setColor", Color.white);
		for(int i = 0; i < value; i ++)
		{
			// Coins spawn 1 unit above the enemy, at the player's z.
			Instantiate(money, new Vector3(iTransform.position.x, iTransform.position.y + 1f,player.position.z),Quaternion.identity);
		}
	}
	IEnumerator StartEmit(ParticleEmitter emit) {
		emit.emit = true;
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit = false;
	}
	//===============================
	void initEffectAtk()
	{
		// Every effect starts hidden, blue and at alpha 0.
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		renEffectAtk = new Renderer[effectAtk.Length];
		for(int i = 0; i < effectAtk.Length; i ++)
		{
			renEffectAtk[i] = effectAtk[i].renderer;
		}
		for(int i = 0; i < alphaValue.Length; i ++)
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
		for(int i = 0; i < alphaValue.Length; i ++)
		{
			if(activeEffectAtkIsUse[i])
			{
				if(!fadeOut[i])
				{
					// Fade-in adds 4 alpha per second until alpha passes 0.5 (about 0.125 s) while
					// the color tints toward (0.5, 0.5, 0.25). Fade-out removes 1 per second
					// (about 0.5 s) back toward blue, then hides and resets the slot.
					if(alphaValue[i] <= 0.5f)
					{
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(0.5f,0.5f,0.25f), Time.deltaTime * 15);
						alphaValue[i] += Time.deltaTime * 4;
					}
					else fadeOut[i] = true;
				}
				else
				{
					if(alphaValue[i] >= 0)
					{
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], Color.blue, Time.deltaTime * 10);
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
			// Written every frame, even for inactive slots.
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r, effectAtkColor[i].g, effectAtkColor[i].b, alphaValue[i]);
		}
	}
	void activeEffectAtk(int indexEffectAtk)
	{
		// Restarts the fade-in from the current alpha, so it can retrigger mid-fade.
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}
	IEnumerator playSoundShot(AudioClip soundClip, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		// Played at the world origin at the global volume, not at the enemy's position.
		AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
	void updateSoundPlay()
	{
		if(iAnimation.IsPlaying("StepForward"))
		{
			// aniTimeWalk follows playback in scaled time and wraps at length divided by speed.
			aniTimeWalk += Time.deltaTime * iAnimation["StepForward"].speed;
			if(aniTimeWalk >= iAnimation["StepForward"].length / iAnimation["StepForward"].speed)aniTimeWalk = 0;
		}
		else if(iAnimation.IsPlaying("StepBackward"))
		{
			aniTimeWalk += Time.deltaTime * iAnimation["StepBackward"].speed;
			if(aniTimeWalk >= iAnimation["StepBackward"].length / iAnimation["StepBackward"].speed)
				aniTimeWalk = 0;
		}
		
		if(aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade || aiEvent == AIEvent.MoveToCenter)
		{
			if(iAnimation.IsPlaying("StepForward"))
			{
				// Footsteps play in fixed windows of aniTimeWalk: forward at 0.25–0.333 and
				// 1.167–1.25, backward at 0.333–0.417 and 1.25–1.333. isPlaySoundWalk limits each
				// window to one audio.Play.
				if(aniTimeWalk >= 25f/100 && aniTimeWalk <= 1f/3 || aniTimeWalk >= 7f/6 && aniTimeWalk <= 125f/100)
				{
					if(!isPlaySoundWalk)
					{
						isPlaySoundWalk = true;
						audio.Play();	
					}
				}
				else isPlaySoundWalk = false;
			}
			else if(iAnimation.IsPlaying("StepBackward"))
			{
				if(aniTimeWalk >= 1f/3 && aniTimeWalk <= 5f/12 || aniTimeWalk >= 125f/100 && aniTimeWalk <= 4f/3)
				{
					if(!isPlaySoundWalk)
					{
						isPlaySoundWalk = true;
						audio.Play();	
					}
				}
				else isPlaySoundWalk = false;
			}
		}
	}
}
