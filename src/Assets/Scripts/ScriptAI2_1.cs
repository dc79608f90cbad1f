/*
 * Drives one melee and knife-throwing enemy as a timed state machine. Each frame Update measures
 * the flat distance to the Player-tagged object, counts down aiCounter, runs the handler for the
 * current AIEvent and, once the countdown ends, picks the next state. Movement is kept to the x
 * axis: handlers write velocity.x and FixedUpdate copies it to the rigidbody with z forced to
 * zero. Attack hitboxes sit parked high above the scene and return to their stored local positions
 * only during set windows of the attack animations. Player hits arrive through trigger entry and
 * SendMessage handlers that set Dam, Knock, HpLose or Die, and death pays out experience, coins
 * and a persisted kill count.
 */
using UnityEngine;
using System.Collections;


public class ScriptAI2_1 : MonoBehaviour
{
	/// <summary>
	/// Attack hitboxes for Atk2 and Atk3. Start stores their local positions so
	/// useBoundAtkCounterTime can put them back after they have been parked at world height 1000.
	/// </summary>
	public Transform boundAtk2;
	public Transform boundAtk3;
	public GameObject knifeThrow;
	private Vector3 tmpBound2Pos;
	private Vector3 tmpBound3Pos;
	/// <summary>
	/// Every renderer is tinted on hits, but only the first one's red channel decides when blending
	/// stops, so this array needs at least one entry.
	/// </summary>
	public Renderer[] matRenderer;
	private bool isBlendColorStop;
	public ParticleEmitter effectDam;
	private enum AIEvent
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
	private AIEvent aiEvent;
	/// <summary>
	/// Set by cooldownUpdate when aiCounter runs out, and consumed by aiUpdate to make exactly one
	/// state transition.
	/// </summary>
	private bool isAiNext;
	private float distance;
	private Transform player;
	private float countKrapib;
	public GameObject money;
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	public GameObject textShowDamage;
	private Vector3[] path;
	public ParticleSystem parHpLose;
	private bool isThrow;
	private float countReciveDamaeAgin;
	private bool isHpLose;
	private bool isDie;
	public Transform[] effectAtk;
	private Renderer[] renEffectAtk;
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;
	private bool[] fadeOut;
	private Color[] effectAtkColor;
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	private bool isPlaySoundWalk;
	private float aniTimeWalk;

	/// <summary>
	/// Base value; Start multiplies it by GlobalVar.monsterHpMutiply, so a multiplier of 1.5 gives
	/// 90.
	/// </summary>
	private float hp = 60;

	private float atkDamage = 5;

	private int exp = 4;
	/// <summary>
	/// Starting at 1 delays the first decision out of Stay by one second.
	/// </summary>
	private float aiCounter = 1;
	/// <summary>
	/// Rerolled on every move from Stay to Chase; aiChase attacks once the distance falls to this
	/// value.
	/// </summary>
	private float rangeAtk = 2;
	/// <summary>
	/// Only x reaches the rigidbody. The moving states blend it toward a target, and FixedUpdate
	/// decays it in every other state.
	/// </summary>
	private Vector3 velocity = Vector3.zero;

	private float isRunSpeed = 4;
	private float isWalkSpeed = 1.5f;
	private string useAtkAniName = string.Empty;

	void InitPerformance ()
	{
		this.iTransform = base.gameObject.transform;
		this.iRigidbody = base.gameObject.rigidbody;
		this.iAnimation = base.gameObject.animation;
	}

	private void setupPath ()
	{
		this.path = iTweenPath.GetPath (GlobalVar.usePathName);
	}
	/// <summary>
	/// The path is loaded here because aiMoveToCenter and aiOutOfRange index it every frame with
	/// GlobalVar.indexPathFightMode.
	/// </summary>
	void Awake ()
	{
		this.InitPerformance ();
		this.setupPath ();
	}

	private void Start ()
	{
		// This needs an object tagged Player; with none, FindGameObjectWithTag returns null and
		// reading .transform throws.
		this.player = GameObject.FindGameObjectWithTag ("Player").transform;
		this.tmpBound2Pos = this.boundAtk2.localPosition;
		this.tmpBound3Pos = this.boundAtk3.localPosition;
		this.animationSetup ();
		this.hp *= GlobalVar.monsterHpMutiply;
		this.initEffectAtk ();
	}

