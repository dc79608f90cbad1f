/*
 * Drives one melee enemy along the x axis. Each frame Update measures the flat distance to the
 * player, counts down aiCounter, runs the handler for the current AIEvent state and then picks
 * locomotion clips from the x velocity. The state handlers only set velocity.x, and FixedUpdate
 * writes it to the rigidbody. Hits arrive through OnTriggerEnter and the messageGetDamage and
 * messageGetDamageKnock receivers, which move the state to Dam, Knock or Die. The attack volume
 * boundAtk is parked 1000 units up and returns to its saved local position only while
 * useBoundAtkTime is positive.
 */
using UnityEngine;
using System.Collections;

public class ScriptAIT01 : MonoBehaviour {
	
	Transform player;
	Transform iTransform;
	
	Rigidbody iRigidbody;
	
	Animation iAnimation;
	
	enum AIEvent{
		Stay,
		Chase,
		Evade,
		Atk,
		Dam,
		Knock,
		Die,
		MoveToCenter
	};
	
	/// <summary>
	/// Base value; Start multiplies it by GlobalVar.monsterHpMutiply, e.g. 100 × 1.5 = 150.
	/// </summary>
	float hp = 100;
	
	public Transform boundAtk;
	/// <summary>
	/// Local position of boundAtk captured in Start, so switchBoundAtk can restore it after parking
	/// the volume.
	/// </summary>
	Vector3 tmpBoundPos;
	
	/// <summary>
	/// Seconds until isAiNext is raised. Starting at 2 makes the enemy wait two seconds before its
	/// first Stay to Chase switch.
	/// </summary>
	float aiCounter = 2;
	
	AIEvent aiEvent;
	bool isAiNext;
	
	/// <summary>
	/// Chase stops inside this flat distance; rangeAtk + 1 is where running gives way to walking.
	/// </summary>
	float rangeAtk = 2;
	
	float distance;
	
	/// <summary>
	/// Desired velocity. Only x reaches the rigidbody, because FixedUpdate keeps the rigidbody's
	/// own y and forces z to 0.
	/// </summary>
	Vector3 velocity = Vector3.zero;
	
	float isRunSpeed = 4;
	float isWalkSpeed = 1.5f;

	string useAtkAniName = string.Empty;
	/// <summary>
	/// Seconds the attack volume stays active; useBoundAtkCounterTime refills it to
	/// useBoundAtkTimeMax.
	/// </summary>
	float useBoundAtkTime;
	float useBoundAtkTimeMax = 0.3f;
	
	public Renderer[] matRenderer;
	/// <summary>
	/// True once a tint fade has finished; a player hit sets it false to restart the fade to white.
	/// </summary>
	bool isBlendColorStop = false;
	public ParticleEmitter effectDam;
	
	public GameObject textShowDamage;
	
	/// <summary>
	/// Seconds since the last accepted trigger; triggers within 0.05 s of it are ignored.
	/// </summary>
	float countReciveDamaeAgin;
	private float countKrapib;
	
	/// <summary>
	/// Points of the named path; GlobalVar.indexPathFightMode[0] and [1] pick the low and high x
	/// bounds of the fight area.
	/// </summary>
	Vector3[] path;
	
	void InitPerformance (){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		
		iAnimation = gameObject.animation;
	}
	
	void setupPath (){
		path = iTweenPath.GetPath(GlobalVar.usePathName);
	}
	
	void Awake (){
		InitPerformance();
		setupPath();
	}
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		tmpBoundPos = boundAtk.localPosition;
		
		animationSetup();
		
