/*
 * Runs one melee enemy that turns toward the player, moves only along world x, reacts to hits with
 * a red flash, pushback and knockback, and fades to gray on death. Each Update measures the flat
 * distance to the player, counts down aiCounter and runs the handler for the current AIEvent. When
 * the counter reaches zero, isAiNext makes aiUpdate choose the next state. FixedUpdate copies
 * velocity.x into the rigidbody. Damage arrives through SendMessage calls, and the attack hitbox
 * boundAtk stays parked 1000 units up except during a short window near the end of an attack clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptAIT02 : MonoBehaviour
{
	/// <summary>
	/// States of the AI machine. aiUpdate runs one handler per frame for the current value, and
	/// FixedUpdate lets velocity decay in every state except Chase, Evade and MoveToCenter.
	/// </summary>
	private enum AIEvent
	{
		Stay,
		Chase,
		Evade,
		Atk,
		Dam,
		Knock,
		Die,
		MoveToCenter
	}
	
	public Transform boundAtk;
	/// <summary>
	/// Local position of the hitbox, captured in Start. It is restored while the hitbox is active
	/// and replaced by a point 1000 units up otherwise.
	/// </summary>
	private Vector3 tmpBoundPos;
	public Renderer[] matRenderer;
	/// <summary>
	/// True once the colour blend has finished. A player hit clears it so the red flash fades
	/// again.
	/// </summary>
	private bool isBlendColorStop;
	
	public ParticleEmitter effectDam;
	
	/// <summary>
	/// aiCounter counts down in cooldownUpdate. When it crosses zero it raises isAiNext, which
	/// aiUpdate consumes once to pick the next state.
	/// </summary>
	private AIEvent         aiEvent = AIEvent.Stay;
	private bool            isAiNext;
	private float           distance;
	private Transform       player;
	/// <summary>
	/// Base hit points, scaled in Start by GlobalVar.monsterHpMutiply; for example 10 * 1.5 gives
	/// 15.
	/// </summary>
	private float           hp                = 10f;
	private float           countKrapib;
	
	private Transform       iTransform;
	private Rigidbody       iRigidbody;
	private Animation       iAnimation;
	
	private float           aiCounter            = 2f;
	
	private float           rangeAtk            = 2f;
	public GameObject       textShowDamage;
	
	private Vector3         velocity            = Vector3.zero;
	private float           isRunSpeed            = 4f;
	private float           isWalkSpeed            = 1.5f;
	
	private Vector3[]       path;
	
	/// <summary>
	/// Seconds the hitbox has left in its active position; switchBoundAtk subtracts deltaTime each
	/// frame.
	/// </summary>
	private float useBoundAtkTime;
	private float useBoundAtkTimeMax = 0.3f;
	private string useAtkAniName = string.Empty;
	
	/// <summary>
	/// Seconds since the last accepted trigger. Triggers arriving within 0.05 s of it are ignored.
	/// </summary>
	private float countReciveDamaeAgin;
	private bool isDie;
	//------------------------ system ---------------------------------------------------
	//	METHOD
	private void InitPerformance ()
    {
		iTransform 		                = gameObject.transform;
		iRigidbody 		                = gameObject.rigidbody;
		iAnimation 		                = gameObject.animation;
    }
	
    private void setupPath()      
    {  
        // The points at GlobalVar.indexPathFightMode[0] and [1] give the left and right x limits
        // of the fight area, used by aiOutOfRange and aiMoveToCenter.
        path                            = iTweenPath.GetPath(GlobalVar.usePathName);  
    }
	
	//	FRAME
	private void Awake () 
	{
		// Awake runs before Start and Update, so the cached components are ready when they first
		// use them.
		InitPerformance();
		setupPath();
	}
	
	private void Start () 
	{
		player                          = GameObject.FindGameObjectWithTag("Player").transform;
		tmpBoundPos                     = boundAtk.localPosition;
		
		animationSetup();
		
		hp = hp * GlobalVar.monsterHpMutiply;
	}

	private void animationSetup()
	{
		// Hit, attack and death clips go on layer 1 so they play over the layer-0 movement clips
		// that animationBasic crossfades.
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Hit"].layer = 1;
		iAnimation["Hit2"].layer = 1;
		iAnimation["KnockBack"].layer = 1;
		iAnimation["Death"].layer = 1;
		iAnimation["Death"].layer = 1;
	}
	
	private void Update () 
	{
		countReciveDamaeAgin += Time.deltaTime;
		
		// Height is ignored, so aiChase compares only horizontal distance against rangeAtk.
		distance                        = Vector3.Distance(new Vector3(iTransform.position.x, 0f, iTransform.position.z), 
																																									new Vector3(player.position.x, 0f, player.position.z));
		
		// The countdown runs before aiUpdate, so a counter that expires this frame causes its
		// transition in the same frame.
		cooldownUpdate();
		aiUpdate();
		
		animationBasic();
		
		if(aiEvent == AIEvent.Knock)
		{
			countKrapib += Time.deltaTime;
			
			// While knocked back, every renderer is set to red again every 0.25 s.
			if(countKrapib > 0.25f)
			{
				foreach (Renderer materials in matRenderer)
				{
					materials.material.color = Color.red;
				}
				
				countKrapib = 0f;
			}
		}
		
		if(aiEvent != AIEvent.Die && !isBlendColorStop)
		{
			// The first renderer's red channel decides for all of them, so matRenderer needs at
			// least one entry. Each frame every renderer is lerped toward white at a rate of 10 *
			// deltaTime.
			if(matRenderer[0].material.color.r > 0.05f)
			{
				foreach (Renderer materials in matRenderer)
				{
					materials.material.color = Color.Lerp(materials.material.color, Color.white, Time.deltaTime * 10f);
				}
			}
			else
			{
				isBlendColorStop = true;
			}
		}
	}
	
	private void FixedUpdate()
	{
		// In non-moving states, velocity.x moves 0.5 toward zero each physics step and is clamped
		// so it never crosses zero; 6 reaches 0 after 12 steps.
		if((aiEvent != AIEvent.Chase)&&(aiEvent != AIEvent.Evade)&&(aiEvent != AIEvent.MoveToCenter))
		{
			
			if(velocity.x > 0f)
			{
				velocity.x -= 0.5f;
				if(velocity.x < 0f)
				{
					velocity.x          = 0f;
				}
			}
			else if(velocity.x < 0f) 
			{
				velocity.x += 0.5f;
				if(velocity.x > 0f)
				{
					velocity.x          = 0f;
				}
			}
		}
		
		// Only x comes from the AI. y keeps the rigidbody's own value (gravity), and z is forced
		// to 0.
		iRigidbody.velocity               = new Vector3(velocity.x, iRigidbody.velocity.y, 0f);
	}
	
	private void animationBasic()
	{
		if((aiEvent != AIEvent.Die)&&(aiEvent != AIEvent.Knock))
		{
			// Velocity x times facing x is positive when moving forward. Above isWalkSpeed (1.5)
			// Run plays at speed/4, so 3 gives 0.75. Between 0.5 and 1.5 StepForward plays at
			// speed/1.5. Below -0.5 StepBackward plays, and otherwise Idle.
			if(iRigidbody.velocity.x * iTransform.forward.x > 0.5f)
			{
				if(iRigidbody.velocity.x * iTransform.forward.x > isWalkSpeed)
				{
					iAnimation["Run"].speed = iRigidbody.velocity.x * iTransform.forward.x / isRunSpeed;
					iAnimation.CrossFade("Run");
				}
				else
				{
					iAnimation["StepForward"].speed = iRigidbody.velocity.x * iTransform.forward.x / isWalkSpeed;
					iAnimation.CrossFade("StepForward");
				}
			}
			else if(iRigidbody.velocity.x * iTransform.forward.x < -0.5f)
			{
				iAnimation.CrossFade("StepBackward");
			}
			else
			{
				iAnimation.CrossFade("Idle");
			}
		}
	}
	
	private void cooldownUpdate()
	{
		// The counter ticks only while no transition is pending. A counter set to exactly 0, as
		// activeDie does, never raises isAiNext.
		if(!isAiNext)
		{
			if(aiCounter > 0f)
			{
				aiCounter = aiCounter - Time.deltaTime;
				if(aiCounter < 0f)
				{
					aiCounter = 0f;
					isAiNext = true;
				}
			}
		}
		
		switchBoundAtk();
	}
	
	//	AI
	private void aiUpdate()
	{
		// The handler runs before the transition, so a state still acts during the frame its timer
		// expires.
		switch (aiEvent)
		{
			case AIEvent.Stay                  : aiStay();
				                                 break;
			case AIEvent.Chase                 : aiChase();
				                                 break;
			case AIEvent.Evade                 : aiEvade();
				                                 break;
			case AIEvent.Atk                   : aiAtk();
				                                 break;
			case AIEvent.Dam                   : aiDam();
				                                 break;
			case AIEvent.Knock                 : aiKnock();
				                                 break;
			case AIEvent.Die                   : aiDie();
				                                 break;
			case AIEvent.MoveToCenter          : aiMoveToCenter();
				                                 break;
		}
		
		if(isAiNext)
		{
			isAiNext = false;
			
			// Only these four states have timed exits. Stay moves on to Chase, and the others
			// return to Stay with a random pause.
			switch (aiEvent)
			{
			case AIEvent.Stay                  : aiEvent                        = AIEvent.Chase;
				                                   break;
			case AIEvent.Dam                   : aiEvent                        = AIEvent.Stay;
				                                   aiCounter                      = UnityEngine.Random.Range(0.1f, 0.25f);
				                                   break;
			case AIEvent.Knock                 : aiEvent                        = AIEvent.Stay;
				                                   aiCounter                      = UnityEngine.Random.Range(0.5f, 1.0f);
				                                   break;
			case AIEvent.MoveToCenter          : aiEvent                        = AIEvent.Stay;
				                                   aiCounter                      = UnityEngine.Random.Range(0.25f, 0.5f);
				                                   break;
			}
		}
		
		// Runs after the transition, so leaving the fight area overrides whatever was just chosen.
		aiOutOfRange();
		
		// While the player's hp is at or below zero, the enemy is held in Stay and the 5 s counter
		// is reset every frame, so it never resumes chasing.
		if((GlobalVar.hp <= 0f)&&(aiEvent != AIEvent.Die))
		{
			aiEvent                          = AIEvent.Stay;
			aiCounter                        = 5f;
		}
	}
	
	private void aiStay()
	{
		Vector3 direction                   = player.position - iTransform.position;
		iTransform.rotation                 = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z), Vector3.up), Time.deltaTime * 5f);
		
	}
	
	private void aiChase()
	{
		// Beyond rangeAtk + 1 (3 units) velocity eases toward run speed 4 at rate 4 * dt. Between
		// 2 and 3 units it eases toward walk speed 1.5 at rate 6 * dt. Only the x part of facing
		// is used.
		if(distance > rangeAtk)
		{
			Vector3 direction                   = player.position - iTransform.position;
			iTransform.rotation                 = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z), Vector3.up), Time.deltaTime * 5f);
			
			if(distance > rangeAtk + 1f)
			{
				velocity.x                          = Mathf.Lerp(velocity.x, iTransform.forward.x * isRunSpeed, Time.deltaTime * isRunSpeed);
			}
			else
			{
				velocity.x                          = Mathf.Lerp(velocity.x, iTransform.forward.x * isWalkSpeed, Time.deltaTime * isWalkSpeed * 4f);
			}
		}
		else
		{
			
			// Once within 2 units it pauses for 0.1–0.25 s, then Stay's timed exit resumes the
			// chase.
			aiEvent                             = AIEvent.Stay;
			aiCounter                           = UnityEngine.Random.Range(0.1f, 0.25f);
		}
	}
	
	private void aiEvade()
	{
		Vector3 direction                   = player.position - iTransform.position;
		iTransform.rotation                 = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z), Vector3.up), Time.deltaTime * 5f);
		// Backs away while still facing the player, at 1.5 / 1.25 = 1.2 units per second.
		velocity.x                          = Mathf.Lerp(velocity.x, -iTransform.forward.x * (isWalkSpeed/1.25f), Time.deltaTime * isWalkSpeed * 4f);
	}
	
	private void aiAtk()
	{
		useBoundAtkCounterTime();
		
	}
	
	private void aiDam()
	{
		useBoundAtkTime = 0f;
		// A hit reaction cancels any active attack window and parks the hitbox.
		boundAtk.localPosition = Vector3.up * 1000f;
	}
	
	private void aiKnock()
	{
		useBoundAtkTime = 0f;
		boundAtk.localPosition = Vector3.up * 1000f;
	}
	
	private void aiDie()
	{
		if(!isBlendColorStop)
		{
			// Fades toward gray at rate deltaTime until red drops to gray's 0.5. Then every
			// renderer snaps to gray and the blend stops.
			if(matRenderer[0].material.color.r > Color.gray.r)
			{
				foreach (Renderer materials in matRenderer)
				{
					materials.material.color = Color.Lerp(materials.material.color, Color.gray, Time.deltaTime);
				}
			}
			else
			{
				foreach (Renderer materials in matRenderer)
				{
					materials.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}
		}
	}
	
	private void aiMoveToCenter()
	{
		// p1 - (p1 - p0) / 2 equals (p0 + p1) / 2, so the target is the midpoint of the fight
		// area, approached at twice run speed (8).
		Vector3 direction       = path[GlobalVar.indexPathFightMode[1]] - ((path[GlobalVar.indexPathFightMode[1]] - path[GlobalVar.indexPathFightMode[0]])/2f) - iTransform.position;
		iTransform.rotation     = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z), Vector3.up), Time.deltaTime * 5f);
		velocity.x              = Mathf.Lerp(velocity.x, iTransform.forward.x * isRunSpeed * 2f, Time.deltaTime * isRunSpeed);
	}
	
	private void aiOutOfRange()
	{
		if((aiEvent != AIEvent.Die)&&(aiEvent != AIEvent.Knock)&&(aiEvent != AIEvent.Stay))
		{
			// Stay, Knock and Die are exempt. Any other state outside [path[idx0].x, path[idx1].x]
			// switches to MoveToCenter, which returns to Stay after 0.1–1 s.
			if((iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x)||(iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x))
			{
				aiEvent                             = AIEvent.MoveToCenter;
				aiCounter                           = UnityEngine.Random.Range(0.1f, 1f);
			}
		}
	}
	
	private void useAtk()
	{
		string aniName = string.Empty;
		// The integer Random.Range excludes its maximum and returns 1 or 2, so each attack clip
		// has a 50% chance.
		if(UnityEngine.Random.Range(1,3) == 1)
		{
			aniName = "Atk1";
		}
		else
		{
			aniName = "Atk2";
		}
		
		iAnimation.CrossFade(aniName, 0.1f);
		aiEvent   = AIEvent.Atk;
		// The attack lasts the clip length plus one second.
		aiCounter = iAnimation[aniName].length + 1f;
		
		useAtkAniName = aniName;
	}

	private void useBoundAtkCounterTime()
	{
		// In the final 0.25 s of the clip the window is refilled to 0.3 s every frame and the
		// enemy lunges at 1.5 along its facing. The hitbox therefore stays out for about 0.3 s
		// after that point.
		if(iAnimation[useAtkAniName].time > iAnimation[useAtkAniName].length - 0.25f)
		{
			useBoundAtkTime = useBoundAtkTimeMax;
			velocity.x = iTransform.forward.x * 1.5f;
		}
		else
		{
			useBoundAtkTime = 0f;
		}
	}
	
	private void switchBoundAtk()
	{
		if(useBoundAtkTime > 0f)
		{
			boundAtk.localPosition = tmpBoundPos;
			useBoundAtkTime = useBoundAtkTime - Time.deltaTime;
		}
		else
		{
			useBoundAtkTime = 0f;
			boundAtk.localPosition = Vector3.up * 1000f;
		}
	}
	
	private void OnTriggerEnter(Collider hit)
	{
		// Touching the fall trigger kills the enemy in any state.
		if(hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > 0.05f)
		{
			countReciveDamaeAgin = 0f;
			activeDie();
		}
		
		// Triggers are ignored during Die, Knock and Dam. The 0.05 s timer resets for any accepted
		// collider, not only player attacks.
		if((aiEvent != AIEvent.Die)&&(aiEvent != AIEvent.Knock)&&(aiEvent != AIEvent.Dam)&&(countReciveDamaeAgin > 0.05f))
		{
			countReciveDamaeAgin = 0f;
			
			if(hit.collider.tag == "BoundPlayerAtkOut")
			{
				foreach (Renderer materials in matRenderer)
				{
					materials.material.color = Color.red;
					isBlendColorStop = false;
				}
				
				// During MoveToCenter a hit still flashes and reports, but it does not interrupt
				// the return to the fight area.
				if(aiEvent != AIEvent.MoveToCenter)
				{
					aiEvent                             = AIEvent.Dam;
					aiCounter                           = 0.01f;
					
					iAnimation.CrossFade("Hit2", 0.1f);    
					
					// Pushback along the attacker parent's forward at 2.5. FixedUpdate applies
					// only its x part.
					velocity = hit.transform.parent.forward * 2.5f;
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				
				// Tells the attacking object's components about this enemy through SendMessage.
				hit.transform.SendMessage("messageSendDamage", gameObject);
				
				GlobalVar.plusCombo();
			}
			
		}
	}
	
	private void messageGetDamage(float damage)
	{
		// Ignored once hp is at or below zero. The popup shows the damage truncated to an int, so
		// 7.8 appears as "7".
		if(hp > 0f)
		{
			hp          = hp - damage;
			
			if(hp <= 0f)
			{
				activeDie();
			}
			
		  GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
		
		  GameObject showText                         = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
		  showText.SendMessage("setText", ((int)damage).ToString());
		  showText.SendMessage("setColor", Color.yellow);
		}
	}
	
	private void messageGetDamageKnock(float damage)
	{
		if(hp > 0f)
		{
			hp          = hp - damage;
			
			if(hp <= 0f)
			{
				activeDie();
			}
			else
			{
				// A surviving target is knocked back instead. The popup is orange and slightly
				// enlarged.
				activeKnock();
			}
			
		  GameObject showText                         = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
		  showText.SendMessage("setText", ((int)damage).ToString());
		  showText.SendMessage("setColor", new Color(1f, 0.5f, 0f, 1f));
			showText.transform.localScale += Vector3.one * 0.05f;
		}
	}
	
	private void messageSendDamage()
	{
		
	}
	
	private void activeDie()
	{
		// isDie keeps a second kill source, such as the fall trigger and damage in the same frame,
		// from repeating the rewards and tutorial steps.
		if(!isDie)
		{
			isDie                               = true;
			
			iAnimation.Stop();
			iAnimation.CrossFade("Death", 0.1f);

			aiEvent                         = AIEvent.Die;
			aiCounter                       = 0f;
			Vector3 direction               = player.position - iTransform.position;
			iTransform.rotation             = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z), Vector3.up);
			
			// Range(1, 5) returns 1–4. In 3 of 4 cases the enemy slides at 4–5 units per second
			// along the player's facing x, and otherwise at 15.
			if(UnityEngine.Random.Range(1, 5) > 1)
			{
				velocity.x                  = UnityEngine.Random.Range(4f, 5f) * player.forward.x;
			}
			else
			{
				velocity.y                  = 5f;
				velocity.x                  = 15f * player.forward.x;
			}
		
		GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);
			GlobalVar.init.SendMessage("messageDie");
			
			// The 3.5 s delay gives time for the Death clip and the gray fade.
			Destroy(gameObject, 3.5f);
			
			GlobalVar.giveExp(10);
			
			ScriptTutorialIconControl.stateTu = 1;
			// These lookups are by name, so each named object must exist and be active, or Find
			// returns null.
			GameObject.Find("TutorIconControl").SendMessage("activeIcon", 1);
			GameObject.Find("IconAtkX").active = false;
			GameObject.Find("TextAtkX").active = false;
			GameObject.Find("TextAtkX2").active = false;
		}
	}
	
	private void activeKnock()
	{
		iAnimation.CrossFade("KnockBack", 0.1f);

		aiEvent                         = AIEvent.Knock;
		// The knock lasts one KnockBack clip, then Stay with a 0.5–1 s pause.
		aiCounter                       = iAnimation["KnockBack"].length;
		Vector3 direction               = player.position - iTransform.position;
		iTransform.rotation             = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z), Vector3.up);
		
		// The integer Range(6, 10) gives 6–9 units per second.
		velocity.x                      = UnityEngine.Random.Range(6, 10) * player.forward.x;
		
		GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);
	}
	
	private void dropMoney()
	{
		// Adds one to an integer stored in PlayerPrefs; a missing key reads as 0.
		PlayerPrefs.SetInt("aHunM11", PlayerPrefs.GetInt("aHunM11") + 1);
	}
	
	private IEnumerator StartEmit(ParticleEmitter emit)
    {
		emit.emit = true;
       	// Emits for maxEnergy seconds, the longest particle lifetime, then switches emission off.
       	yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit = false;
    }
}