	/// <summary>
	/// Putting the attacks, hit, knockback and death on layer 1 lets them override Idle and Run,
	/// which stay on layer 0.
	/// </summary>
	private void animationSetup ()
	{
		this.iAnimation ["Atk1"].layer = 1;
		this.iAnimation ["Atk2"].layer = 1;
		this.iAnimation ["Atk3"].layer = 1;
		this.iAnimation ["Hit"].layer = 1;
		this.iAnimation ["KnockBack"].layer = 1;
		this.iAnimation ["Death"].layer = 1;
	}
	private void Update ()
	{
		// Time since the last accepted hit. Both hit paths compare it against a small gate to
		// ignore repeats within a few frames.
		this.countReciveDamaeAgin += Time.deltaTime;
		// Height is dropped, so jumping or falling does not change the attack-range checks.
		this.distance = Vector3.Distance (new Vector3 (this.iTransform.position.x, 0, this.iTransform.position.z), new Vector3 (this.player.position.x, 0, this.player.position.z));
		this.cooldownUpdate ();
		this.aiUpdate ();
		// While knocked back, the renderers flash red every 0.25 s, and the blend below eases them
		// back between flashes.
		if (this.aiEvent == AIEvent.Knock) {
			this.countKrapib += Time.deltaTime;
			if (this.countKrapib > 0.25f) {
				foreach (Renderer matRenderer in this.matRenderer) {
					matRenderer.material.color = Color.red;
				}
				this.countKrapib = 0;
			}
		}
		// Hits clear isBlendColorStop to restart this blend. In Die the blend here is skipped and
		// aiDie blends toward gray instead.
		if (this.aiEvent != AIEvent.Die && !this.isBlendColorStop) {
			if (this.matRenderer [0].material.color.r > 0.05f) {
				foreach (Renderer matRenderer in this.matRenderer) {
					matRenderer.material.color = Color.Lerp (matRenderer.material.color, Color.white, Time.deltaTime * 10);
				}
			} else {
				this.isBlendColorStop = true;
			}
		}
		this.updateEffectAtk ();
		if (GlobalVar.soundVolume > 0) {
			this.updateSoundPlay ();
		}
	}
	/// <summary>
	/// Outside the three moving states, velocity.x shrinks by 0.5 per physics step without crossing
	/// zero. For example, 2.2 becomes 1.7, 1.2, 0.7, 0.2 and then 0.
	/// </summary>
	private void FixedUpdate ()
	{
		if (this.aiEvent != AIEvent.Chase && this.aiEvent != AIEvent.Evade && this.aiEvent != AIEvent.MoveToCenter) {
			if (this.velocity.x > 0) {
				this.velocity.x -= 0.5f;
				if (this.velocity.x < 0) {
					this.velocity.x = 0;
				}
			} else if (this.velocity.x < 0) {
				this.velocity.x += 0.5f;
				if (this.velocity.x > 0) {
					this.velocity.x = 0;
				}
			}
		}
		this.iRigidbody.velocity = new Vector3 (this.velocity.x, this.iRigidbody.velocity.y, 0);
	}
	/// <summary>
	/// The countdown runs only while no decision is pending and stops at zero. A state entered with
	/// aiCounter at 0 never times out: Chase after Stay and Die both work this way, so Chase ends
	/// only through aiChase itself.
	/// </summary>
	private void cooldownUpdate ()
	{
		if (!this.isAiNext && this.aiCounter > 0) {
			this.aiCounter -= Time.deltaTime;
			if (this.aiCounter < 0) {
				this.aiCounter = 0;
				this.isAiNext = true;
			}
		}
	}

