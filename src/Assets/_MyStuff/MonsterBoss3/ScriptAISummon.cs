/*
 * Drives a summoned melee minion as a timed state machine run from Update: cooldownUpdate counts
 * aiCounter down, then aiUpdate runs the current state's behaviour and, once the counter expires,
 * picks the next state and its duration. FixedUpdate applies only the x part of the shared
 * velocity field to the rigidbody, so movement stays on one axis while height comes from physics.
 * Attack hitboxes are parked far above the scene except during timed windows of the attack clips.
 * Player hits arrive through OnTriggerEnter and the damage messages, and death notifies the
 * camera, GlobalVar.init and the boss object.
 */
using UnityEngine;
using System.Collections;

public class ScriptAISummon : MonoBehaviour {
	public Transform boundAtk1;
	public Transform boundAtk2;
	private Vector3 tmpBound1Pos;
	private Vector3 tmpBound2Pos;
	public Renderer[] matRenderer;
	private bool isBlendColorStop;
	public ParticleEmitter effectDam;
	/// <summary>
	/// Scaled by GlobalVar.monsterHpMutiply in Start; a multiplier of 1.5 gives 150.
	/// </summary>
	private float hp = 100f;
	private float atkDamage = 6f;
	/// <summary>
	/// aiEvent starts at Intro, the enum's first value, so after this 0.5 s the minion moves to
	/// Stay, which then plays Spawn.
	/// </summary>
	private float aiCounter = .5f;
	/// <summary>
	/// Distance at which Chase stops moving and attacks; rerolled to 1.5 or 3 when Stay picks Chase
	/// within 3 units.
	/// </summary>
	private float rangeAtk = 1.5f;
	private AIEvent aiEvent;
	private bool isAiNext;
	private float distance;
	private Transform player;
	private float countKrapib;
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	private Vector3 velocity = Vector3.zero;
	private float isRunSpeed = 2.5f;
	private float isWalkSpeed = 2.5f;
	public GameObject textShowDamage;
	private Transform boss;
	private Vector3[] path;
	private bool isIntro;
	/// <summary>
	/// Seconds since the last accepted trigger hit; hits under 0.05 s apart are ignored.
	/// </summary>
	private float countReciveDamaeAgin;
	/// <summary>
	/// Names the attack clip whose timings useBoundAtkCounterTime reads; set by useAtk.
	/// </summary>
	private string useAtkAniName = string.Empty;
	private bool isDie;

	public Transform[] effectAtk;
	private Renderer[] renEffectAtk;
	/// <summary>
	/// These parallel arrays are indexed like effectAtk and sized in initEffectAtk.
	/// </summary>
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;
	private bool[] fadeOut;
	private Color[] effectAtkColor;
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	private bool isPlaySoundWalk;
	/// <summary>
	/// Play time of the current locomotion clip, used to place footstep sounds.
	/// </summary>
	private float aniTimeWalk;