		hp = hp * GlobalVar.monsterHpMutiply;
	}
	
	/// <summary>
	/// Layer 1 lets these clips play over the layer-0 locomotion clips that animationBasic
	/// crossfades every frame.
	/// </summary>
	void animationSetup (){
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Hit"].layer = 1;
		iAnimation["Hit2"].layer = 1;
		iAnimation["KnockBack"].layer = 1;
		iAnimation["Death"].layer = 1;
		iAnimation["Death"].layer = 1;
	}

	// Update is called once per frame
	void Update () {
		countReciveDamaeAgin += Time.deltaTime;
		// Height is ignored: the distance is measured on the XZ plane only.
		distance = Vector3.Distance(new Vector3(iTransform.position.x,0,iTransform.position.z),new Vector3(player.position.x,0,player.position.z));
		
		// The cooldown runs first, so a counter that expires this frame triggers its transition in
		// aiUpdate in the same frame, and animations are chosen after any state change.
		cooldownUpdate();
		aiUpdate();
		animationBasic();
		
		// During Knock the red tint is reapplied every 0.25 s while the fade below pulls it back,
		// which makes the enemy flicker.
		if (aiEvent == AIEvent.Knock){
			countKrapib += Time.deltaTime;
			if (countKrapib > 0.25f){
				foreach (Renderer r in matRenderer){
					r.material.color = Color.red;
				}
				countKrapib = 0;
			}
		}
		
		// Skipped in Die so that aiDie's fade to gray is not overridden.
		if (aiEvent != AIEvent.Die && isBlendColorStop == false){
			if (matRenderer[0].material.color.r > 0.05f){
				foreach (Renderer r in matRenderer){
					r.material.color = Color.Lerp(r.material.color,Color.white,Time.deltaTime * 10);
				}
			} else {
				isBlendColorStop = true;
			}
		}
	}
	
	void FixedUpdate (){
		// In moving states the handlers steer velocity.x. In every other state it loses 0.5 per
		// physics step and is clamped at zero, e.g. 1.2 → 0.7 → 0.2 → 0.
		if (aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade || aiEvent == AIEvent.MoveToCenter){
			
		} else {
			if (velocity.x > 0){
				velocity.x -= 0.5f;
				if (velocity.x < 0){
					velocity.x = 0;
				}
			} else if (velocity.x < 0){
				velocity.x += 0.5f;
				if (velocity.x > 0){
					velocity.x = 0;
				}
			}
		}
		iRigidbody.velocity = new Vector3 (velocity.x,iRigidbody.velocity.y,0);
	}
	
	void animationBasic (){
		if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock){
			// x velocity is projected onto the facing. Above isWalkSpeed the enemy runs, with clip
			// speed = speed / 4, e.g. 4 gives speed 1. Between 0.5 and 1.5 it steps forward, below
			// -0.5 it steps back, otherwise it idles. Die and Knock are excluded so their clips
			// are not crossfaded away.
			if (iRigidbody.velocity.x * iTransform.forward.x > 0.5f){
				if (iRigidbody.velocity.x * iTransform.forward.x > isWalkSpeed){
					iAnimation["Run"].speed = iRigidbody.velocity.x * iTransform.forward.x / isRunSpeed;
					iAnimation.CrossFade("Run");
				} else {
					iAnimation["StepForward"].speed = iRigidbody.velocity.x * iTransform.forward.x / isWalkSpeed;
					iAnimation.CrossFade("StepForward");
				}
			} else if (iRigidbody.velocity.x * iTransform.forward.x < -0.5f){
				iAnimation.CrossFade("StepBackward");
			} else {
				iAnimation.CrossFade("Idle");
			}
		}
	}
	
	void cooldownUpdate (){
		// Requires aiCounter > 0, so a counter set to exactly 0 (as activeDie does) never raises
		// isAiNext.
		if (isAiNext == false && aiCounter > 0){
			aiCounter -= Time.deltaTime;
			if (aiCounter < 0){
				aiCounter = 0;
				isAiNext = true;
			}
		}
		switchBoundAtk();
	}
	
	void aiUpdate (){
		switch (aiEvent){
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
			case AIEvent.Die:
				aiDie();
				break;
			case AIEvent.MoveToCenter:
				aiMoveToCenter();
				break;
		}
		
		// Stay goes to Chase; Dam, Knock and MoveToCenter return to Stay with a short random
		// pause. Atk, Chase, Evade and Die are left unchanged and the flag is just cleared.
		if (isAiNext){
			isAiNext = false;
			if (aiEvent == AIEvent.Stay){
				aiEvent = AIEvent.Chase;
			} else if (aiEvent == AIEvent.Dam){
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.1f,0.25f);
			} else if (aiEvent == AIEvent.Knock){
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.5f,1);
			} else if (aiEvent == AIEvent.MoveToCenter){
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.25f,0.5f);
			}
		}
		
		// Runs after the timed transitions, so leaving the fight area overrides them.
		aiOutOfRange();
		
		// While the player's hp is zero this runs every frame, keeping the counter at 5, so the
		// enemy stays in Stay facing the player.
		if (GlobalVar.hp <= 0 && aiEvent != AIEvent.Die){
			aiEvent = AIEvent.Stay;
			aiCounter = 5;
		}
	}
	
	void aiStay (){
		Vector3 dir = player.position - iTransform.position;
		// Lerp factor deltaTime × 5 eases the turn instead of snapping to face the player.
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(dir.x,0,dir.z),Vector3.up),Time.deltaTime * 5);
	}
	
	void aiChase (){
		// Beyond 3 units it eases toward run speed; between 2 and 3 it eases toward walk speed
		// with a faster blend rate of 6. Within 2 units it drops to Stay for 0.1–0.25 s, after
		// which Stay switches back to Chase. Motion follows forward.x, so direction comes from the
		// facing.
		if (distance > rangeAtk){
			Vector3 dir = player.position - iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(dir.x,0,dir.z),Vector3.up),Time.deltaTime * 5);
			
			if (distance > rangeAtk + 1){
				velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x * isRunSpeed,Time.deltaTime * isRunSpeed);
			} else {
				velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x * isWalkSpeed,Time.deltaTime * isWalkSpeed * 4);
			}
		} else {
			aiEvent = AIEvent.Stay;
			aiCounter = Random.Range(0.1f,0.25f);
		}
	}
	
	void aiEvade (){
		Vector3 dir = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(dir.x,0,dir.z),Vector3.up),Time.deltaTime * 5);
		
		// It backs off at 1.5 / 1.25 = 1.2 units/s while facing the player, so animationBasic
		// plays StepBackward.
		velocity.x = Mathf.Lerp(velocity.x,- iTransform.forward.x * (isWalkSpeed / 1.25f),Time.deltaTime * isWalkSpeed * 4);
	}
	
	void aiAtk (){
		useBoundAtkCounterTime();
	}
	
	void aiDam (){
		// Cancels any pending hit window and keeps the attack volume parked for as long as the
		// state lasts.
		useBoundAtkTime = 0;
		boundAtk.localPosition = Vector3.up * 1000;
	}
	
	void aiKnock (){
		useBoundAtkTime = 0;
		boundAtk.localPosition = Vector3.up * 1000;
	}
	
	void aiDie (){
		
		if (isBlendColorStop == false){
			// Fades at rate deltaTime until the first renderer's red channel reaches gray's, then
			// snaps every renderer to gray.
			if (matRenderer[0].material.color.r > Color.gray.r){
				foreach (Renderer r in matRenderer){
					r.material.color = Color.Lerp(r.material.color,Color.gray,Time.deltaTime);
				}
			} else {
				foreach (Renderer r in matRenderer){
					r.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}
		}
	}
	
	void aiMoveToCenter (){
		// path[b] - (path[b] - path[a]) / 2 is the midpoint of the two bounds, e.g. x 0 and 10
		// give 5. The enemy runs there at twice run speed.
		Vector3 path2 = path[GlobalVar.indexPathFightMode[1]] - (path[GlobalVar.indexPathFightMode[1]] - path[GlobalVar.indexPathFightMode[0]]) / 2;
		
		Vector3 dir = path2 - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(dir.x,0,dir.z),Vector3.up),Time.deltaTime * 5);
		velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x * isRunSpeed * 2,Time.deltaTime * isRunSpeed);
	}
	
	void aiOutOfRange (){
		// MoveToCenter is not exempt, so the counter is re-rolled every frame outside the bounds,
		// and the return to Stay can only come after the enemy is back inside.
		if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Stay){
			if (iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x || iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x){
				aiEvent = AIEvent.MoveToCenter;
				aiCounter = Random.Range(0.1f,1);
			}
		}
	}
	
	void useAtk (){
		string aniName = string.Empty;
		// The integer Random.Range excludes its maximum, so this yields 1 or 2: an even choice
		// between the clips.
		if (Random.Range(1,3) == 1){
			aniName = "Atk1";
		} else {
			aniName = "Atk2";
		}
		
		iAnimation.CrossFade(aniName,0.1f);
		aiEvent = AIEvent.Atk;
		// The state lasts the clip length plus one second; the name is kept for
		// useBoundAtkCounterTime.
		aiCounter = iAnimation[aniName].length + 1;
		
		useAtkAniName = aniName;
	}
	
	void useBoundAtkCounterTime (){
		// In the last 0.25 s of the attack clip, each frame refills the hit window to 0.3 s and
		// gives a 1.5 lunge forward, so the volume stays active until about 0.3 s after the clip
		// ends.
		if (iAnimation[useAtkAniName].time > iAnimation[useAtkAniName].length - 0.25f){
			useBoundAtkTime = useBoundAtkTimeMax;
			velocity.x = iTransform.forward.x * 1.5f;
		} else {
			useBoundAtkTime = 0;
		}
	}
	
	void switchBoundAtk (){
		if (useBoundAtkTime > 0){
			boundAtk.localPosition = tmpBoundPos;
			useBoundAtkTime -= Time.deltaTime;
		} else {
			useBoundAtkTime = 0;
			boundAtk.localPosition = Vector3.up * 1000;
		}
	}
	
	void OnTriggerEnter (Collider hit){
		// Touching a collider named "CheckDownFall" kills the enemy.
		if (hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > 0.05f){
			countReciveDamaeAgin = 0;
			activeDie();
		}
		
		if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam && countReciveDamaeAgin > 0.05f){
			// Any accepted trigger resets the 0.05 s window, not only a player attack.
			countReciveDamaeAgin = 0;
			
			if (hit.collider.tag == "BoundPlayerAtk"){
				
				foreach (Renderer r in matRenderer){
					r.material.color = Color.red;
					isBlendColorStop = false;
				}
				
				// Outside MoveToCenter the hit causes a stagger. The 0.01 s counter ends Dam on
				// the next frames, then Stay pauses 0.1–0.25 s, and the enemy is pushed 2.5 along
				// the attacker's parent forward.
				if (aiEvent != AIEvent.MoveToCenter){
					aiEvent = AIEvent.Dam;
					aiCounter = 0.01f;
					iAnimation.CrossFade("Hit2",0.1f);
					velocity = hit.transform.parent.forward * 2.5f;
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				
				// Passes this enemy to the attacking object's parent through SendMessage.
				hit.transform.parent.transform.SendMessage("messageSendDamage",this.gameObject);
			}
		}
	}
	
	void messageGetDamage (float damage){
		// Once hp is at or below zero further damage is ignored. The shown number is truncated,
		// e.g. 12.7 shows "12".
		if (hp > 0){
			hp -= damage;
			if (hp <= 0){
				activeDie();
			}
			
			GlobalVar.cam.SendMessage("messageChakeMin",0.1f);
			GameObject g = (GameObject)Instantiate(textShowDamage,iTransform.position + Vector3.up,Quaternion.identity);
			g.SendMessage("setText",((int)damage).ToString());
			g.SendMessage("setColor",Color.yellow);
		}
	}
	
	/// <summary>
	/// Like messageGetDamage, but a hit it survives knocks the enemy back, and the number is orange
	/// and slightly larger.
	/// </summary>
	void messageGetDamageKnock (float damage){
		if (hp > 0){
			hp -= damage;
			if (hp <= 0){
				activeDie();
			} else {
				activeKnock();
			}
			GameObject g = (GameObject)Instantiate(textShowDamage,iTransform.position + Vector3.up,Quaternion.identity);
			g.SendMessage("setText",((int)damage).ToString());
			g.SendMessage("setColor",new Color(1,0.5f,0,1));
			g.transform.localScale += Vector3.one * 0.05f;
		}
	}
	
	/// <summary>
	/// Has no body, so a messageSendDamage sent to this object has no effect here.
	/// </summary>
	void messageSendDamage (){
		
	}
	
	/// <summary>
	/// Guards activeDie, so both a fall and lethal damage can call it and it still runs once.
	/// </summary>
	bool isDie = false;
	
	void activeDie (){
		if (isDie == false){
			isDie = true;
			
			// aiCounter = 0 keeps Die final, because cooldownUpdate never raises isAiNext from
			// zero. Random.Range(1,5) gives 1–4: in three of four cases the body slides 4–5 along
			// the player's forward x, otherwise it is flung at 15. The object is destroyed 3.5 s
			// later and GlobalVar.sp is set to 100.
			iAnimation.Stop();
			iAnimation.CrossFade("Death",0.1f);
			aiEvent = AIEvent.Die;
			aiCounter = 0;
			
			Vector3 dir = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(dir.x,0,dir.z),Vector3.up);
			
			if (Random.Range(1,5) > 1){
				velocity.x = Random.Range(4f,5f) * player.forward.x;
			} else {
				velocity.y = 5f;
				velocity.x = 15f * player.forward.x;
			}
			
			GlobalVar.cam.SendMessage("messageChakeMid",0.1f);
			GlobalVar.init.SendMessage("messageDie");
			Destroy(this.gameObject,3.5f);
			
			GlobalVar.sp = 100;
		}
	}
	
	void activeKnock (){
		iAnimation.CrossFade("KnockBack",0.1f);
		aiEvent = AIEvent.Knock;
		// Knock lasts exactly the clip length, then Stay pauses 0.5–1 s. The integer
		// Random.Range(6,10) gives a push of 6 to 9.
		aiCounter = iAnimation["KnockBack"].length;
		
		Vector3 dir = player.position - iTransform.position;
		iTransform.rotation = Quaternion.LookRotation(new Vector3(dir.x,0,dir.z),Vector3.up);
		
		velocity.x = Random.Range(6,10) * player.forward.x;
		
		GlobalVar.cam.SendMessage("messageChakeMid",0.1f);
	}
	
	void dropMoney (){
		// GetInt returns 0 for a missing key, so the first call stores 1.
		PlayerPrefs.SetInt("aHunM11",PlayerPrefs.GetInt("aHunM11") + 1);
	}
	
	/// <summary>
	/// Emits for maxEnergy seconds, the longest particle lifetime, then stops.
	/// </summary>
	IEnumerator StartEmit (ParticleEmitter emit){
		emit.emit = true;
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit = false;
	}
}