	/// <summary>
	/// The state handler runs first, then the transition, then the range check and the player-death
	/// override. Each later step can overrule the one before it.
	/// </summary>
	private void aiUpdate ()
	{
		switch (this.aiEvent) {
		case AIEvent.Stay:
			this.aiStay ();
			break;
		case AIEvent.Chase:
			this.aiChase ();
			break;
		case AIEvent.Evade:
			this.aiEvade ();
			break;
		case AIEvent.Atk:
			this.aiAtk ();
			break;
		case AIEvent.Dam:
			this.aiDam ();
			break;
		case AIEvent.Knock:
			this.aiKnock ();
			break;
		case AIEvent.HpLose:
			this.aiHpLose ();
			break;
		case AIEvent.Die:
			this.aiDie ();
			break;
		case AIEvent.MoveToCenter:
			this.aiMoveToCenter ();
			break;
		}
		if (this.isAiNext) {
			this.isAiNext = false;
			if (this.aiEvent == AIEvent.Stay) {
				// Closer than 0.25 makes it back off; otherwise it chases. Random.Range(1,3)
				// yields 1 or 2, so rangeAtk is 1.5 half the time. Otherwise Random.Range(1,4)
				// gives 2 or 3, so rangeAtk is 2.5 with 1/3 chance overall, leaving 5 at 1/6.
				if (this.distance < 0.25f) {
					this.aiEvent = AIEvent.Evade;
					this.aiCounter = Random.Range (0.5f, 1.5f);
				} else {
					this.aiEvent = AIEvent.Chase;
					if (Random.Range (1, 3) == 1) {
						this.rangeAtk = 1.5f;
					} else if (Random.Range (1, 4) > 1) {
						this.rangeAtk = 2.5f;
					} else {
						this.rangeAtk = 5f;
					}
				}
			} else if (this.aiEvent == AIEvent.Dam) {
				// hp at or below zero after a hit leads to HpLose. Otherwise the roll splits
				// evenly between Evade and Stay.
				if (this.hp <= 0) {
					this.aiEvent = AIEvent.HpLose;
					this.aiCounter = 1.25f;
				} else if (Random.Range (1, 3) == 1) {
					this.aiEvent = AIEvent.Evade;
					this.aiCounter = Random.Range (0.25f, 1.5f);
				} else {
					this.aiEvent = AIEvent.Stay;
					this.aiCounter = Random.Range (0.1f, 0.25f);
				}
			} else if (this.aiEvent == AIEvent.Evade) {
				this.aiEvent = AIEvent.Stay;
				this.aiCounter = Random.Range (0.5f, 1f);
			} else if (this.aiEvent == AIEvent.Atk) {
				if (Random.Range (1, 3) == 1) {
					this.aiEvent = AIEvent.Evade;
					this.aiCounter = Random.Range (0.25f, 1.5f);
				} else {
					this.aiEvent = AIEvent.Stay;
					this.aiCounter = Random.Range (0.25f, 0.5f);
				}
			} else if (this.aiEvent == AIEvent.Knock) {
				this.aiEvent = AIEvent.Stay;
				this.aiCounter = Random.Range (0.5f, 1f);
			} else if (this.aiEvent == AIEvent.MoveToCenter) {
				this.aiEvent = AIEvent.Stay;
				this.aiCounter = Random.Range (0.25f, 0.5f);
			} else if (this.aiEvent == AIEvent.HpLose) {
				this.aiEvent = AIEvent.Stay;
				this.aiCounter = 0.01f;
				this.hp = 5;
				this.isHpLose = false;
				if (this.parHpLose.isPlaying) {
					this.parHpLose.Stop ();
				}
			}
		}
		// While GlobalVar.hp stays at or below zero, aiCounter is reset to 5 every frame, so the
		// enemy keeps idling.
		this.aiOutOfRange ();
		if (GlobalVar.hp <= 0 && this.aiEvent != AIEvent.Die) {
			this.aiEvent = AIEvent.Stay;
			this.aiCounter = 5;
		}
	}
	/// <summary>
	/// Turns smoothly toward the player, idles and keeps both hitboxes parked so a lingering box
	/// cannot land a hit.
	/// </summary>
	private void aiStay ()
	{
		Vector3 normalized = this.player.position - this.iTransform.position;
		this.iTransform.rotation = Quaternion.Lerp (this.iTransform.rotation, Quaternion.LookRotation (new Vector3 (normalized.x, 0, normalized.z), Vector3.up), Time.deltaTime * 5f);

		if (!this.iAnimation.IsPlaying ("Idle")) {
			this.iAnimation.CrossFade ("Idle");
		}
		this.boundAtk2.position = Vector3.up * 1000;
		this.boundAtk3.position = Vector3.up * 1000;
	}

	/// <summary>
	/// Speed depends on distance. With rangeAtk 2.5, a distance of 4 runs at up to 4, a distance of
	/// 3 walks at up to 1.5, and a distance of 2 snaps to face the player and picks an action.
	/// </summary>
	private void aiChase ()
	{
		if (this.distance > this.rangeAtk) {
			Vector3 normalized = this.player.position - this.iTransform.position;
			this.iTransform.rotation = Quaternion.Lerp (this.iTransform.rotation, Quaternion.LookRotation (new Vector3 (normalized.x, 0, normalized.z), Vector3.up), Time.deltaTime * 5f);
			if (this.distance > this.rangeAtk + 1) {
				this.velocity.x = Mathf.Lerp (this.velocity.x, this.iTransform.forward.x * this.isRunSpeed, Time.deltaTime * this.isRunSpeed);			
			} else {
				this.velocity.x = Mathf.Lerp (this.velocity.x, this.iTransform.forward.x * this.isWalkSpeed, Time.deltaTime * this.isWalkSpeed * 4);
			}
		} else {
			Vector3 normalized;
			normalized = this.player.position - this.iTransform.position;
			this.iTransform.rotation = Quaternion.LookRotation (new Vector3 (normalized.x, 0, normalized.z), Vector3.up);
			// Random.Range(1,10) gives 1 to 9, so it attacks 8 times in 9 and evades otherwise.
			if (Random.Range (1, 10) > 1) {
				// The attack is chosen by distance, not by rangeAtk: up to 1.8 uses Atk3, up to
				// 2.5 uses Atk2, and anything farther uses the knife throw. With rangeAtk 5 and
				// distance 4, Atk1 is chosen.
				if (this.distance <= 1.8f) {
					this.useAtk (3);
				} else if (this.distance <= 2.5f) {
					this.useAtk (2);
				} else {
					this.useAtk (1);
				}
			} else {
				this.aiEvent = AIEvent.Evade;
				this.aiCounter = Random.Range (0.5f, 1.5f);
			}
		}
		if (!this.iAnimation.IsPlaying ("Run")) {
			this.iAnimation ["Run"].speed = 1;
			this.iAnimation.CrossFade ("Run");
		}
	}