	void InitPerformance () {
		iTransform = gameObject.transform;	// rather than calling the built in .transform or .rigidbody, we simply link up to a cached version.
		iRigidbody = gameObject.rigidbody;
		iAnimation = gameObject.animation;
	}
	void setupPath () {
		path = iTweenPath.GetPath(GlobalVar.usePathName);
	}
	void Awake () {
		InitPerformance ();
		setupPath ();
		foreach(Renderer r in matRenderer) {
			// Hidden until Stay plays Spawn and enables them again.
			r.enabled = false;
		}
	}

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		// Rest positions are saved before the hitboxes are parked, so attack windows can restore
		// them.
		tmpBound1Pos = boundAtk1.localPosition;
		tmpBound2Pos = boundAtk2.localPosition;
		// Moving a hitbox 1000 units up keeps it out of contact with the player between attack
		// windows.
		boundAtk1.position = Vector3.up * 1000;
		boundAtk2.position = Vector3.up * 1000;
		animationSetup ();
		hp = hp * GlobalVar.monsterHpMutiply;
		// Relies on the boss being an instantiated copy, whose name Unity suffixes with "(Clone)".
		boss = GameObject.Find("MonsterBoss3(Clone)").transform;
		initEffectAtk ();
	}
	void animationSetup () {
		// Attack, hit, death and spawn clips sit on layer 1 so they override the layer-0 clips
		// Idle, Stepforward, Stepbackward and Run while playing.
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Hit"].layer = 1;
		iAnimation["Knockback"].layer = 1;
		iAnimation["Knockback"].speed = 1.5f;
		iAnimation["Death"].layer = 1;
		iAnimation["Spawn"].layer = 1;
	}
	void Update () {
		countReciveDamaeAgin += Time.deltaTime;
		// Heights are flattened to 0, so only horizontal separation counts toward attack range.
		distance = Vector3.Distance(new Vector3(iTransform.position.x, 0, iTransform.position.z)
		                            , new Vector3(player.position.x, 0, player.position.z));
		cooldownUpdate ();
		aiUpdate ();
		// While in Knock the tint is set back to red every 0.25 s, and the blend below eases it
		// out again, giving a flashing effect.
		if (aiEvent == AIEvent.Knock) {
			countKrapib += Time.deltaTime;
			if (countKrapib > .25f) {
				foreach(Renderer r in matRenderer) {
					r.material.color = Color.red;
				}
				countKrapib = 0;
			}
		}
		// Eases the hit tint toward white at rate 10 per second; it stops once the first
		// renderer's red channel is 0.05 or less, and a new hit clears isBlendColorStop to restart
		// it.
		if (aiEvent != AIEvent.Die && !isBlendColorStop) {
			if (matRenderer[0].material.color.r > .05f) {
				foreach(Renderer r in matRenderer) {
					r.material.color = Color.Lerp(r.material.color, Color.white, Time.deltaTime * 10);
				}
			} else {
				isBlendColorStop = true;
			}
		}
		updateEffectAtk ();
		if (GlobalVar.soundVolume > 0) updateSoundPlay ();
	}
	void FixedUpdate () {
		// Outside the self-driven movement states, horizontal speed decays by 0.5 per physics
		// step, so a lunge of 4 stops after 8 steps.
		if (aiEvent != AIEvent.Chase
		    && aiEvent != AIEvent.Evade
		    && aiEvent != AIEvent.MoveToCenter) {
			if (velocity.x > 0) {
				velocity.x -= .5f;
				if (velocity.x < 0) velocity.x = 0;
			} else if (velocity.x < 0) {
				velocity.x += .5f;
				if (velocity.x > 0) velocity.x = 0;
			}
		}
		// z is forced to 0 and y is left to gravity, so only velocity.x moves the minion.
		iRigidbody.velocity = new Vector3(velocity.x, iRigidbody.velocity.y, 0);
	}
	void cooldownUpdate () {
		// The counter must drop strictly below 0 to fire; activeDie sets it to exactly 0, so Die
		// never hands off to another state.
		if (!isAiNext && aiCounter > 0) {
			aiCounter -= Time.deltaTime;
			if (aiCounter < 0) {
				aiCounter = 0;
				isAiNext = true;
			}
		}
	}
	void aiUpdate () {
		switch (aiEvent) {
		case AIEvent.Intro :
			aiIntro ();
			break;
		case AIEvent.Stay :
			aiStay ();
			break;
		case AIEvent.Chase :
			aiChase ();
			break;
		case AIEvent.Evade :
			aiEvade ();
			break;
		case AIEvent.Atk :
			aiAtk ();
			break;
		case AIEvent.Dam :
			aiDam ();
			break;
		case AIEvent.Knock :
			aiKnock ();
			break;
		case AIEvent.Die :
			aiDie ();
			break;
		case AIEvent.MoveToCenter :
			aiMoveToCenter ();
			break;
		}
		// Transitions run only on the frame the counter expires; Chase gets no counter here and is
		// left by aiChase when it attacks or evades.
		if (isAiNext) {
			isAiNext = false;
			if (aiEvent == AIEvent.Intro) {
				aiEvent = AIEvent.Stay;
				aiCounter = .1f;
			} else if (aiEvent == AIEvent.Stay) {
				// The first Stay after the opening countdown performs the spawn: it reveals the
				// renderers and returns to Intro for the length of Spawn before real behaviour
				// starts.
				if (isIntro) {
					// Int Random.Range excludes its upper bound, so Random.Range(1, 3) is 1 or 2,
					// a 50/50 choice here and below; beyond 3 units rangeAtk keeps its previous
					// value.
					if (distance < .25f) {
						aiEvent = AIEvent.Evade;
						aiCounter = Random.Range(.5f, 1.5f);
					} else {
						aiEvent = AIEvent.Chase;
						if (distance <= 3f) {
							if (Random.Range(1, 3) == 1) {
								rangeAtk = 1.5f;
							} else {
								rangeAtk = 3;
							}
						}
					}
				} else {
					aiEvent = AIEvent.Intro;
					aiCounter = iAnimation["Spawn"].length;
					iAnimation.Play("Spawn");
					foreach(Renderer r in matRenderer) {
						r.enabled = true;
					}
					isIntro = true;
				}
			} else if (aiEvent == AIEvent.Dam) {
				if (Random.Range(1, 3) == 1) {
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(.25f, 1.5f);
				} else {
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(.1f, .25f);
				}
			} else if (aiEvent == AIEvent.Evade) {
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(.5f, 1);
			} else if (aiEvent == AIEvent.Atk) {
				if (Random.Range(1, 3) == 1) {
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(.25f, 1.5f);
				} else {
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(.25f, .5f);
				}
			} else if (aiEvent == AIEvent.Knock) {
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(.5f, 1);
			} else if (aiEvent == AIEvent.MoveToCenter) {
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(.25f, .5f);
			}
		}
		// Runs after the transitions, so leaving the arena bounds overrides any state just chosen
		// except Die, Knock and Stay.
		aiOutOfRange ();
		// While the player is dead the counter is reset to 5 every frame, so the minion never
		// leaves Stay.
		if (GlobalVar.hp <= 0 && aiEvent != AIEvent.Die) {
			aiEvent = AIEvent.Stay;
			aiCounter = 5;
		}
	}
	void aiIntro () {
	}
	void aiStay () {
		Vector3 direction = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation
		                                      , Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up)
		                                      , Time.deltaTime * 5);
		if (!iAnimation.IsPlaying("Idle"))
			iAnimation.CrossFade("Idle");
		// Stay, Dam, Knock and Die each park both hitboxes, so a window cut short by a hit or by
		// death cannot leave one live.
		boundAtk1.position = Vector3.up * 1000;
		boundAtk2.position = Vector3.up * 1000;
	}
	void aiChase () {
		// Out of range it turns toward the player and eases velocity.x toward forward speed; both
		// speeds are 2.5, but within 1 unit of range the ease rate rises from 2.5 to 10 per
		// second.
		if (distance > rangeAtk) {
			Vector3 direction = player.position - iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation
			                                      , Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up)
			                                      , Time.deltaTime * 5);
			if (distance > rangeAtk + 1) {
				velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isRunSpeed, Time.deltaTime * isRunSpeed);
			} else {
				velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isWalkSpeed, Time.deltaTime * isWalkSpeed * 4);
			}
		} else {
			Vector3 direction = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up);
			// Random.Range(1, 10) gives 1..9, so 8 in 9 tries attack; at 1.5 or closer Atk1 is
			// picked 3 times in 4, farther out Atk2 is, and the rest evade.
			if (Random.Range(1, 10) > 1) {
				if (distance <= 1.5f) {
					if (Random.Range(1, 5) > 1) {
						useAtk(1);
					} else {
						useAtk(2);
					}
				} else {
					if (Random.Range(1, 5) > 1) {
						useAtk(2);
					} else {
						useAtk(1);
					}
				}
			} else {
				aiEvent = AIEvent.Evade;
				aiCounter = Random.Range(.5f, 1.5f);
			}
		}
		if (!iAnimation.IsPlaying("Stepforward")) {
			iAnimation["Stepforward"].speed = 1f;
			iAnimation.CrossFade("Stepforward");
		}
	}
	void aiEvade () {
		Vector3 direction = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation
		                                      , Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up)
		                                      , Time.deltaTime * 5);
		// Backs away at 2.5 / 1.25 = 2 units per second while still turning to face the player.
		velocity.x = Mathf.Lerp(velocity.x, -iTransform.forward.x * (isWalkSpeed / 1.25f), Time.deltaTime * isWalkSpeed * 4);
		if (!iAnimation.IsPlaying("Stepbackward"))
			iAnimation.CrossFade("Stepbackward");
	}
	void aiAtk () {
		if (!iAnimation.IsPlaying("Idle"))
			iAnimation.CrossFade("Idle");
		useBoundAtkCounterTime ();
	}
	void aiDam () {
		boundAtk1.position = Vector3.up * 1000;
		boundAtk2.position = Vector3.up * 1000;
	}
	void aiKnock () {
		boundAtk1.position = Vector3.up * 1000;
		boundAtk2.position = Vector3.up * 1000;
	}
	void aiDie () {
		if (!isBlendColorStop) {
			if (matRenderer[0].material.color.r > Color.gray.r) {
				foreach(Renderer r in matRenderer) {
					r.material.color = Color.Lerp(r.material.color, Color.gray, Time.deltaTime);
				}
			} else {
				foreach(Renderer r in matRenderer) {
					r.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}
		}
		boundAtk1.position = Vector3.up * 1000;
		boundAtk2.position = Vector3.up * 1000;
	}
	void aiMoveToCenter () {
		// Target is path[i1] - (path[i1] - path[i0]) / 2, the midpoint of the two fight-mode path
		// points; with x of 0 and 10 the minion runs toward x = 5 at speed 5.
		Vector3 direction = path[GlobalVar.indexPathFightMode[1]] - (path[GlobalVar.indexPathFightMode[1]] - path[GlobalVar.indexPathFightMode[0]]) / 2 - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation
		                                      , Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up)
		                                      , Time.deltaTime * 5);
		velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isRunSpeed * 2f, Time.deltaTime * isRunSpeed);
		if (!iAnimation.IsPlaying("Run")) {
			iAnimation["Run"].speed = 1f;
			iAnimation.CrossFade("Run");
		}
	}
	void aiOutOfRange () {
		if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Stay) {
			// Point indexPathFightMode[0] is taken as the left bound and indexPathFightMode[1] as
			// the right, so the first must have the smaller x.
			if (iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x
			    || iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x) {
				aiEvent = AIEvent.MoveToCenter;
				// This repeats every frame while out of bounds, rerolling the counter, so
				// MoveToCenter lasts until the minion is back inside.
				aiCounter = Random.Range(.1f, 1);
			}
		}
	}
	void useAtk (int i) {
		string atk = string.Empty;
		if (i == 1) {
			atk = "Atk1";
			// Atk1 sounds twice, the first at about 0.417 s, the start of its first hit window.
			StartCoroutine(playSoundShot(sf_atk[0], .41666666f * 1));
			StartCoroutine(playSoundShot(sf_atk[0], 1f));
		} else if (i == 2) {
			atk = "Atk2";
			StartCoroutine(playSoundShot(sf_atk[1], .33333334f * 1));
		}
		iAnimation.CrossFade(atk, .1f);
		aiEvent = AIEvent.Atk;
		// The state lasts one second beyond the clip before the 50/50 Evade-or-Stay transition.
		aiCounter = iAnimation[atk].length + 1;
		useAtkAniName = atk;
	}
	/// <summary>
	/// Called every frame in Atk; inside a window it restores the hitbox, holds the lunge speed (4
	/// for Atk1, 8 for Atk2) and keeps the effect active. Atk1 windows are 0.417 to 0.5 s and 0.833
	/// + 0.917 - 0.833 = 0.917 to 1.0 s; the Atk2 window is 0.333 - 0.083 = 0.25 to 0.375 s.
	/// </summary>
	void useBoundAtkCounterTime () {
		if (useAtkAniName == "Atk1") {
			if (iAnimation[useAtkAniName].time >= .41666666f && iAnimation[useAtkAniName].time <= .5f) {
				boundAtk1.localPosition = tmpBound1Pos;
				velocity.x = iTransform.forward.x * 4;
				activeEffectAtk(0);
			} else if (iAnimation[useAtkAniName].time >= .41666666f * 2 + .91666674f - .83333337f
			           && iAnimation[useAtkAniName].time <= .41666666f * 2 + 1 - .83333337f) {
				boundAtk1.localPosition = tmpBound1Pos;
				velocity.x = iTransform.forward.x * 4;
				activeEffectAtk(1);
			} else {
				boundAtk1.position = Vector3.up * 1000;
			}
		} else if (useAtkAniName == "Atk2") {
			if (iAnimation[useAtkAniName].time >= .33333334f * 1 - .08333334f
			    && iAnimation[useAtkAniName].time <= .33333334f * 1 + .04166667f) {
				boundAtk2.localPosition = tmpBound2Pos;
				velocity.x = iTransform.forward.x * 8;
				activeEffectAtk(2);
			} else {
				boundAtk2.position = Vector3.up * 1000;
			}
		}
	}
	void OnTriggerEnter (Collider hit) {
		// Touching CheckDownFall kills the minion regardless of state.
		if (hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > .05f) {
			countReciveDamaeAgin = 0;
			activeDie ();
		}
		// Player hits are ignored while dying, staggered, spawning, or within 0.05 s of the
		// previous accepted hit.
		if (aiEvent != AIEvent.Die
		    && aiEvent != AIEvent.Knock
		    && aiEvent != AIEvent.Dam
		    && aiEvent != AIEvent.Intro
		    && countReciveDamaeAgin > .05f) {
			countReciveDamaeAgin = 0;
			if (hit.collider.tag == "BoundPlayerAtk") {
				foreach(Renderer r in matRenderer) {
					r.material.color = Color.red;
					isBlendColorStop = false;
				}
				if (aiEvent != AIEvent.MoveToCenter) {
					// Stagger chance grows with GlobalVar.atkLevel: Random.Range(1, 10) gives
					// 1..9, so level 0 staggers 1 time in 9 and level 2 3 in 9, while the push
					// back always applies outside MoveToCenter.
					if (Random.Range(1, 10) <= GlobalVar.atkLevel + 1) {
						aiEvent = AIEvent.Dam;
						aiCounter = .01f;
						iAnimation.Stop("Hit");
						iAnimation.Play("Hit");
					}
					velocity = hit.transform.parent.forward * 2.5f;
				}
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				hit.transform.parent.transform.SendMessage("messageSendDamage", gameObject);
				
			} else if (hit.collider.tag == "BoundPlayerAtkOut") {
				foreach(Renderer r in matRenderer) {
					r.material.color = Color.red;
					isBlendColorStop = false;
				}
				if (aiEvent != AIEvent.MoveToCenter) {
					aiEvent = AIEvent.Dam;
					aiCounter = .01f;
					iAnimation.Stop("Hit");
					iAnimation.Play("Hit");
					velocity = hit.transform.parent.forward * 2.5f;
				}
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				// This tag always staggers outside MoveToCenter, reports to the hitbox itself
				// rather than its parent, and counts toward the combo.
				hit.transform.SendMessage("messageSendDamage", gameObject);
				GlobalVar.plusCombo ();
			}
		}
	}
	void messageGetDamage (float damage) {
		// The hp guard turns hits after death into no-ops; the damage text shows the truncated
		// integer, so 7.8 shows "7".
		if (hp > 0) {
			hp -= damage;
			if (hp <= 0) activeDie ();
			GlobalVar.cam.SendMessage("messageChakeMin", .1f);
			GameObject showDamage = (GameObject)Instantiate(textShowDamage
			                                                , iTransform.position + Vector3.up
			                                                , Quaternion.identity);
			showDamage.SendMessage("setText", ((int)damage).ToString());
			showDamage.SendMessage("setColor", Color.yellow);
		}
	}
	void messageGetDamageKnock (float damage) {
		if (hp > 0) {
			hp -= damage;
			// Unlike messageGetDamage there is no camera shake; a surviving hit starts the Hit
			// stagger through activeKnock, and the text is orange and slightly larger.
			if (hp <= 0) {
				activeDie ();
			} else {
				activeKnock ();
			}
			GameObject showDamage = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			showDamage.SendMessage("setText", ((int)damage).ToString());
			showDamage.SendMessage("setColor", new Color(1, .5f, 0, 1));
			showDamage.transform.localScale += Vector3.one * .05f;
		}
	}
	void messageSendDamage () {
		// Damage follows the playing attack clip: Atk1 deals 6 + (-1..1) = 5..7, Atk2 deals 9 +
		// (-1..1) = 8..10 through the knock message, and with neither playing nothing is sent.
		if (iAnimation.IsPlaying("Atk1")) {
			player.SendMessage("messageGetDamage", atkDamage + Random.Range(-1, 2));
		} else if (iAnimation.IsPlaying("Atk2")) {
			player.SendMessage("messageGetDamageKnock", atkDamage * 1.5f + Random.Range(-1, 2));
		}
	}
	void activeDie () {
		// isDie makes this run once even if a fall and a hit both trigger it.
		if (!isDie) {
			isDie = true;
			iAnimation.Stop();
			iAnimation.CrossFade("Death", .1f);
			aiEvent = AIEvent.Die;
			aiCounter = 0;
			Vector3 direction = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z), Vector3.up);
			velocity.y = 5;
			velocity.x = 10 * player.forward.x;
			GlobalVar.cam.SendMessage("messageChakeMid", .1f);
			GlobalVar.init.SendMessage ("messageDie");
			Destroy(gameObject, 3.5f);
			boss.SendMessage ("summonDie");
			StartCoroutine(playSoundShot(sf_die, 0));
		}
	}
	void activeKnock () {
		// Uses Dam with a 0.01 s counter, so aiUpdate moves on within a few frames (50/50 Evade or
		// Stay) while Hit keeps playing on layer 1.
		aiEvent = AIEvent.Dam;
		aiCounter = .01f;
		iAnimation.Stop("Hit");
		iAnimation.Play("Hit");
	}
	IEnumerator StartEmit (ParticleEmitter emit) {
		emit.emit = true;
		// Particles emit for the emitter's maxEnergy seconds, then stop.
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit = false;
	}
	enum AIEvent {
		Intro,
		Stay,
		Chase,
		Evade,
		Atk,
		Dam,
		Knock,
		Die,
		MoveToCenter
	}

	void initEffectAtk () {
		// Effects start hidden, blue and fully transparent.
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		renEffectAtk = new Renderer[effectAtk.Length];
		for (int i = 0; i < effectAtk.Length; i++) {
			renEffectAtk[i] = effectAtk[i].renderer;
		}
		for (int i = 0; i < alphaValue.Length; i++) {
			activeEffectAtkIsUse[i] = false;
			alphaValue[i] = 0;
			fadeOut[i] = false;
			renEffectAtk[i].enabled = false;
			effectAtkColor[i] = Color.blue;
		}
	}
	void updateEffectAtk () {
		// Each active effect fades in at 4 alpha per second to just over 0.5, about 0.13 s,
		// tinting toward (0.5, 0.5, 0.25); it then fades out at 1 per second toward blue and hides
		// once alpha drops below 0.
		for (int i = 0; i < alphaValue.Length; i++) {
			if (activeEffectAtkIsUse[i]) {
				if (!fadeOut[i]) {
					if (alphaValue[i] <= .5f) {
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(.5f, .5f, .25f), Time.deltaTime * 15);
						alphaValue[i] += Time.deltaTime * 4;
					} else {
						fadeOut[i] = true;
					}
				} else {
					if (alphaValue[i] >= 0) {
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], Color.blue, Time.deltaTime * 10);
						alphaValue[i] -= Time.deltaTime * 1;
					} else {
						alphaValue[i] = 0;
						renEffectAtk[i].enabled = false;
						activeEffectAtkIsUse[i] = false;
						fadeOut[i] = false;
					}
				}
			}
			// The colour is written every frame even for idle effects, holding their alpha at 0.
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r, effectAtkColor[i].g, effectAtkColor[i].b, alphaValue[i]);
		}
	}
	void activeEffectAtk (int indexEffectAtk) {
		// Clearing fadeOut restarts the fade-in from the current alpha.
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}

	IEnumerator playSoundShot (AudioClip soundClip, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		// Played at world origin, not at the minion, at the global sound volume.
		AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
	void updateSoundPlay () {
		// aniTimeWalk follows the playing locomotion clip and wraps at length / speed; a 1 s clip
		// at speed 1 wraps after 1 s.
		if (iAnimation.IsPlaying("Run")) {
			aniTimeWalk += Time.deltaTime * iAnimation["Run"].speed;
			if (aniTimeWalk >= iAnimation["Run"].length / iAnimation["Run"].speed) aniTimeWalk = 0;
		} else if (iAnimation.IsPlaying("Stepforward")) {
			aniTimeWalk += Time.deltaTime * iAnimation["Stepforward"].speed;
			if (aniTimeWalk >= iAnimation["Stepforward"].length / iAnimation["Stepforward"].speed) aniTimeWalk = 0;
		} else if (iAnimation.IsPlaying("Stepbackward")) {
			aniTimeWalk += Time.deltaTime * iAnimation["Stepbackward"].speed;
			if (aniTimeWalk >= iAnimation["Stepbackward"].length / iAnimation["Stepbackward"].speed) aniTimeWalk = 0;
		}
		// Footsteps sound only in Chase or Evade, once per entry into each clip's time windows;
		// isPlaySoundWalk blocks repeats within the same window.
		if (aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade) {
			if (iAnimation.IsPlaying("Run")
			    && !iAnimation.IsPlaying("Spawn")
			    && !iAnimation.IsPlaying("Idle")) {
				if ((aniTimeWalk >= .041666668f && aniTimeWalk <= .125f) || (aniTimeWalk >= .5f && aniTimeWalk <= .5833333f)) {
					if (!isPlaySoundWalk) {
						isPlaySoundWalk = true;
						audio.Play();
					}
				} else {
					isPlaySoundWalk = false;
				}
			} else if (iAnimation.IsPlaying("Stepforward")
			           && !iAnimation.IsPlaying("Spawn")
			           && !iAnimation.IsPlaying("Idle")) {
				if ((aniTimeWalk >= .083333336f && aniTimeWalk <= .16666667f) || (aniTimeWalk >= .6666667f && aniTimeWalk <= .75f)) {
					if (!isPlaySoundWalk) {
						isPlaySoundWalk = true;
						audio.Play();
					}
				} else {
					isPlaySoundWalk = false;
				}
			} else if (iAnimation.IsPlaying("Stepbackward")
			           && !iAnimation.IsPlaying("Spawn")
			           && !iAnimation.IsPlaying("Idle")) {
				if ((aniTimeWalk >= .29166666f && aniTimeWalk <= .375f) || (aniTimeWalk >= .8333333f && aniTimeWalk <= .9166667f)) {
					if (!isPlaySoundWalk) {
						isPlaySoundWalk = true;
						audio.Play();
					}
				} else {
					isPlaySoundWalk = false;
				}
			}
		}
	}
}
