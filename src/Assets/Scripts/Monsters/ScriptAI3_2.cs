/*
 * Drives one enemy through a timer-driven state machine. Each Update measures the flat distance to
 * the player, counts down aiCounter and runs the current state's per-frame behaviour. When the
 * timer runs out, aiUpdate picks the next state. States only write the velocity field, and
 * FixedUpdate applies its x part to the rigidbody, with friction outside the moving states. Hits
 * arrive through trigger contacts and the SendMessage handlers, which flash the renderers red and
 * force Dam, Knock, HpLose or Die. Death grants experience and coins. The two attacks are an arrow
 * spawned during Atk1 and a melee box, boundAtk2, that is parked far above the scene except during
 * an Atk2 window.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI3_2 : MonoBehaviour
{		
	private enum AIEvent{Intro, Stay, Chase, Evade, Atk, Dam, Knock, HpLose, Die, MoveToCenter}
	/// <summary>
	/// Starts in Intro with aiCounter at 1.5, so nothing is shown or chosen until that first
	/// countdown ends.
	/// </summary>
	private AIEvent aiEvent = AIEvent.Intro;

	/// <summary>
	/// Base value only; Start multiplies it by GlobalVar.monsterHpMutiply, so a multiplier of 1.5
	/// gives 120.
	/// </summary>
	private float hp = 80f;
	private float atkDamage = 6f;
	private int exp = 6;
	/// <summary>
	/// Set by cooldownUpdate when aiCounter expires and cleared by aiUpdate once it has chosen the
	/// next state.
	/// </summary>
	private bool isAiNext = false;
	private float aiCounter = 1.5f;
	/// <summary>
	/// Distance on the XZ plane only, so height differences between this enemy and the player are
	/// ignored.
	/// </summary>
	private float distance;
	/// <summary>
	/// Chase stops moving and attacks once distance is at or below this; the value is re-rolled
	/// each time Chase is entered from Stay.
	/// </summary>
	private float rangeAtk = 5f;

	private Transform player;
	/// <summary>
	/// Desired motion written by the state methods; FixedUpdate passes only its x component to the
	/// rigidbody.
	/// </summary>
	private Vector3 velocity = Vector3.zero;

	/// <summary>
	/// Timer that re-applies the red flash every 0.25 s while in Knock.
	/// </summary>
	private float countKrapib = 0;
	public GameObject money;
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	public GameObject textShowDamage;
	private float isRunSpeed = 5f;
	private float isWalkSpeed = 2f;	
	/// <summary>
	/// World points from the named iTween path; the two entries picked by
	/// GlobalVar.indexPathFightMode bound the fight area on x.
	/// </summary>
	private Vector3[] path;
	/// <summary>
	/// False until Spawn has played, which lets Stay tell the first pass apart from later ones.
	/// </summary>
	private bool isIntro = false;
	public GameObject arrow;
	/// <summary>
	/// Records the attack just started, so useBoundAtkCounterTime knows which timing window to
	/// check.
	/// </summary>
	private string useAtkAniName = string.Empty;

	public ParticleSystem parHpLose;
	/// <summary>
	/// Latch that allows only one arrow each time the Atk1 clip passes its fire time.
	/// </summary>
	private bool isFire = false;
	/// <summary>
	/// Seconds since the last accepted hit or trigger; it gates repeated hits within 0.02 s or 0.05
	/// s.
	/// </summary>
	private float countReciveDamaeAgin = 0f;
	private bool isHpLose = false;
	private bool isDie = false;	
	
	public Transform targetAtk1;
	public Transform boundAtk2;
	/// <summary>
	/// Saved local position of the melee box, restored only during the Atk2 hit window.
	/// </summary>
	private Vector3 tmpBound2Pos;
	
	public Renderer[] matRenderer;
	/// <summary>
	/// Set once a colour blend has settled, so the per-frame blends stop writing material colours.
	/// </summary>
	private bool isBlendColorStop = false;
	public ParticleEmitter effectDam;

	public Transform[] effectAtk;
	private Renderer[] renEffectAtk;
	/// <summary>
	/// activeEffectAtkIsUse, alphaValue, fadeOut and effectAtkColor are parallel arrays indexed
	/// like effectAtk and sized in initEffectAtk.
	/// </summary>
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;
	private bool[] fadeOut;
	private Color[] effectAtkColor;
	
	// Sound System
	public AudioClip[] sf_atk; 	
	public AudioClip sf_die; 
	private bool isPlaySoundWalk = false;
	/// <summary>
	/// Seconds into the current walk cycle, used to time footstep sounds.
	/// </summary>
	private float aniTimeWalk = 0f;
	
	private void InitPerformance ()
	{
		// Caches the components so that per-frame code does not look them up again.
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		iAnimation = gameObject.animation;
	}
	
	private void setupPath ()
	{
		path = iTweenPath.GetPath (GlobalVar.usePathName);
	}
	
	/// <summary>
	/// Renderers start hidden and are enabled only when the Spawn animation begins in aiUpdate.
	/// </summary>
	private void Awake ()
	{
		InitPerformance ();
		setupPath ();
		foreach (Renderer i in matRenderer) {
			i.enabled = false;
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Needs an object tagged Player to exist when Start runs; every later distance and facing
		// calculation reads this transform.
		player = GameObject.FindGameObjectWithTag ("Player").transform;

		tmpBound2Pos = boundAtk2.localPosition;
		// Parks the melee box 1000 units up, so it cannot touch anything until an Atk2 window
		// moves it back.
		boundAtk2.position = Vector3.up * 1000f;

		animationSetup ();

		hp = hp * GlobalVar.monsterHpMutiply;
		
		initEffectAtk();
	}
	
	private void animationSetup ()
	{
		// Layer 1 lets these one-shot clips override the layer-0 loops (Idle, Stepforward,
		// Stepbackward) that the states keep crossfading.
		iAnimation ["Atk1"].layer = 1;
		iAnimation ["Atk2"].layer = 1;
		iAnimation ["Hit"].layer = 1;
		iAnimation ["Knockback"].layer = 1;
		iAnimation ["Death"].layer = 1;
		iAnimation ["Spawn"].layer = 1;
	}

	// Update is called once per frame
	void Update ()
	{
		countReciveDamaeAgin += Time.deltaTime;

		distance = Vector3.Distance (new Vector3 (iTransform.position.x, 0f, iTransform.position.z), new Vector3 (player.position.x, 0f, player.position.z));

		cooldownUpdate ();

		aiUpdate ();

		// Keeps re-tinting the renderers red every 0.25 s for as long as the knockback lasts,
		// overriding the blend back to white below.
		if (aiEvent == AIEvent.Knock) {

			countKrapib += Time.deltaTime;

			if (countKrapib > 0.25f) {
			
				foreach (Renderer i in matRenderer) {
					i.material.color = Color.red;
				}

				countKrapib = 0f;	
			}
			
		}

		// Blends the renderers toward white at ten times deltaTime each frame; in Die, aiDie runs
		// its own blend to gray instead.
		if (aiEvent != AIEvent.Die && !isBlendColorStop) {

			if (matRenderer [0].material.color.r > 0.05f) {
				foreach (Renderer i in matRenderer) {
					i.material.color = Color.Lerp (i.material.color, Color.white, Time.deltaTime * 10f);
				}
			}		
			else {
				isBlendColorStop = true;
			}
		
		}
		
		updateEffectAtk();
		
		// Footstep timing is not advanced at all while the volume is zero.
		if(GlobalVar.soundVolume > 0f) {
			updateSoundPlay();
		}
	
	}
	
	/// <summary>
	/// Outside the moving states, x speed loses 0.5 per physics step and is clamped at zero: for
	/// example 2.2 becomes 1.7, 1.2, 0.7, 0.2 and then 0.
	/// </summary>
	void FixedUpdate ()
	{		
		// Dynamic friction edit from aiUpdate
		
		if (aiEvent != AIEvent.Chase && aiEvent != AIEvent.Evade && aiEvent != AIEvent.MoveToCenter) {
			
			if (velocity.x > 0f) {
				velocity.x -= 0.5f;
				if (velocity.x < 0f) {
					velocity.x = 0f;
				}
			} else if (velocity.x < 0f) {
				velocity.x += 0.5f;
				if (velocity.x > 0f) {
					velocity.x = 0f;
				}
			}
		}
			
		// Keeps the physics y speed so gravity still works, and forces z to zero so the enemy
		// stays on its line.
		iRigidbody.velocity = (new Vector3 (velocity.x, iRigidbody.velocity.y, 0f));
	}
	
	/// <summary>
	/// Counts down only while positive and no decision is pending, and raises isAiNext once when
	/// the counter crosses zero. A counter left at 0, as in activeDie, never triggers again.
	/// </summary>
	private void cooldownUpdate ()
	{

		if (!isAiNext && aiCounter > 0f) {

			aiCounter -= Time.deltaTime;

			if (aiCounter < 0f) {
				aiCounter = 0f;
				isAiNext = true;
			}
		}
	}
	
	/// <summary>
	/// Order per frame: run the state's behaviour, apply a pending transition, enforce the x
	/// bounds, and finally hold the enemy in Stay while the player's hp is at or below zero.
	/// </summary>
	private void aiUpdate ()
	{
		switch (aiEvent) {
		case AIEvent.Intro:
			aiIntro ();
			break;
		case AIEvent.Stay:
			aiStay ();
			break;
		case AIEvent.Chase:
			aiChase ();
			break;
		case AIEvent.Evade:
			aiEvade ();
			break;
		case AIEvent.Atk:
			aiAtk ();
			break;
		case AIEvent.Dam:
			aiDam ();
			break;
		case AIEvent.Knock:
			aiKnock ();
			break;
		case AIEvent.HpLose:
			aiHpLose ();
			break;
		case AIEvent.Die:
			aiDie ();
			break;
		case AIEvent.MoveToCenter:
			aiMoveToCenter ();
			break;
		}

		if (isAiNext) {

			isAiNext = false;
			
			// Spawn sequence: Intro waits 1.5 s and goes to Stay. Stay sees isIntro false, so it
			// returns to Intro, plays Spawn and shows the renderers. After the Spawn length, Intro
			// goes to Stay again and normal choices begin.
			if (aiEvent == AIEvent.Intro) {
				aiEvent = AIEvent.Stay;
				aiCounter = 0.1f;
			}

			else if (aiEvent == AIEvent.Stay) {
				if (isIntro) {

				    // Very close to the player on x and z, the enemy backs off instead of chasing.
				    if (distance < 0.25f) {
							aiEvent = AIEvent.Evade;
							aiCounter = Random.Range (0.5f, 1.5f);
						
					} else {
						aiEvent = AIEvent.Chase;

						// Within 1.5 the attack range shrinks to 1.5, which makes aiChase use the
						// melee Atk2. Otherwise it stops 5 to 6.5 away and shoots with Atk1.
						if (distance <= 1.5) {
							rangeAtk = 1.5f;
						}
		
						else {
							rangeAtk = Random.Range (5f, 6.5f);
						}
					}
				} else {

					aiEvent = AIEvent.Intro;
					aiCounter = iAnimation ["Spawn"].length;
					iAnimation.Play ("Spawn");

					foreach (Renderer i in matRenderer) {
							i.enabled = true;
					}
					isIntro = true;
				}				
			}
			else if (aiEvent == AIEvent.Dam) {
				if(hp <= 0f){
					aiEvent = AIEvent.HpLose;	
					aiCounter = 1.25f;
				}
				else {
					// The integer Random.Range(1, 3) returns 1 or 2, so Evade and Stay are each
					// picked half the time.
					if (Random.Range (1, 3) == 1) {
						aiEvent = AIEvent.Evade;
						aiCounter = Random.Range (0.25f, 1.5f);
					} else {
						aiEvent = AIEvent.Stay;
						aiCounter = Random.Range (0.1f, 0.25f);
					}
				}
			} else if (aiEvent == AIEvent.Evade) {
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range (0.5f, 1f);
			}
			else if (aiEvent == AIEvent.Atk) {
					if (Random.Range (1, 3) == 1) {
						aiEvent = AIEvent.Evade;
						aiCounter = Random.Range (0.25f, 1.5f);
					} else {
						aiEvent = AIEvent.Stay;
						aiCounter = Random.Range (0.25f, 0.5f);
					}
			} else if (aiEvent == AIEvent.Knock) {
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range (0.5f, 1f);
			} else if (aiEvent == AIEvent.MoveToCenter) {
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range (0.25f, 0.5f);
			}
			else if (aiEvent == AIEvent.HpLose) {
				// HpLose is a stagger, not a death: the enemy returns with 5 hp. Only
				// messageGetDamageKnock or the fall trigger reach activeDie.
				aiEvent = AIEvent.Stay;
				aiCounter = 0.01f;
				hp = 5;
				isHpLose = false;

				if (parHpLose.isPlaying) {
					parHpLose.Stop ();			
				}
			}
		}

		aiOutOfRange ();
		
		// This runs every frame, so the 5 s counter keeps being reset and the enemy stays idle as
		// long as the player's hp is zero or lower.
		if (GlobalVar.hp <= 0f && aiEvent != AIEvent.Die) {
			aiEvent = AIEvent.Stay;
			aiCounter = 5f;
		}
		
	}
	
	private void aiIntro ()
	{
		
	}
	
	/// <summary>
	/// Turns smoothly toward the player without moving; the melee box is kept parked.
	/// </summary>
	private void aiStay ()
	{
		Vector3 turnDir = (player.position - iTransform.position);		
			iTransform.rotation = Quaternion.Lerp (iTransform.rotation, Quaternion.LookRotation (new Vector3 (turnDir.x, 0f, turnDir.z), Vector3.up), Time.deltaTime * 5f);

		if (!iAnimation.IsPlaying ("Idle")) {
			iAnimation.CrossFade ("Idle");
		}
		
		boundAtk2.position = Vector3.up * 1000f;
	}
	
	private void aiChase ()
	{
		// Example with rangeAtk 5.8: at distance 7 it runs (7 > 6.8); at 6.5 it walks; at 5 it
		// snaps to face the player and attacks.
		if (distance > rangeAtk) {
			Vector3 turnDir = (player.position - iTransform.position);		
			iTransform.rotation = Quaternion.Lerp (iTransform.rotation, Quaternion.LookRotation (new Vector3 (turnDir.x, 0f, turnDir.z), Vector3.up), Time.deltaTime * 5f);

			if (distance > rangeAtk + 1f) {
				velocity.x = Mathf.Lerp (velocity.x, iTransform.forward.x * isRunSpeed, Time.deltaTime * isRunSpeed);
			} 
		
			else {
			
				velocity.x = Mathf.Lerp (velocity.x, iTransform.forward.x * isWalkSpeed, Time.deltaTime * isWalkSpeed * 4f);
			}
		}	 
		
		else {
			
			Vector3 turnDir = (player.position - iTransform.position);		
			iTransform.rotation = Quaternion.LookRotation (new Vector3 (turnDir.x, 0f, turnDir.z), Vector3.up);
			
			// The integer Random.Range(1, 5) returns 1 to 4, so the enemy attacks three times in
			// four and evades otherwise.
			if (Random.Range (1, 5) > 1) {

				if (distance <= 1.5f) {
					useAtk (2);
				}
				
				else {
					useAtk (1);
				}
				
			} else {
				aiEvent = AIEvent.Evade;
				aiCounter = Random.Range (0.5f, 1.5f);
			}
			
			
		}
		
		
		// Runs after the branch above even on the frame the state changed to Atk or Evade. The
		// attack clips on layer 1 play over it.
		if (!iAnimation.IsPlaying ("Stepforward")) {
			iAnimation ["Stepforward"].speed = 1f;
			iAnimation.CrossFade ("Stepforward");
		}
	}
	
	private void aiEvade ()
	{
		Vector3 turnDir = (player.position - iTransform.position);		
		iTransform.rotation = Quaternion.Lerp (iTransform.rotation, Quaternion.LookRotation (new Vector3 (turnDir.x, 0f, turnDir.z), Vector3.up), Time.deltaTime * 5f);
		
		// Backs away along the facing direction at isWalkSpeed / 1.25, which is 1.6.
		velocity.x = Mathf.Lerp (velocity.x, -iTransform.forward.x * (isWalkSpeed / 1.25f), Time.deltaTime * isWalkSpeed * 4f);
		
		if (!iAnimation.IsPlaying ("Stepbackward")) {
			
			iAnimation.CrossFade ("Stepbackward");
		}
	}
	
	private void aiAtk ()
	{
		if (!iAnimation.IsPlaying ("Idle")) {
			iAnimation.CrossFade ("Idle");
		}
		
		// Idle plays on layer 0 under the attack clip; the hit timing is handled by
		// useBoundAtkCounterTime.
		useBoundAtkCounterTime ();
	}
	
	private void aiDam ()
	{
		boundAtk2.position = Vector3.up * 1000f;
	}
	
	private void aiKnock ()
	{
		boundAtk2.position = Vector3.up * 1000f;
	}
	
	private void aiHpLose ()
	{
		if (!parHpLose.isPlaying) {
			parHpLose.Play ();
		}
		
		if (parHpLose.isPlaying) {
			// Spins the stagger particles around their local up axis while they play.
			parHpLose.transform.RotateAroundLocal (Vector3.up, Time.deltaTime * 5f);		
		}
	}
	
	private void aiDie ()
	{
		if (!isBlendColorStop) {
			// Fades from the current colour toward gray at deltaTime per frame, then sets gray
			// exactly and marks the blend finished.
			if (matRenderer [0].material.color.r > Color.gray.r) {
				foreach (Renderer i in matRenderer) {
					i.material.color = Color.Lerp (i.material.color, Color.gray, Time.deltaTime);
				}
			} else {
				foreach (Renderer i in matRenderer) {
					i.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}	
		}
		
		
		boundAtk2.position = Vector3.up * 1000f;
	}

	private void aiMoveToCenter ()
	{ 
		// The target is p1 - (p1 - p0) / 2, the midpoint of the two path points: with p0.x = 0 and
		// p1.x = 10 the target x is 5.
		Vector3 turnDir = (path [GlobalVar.indexPathFightMode [1]] - ((path [GlobalVar.indexPathFightMode [1]] - path [GlobalVar.indexPathFightMode [0]]) / 2f)) - iTransform.position;		
			iTransform.rotation = Quaternion.Lerp (iTransform.rotation, Quaternion.LookRotation (new Vector3 (turnDir.x, 0f, turnDir.z), Vector3.up), Time.deltaTime * 5f);
	
			// Moves at twice the run speed (10), with the Stepforward clip also played at double
			// speed.
			velocity.x = Mathf.Lerp (velocity.x, iTransform.forward.x * isRunSpeed * 2f, Time.deltaTime * isRunSpeed);

		if (!iAnimation.IsPlaying ("Stepforward")) {
			iAnimation ["Stepforward"].speed = 2f;
			iAnimation.CrossFade ("Stepforward");
		}
		
	}
	
	private void aiOutOfRange ()
	{ 
		
		// While outside the bounds, each frame re-enters MoveToCenter and re-rolls the counter, so
		// the timer can only run out after the enemy is back inside, and it then returns to Stay.
		if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Stay) {
			if (iTransform.position.x < path [GlobalVar.indexPathFightMode [0]].x ||
				iTransform.position.x > path [GlobalVar.indexPathFightMode [1]].x) {
				aiEvent = AIEvent.MoveToCenter;
				aiCounter = Random.Range (0.1f, 1f);
			}
		}
	}
	
	private void useAtk (int i)
	{
		string useAtkName = string.Empty;
		
		if (i == 1) {
			useAtkName = "Atk1";
			// The sound delay of 1.3333334 - 0.25, about 1.083 s, equals the Atk1 clip time at
			// which the arrow is spawned.
			StartCoroutine(playSoundShot(sf_atk[0], 1.3333334f - 0.25f)); // 0.25f adjust
		} else if (i == 2) {
			useAtkName = "Atk2";
			// 0.41666666 s falls inside the 0.375 to 0.5417 window during which the Atk2 melee box
			// is active.
			StartCoroutine(playSoundShot(sf_atk[1], 0.41666666f));
		}
		
		iAnimation.CrossFade (useAtkName, 0.1f);
		
		aiEvent = AIEvent.Atk;
		// Stays in Atk for the whole clip plus one extra second before the transition table picks
		// Evade or Stay.
		aiCounter = iAnimation [useAtkName].length + 1f;
		
		useAtkAniName = useAtkName;
	}
	
	private void useBoundAtkCounterTime ()
	{
			if (useAtkAniName == "Atk1") {
				// The arrow spawns once when the clip time reaches about 1.083 s; the latch
				// reopens only while the time is below that, so a replay of the clip fires again.
				if (iAnimation [useAtkAniName].time >= 1.3333334f - 0.25f) {
					if (!isFire) {
						isFire = true;
						Instantiate (arrow, targetAtk1.position, targetAtk1.rotation);
					}
				}
				
				else {
					isFire = false;
				}
			} else if (useAtkAniName == "Atk2") {
				// Inside this window the melee box returns to its saved spot, the enemy lunges
				// forward at speed 6, and effect 0 is lit.
				if (iAnimation [useAtkAniName].time >= 0.375f &&	iAnimation [useAtkAniName].time <= 0.5416667f) {
					boundAtk2.localPosition = tmpBound2Pos;
					velocity.x = iTransform.forward.x * 6f;
					
					activeEffectAtk(0);
					
				}
				
				else {

					boundAtk2.position = Vector3.up * 1000f;
				}
			}

	}
	
	private void ReciveDamageFromPlayer ()
	{
		
		// Ignores hits while dying, staggered or knocked, and any repeat that comes within 0.02 s
		// of the last accepted one.
		if (aiEvent != AIEvent.Die && 
		    aiEvent != AIEvent.Knock && 
		    aiEvent != AIEvent.Dam && 
		    countReciveDamaeAgin > 0.02f) {
		
			countReciveDamaeAgin = 0f;

			foreach (Renderer i in matRenderer) {
				i.material.color = Color.red;	
				isBlendColorStop = false;
			}
			
			// While in MoveToCenter the enemy still flashes but keeps moving, with no hit reaction
			// and no interrupt.
			if (aiEvent != AIEvent.MoveToCenter) {

				aiEvent = AIEvent.Dam;
				aiCounter = 0.01f;

				iAnimation.Stop ("Hit");
				iAnimation.Play ("Hit");

				velocity = player.transform.parent.forward * 2.5f;

				// Cancels pending attack sounds and any running StartEmit before StartEmit is
				// started again below.
				StopAllCoroutines();

			}

			StopCoroutine ("StartEmit");
			StartCoroutine (StartEmit (effectDam));
			GlobalVar.plusCombo ();
			
		}
		
	}
	
	private void OnTriggerEnter(Collider hit)
	{
		// Touching the fall trigger kills the enemy outright. Because the gate is reset here, the
		// hit checks below are skipped in the same call.
		if(hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > 0.05f) {
			countReciveDamaeAgin = 0f;
			activeDie();
		}
		
		if (aiEvent != AIEvent.Die && 
		    aiEvent != AIEvent.Knock && 
		    aiEvent != AIEvent.Dam && 
		    aiEvent != AIEvent.Intro &&
		    countReciveDamaeAgin > 0.05f) {
		    
		// The gate resets on any qualifying trigger, whatever its tag, before the tag is checked.
		countReciveDamaeAgin = 0f;
				
			if(hit.collider.tag == "BoundPlayerAtk") {
			}	
			
			else if (hit.collider.tag == "BoundPlayerAtkOut"){	

				foreach (Renderer i in matRenderer) {
					i.material.color = Color.red;	
					isBlendColorStop = false;
				}

				if(aiEvent != AIEvent.MoveToCenter) {

					aiEvent = AIEvent.Dam;
					aiCounter = 0.01f;
					
					iAnimation.Stop ("Hit");
					iAnimation.Play ("Hit");
					
					velocity = (hit.transform.parent.forward * 2.5f);

					StopAllCoroutines();
				}

				StopCoroutine ("StartEmit");
				StartCoroutine (StartEmit (effectDam));
				
				// Hands this enemy to the attacking collider through messageSendDamage, whose
				// receiver handles the damage.
				hit.SendMessage("messageSendDamage", gameObject);
				GlobalVar.plusCombo ();
			}

			
		}
	}

	private void messageGetDamage (float damage)
	{		
		if (!isDie) {

			// Hp only drops while positive. For example, hp 5 hit for 8 falls to -3, which starts
			// the stagger, not death.
			if (hp > 0) {
				hp -= damage;
			}

			if (hp <= 0f) {
				activeHpLose ();			
			}
			
			GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
			
		
			GameObject t = (GameObject)Instantiate (textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			// The damage text shows the amount truncated to an integer, in yellow for normal hits.
			t.SendMessage ("setText", ((int)(damage)).ToString ());
			t.SendMessage ("setColor", Color.yellow);
			
		}
	}

	
	private void activeHpLose ()
	{
		// The guard stops repeated zero-hp hits from restarting the stagger and its 1 s timer.
		if (!isHpLose) {
			
			isHpLose = true;
			
			iAnimation.Stop ();
			iAnimation.Play ("Idle");
			
			aiEvent = AIEvent.HpLose;
			aiCounter = 1f;
		}
	}
	
	private void messageGetDamageKnock (float damage)
	{

		if (!isDie) {
		
			if (hp > 0) {
				hp -= damage;
			}
			
			// Knock damage is the only damage path that can kill; otherwise it knocks the enemy
			// back.
			if(hp <= 0f) {
				activeDie();
			} else {
				activeKnock();
			}
			
			GameObject t = (GameObject)Instantiate (textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			t.SendMessage ("setText", ((int)(damage)).ToString ());
			// Knock hits show orange text, scaled up slightly.
			t.SendMessage ("setColor", new Color (1f, 0.5f, 0f, 1f));
			
			t.transform.localScale += Vector3.one * 0.05f;
		}
	}
	
	private void messageSendDamage ()
	{
		if(iAnimation.IsPlaying("Atk1")) {
			// The integer Random.Range(-1, 2) adds -1, 0 or 1, so Atk1 deals 5 to 7 and Atk2 deals
			// 8 to 10 with the base damage of 6.
			player.SendMessage ("messageGetDamage", atkDamage + Random.Range (-1, 2));
		}
		
		else if (iAnimation.IsPlaying("Atk2")) {
			player.SendMessage ("messageGetDamageKnock", (atkDamage * 1.5f) + Random.Range (-1, 2));
		}
	}
	
	private void activeDie ()
	{
		if (!isDie) {
			
			if (parHpLose.IsAlive ()) {
				parHpLose.Clear ();
			}
			
			isDie = true;
			
			iAnimation.Stop ();
			iAnimation.CrossFade ("Death", 0.1f);
			
			aiEvent = AIEvent.Die;
			// A counter of 0 is never counted down, so Die is never left; the object is destroyed
			// 3.5 s later.
			aiCounter = 0f;
			
			Vector3 turnDir = (player.position - iTransform.position);			
				iTransform.rotation = Quaternion.LookRotation (new Vector3 (turnDir.x, 0f, turnDir.z), Vector3.up);

		
			velocity.y = 5f;
				// The integer Random.Range(8, 12) gives 8 to 11, scaled by the player's forward x,
				// so the body is thrown the way the player faces.
				velocity.x = Random.Range (8, 12) * player.forward.x;
		
		
			GlobalVar.cam.SendMessage ("messageChakeMid", 0.1f);
			
			GlobalVar.init.SendMessage ("messageDie");

			Destroy (gameObject, 3.5f);
			
			dropMoney ();
			
			StartCoroutine(playSoundShot(sf_die, 0f)); // Sound System
		}
	}
	
	private void dropMoney ()
	{

		// Kill counter kept in PlayerPrefs and capped at 150; reaching the cap adds the
		// achievement name in the current language.
		if (PlayerPrefs.GetInt ("aHunM32") < 150) {
			
			PlayerPrefs.SetInt ("aHunM32", PlayerPrefs.GetInt ("aHunM32") + 1);
			
			if (PlayerPrefs.GetInt ("aHunM32") >= 150) {
				PlayerPrefs.SetInt ("aHunM32", 150);
				
				if(LocalizeManager.language == Language.En)	GlobalVar.achiveUnlock.Add ("Skeleton Archer Master");
				else if(LocalizeManager.language == Language.Cn) GlobalVar.achiveUnlock.Add ("骷髅神射手");
			}
		}

		// The integer Random.Range(1, 3) drops 1 or 2 coins. Once the counter is at 150, one more
		// coin drops and experience goes from 6 to 10.
		int dropCount = Random.Range (1, 3);
		int dropExp = exp;

		
		if (PlayerPrefs.GetInt ("aHunM32") >= 150) {
			dropCount++;
			dropExp = dropExp + 4;
		}

		GlobalVar.giveExp (dropExp);
		
		GameObject t = (GameObject)Instantiate (textShowDamage, iTransform.position + (Vector3.up * 1.5f), Quaternion.identity);
		t.transform.localScale += Vector3.one * 0.002f;
		t.SendMessage ("setText", "EXP+" + dropExp.ToString ());
		t.SendMessage ("setColor", Color.white);
		
		for (int i = 0; i < dropCount; i ++) {
			// Coins spawn one unit above the enemy but at the player's z, so they sit on the
			// player's line.
			Instantiate (money, new Vector3 (iTransform.position.x, iTransform.position.y + 1, player.position.z), Quaternion.identity);
		}
	}
	
	private void activeKnock ()
	{
		iAnimation.CrossFade ("Knockback", 0.1f);
		
		aiEvent = AIEvent.Knock;
		aiCounter = iAnimation ["Knockback"].length;
		
		Vector3 turnDir = (player.position - iTransform.position);			
			iTransform.rotation = Quaternion.LookRotation (new Vector3 (turnDir.x, 0f, turnDir.z), Vector3.up);

			// Integer speed of 6 to 9, scaled by the player's forward x, so the enemy is pushed
			// the way the player faces.
			velocity.x = Random.Range (6, 10) * player.forward.x;

		GlobalVar.cam.SendMessage ("messageChakeMid", 0.1f);
	}
	
	private IEnumerator StartEmit (ParticleEmitter emit)
	{
		emit.emit = true;
		// Emits for maxEnergy seconds, the longest particle lifetime, then stops.
		yield return new WaitForSeconds (emit.maxEnergy);
		emit.emit = false;
	}
	
	private void initEffectAtk () {
		
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		renEffectAtk = new Renderer[effectAtk.Length];
		
		for(int i = 0; i < effectAtk.Length; i++) {
			renEffectAtk[i] = effectAtk[i].renderer;
		}
		
		for(int k = 0; k < alphaValue.Length; k++) {
			activeEffectAtkIsUse[k] = false;
			alphaValue[k] = 0;
			fadeOut[k] = false;
			renEffectAtk[k].enabled = false;
			// Each effect starts hidden, fully transparent and blue.
			effectAtkColor[k] = new Color(0, 0, 1f);
		}
	}
	
	private void updateEffectAtk () {
		
		for(int i = 0; i < alphaValue.Length; i++) {
			
			if(activeEffectAtkIsUse[i] == true) {
			
				if(fadeOut[i] == false) {
				
					// Fade-in raises alpha by 4 per second while blending toward (0.5, 0.5, 0.25);
					// once alpha passes 0.5 (about 0.125 s) it switches to fading out.
					if(alphaValue[i] <= 0.5f) {
						
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(0.5f, 0.5f, 0.25f), Time.deltaTime * 15);	

						alphaValue[i] += Time.deltaTime * 4;
					}
					
					else {
						fadeOut[i] = true;
					}
				}
				
				else {
					// Fade-out lowers alpha by 1 per second back toward blue (about 0.5 s), then
					// hides the renderer and frees the slot.
					if(alphaValue[i] >= 0f) {
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(0, 0, 1f), Time.deltaTime * 10);

						alphaValue[i] -= Time.deltaTime * 1f;
					}
					
					else {
						alphaValue[i] = 0;
						renEffectAtk[i].enabled = false;
						activeEffectAtkIsUse[i] = false;
						fadeOut[i] = false;
					}
				}
			}

			// Writes the colour every frame, even for inactive effects.
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r, effectAtkColor[i].g, effectAtkColor[i].b, alphaValue[i]);
		}
	}
	
	/// <summary>
	/// Called every frame inside the Atk2 window; clearing fadeOut each time holds the effect near
	/// peak alpha until the window closes.
	/// </summary>
	private void activeEffectAtk(int indexEffectAtk) {
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}
	
	// Sound System
	private IEnumerator playSoundShot(AudioClip soundClip, float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		
		// Plays at the world origin at the global volume, not at the enemy's position.
		AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
	
	private void updateSoundPlay() {
		
		if(iAnimation.IsPlaying("Stepforward") == true) {
			
			// Adds deltaTime times the clip speed and wraps to 0 when it reaches the clip length
			// divided by the speed.
			aniTimeWalk += Time.deltaTime * iAnimation["Stepforward"].speed;
			
			if(aniTimeWalk >= (iAnimation["Stepforward"].length / iAnimation["Stepforward"].speed)) {
				aniTimeWalk = 0;
			}
		}
		
		else if(iAnimation.IsPlaying("Stepbackward") == true) {
			
			aniTimeWalk += Time.deltaTime * iAnimation["Stepbackward"].speed;
			
			if(aniTimeWalk >= (iAnimation["Stepbackward"].length / iAnimation["Stepbackward"].speed)) {
				aniTimeWalk = 0;
			}
		}
		
		if(aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade) {
			
			if(iAnimation.IsPlaying("Stepforward") == true && iAnimation.IsPlaying("Spawn") == false && iAnimation.IsPlaying("Idle") == false) {
				
				// Footsteps fall at two points in the cycle (1/12 to 2/12 and 8/12 to 9/12);
				// isPlaySoundWalk allows one play per window.
				if((aniTimeWalk >= 1f / 12 && aniTimeWalk <= (2f / 12)) || (aniTimeWalk >= (8f / 12) && aniTimeWalk <= (9f / 12))) {
						if(isPlaySoundWalk == false) {
						isPlaySoundWalk = true;
						audio.Play();
					}
				}
				
				else {
					isPlaySoundWalk = false;
				}
			}
			
			else if(iAnimation.IsPlaying("Stepbackward") == true && iAnimation.IsPlaying("Spawn") == false && iAnimation.IsPlaying("Idle") == false) {
				
				// Backward steps use the same two windows shifted by half a twelfth.
				if((aniTimeWalk >= 1.5f / 12 && aniTimeWalk <= (2.5f / 12)) || (aniTimeWalk >= (8.5f / 12) && aniTimeWalk <= (9.5f / 12))) {
						if(isPlaySoundWalk == false) {
						isPlaySoundWalk = true;
						audio.Play();
					}
				}
				
				else {
					isPlaySoundWalk = false;
				}
			}
		}
	}
}