	/// <summary>
	/// Backs away along x at up to isWalkSpeed/1.25 = 1.2 while still facing the player, with Run
	/// played backwards at half speed.
	/// </summary>
	private void aiEvade ()
	{
		Vector3 normalized = this.player.position - this.iTransform.position;
		this.iTransform.rotation = Quaternion.Lerp (this.iTransform.rotation, Quaternion.LookRotation (new Vector3 (normalized.x, 0, normalized.z), Vector3.up), Time.deltaTime * 5f);
		this.velocity.x = Mathf.Lerp (this.velocity.x, -this.iTransform.forward.x * (this.isWalkSpeed / 1.25f), Time.deltaTime * this.isWalkSpeed * 4);
		if (!this.iAnimation.IsPlaying ("Run")) {
			this.iAnimation ["Run"].speed = -0.5f;
			this.iAnimation.CrossFade ("Run");
		}
	}

	/// <summary>
	/// Idle stays on layer 0 under the layer-1 attack clip, while the hitbox timing is driven from
	/// the clip's time.
	/// </summary>
	private void aiAtk ()
	{
		if (!this.iAnimation.IsPlaying ("Idle")) {
			this.iAnimation.CrossFade ("Idle");
		}
		this.useBoundAtkCounterTime ();
	}

	private void aiDam ()
	{
		this.boundAtk2.position = Vector3.up * 1000;
		this.boundAtk3.position = Vector3.up * 1000;
	}

	private void aiKnock ()
	{
		this.boundAtk2.position = Vector3.up * 1000;
		this.boundAtk3.position = Vector3.up * 1000;
	}

	/// <summary>
	/// Plays the HpLose particles and spins them until the HpLose transition stops them.
	/// </summary>
	private void aiHpLose ()
	{
		if (!this.parHpLose.isPlaying) {
			this.parHpLose.Play ();
		}
		if (this.parHpLose.isPlaying) {
			this.parHpLose.transform.RotateAroundLocal (Vector3.up, Time.deltaTime * 5);
		}
	}

	/// <summary>
	/// Blends toward gray at deltaTime per frame until the red channel reaches gray's, then snaps
	/// to gray and stops.
	/// </summary>
	private void aiDie ()
	{
		if (!this.isBlendColorStop) {
			if (this.matRenderer [0].material.color.r > Color.gray.r) {
				foreach (Renderer matRenderer in this.matRenderer) {
					matRenderer.material.color = Color.Lerp (matRenderer.material.color, Color.gray, Time.deltaTime);
				}
			} else {
				foreach (Renderer matRenderer in this.matRenderer) {
					matRenderer.material.color = Color.gray;
					this.isBlendColorStop = true;
				}
			}
		}
		this.boundAtk2.position = Vector3.up * 1000;
		this.boundAtk3.position = Vector3.up * 1000;
	}
	private void aiMoveToCenter ()
	{
		// The target is path[b] - (path[b] - path[a]) / 2, the midpoint of the two fight-mode
		// points. For x values 0 and 10 this gives 10 - 5 = 5.
		Vector3 normalized = this.path [GlobalVar.indexPathFightMode [1]] - (this.path [GlobalVar.indexPathFightMode [1]] - this.path [GlobalVar.indexPathFightMode [0]]) / 2 - this.iTransform.position;
		this.iTransform.rotation = Quaternion.Lerp (this.iTransform.rotation, Quaternion.LookRotation (new Vector3 (normalized.x, 0, normalized.z), Vector3.up), Time.deltaTime * 5f);
		// Double run speed (up to 8), matched by Run at double playback speed.
		this.velocity.x = Mathf.Lerp (this.velocity.x, this.iTransform.forward.x * this.isRunSpeed * 2, Time.deltaTime * this.isRunSpeed);
		if (!this.iAnimation.IsPlaying ("Run")) {
			this.iAnimation ["Run"].speed = 2;
			this.iAnimation.CrossFade ("Run");
		}
	}

	/// <summary>
	/// Expects path point [0] to have the smaller x. Because aiCounter is rerolled on each frame
	/// spent outside, the return to Stay is timed from roughly the last frame outside.
	/// </summary>
	private void aiOutOfRange ()
	{
		if (this.aiEvent != AIEvent.Die && this.aiEvent != AIEvent.Knock && this.aiEvent != AIEvent.Stay) {
			if (this.iTransform.position.x < this.path [GlobalVar.indexPathFightMode [0]].x || this.iTransform.position.x > this.path [GlobalVar.indexPathFightMode [1]].x) {
				this.aiEvent = AIEvent.MoveToCenter;
				this.aiCounter = Random.Range (0.1f, 1f);
			}
		}
	}

	/// <summary>
	/// The sound delays follow moments in each clip. Atk1 queues two sounds for its two throws, and
	/// StopAllCoroutines in the hit handlers cancels any still pending.
	/// </summary>
	private void useAtk (int i)
	{
		string text = string.Empty;
		if (i == 1) {
			text = "Atk1";
			this.StartCoroutine (playSoundShot (this.sf_atk [0], 0.375f));
			this.StartCoroutine (playSoundShot (this.sf_atk [0], 0.5833333f));
		} else if (i == 2) {
			text = "Atk2";
			this.StartCoroutine (playSoundShot (this.sf_atk [1], 0.7916667f));
		} else if (i == 3) {
			text = "Atk3";
			this.StartCoroutine (playSoundShot (this.sf_atk [2], 0.29166666f));
		}
		this.iAnimation.CrossFade (text, 0.1f);
		this.aiEvent = AIEvent.Atk;
		// The Atk state lasts the clip length plus one second. A 1.2 s clip, for example, keeps it
		// in Atk for 2.2 s before Evade or Stay.
		this.aiCounter = this.iAnimation [text].length + 1;
		this.useAtkAniName = text;
	}
	/// <summary>
	/// Compares the clip's playback time with fixed windows. Inside a window the hitbox or knife is
	/// live and the enemy lunges forward; outside it the hitbox is parked again.
	/// </summary>
	private void useBoundAtkCounterTime ()
	{
		if (this.useAtkAniName == "Atk1") {
			if (this.iAnimation [this.useAtkAniName].time >= 0.33333334f && this.iAnimation [this.useAtkAniName].time <= 0.45833334f) {
				// isThrow allows one knife per window. Clearing it between the two windows lets
				// Atk1 throw twice.
				if (!this.isThrow) {
					this.isThrow = true;
					Instantiate (this.knifeThrow, this.iTransform.position + this.iTransform.forward + this.iTransform.up, this.iTransform.localRotation);
				}
				this.velocity.x = this.iTransform.forward.x * 3;
			} else if (this.iAnimation [this.useAtkAniName].time >= 0.54166669f && this.iAnimation [this.useAtkAniName].time <= 0.625f) {
				if (!this.isThrow) {
					this.isThrow = true;
					Instantiate (this.knifeThrow, this.iTransform.position + this.iTransform.forward + this.iTransform.up, this.iTransform.localRotation);
				}
				this.velocity.x = this.iTransform.forward.x * 3;
			} else {
				this.isThrow = false;
			}
		} else if (this.useAtkAniName == "Atk2") {
			if (this.iAnimation [this.useAtkAniName].time >= 0.75f && this.iAnimation [this.useAtkAniName].time <= 0.875f) {
				this.boundAtk2.localPosition = this.tmpBound2Pos;
				this.velocity.x = this.iTransform.forward.x * 10;
				// Called every frame in the window. activeEffectAtk keeps resetting fadeOut, so
				// the flash holds at full strength until the window ends.
				this.activeEffectAtk (0);
			} else {
				this.boundAtk2.position = Vector3.up * 1000;
			}
		} else if (this.useAtkAniName == "Atk3") {
			if (this.iAnimation [this.useAtkAniName].time >= 0.25f && this.iAnimation [this.useAtkAniName].time <= 0.375f) {
				this.boundAtk3.localPosition = this.tmpBound3Pos;
				this.velocity.x = this.iTransform.forward.x * 5;
				this.activeEffectAtk (1);
			} else {
				this.boundAtk3.position = Vector3.up * 1000;
			}
		}
	}
	/// <summary>
	/// Does not reduce hp; damage comes separately through messageGetDamage. During MoveToCenter it
	/// still tints the enemy, emits and counts the combo, but keeps moving.
	/// </summary>
	private void ReciveDamageFromPlayer ()
	{
		if (this.aiEvent != AIEvent.Die && this.aiEvent != AIEvent.Knock && this.aiEvent != AIEvent.Dam && this.countReciveDamaeAgin > 0.02f) {
			this.countReciveDamaeAgin = 0;
			foreach (Renderer matRenderer in this.matRenderer) {
				matRenderer.material.color = Color.red;
				this.isBlendColorStop = false;
			}
			if (this.aiEvent != AIEvent.MoveToCenter) {
				this.aiEvent = AIEvent.Dam;
				this.aiCounter = 0.01f;
				this.iAnimation.Stop ("Hit");
				this.iAnimation.Play ("Hit");
				// Pushed along the attacker's parent's forward at 2.5; FixedUpdate then decays the
				// x part.
				this.velocity = this.player.transform.parent.forward * 2.5f;
				this.StopAllCoroutines ();
			}
			this.StopCoroutine ("StartEmit");
			this.StartCoroutine (this.StartEmit (this.effectDam));
			GlobalVar.plusCombo ();
		}
	}
	private void OnTriggerEnter (Collider hit)
	{
		// The fall trigger kills in any state once 0.05 s has passed since the last hit.
		if (hit.collider.name == "CheckDownFall" && this.countReciveDamaeAgin > 0.05f) {
			this.countReciveDamaeAgin = 0;
			this.activeDie ();
		}
		// Any trigger passing this gate resets the timer, including BoundPlayerAtk, which
		// otherwise does nothing here.
		if (this.aiEvent != AIEvent.Die && this.aiEvent != AIEvent.Knock && this.aiEvent != AIEvent.Dam && this.countReciveDamaeAgin > 0.05f) {
			this.countReciveDamaeAgin = 0;
			if (hit.collider.tag == "BoundPlayerAtk") {
			} else if (hit.collider.tag == "BoundPlayerAtkOut") {
				foreach (Renderer matRenderer in this.matRenderer) {
					matRenderer.material.color = Color.red;
					this.isBlendColorStop = false;
				}
				if (this.aiEvent != AIEvent.MoveToCenter) {
					this.aiEvent = AIEvent.Dam;
					this.aiCounter = 0.01f;
					this.iAnimation.Stop ("Hit");
					this.iAnimation.Play ("Hit");
					this.velocity = hit.transform.parent.forward * 2.5f;
					this.StopAllCoroutines ();
				}
				this.StopCoroutine ("StartEmit");
				this.StartCoroutine (this.StartEmit (this.effectDam));
				// Returns this enemy to the attacking object so that object can send its damage
				// back.
				hit.transform.SendMessage ("messageSendDamage", base.gameObject);
				GlobalVar.plusCombo ();
			}
			
		}
	}

	/// <summary>
	/// hp is reduced only while positive. Reaching zero enters HpLose once, through the isHpLose
	/// latch. The number shown is truncated, so 7.8 displays as 7.
	/// </summary>
	private void messageGetDamage (float damage)
	{
		if (!this.isDie) {
			if (this.hp > 0) {
				this.hp -= damage;
			}
			if (this.hp <= 0) {
				this.activeHpLose ();
			}
			GlobalVar.cam.SendMessage ("messageChakeMin", 0.1f);
			GameObject gameObject = (GameObject)Instantiate (this.textShowDamage, this.iTransform.position + Vector3.up, Quaternion.identity);
			gameObject.SendMessage ("setText", ((int)damage).ToString ());
			gameObject.SendMessage ("setColor", Color.yellow);
		}
	}
	private void activeHpLose ()
	{
		if (!this.isHpLose) {
			this.isHpLose = true;
			this.iAnimation.Stop ();
			this.iAnimation.Play ("Idle");
			this.aiEvent = AIEvent.HpLose;
			this.aiCounter = 1;
		}
	}
	/// <summary>
	/// Unlike messageGetDamage, this can kill. A knock that lands in HpLose finds hp at or below
	/// zero, skips the subtraction and calls activeDie.
	/// </summary>
	private void messageGetDamageKnock (float damage)
	{
		if (!this.isDie) {
			if (this.hp > 0) {
				this.hp -= damage;
			}
			if (this.hp <= 0) {
				this.activeDie ();
			} else {
				this.activeKnock ();
			}
			GameObject gameObject = (GameObject)Instantiate (this.textShowDamage, this.iTransform.position + Vector3.up, Quaternion.identity);
			gameObject.SendMessage ("setText", ((int)damage).ToString ());
			gameObject.SendMessage ("setColor", new Color (1, 0.5f, 0, 1));
			gameObject.transform.localScale += Vector3.one * 0.05f;
		}
	}
	/// <summary>
	/// Random.Range(-1,2) on ints yields -1, 0 or 1. Atk3 sends 4 to 6 as a normal hit, Atk2 sends
	/// 6.5 to 8.5 as a knock, and with neither playing nothing is sent.
	/// </summary>
	private void messageSendDamage ()
	{
		if (this.iAnimation.IsPlaying ("Atk3")) {
			this.player.SendMessage ("messageGetDamage", this.atkDamage + Random.Range (-1, 2));
		} else if (this.iAnimation.IsPlaying ("Atk2")) {
			this.player.SendMessage ("messageGetDamageKnock", this.atkDamage * 1.5f + Random.Range (-1, 2));
		}
	}

	/// <summary>
	/// isDie makes this run once. aiCounter 0 and the lack of a Die transition keep the state fixed
	/// until Destroy removes the object 3.5 s later. The launch speed is 10 to 14 along the
	/// player's forward x.
	/// </summary>
	private void activeDie ()
	{
		if (!this.isDie) {
			if (this.parHpLose.IsAlive ()) {
				this.parHpLose.Clear ();
			}
			this.isDie = true;
			this.iAnimation.Stop ();
			this.iAnimation.CrossFade ("Death", 0.1f);
			this.aiEvent = AIEvent.Die;
			this.aiCounter = 0;
			Vector3 normalized = this.player.position - this.iTransform.position;
			this.iTransform.rotation = Quaternion.LookRotation (new Vector3 (normalized.x, 0, normalized.z), Vector3.up);
			this.velocity.y = 5;
			this.velocity.x = Random.Range (10, 15) * this.player.forward.x;
			GlobalVar.cam.SendMessage ("messageChakeMid", 0.1f);
			GlobalVar.init.SendMessage ("messageDie");
			Destroy (base.gameObject, 3.5f);
			this.dropMoney ();
			this.StartCoroutine (playSoundShot (sf_die, 0f));
		}
	}
	/// <summary>
	/// Knock ends after the clip length and then returns to Stay. The push is 6 to 9 along the
	/// player's forward x.
	/// </summary>
	private void activeKnock ()
	{
		this.iAnimation.CrossFade ("KnockBack", 0.1f);
		this.aiEvent = AIEvent.Knock;
		this.aiCounter = this.iAnimation ["KnockBack"].length;
		Vector3 normalized = this.player.position - this.iTransform.position;
		this.iTransform.rotation = Quaternion.LookRotation (new Vector3 (normalized.x, 0, normalized.z), Vector3.up);
		this.velocity.x = Random.Range (6, 10) * this.player.forward.x;
		GlobalVar.cam.SendMessage ("messageChakeMid", 0.1f);
	}

	private void dropMoney ()
	{
		// A kill count kept in PlayerPrefs and capped at 150. The kill that reaches 150 adds the
		// achievement name for the current language, and only En and Cn add one.
		if (PlayerPrefs.GetInt ("aHunM21") < 150) {
			PlayerPrefs.SetInt ("aHunM21", PlayerPrefs.GetInt ("aHunM21") + 1);
			if (PlayerPrefs.GetInt ("aHunM21") >= 150) {
				PlayerPrefs.SetInt ("aHunM21", 150);
				if(LocalizeManager.language == Language.En)GlobalVar.achiveUnlock.Add("Snow Bandit Master");
				else if(LocalizeManager.language == Language.Cn)GlobalVar.achiveUnlock.Add("雪魔克星");
			}
		}

		// Random.Range(1,3) gives 1 or 2 coins. Once the count is capped this becomes 2 or 3
		// coins, and the experience becomes 7 instead of 4.
		int randomMax = Random.Range (1, 3);
		int expAdd = exp;
		if (PlayerPrefs.GetInt ("aHunM21") >= 150) {
			randomMax += 1;
			expAdd += 3;
		}
		GlobalVar.giveExp (expAdd);
		GameObject gameObject = (GameObject)Instantiate (this.textShowDamage, this.iTransform.position + Vector3.up * 1.5f, Quaternion.identity);
		gameObject.transform.localScale += Vector3.one * 0.002f;
		gameObject.SendMessage ("setText", "EXP+" + expAdd.ToString ());
		gameObject.SendMessage ("setColor", Color.white);
		for (int i = 0; i < randomMax; i++) {
			// Coins spawn at the player's z, so they land on the player's lane.
			Instantiate (this.money, new Vector3 (this.iTransform.position.x, this.iTransform.position.y + 1, this.player.position.z), Quaternion.identity);
		}
	}
	/// <summary>
	/// Emits for maxEnergy seconds, the longest particle lifetime, and then turns emission off.
	/// </summary>
	private IEnumerator StartEmit (ParticleEmitter emit)
	{
		emit.emit = true;
		yield return new WaitForSeconds (emit.maxEnergy);
		emit.emit = false;
	}

	/// <summary>
	/// Builds parallel arrays, one slot per effect, hidden and starting blue with alpha 0. Atk2
	/// uses slot 0 and Atk3 uses slot 1, so effectAtk needs at least two entries.
	/// </summary>
	private void initEffectAtk ()
	{
		this.activeEffectAtkIsUse = new bool[this.effectAtk.Length];
		this.alphaValue = new float[this.effectAtk.Length];
		this.fadeOut = new bool[this.effectAtk.Length];
		this.effectAtkColor = new Color[this.effectAtk.Length];
		this.renEffectAtk = new Renderer[this.effectAtk.Length];
		for (int i = 0; i < this.effectAtk.Length; i++) {
			this.renEffectAtk [i] = this.effectAtk [i].renderer;
		}
		for (int i = 0; i < this.alphaValue.Length; i++) {
			this.activeEffectAtkIsUse [i] = false;
			this.alphaValue [i] = 0;
			this.fadeOut [i] = false;
			this.renEffectAtk [i].enabled = false;
			this.effectAtkColor [i] = Color.blue;
		}
	}
	/// <summary>
	/// An active slot fades in at 4 per second until alpha passes 0.5, about 0.125 s, while the
	/// color moves toward a pale olive. It then fades out at 1 per second, about 0.5 s, back toward
	/// blue, and the renderer is disabled.
	/// </summary>
	private void updateEffectAtk ()
	{
		for (int i = 0; i < this.alphaValue.Length; i++) {
			if (this.activeEffectAtkIsUse [i]) {
				if (!this.fadeOut [i]) {
					if (this.alphaValue [i] <= 0.5f) {
						this.effectAtkColor [i] = Color.Lerp (this.effectAtkColor [i], new Color (0.5f, 0.5f, 0.25f), Time.deltaTime * 15);
						this.alphaValue [i] += Time.deltaTime * 4;
					} else {
						this.fadeOut [i] = true;
					}
				} else {
					if (this.alphaValue [i] >= 0) {
						this.effectAtkColor [i] = Color.Lerp (this.effectAtkColor [i], Color.blue, Time.deltaTime * 10);
						this.alphaValue [i] -= Time.deltaTime * 1;
					} else {
						this.alphaValue [i] = 0;
						this.renEffectAtk [i].enabled = false;
						this.activeEffectAtkIsUse [i] = false;
						this.fadeOut [i] = false;
					}
				}
			}
			// Written every frame for every slot; idle slots keep alpha 0.
			this.renEffectAtk [i].material.color = new Color (this.effectAtkColor [i].r, this.effectAtkColor [i].g, this.effectAtkColor [i].b, this.alphaValue [i]);
		}
	}
	
	/// <summary>
	/// Restarts the slot's fade-in and shows its renderer.
	/// </summary>
	private void activeEffectAtk (int indexEffectAtk)
	{
		this.activeEffectAtkIsUse [indexEffectAtk] = true;
		this.fadeOut [indexEffectAtk] = false;
		this.renEffectAtk [indexEffectAtk].enabled = true;
	}
	/// <summary>
	/// The clip plays at the world origin at the global volume, independent of where the enemy
	/// stands.
	/// </summary>
	private IEnumerator playSoundShot (AudioClip soundClip, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		AudioSource.PlayClipAtPoint (soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
	/// <summary>
	/// aniTimeWalk tracks progress through the Run cycle, scaled by the absolute playback speed so
	/// reversed or faster runs also step.
	/// </summary>
	private void updateSoundPlay ()
	{
		if (this.iAnimation.IsPlaying ("Run")) {
			this.aniTimeWalk += Time.deltaTime * Mathf.Abs (this.iAnimation ["Run"].speed);
			if (this.aniTimeWalk >= this.iAnimation ["Run"].length / Mathf.Abs (this.iAnimation ["Run"].speed)) {
				this.aniTimeWalk = 0;
			}
		}
		if (this.aiEvent == AIEvent.Chase || this.aiEvent == AIEvent.Evade || this.aiEvent == AIEvent.MoveToCenter) {
			if (this.iAnimation.IsPlaying ("Run")) {
				// Two windows per cycle give two footsteps. isPlaySoundWalk lets each window
				// trigger the AudioSource once.
				if (this.aniTimeWalk >= 0 && this.aniTimeWalk <= 0.083333336f || this.aniTimeWalk >= 0.41666666f && this.aniTimeWalk <= 0.5f) {
					if (!this.isPlaySoundWalk) {
						this.isPlaySoundWalk = true;
						this.audio.Play ();
					}
				} else {
					this.isPlaySoundWalk = false;
				}
			}
		}
	}
}
