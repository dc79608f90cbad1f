/*
 * Drives a side-scrolling player character along a path of points. Update counts down lockout
 * timers, reads keyboard or touch input and sets a signed forward speed in velocity.x; FixedUpdate
 * turns that speed into rigidbody velocity along the facing of a separate helper transform, then
 * snaps z onto the current path segment. Attacks, combos, jump, dash and charged skills share
 * counters (isMoveCounter, isAtkCounter, isJumpCounter, isDashCounter, isUseSkillAtkCounter) that
 * block other actions while positive. Damage arrives through message methods that lower
 * GlobalVar.hp and can trigger knockdown or death, and achievement progress is counted in
 * PlayerPrefs. pathMoveUpdate reads path and iTmpTransform, which only initPathMoveMessage sets,
 * so that method has to run before the first Update.
 */
using UnityEngine;
using System.Collections;

public class ScriptPlayerControl : MonoBehaviour
{
	public TrailRenderer trailWeapon = null;
	/// <summary>
	/// Tinted red on hits and during the end of knockdown invulnerability; damUpdate eases its
	/// colour back to white every frame.
	/// </summary>
	public Renderer charRenderer;
	
	#region private variable

	// performance
	private Transform iTransform;
	/// <summary>
	/// Transform of the "TMP" object: kept at the player's position with the unsmoothed path-facing
	/// rotation, and its forward turns velocity.x into world x/z movement in FixedUpdate.
	/// </summary>
	private Transform iTmpTransform;
	private Rigidbody iRigidbody;
	/// <summary>
	/// Hides the inherited Component.animation property with the cached component set in
	/// InitPerformance.
	/// </summary>
	private new Animation animation;
	/// <summary>
	/// Parallel to effectAtk by index; filled in InitPerformance so initEffectAtk and
	/// updateEffectAtk can skip the renderer lookup.
	/// </summary>
	private Renderer[] renEffectAtk;
	/// <summary>
	/// Renderers of the first entries of effectSkill2 and effectSkill3, checked in updateSkill to
	/// see whether the skill effects still need hiding.
	/// </summary>
	private Renderer renSkill2;
	private Renderer renSkill3;
	
	
	//	variable
	private float moveSpeedOriginal = 5.0f;
	/// <summary>
	/// Recomputed from moveSpeedOriginal in FixedUpdate whenever agility changes; with agility 2 it
	/// becomes 5 * (100 + 10) / 100 = 5.5.
	/// </summary>
	private float moveSpeed = 5.0f;
	
	/// <summary>
	/// Set true by OnTriggerStay on "Terrain" contact, false by jump() or once groundUpdate sees
	/// 0.25 s without terrain contact.
	/// </summary>
	private bool onGround = false;

	/// <summary>
	/// Set to a skill animation's length in chargeAtk; while positive inputMethod keeps
	/// isUseSkillAtk true, which stops new charging and makes messageDamageFromBound ignore hits.
	/// </summary>
	private float isUseSkillAtkCounter = 0.0f;
	private bool isUseSkillAtk = false;

	/// <summary>
	/// Agility value seen by the previous FixedUpdate; moveSpeed is only recomputed when
	/// GlobalVar.agility differs from it.
	/// </summary>
	private float tmpAgi = 1.0f;

	// achivement bonus
	private int bonusAtk = 0;
	/// <summary>
	/// These bonuses are rebuilt from PlayerPrefs counters in initAchivementBonus; bonusDef lowers
	/// incoming damage, bonusJump adds to jump impulse, bonusDash to dash speed.
	/// </summary>
	private int bonusDef = 0;
	private float bonusJump = 0.0f;
	private float bonusDash = 0.0f;
	
	// ---------------------------------------------------------------------

	#region skill variable

	public GameObject boundAtkSkill1;
	public Transform boundAtkSkill1PointSpawn;
	/// <summary>
	/// The skill 2 and 3 hit volumes are parked at world y 10000 when idle; their saved local
	/// positions are restored only during the hit windows in updateSkill.
	/// </summary>
	public Transform boundAtkSkill2;
	private Vector3 boundAtkSkill2Position;
	public Transform boundAtkSkill3;
	private Vector3 boundAtkSkill3Position;

	/// <summary>
	/// Indexed by skill number minus one in activeEffectIconSkill, so it needs at least three
	/// entries.
	/// </summary>
	public Transform[] effectIconSkill;

	public ParticleEmitter effectDam;
	public ParticleEmitter effectDown;
	public ParticleEmitter effectDirt;
	public ParticleEmitter effectDash;
	public ParticleEmitter effectCharge;
	public ParticleEmitter effectMaxSpEmit;
	public ParticleRenderer effectMaxSpRenderer;
	public ParticleRenderer effectChargeRenderer;
	public GameObject textShowDamage;
	public GameObject effectLvUp;
	public Transform[] effectAtk;
	/// <summary>
	/// Rotations captured in initEffectAtk; activeEffectAtk builds each effect's rotation from
	/// these rather than from its current rotation.
	/// </summary>
	private Quaternion[] effectAtkRotateOriginal;
	public Transform[] effectSkill2;
	public Transform[] effectSkill3;
	private Camera camGUI;
	private Transform moveController;
	private Transform atkController;
	private Transform dashController;
	private Transform jumpController;
	/// <summary>
	/// Five mobile button transforms in the order move left, move right, attack, jump, dash;
	/// applyScaleButton indices 0 to 4 follow the same order.
	/// </summary>
	private Transform[] moGui;
	
	// rigidbody velocity
	public Vector3 velocity = Vector3.zero;
	
	/// <summary>
	/// Picks which end of the current path segment the player looks toward, and so which way
	/// positive velocity.x moves.
	/// </summary>
	private bool isDirForwardRight = true;
	
	//	temp look
	private Vector3 tmpLookPos = Vector3.zero;
	private Vector3 relativePos = Vector3.zero;
	private Quaternion lookingFor = Quaternion.identity;
	/// <summary>
	/// While true, FixedUpdate bleeds velocity.x toward zero by 0.5 per step; movement input sets
	/// it false, attacks, charging and releasing the move control set it true.
	/// </summary>
	private bool isStopMove = true;
	/// <summary>
	/// Speed given to attack animations; lock durations in atk() are derived by dividing or
	/// multiplying animation length by this speed.
	/// </summary>
	private float atkSpeedPoint = 1.0f;

	#endregion

	// ---------------------------------------------------------------------

	#region sound

	public AudioClip soundDash;
	public AudioClip[] soundSwingSword;
	public AudioClip[] soundSkill;
	public AudioClip[] soundChargeSkill;
	public AudioClip soundMonsterHit;

	public AudioClip sf_mc_walk_normal;
	public AudioClip sf_mc_walk_snow;
	public AudioClip sf_mc_hit;
	public AudioClip sf_mc_JumpAtkDown;
	public AudioClip sf_mc_lvUp;

	public AudioClip[] sf_mc_voice_swing;
	public AudioClip sf_mc_voice_dam;
	public AudioClip[] sf_mc_voice_skill;
	public AudioClip sf_mc_voice_die;
	public AudioClip sf_mc_voice_jump;
	public AudioClip sf_mc_voice_dash;

	#endregion

	// ---------------------------------------------------------------------

	#region path moves

	private Vector3[] path;
	
	/// <summary>
	/// Helper object created at scene root in initPathMoveMessage and moved to the player each
	/// frame.
	/// </summary>
	private GameObject tmpTransform;

	/// <summary>
	/// Ends of the path segment containing the player's x, found in pathMoveUpdate and used for
	/// look direction, z snapping and the fall reset.
	/// </summary>
	private int indexBetweenRight = 0;
	private int indexBetweenLeft = 0;
	
	#endregion

	// ---------------------------------------------------------------------

	#region system varible

	private float counterSaveGame = 10.0f;
	
	/// <summary>
	/// Set to 3 by each attack and counted down in animationBasicPlay.
	/// </summary>
	private float inBattleModeCounter = 0.0f;
	
	/// <summary>
	/// Each counter/flag pair works the same way: while the counter is positive the flag is false
	/// and the action is blocked; inputMethod counts down move, attack, skill and jump, and Update
	/// counts down dash.
	/// </summary>
	private float isMoveCounter = 0.0f;
	private bool isMove = true;
	private bool isOnControlMoveRight = false;
	private bool isOnControlMoveLeft = false;
	
	private float isDashCounter = 0.0f;
	private bool isDash = true;
	private bool isUseDash = false;
	private bool isStopDash = false;
	
	private float isAtkCounter = 0.0f;
	private bool isAtk = true;
	/// <summary>
	/// fingerId of the touch currently holding the move control, or -1 when none does.
	/// </summary>
	private int useMoveID = -1;
	
	private float isJumpCounter = 0.0f;
	private bool isJump = true;

	/// <summary>
	/// Current combo step, from 1; jump, hits and landing set it to 0, so the next atk() call
	/// restarts at 1.
	/// </summary>
	private int indexAtk = 1;
	private bool isTouch = false;

	/// <summary>
	/// Seconds the attack input has been held; once above delayTimeCharge (0.25 s) holding runs
	/// chargeLoop and releasing fires chargeAtk instead of atk.
	/// </summary>
	private float isChargeCounter = 0.0f;
	private float delayTimeCharge = 0.25f;
	private Touch[] tmpTouch;

	/// <summary>
	/// Window in which the next attack continues the combo; atk() sets it to MaxComboDelay + 0.1 *
	/// indexAtk.
	/// </summary>
	private float comboDelay = 0.0f;
	private float MaxComboDelay = 1.5f;

	/// <summary>
	/// While positive, FixedUpdate writes velocity.y straight into the rigidbody; atk() zeroes
	/// velocity, so an air attack holds the player in the air for this long.
	/// </summary>
	private float inAirDelay = 0.0f;
	
	private string aniName = string.Empty;

	/// <summary>
	/// Limits the monster-hit sound to once per 0.1 s however many targets are struck.
	/// </summary>
	private float delayPlaySoundMonsterHit = 0.0f;

	/// <summary>
	/// Accumulated charge, compared with GlobalVar.Skill1/2/3ChargeTime to pick the charge level
	/// and the skill released.
	/// </summary>
	private float chargeTime = 0.0f;
	/// <summary>
	/// Makes the skill 1 projectile and the skill 3 effect start happen once per skill use; cleared
	/// when isUseSkillAtk ends.
	/// </summary>
	private bool isFireSkill = false;

	/// <summary>
	/// Highest charge level whose icon has been shown; chargeLoop only steps it up one level at a
	/// time from 0 to 3.
	/// </summary>
	private int chargeActiveIndex = 0;
	/// <summary>
	/// One flag per charge level so each charge sound plays once; all four are cleared when
	/// chargeTime is back at or below 0.1.
	/// </summary>
	private bool[] playSfCharge = new bool[4];
	/// <summary>
	/// Lets skill 2 play its hit sound once per hit window; cleared in the gaps between windows.
	/// </summary>
	private bool playSoundSkill2 = false;

	/// <summary>
	/// Time spent falling faster than 7 units per second; groundUpdate uses it to restore
	/// isFriction.
	/// </summary>
	private float isFallingCounter = 0.0f;
	/// <summary>
	/// Time since the last terrain contact; jumps need it below 0.1 and dust needs it below 0.15.
	/// </summary>
	private float isNotOnGroundCounter = 0.0f;
	private bool isNotOnGround = false;
	private bool isJumping = false;
	/// <summary>
	/// Gates the landing dust and camera shake after a fall; cleared on landing and set again by
	/// groundUpdate.
	/// </summary>
	private bool isFriction = true;
	
	/// <summary>
	/// Knockdown invulnerability, set to the KnockedDown length plus 1 s; messageDamageFromBound
	/// ignores hits while it is positive.
	/// </summary>
	private float timeKnockNoDamage = 0.0f;

	private float timeEffectDam = 0.0f;
	private float timeRedBody = 0.0f;

	/// <summary>
	/// Per-effect state for the attack effects, all parallel to effectAtk: in use, current alpha,
	/// fading out, current colour.
	/// </summary>
	private bool[] activeEffectAtkIsUse;
	private float[] alphaValue;
	private bool[] fadeOut;
	private Color[] effectAtkColor;

	/// <summary>
	/// Base scale of each moGui button and the pulse multiplier applied on top, which decays back
	/// to 1.
	/// </summary>
	private Vector3[] effectButtonScaleOriginal;
	private float[] effectButtonScale;
	
	/// <summary>
	/// Attacker position saved by messageDamageFromBound and read by activeKnock to decide which
	/// way to push.
	/// </summary>
	private Vector3 posEnemyAttack = Vector3.zero;

	/// <summary>
	/// Alpha and size of the skill icon pulse shown when a charge level is reached.
	/// </summary>
	private float alphaEffectIconSkill = 0.0f;
	private float sizeFeectIconSkill = 1.0f;

	/// <summary>
	/// One-shot flags so messageIsHit and messageIsUseSkill are sent at most once in this
	/// component's lifetime.
	/// </summary>
	private bool isHitAchive = false;
	private bool isUseSkillAchive = false;
	
	/// <summary>
	/// Footstep state: isPlaySoundWalk stops repeats inside one step window, aniTimeWalk follows
	/// the Run animation's time.
	/// </summary>
	private bool isPlaySoundWalk = false;
	private float aniTimeWalk = 0.0f;
	
	#endregion

	// ---------------------------------------------------------------------

	#endregion

	// ---------------------------------------------------------------------
	
	#region performance

	private void InitPerformance ()
	{
		// Caches components in Awake so Start and later calls can use them; effectAtk,
		// effectSkill2 and effectSkill3 must not be empty.
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		animation = gameObject.animation;
		
		// effect
		renEffectAtk = new Renderer[effectAtk.Length];
		for (int i = 0; i < effectAtk.Length; i++) {
			renEffectAtk[i] = effectAtk[i].renderer;
		}
		
		// Takes element 0 of each skill effect array, so both arrays need at least one entry.
		renSkill2 = effectSkill2[0].renderer;
		renSkill3 = effectSkill3[0].renderer;
	}

	#endregion

	// ---------------------------------------------------------------------

	#region achivement bonus

	private void initAchivementBonus()
	{
		// Everything is reset before summing, so calling this again does not stack bonuses. With
		// aDodgeMaster ≥ 1, aZombi ≥ 25, aKnocker ≥ 100 and aInstantTarget ≥ 1000, bonusDef ends
		// at 3 + 2 + 2 + 3 = 10.
		bonusAtk = 0;
		bonusDef = 0;
		// GlobalVar.skillDamage is shared state; this method writes it as 1.0 or 1.10.
		GlobalVar.skillDamage = 1.0f;
		bonusJump = 0.0f;
		bonusDash = 0.0f;

		if (PlayerPrefs.GetInt("aDodgeMaster") >= 1) {
			bonusDef += 3;
		}
		if (PlayerPrefs.GetInt("aSkillMaster") >= 150) {
			GlobalVar.skillDamage = 1.10f;
		}
		if (PlayerPrefs.GetInt("aZombi") >= 25) {
			bonusDef += 2;
		}
		if (PlayerPrefs.GetInt("aJumper") >= 500) {
			bonusJump += 1;
		}
		if (PlayerPrefs.GetInt("aDashMaster") >= 500) {
			bonusDash += 1;
		}
		if (PlayerPrefs.GetInt("aKnocker") >= 100) {
			bonusDef += 2;
		}
		if (PlayerPrefs.GetInt("aInstantTarget") >= 1000) {
			bonusDef += 3;
		}
		if (PlayerPrefs.GetInt("aSwordMaster") >= 1) {
			bonusAtk += 10;
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region path move message
	
	private void initPathMoveMessage (string nameOfPath)
	{
		// Assigns iTransform itself, so this does not depend on InitPerformance having run.
		iTransform = gameObject.transform;

		// create transform child for use model lookat and no fix up down
		tmpTransform = new GameObject("TMP");
		iTmpTransform = tmpTransform.transform;
		iTmpTransform.position = iTransform.position;
		iTmpTransform.rotation = iTransform.rotation;
		
		// Looks the path up by the name passed in the message; all later path code indexes this
		// array.
		path = iTweenPath.GetPath(nameOfPath);
		
		// Places the player 1 % along the path and one unit toward +x; pathMoveUpdate then keeps x
		// at least 1.01 past the first point.
		iTransform.position = iTween.PointOnPath(path, 0.01f) + Vector3.right;
		
		// Starting look target one unit to the right, so the first rotation faces +x.
		tmpLookPos = iTransform.position + Vector3.right;
	}
	
	/// <summary>
	/// Runs every Update: clamps x inside the path ends, finds the segment under the player, turns
	/// the model toward the segment end in the travel direction and syncs the helper transform.
	/// </summary>
	private void pathMoveUpdate ()
	{
		// hack fixed edge
		if (iTransform.position.x < path[0].x + 1f) {
			// Example: path[0].x = 0 and player x = 0.5 give x = 1.01 and z = path[0].z. The
			// segment search is skipped that frame, so tmpLookPos keeps its previous value.
			iTransform.position = new Vector3(path[0].x + 1.01f, iTransform.position.y, path[0].z);
		} else if (iTransform.position.x > path[path.Length-1].x - 1f) {
			iTransform.position = new Vector3(path[path.Length-1].x - 1.01f, iTransform.position.y, path[path.Length-1].z);
		} else {
		
			// find index
			for (int i = 0; i < path.Length-1; i ++) {
				// Linear search for the first segment whose ends bracket the player's x; if none
				// matches, the indices keep their previous values.
				if (path[i].x <= iTransform.position.x) {
					if (path[i + 1].x >= iTransform.position.x) {
						indexBetweenLeft = i;
						indexBetweenRight = i + 1;
						
						break;
					}
				}
			}
			
			// Looking at the far end of the segment in the travel direction makes the helper's
			// forward point along the path.
			if (isDirForwardRight) {
				tmpLookPos = path[indexBetweenRight];
			} else {
				tmpLookPos = path[indexBetweenLeft];
			}
		}
		
		relativePos = tmpLookPos - iTransform.position;
		
		// Horizontal direction only, so the model never pitches; a zero vector is skipped because
		// LookRotation needs a direction.
		if (!new Vector3 (relativePos.x, 0, relativePos.z).Equals (Vector3.zero)) {
			lookingFor = Quaternion.LookRotation (new Vector3 (relativePos.x, 0, relativePos.z), Vector3.up);
			// Blends a fraction deltaTime * 10 toward the target each frame, about 0.17 at 60 fps,
			// so turning around takes several frames.
			iTransform.rotation = Quaternion.Lerp (iTransform.rotation, lookingFor, Time.deltaTime * 10f);
		}
		
		// The helper gets the unsmoothed target rotation, so movement direction changes at once
		// while the visible model turns gradually.
		iTmpTransform.rotation = lookingFor;
		iTmpTransform.position = iTransform.position;
		
		updateFixedMoveLimit();
	}
	
	private void updateFixedMoveLimit ()
	{
		// In fight mode the two path indices in GlobalVar.indexPathFightMode bound the arena, with
		// the same 1 / 1.01 margin as the path ends.
		if (GlobalVar.fightMode) {
			if (iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x + 1f) {
				iTransform.position = new Vector3(path[GlobalVar.indexPathFightMode[0]].x + 1.01f, iTransform.position.y, path[GlobalVar.indexPathFightMode[0]].z);
			} else if (iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x - 1f) {
				iTransform.position = new Vector3(path[GlobalVar.indexPathFightMode[1]].x - 1.01f, iTransform.position.y, path[GlobalVar.indexPathFightMode[1]].z);
			}
		}
	}
	
	// fixed hack when move because left right have difference z value
	private void pathMoveFixedUpdate ()
	{
		// Sets z from x along the segment so the player stays on the path. Example: left (0, _,
		// 0), right (10, _, 5), x = 4 gives a = 10, b = 5, c = 4, offset 2, so z = 2.
		if (path[indexBetweenRight].z == path[indexBetweenLeft].z) {
			iTransform.position = new Vector3(iTransform.position.x, iTransform.position.y, path[indexBetweenRight].z);
		} else {
			float a = path[indexBetweenRight].x - path[indexBetweenLeft].x;
			float b = path[indexBetweenRight].z - path[indexBetweenLeft].z;
			float c = iTransform.position.x - path[indexBetweenLeft].x;
			float x = (c * b) / a;
			
			iTransform.position = new Vector3(iTransform.position.x, iTransform.position.y, path[indexBetweenLeft].z + x);
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region init and update while play

	private void Awake()
	{
		// Runs before Start so renEffectAtk and the cached components exist when initEffectAtk
		// uses them.
		InitPerformance();
	}

	private void Start ()
	{
		PlaytomicManager.resetTimer();
		
		// Blocks input for about one second after start; Update counts this down.
		GlobalVar.isCanControlCounter = 1;
		
		initAchivementBonus();
		
		initAnimationSetting();
		
		// create Skill GO
		boundAtkSkill2Position = boundAtkSkill2.localPosition;
		boundAtkSkill2.position = new Vector3(0,10000,0);
		boundAtkSkill3Position = boundAtkSkill3.localPosition;
		boundAtkSkill3.position = new Vector3(0,10000,0);
		
		
		// Skill icons start hidden and fully transparent until a charge level is reached.
		foreach (Transform t in effectIconSkill) {
			t.renderer.enabled = false;
			t.renderer.material.color = new Color(1,1,1,0);
		}
		
		
		// for mobile
		if (GameObject.Find("GUI_Controller") != null) {
			camGUI = GameObject.Find("CameraGUI").camera;
			moveController = GameObject.Find("MoveController").transform;
			atkController = GameObject.Find("AtkController").transform;
			dashController = GameObject.Find("DashController").transform;
			jumpController = GameObject.Find("JumpController").transform;
			
			moGui = new Transform[5];
			
			moGui[0] = GameObject.Find("moGuiMoveLeft").transform;
			moGui[1] = GameObject.Find("moGuiMoveRight").transform;
			moGui[2] = GameObject.Find("moGuiAtk").transform;
			moGui[3] = GameObject.Find("moGuiJump").transform;
			moGui[4] = GameObject.Find("moGuiDash").transform;
		}


		// effect Atk
		initEffectAtk();

		// effect Skill2
		foreach (Transform t in effectSkill2) {
			Renderer r = t.renderer;
			
			r.material.color = Color.clear;
			r.enabled = false;
		}
		
		// effect Skill3
		foreach (Transform t in effectSkill3) {
			Renderer r = t.renderer;
			
			r.material.color = Color.clear;
			r.enabled = false;
		}

		// effect button
		initEffectButton();
	}
	
	private void Update ()
	{
		// save game
		counterSaveGame -= Time.deltaTime;
		if (counterSaveGame < 0) {
			GlobalVar.saveGame();
			counterSaveGame = 10.0f;
		}
		
		// path move update
		pathMoveUpdate();
		
		// control in air && down on the ground
		groundUpdate();
		
		// update delay from combo animation to next animation
		updateDelayCombo();
		
		// update dam
		damUpdate();
		
		// iput method
		if (GlobalVar.isCanControl && GlobalVar.hp > 0) {
			inputMethod();
		}
		
		// animation base play
		animationBasicPlay();
		
		// update value during atk animation and jump atk animation and charge atk animation
		updateAtkAnimationTime();
		
		// update combo count
		comboCountUpdate();
		
		// cancle control
		if (GlobalVar.isCanControlCounter > 0) {
			GlobalVar.isCanControlCounter -= Time.deltaTime;
			GlobalVar.isCanControl = false;
			
			if (GlobalVar.isCanControlCounter <= 0) {
				GlobalVar.isCanControlCounter = 0;
				GlobalVar.isCanControl = true;
			}
		}

		// update skill
		updateSkill();
		
		// update Effect Atk
		updateEffectAtk();

		// update apply scale button
		updateEffectButton();
		
		// update effect all
		updateEffectAll();

		// cancle dash
		if (isDashCounter > 0) {
			isDashCounter -= Time.deltaTime;
			isDash = false;
			if (isUseDash && isDashCounter <= 0.6f + (0.1f - 0.1f * GlobalVar.agility)) {
				isUseDash = false;
			}
			if (!isStopDash && isDashCounter <= 0.6f + (0.1f - 0.1f * GlobalVar.agility)) {
				// Clears only horizontal speed, so a dash ends without changing vertical motion.
				velocity = new Vector3(0f, velocity.y, 0f);
				iRigidbody.velocity = new Vector3(0f, velocity.y, 0f);
				isStopDash = true;
				effectDash.emit = false;
			}
		} else {
			isDashCounter = 0;
			isDash = true;
		}
		
		// sound on play
		updateSoundPlay();
	}
	
	#endregion

	// ---------------------------------------------------------------------

	#region move control (fixed update)

	private void FixedUpdate ()
	{
		if (tmpAgi != GlobalVar.agility) {
			moveSpeed = moveSpeedOriginal * ((100f + 5 * GlobalVar.agility) / 100f);
		}

		// move control
		if (isUseDash) {
			// During the dash phase vertical rigidbody speed is zeroed each step, so a dash keeps
			// its height.
			iRigidbody.velocity = new Vector3(iRigidbody.velocity.x, 0, iRigidbody.velocity.z);
		}
		// Only a jump puts more than 2 into velocity.y; it is applied once and cleared so later
		// steps leave gravity alone.
		if (velocity.y > 2f) {
			iRigidbody.velocity = new Vector3(velocity.x * iTmpTransform.forward.x, velocity.y, velocity.x * iTmpTransform.forward.z);
			velocity.y = 0;
		}
		// The four blocks below each bleed velocity.x by 0.5 toward zero without crossing it, and
		// they stack: attacking with isStopMove true and isAtkCounter positive removes 1.0 per
		// step, so a speed of 5 stops after 5 steps instead of 10.
		if (isStopMove) {
			if (velocity.x > 0) {
				velocity.x -= 0.5f;
				if (velocity.x < 0)
					velocity.x = 0;
			} else if (velocity.x < 0) {
				velocity.x += 0.5f;
				if (velocity.x > 0)
					velocity.x = 0;
			}
		}
		if (!GlobalVar.isCanControl) {
			if (velocity.x > 0) {
				velocity.x -= 0.5f;
				if (velocity.x < 0)
					velocity.x = 0;
			} else if (velocity.x < 0) {
				velocity.x += 0.5f;
				if (velocity.x > 0)
					velocity.x = 0;
			}
		}
		if (!isAtk && isJump) {
			if (velocity.x > 0) {
				velocity.x -= 0.5f;
				if (velocity.x < 0)
					velocity.x = 0;
			} else if (velocity.x < 0) {
				velocity.x += 0.5f;
				if (velocity.x > 0)
					velocity.x = 0;
			}
		}
		if (isAtkCounter > 0) {
			if (velocity.x > 0) {
				velocity.x -= 0.5f;
				if (velocity.x < 0)
					velocity.x = 0;
			} else if (velocity.x < 0) {
				velocity.x += 0.5f;
				if (velocity.x > 0)
					velocity.x = 0;
			}
		}
		
		// forward move with velocity when atk
		if (inAirDelay > 0) {
			// During an air attack's hang time the whole rigidbody velocity is written, including
			// velocity.y, which atk() zeroed.
			iRigidbody.velocity = new Vector3(velocity.x * iTmpTransform.forward.x, velocity.y, velocity.x * iTmpTransform.forward.z);
			if (velocity.x > 0) {
				velocity.x -= 0.5f;
				if (velocity.x < 0)
					velocity.x = 0;
			} else if (velocity.x < 0) {
				velocity.x += 0.5f;
				if (velocity.x > 0)
					velocity.x = 0;
			}
		} else {
			// Once hang time ends, the third air attack drives the player down at 20; the next
			// write keeps the rigidbody's y, so the downward speed survives.
			if (indexAtk == 3 && !onGround) {
				iRigidbody.velocity = new Vector3(velocity.x * iTmpTransform.forward.x, -20f, velocity.x * iTmpTransform.forward.z);
			}
			
			// Signed velocity.x scaled by the helper's forward; a negative value, such as
			// knockback, moves the player backward along the path.
			iRigidbody.velocity = new Vector3(velocity.x * iTmpTransform.forward.x, iRigidbody.velocity.y, velocity.x * iTmpTransform.forward.z);
		}

		// show dust
		if (onGround && isNotOnGroundCounter < 0.15f) {
			if (Mathf.Abs(iRigidbody.velocity.x) > 3f) {
				effectDirt.emit = true;
			} else {
				effectDirt.emit = false;
			}
		} else {
			effectDirt.emit = false;
		}
		
		// path move fixed update
		pathMoveFixedUpdate();
		
		// Stored after the speed check so the next step recomputes moveSpeed only if agility has
		// changed.
		tmpAgi = GlobalVar.agility;
	}

	#endregion

	// ---------------------------------------------------------------------

	#region animation

	private void initAnimationSetting ()
	{
		// Idle
		animation["Idle"].speed = 1f;
		
		// atk
		for (int i = 1; i <= 7; i++) {
			animation["Atk" + i].layer = 2;
			animation["Atk" + i].speed = atkSpeedPoint;
		}
		
		// atk end
		for (int i = 1; i <= 5; i++) {
			animation["AtkEnd" + i].layer = 2;
			animation["AtkEnd" + i].speed = atkSpeedPoint;
		}
		
		// jump atk
		for (int i = 1; i <= 3; i++) {
			animation["JumpAtk" + i].layer = 2;
			// JumpAtk3 keeps its default speed; the other attack clips use atkSpeedPoint.
			if (i != 3)
				animation["JumpAtk" + i].speed = atkSpeedPoint;
		}

		// skill atk
		animation["Skill1Atk"].layer = 4;
		animation["Skill2Atk"].layer = 4;
		animation["Skill3Atk"].layer = 4;

		// charge atk
		animation["Charge_Atk"].layer = 3;
		
		// Jump
		animation["JumpStart"].layer = 1;
		animation["JumpStart"].speed = 1f;
		animation["JumpLoop"].layer = 1;
		animation["JumpLoop"].speed = 1f;
		animation["JumpEnd"].layer = 1;
		animation["JumpEnd"].speed = 1f;
		
		// Knock
		animation["HurtBack"].layer = 2;
		animation["HurtFront"].layer = 2;
		animation["KnockedDown"].layer = 3;
		
		// dash
		animation["Dash"].layer = 3;
		// Dash plays at half speed.
		animation["Dash"].speed = 0.5f;
		
		// dead
		animation["Dead"].layer = 3;
	}

	private void animationBasicPlay ()
	{
		// idle & run
		if (GlobalVar.hp > 0) {
			// Run/Idle are only chosen on the ground and before charging starts, so jump, charge
			// and attack clips are not replaced here.
			if (onGround && isChargeCounter < delayTimeCharge) {
				if (Mathf.Abs(velocity.x) >= 0.1f) {
					// Run speed follows movement speed: velocity.x 2.5 with moveSpeed 5 plays Run
					// at 0.5.
					animation["Run"].speed = Mathf.Abs(velocity.x) / moveSpeed;
					if (!animation.IsPlaying("Run")) {
						animation.CrossFade("Run", 0.2f);
					}
				} else {
					if (inBattleModeCounter > 0) {
						if (!animation.IsPlaying("Idle")) {
							animation.CrossFade("Idle", 0.2f);
						}
					} else {
						if (!animation.IsPlaying("Idle")) {
							animation.CrossFade("Idle", 0.2f);
						}
					}
				}
			}
		}
		
		// update inbattlemode
		if (inBattleModeCounter > 0) {
			inBattleModeCounter -= Time.deltaTime;
		} else {
			inBattleModeCounter = 0;
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region input method

	private void inputMethod ()
	{
		// cancle is move
		if (isMoveCounter > 0) {
			// While the move lock runs, movement input stops. When it ends, any attack clips still
			// playing are stopped, so the move lock set by atk() also bounds how long the attack
			// animation shows.
			isMoveCounter -= Time.deltaTime;
			isMove = false;
		} else {
			isMoveCounter = 0;
			isMove = true;
			for (int i = 1; i <= 7; i++) {
				if (animation.IsPlaying("Atk" + i)) {
					animation.Stop("Atk" + i);
				}
			}
			for (int i = 1; i <= 5; i++) {
				if (animation.IsPlaying("AtkEnd" + i)) {
					animation.Stop("AtkEnd" + i);
				}
			}
		}
	
		// cancle is atk
		if (isAtkCounter > 0) {
			// An attack in progress also sets isStopMove, so the player slows to a stop while
			// swinging.
			isAtkCounter -= Time.deltaTime;
			isAtk = false;
			isStopMove = true;
		} else {
			isAtkCounter = 0;
			isAtk = true;
			isStopMove = false;
		}

		// cancle is useSkillAtk
		if (isUseSkillAtkCounter > 0) {
			isUseSkillAtkCounter -= Time.deltaTime;
			isUseSkillAtk = true;
		} else {
			isUseSkillAtkCounter = 0.0f;
			isUseSkillAtk = false;
		}
		
		// cancle is jump
		if (isJumpCounter > 0) {
			isJumpCounter -= Time.deltaTime;
			isJump = false;
		} else {
			isJumpCounter = 0;
			isJump = true;
		}

		// for editor
		if (Application.isEditor || Application.isWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {

			// move control
			if (Input.GetKey(KeyCode.D)) {
				isOnControlMoveRight = true;
				isOnControlMoveLeft = false;
				
				if (isMove) {
					isStopMove = false;

					isDirForwardRight = true;
					
					// Both directions lerp toward positive moveSpeed; direction comes from
					// isDirForwardRight through the path look target. With deltaTime 0.016 and
					// moveSpeed 5 the factor is 0.16, so the first frame from rest gives 0.8.
					velocity.x = Mathf.Lerp(velocity.x, moveSpeed, Time.deltaTime * moveSpeed * 2f);

					applyScaleButton(1);
				} else {
					stopWalk();
				}
			} else if (Input.GetKey(KeyCode.A)) {
				isOnControlMoveLeft = true;
				isOnControlMoveRight = false;
				
				if (isMove) {
					isStopMove = false;
					
					isDirForwardRight = false;
					
					velocity.x = Mathf.Lerp(velocity.x, moveSpeed, Time.deltaTime * moveSpeed * 2f);

					applyScaleButton(0);
				} else {
					stopWalk();
				}
			} else {
				isOnControlMoveLeft = false;
				isOnControlMoveRight = false;

				stopWalk();
			}
			
			// atk & charge atk
			if (Input.GetKeyDown(KeyCode.K)) {
				isTouch = true;
			} else if (Input.GetKey(KeyCode.K) && !animation.IsPlaying("KnockedDown")) {
				isChargeCounter += Time.deltaTime;
				if (isChargeCounter > delayTimeCharge && !animation.IsPlaying("KnockedDown")) {
					chargeLoop();
				}
			} else if (Input.GetKeyUp(KeyCode.K)) {
				isTouch = false;
				// Release after a long hold fires the charged skill; a short release is a normal
				// attack if isAtk allows it.
				if (isChargeCounter > delayTimeCharge) {
					chargeAtk();
				} else if (isAtk) {
					if (isOnControlMoveRight) {
						isDirForwardRight = true;
						// Snaps the facing to +x or −x at once so the attack goes the way the move
						// key is held.
						iTmpTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
						iTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
					} else if (isOnControlMoveLeft) {
						isDirForwardRight = false;
						iTmpTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
						iTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
					}
					
					// play atk
					atk();
				}
				
				// Charge state is cleared on every release, whether a skill, an attack or nothing
				// fired.
				isChargeCounter = 0; 
				chargeTime = 0.0f;
			}
			
			// jump
			if (Input.GetKeyDown(KeyCode.L)) {
				isTouch = false;
				isChargeCounter = 0; 
				chargeTime = 0.0f;
				
				// Jumping needs recent terrain contact (under 0.1 s) and an expired jump lock.
				if (onGround && isNotOnGroundCounter < 0.1f) {
					if (isJump) {
						jump();
						isChargeCounter = 0; 
						chargeTime = 0.0f;
					}
				}
			}
			
			// dash
			if (Input.GetKey(KeyCode.J)) {
				// Called every frame while held; dash() ignores calls until isDash allows another
				// dash.
				dash();
			}
		} else {
			// With no fingers down, any charge in progress is cancelled.
			if (Input.touchCount == 0) {
				isTouch = false;
				if (animation.IsPlaying("Charge")) {
					animation.Stop("Charge");
				}
				isChargeCounter = 0;
				chargeTime = 0;
			}
			tmpTouch = Input.touches;
			foreach (Touch touch in Input.touches) {
				RaycastHit hit;
				// Touches are raycast from the GUI camera (max distance 10) and matched by
				// collider name against the controller objects.
				Ray ray = camGUI.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));

				if (Physics.Raycast (ray, out hit, 10)) {
					Collider collider = hit.collider;
					Transform controllerTransform = hit.collider.transform;
					
					if (collider.name == moveController.name) {
						// Which side of the move control's centre the finger is on picks the
						// direction.
						if (hit.point.x > controllerTransform.position.x) {
							isOnControlMoveRight = true;
							isOnControlMoveLeft = false;
							
							if (isMove) {
								isStopMove = false;
								
								isDirForwardRight = true;
								
								velocity.x = Mathf.Lerp(velocity.x, moveSpeed, Time.deltaTime * moveSpeed * 2f);

								applyScaleButton(1);
							} else {
								stopWalk();
							}
						} else if (hit.point.x < controllerTransform.position.x) {
							isOnControlMoveLeft = true;
							isOnControlMoveRight = false;
							
							if (isMove) {
								isStopMove = false;
								
								isDirForwardRight = false;
								
								velocity.x = Mathf.Lerp(velocity.x, moveSpeed, Time.deltaTime * moveSpeed * 2f);

								applyScaleButton(0);
							} else {
								stopWalk();
							}
						}
						// Remembers this finger as the one steering, so other fingers can press
						// buttons.
						useMoveID = touch.fingerId;
					} else {
						// The steering finger has slid onto another control, so movement is
						// released.
						if (useMoveID == touch.fingerId) {
							useMoveID = -1;
							isOnControlMoveRight = false;
							isOnControlMoveLeft = false;
							
							stopWalk();
						}
						
						if (touch.fingerId != useMoveID) {
							if (collider.name == atkController.name) {
								// Began marks the press; charge time grows only on frames whose
								// phase is Moved; Ended fires the skill or attack.
								if (touch.phase == TouchPhase.Began) {
									isTouch = true;
								} else if (touch.phase == TouchPhase.Moved) {
									if (isTouch && !animation.IsPlaying("KnockedDown")) {
										isChargeCounter += Time.deltaTime;
										if (isChargeCounter > delayTimeCharge) {
											chargeLoop();
										}
									}
								} else if (touch.phase == TouchPhase.Ended) {
									if (isTouch) {
										isTouch = false;
										if (isChargeCounter > delayTimeCharge) {
											chargeAtk();
										} else if (isAtk) {
											if (isOnControlMoveRight) {
												isDirForwardRight = true;
											} else if (isOnControlMoveLeft) {
												isDirForwardRight = false;
											}
											
											// play atk
											atk();
										}
										
										// Clearing tmpTouch skips the steering-finger check after
										// the loop for this frame.
										tmpTouch = null;
										
										if (animation.IsPlaying("Charge")) {
											animation.Stop("Charge");
										}
										
										isChargeCounter = 0; 
										chargeTime = 0.0f;
									}
								}
							} else {
								// Touching jump or dash cancels any charge in progress.
								tmpTouch = null;
								
								if (animation.IsPlaying("Charge")) {
									animation.Stop("Charge");
								}
								
								isChargeCounter = 0; 
								chargeTime = 0.0f;
								
								if (collider.name == jumpController.name) {
									// Jump needs the attack control not held, ground contact
									// within 0.1 s and the jump lock expired.
									if (!isTouch && onGround) {
										if (isNotOnGroundCounter < 0.1f) {
											if (isJump) {
												jump();
												isChargeCounter = 0;
												chargeTime = 0.0f;
											}
										}
									}
								}
								
								// dash
								if (collider.name == dashController.name) {
									dash();
								}
							}
						}
					}
				} else {
					// The finger is off every control; if it was the steering finger, movement
					// stops.
					if (useMoveID == touch.fingerId) {
						useMoveID = -1;
						isOnControlMoveRight = false;
						isOnControlMoveLeft = false;
						
						stopWalk();
					}
				}
			}
			
			// If the steering finger is no longer among the touches, movement is released.
			if (tmpTouch != null) {
				int countNum = 0;
				foreach (Touch t in tmpTouch) {
					if (t.fingerId == useMoveID) {
						countNum ++;
					}
				}
				
				if (countNum == 0) {
					useMoveID = -1;
					isOnControlMoveRight = false;
					isOnControlMoveLeft = false;
					
					stopWalk();
				}
			}
		}
	}
	
	private void stopWalk ()
	{
		// Only requests slowing; FixedUpdate bleeds velocity.x to zero afterwards.
		isStopMove = true;
	}

	#endregion

	// ---------------------------------------------------------------------

	#region other method

	void OnApplicationPause ()
	{
		// A pause cancels any charge so the skill does not fire on resume.
		if (animation.IsPlaying("Charge")) {
			animation.Stop("Charge");
		}
		isChargeCounter = 0; 
		chargeTime = 0.0f;
		
		if (path != null) {
			// Reports progress as a percentage of the path's x span: path x 0..200 with the player
			// at 50 reports 25.
			float countPath = path[path.Length-1].x - path[0].x;
			float countNow = iTransform.position.x - path[0].x;
			
			PlaytomicManager.exitGameAtMissionPercent(Application.loadedLevelName, (countNow * 100) / countPath);
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region updates
	
	// update delay from combo animation to next animation
	private void updateDelayCombo ()
	{
		// comboDelay can dip slightly below zero; checks only test > 0.
		if (comboDelay > 0) {
			comboDelay -= Time.deltaTime;
		}
		
		if (inAirDelay > 0) {
			inAirDelay -= Time.deltaTime;
		} else {
			inAirDelay = 0.0f;
		}
		
		// Charge particles and the shared charge indicator switch off whenever no charge is
		// stored.
		if (chargeTime <= 0) {
			effectCharge.emit = false;
			GlobalVar.chargeIndex = 0;
		}
	}

	// update value during atk animation and jump atk animation and charge atk animation
	private void updateAtkAnimationTime ()
	{
	}

	// atk method
	private void atk ()
	{
		// update indexAtk for regular atk & jump atk
		if (comboDelay > 0) {
			if (onGround) {
				if (indexAtk < GlobalVar.maxCombo) {
					indexAtk ++;
					comboDelay = 0;
				} else {
					indexAtk = 1;
					comboDelay = 0;
				}
			} else {
				if (indexAtk < 3) {
					indexAtk ++;
					comboDelay = 0;
				} else {
					indexAtk = 1;
					comboDelay = 0;
					
					isDashCounter = 1.0f;
				}
			}
		} else {
			indexAtk = 1;
			comboDelay = 0;
		}
		
		// Each step widens the window: step 3 gives 1.5 + 0.3 = 1.8 s.
		comboDelay = MaxComboDelay + 0.1f * indexAtk;

		// Started by name so jump() and dash() can cancel a pending swing sound with
		// StopCoroutine("waitPlaySound"); the overloads with parameters are started another way
		// and are not cancelled.
		StartCoroutine("waitPlaySound");

		// make sure run animation and perfom atk animation and add bouns value
		if (onGround) {
			// Ordinary steps play Atk<n>; the last step plays AtkEnd(maxCombo - 3) for maxCombo 4
			// to 8, e.g. maxCombo 6 plays AtkEnd3. For other maxCombo values no case matches and
			// aniName keeps its previous value.
			if (indexAtk < GlobalVar.maxCombo) {
				aniName = "Atk" + indexAtk;
				animation.CrossFade(aniName, 0.01f);
			} else {
				// choose animation end atk by designer
				switch (GlobalVar.maxCombo) {
					case 4:
						aniName = "AtkEnd1";
						animation.CrossFade(aniName, 0.01f);
						break;
					case 5:
						aniName = "AtkEnd2";
						animation.CrossFade(aniName, 0.01f);
						break;
					case 6:
						aniName = "AtkEnd3";
						animation.CrossFade(aniName, 0.01f);
						break;
					case 7:
						aniName = "AtkEnd4";
						animation.CrossFade(aniName, 0.01f);
						break;
					case 8:
						aniName = "AtkEnd5";
						animation.CrossFade(aniName, 0.01f);
						break;
				}
				
				GlobalVar.cam.SendMessage("messageZoomAtkEnd");
			}
		} else {
			animation.CrossFade("JumpAtk" + indexAtk, 0.1f);
			aniName = "JumpAtk" + indexAtk;
		}
		
		// update counter time
		if (onGround) {
			if (indexAtk < GlobalVar.maxCombo) {
				// Example: clip length 0.8, speed 1, agility 1 give an attack lock of 0.8 - 0.3 =
				// 0.5 s and a move lock of 0.8 + 0.06 = 0.86 s, so the next attack can start
				// before movement returns.
				isAtkCounter = (animation[aniName].length / animation[aniName].speed) - 0.3f;
				isMoveCounter = animation[aniName].length * animation[aniName].speed + (0.1f - 0.04f * GlobalVar.agility);
			} else {
				isAtkCounter = (animation[aniName].length / animation[aniName].speed) + 0.1f / animation[aniName].speed;
				isMoveCounter = animation[aniName].length * animation[aniName].speed + (0.1f - 0.04f * GlobalVar.agility);
				
				// The finisher asks for a slowdown that grows with combo length: maxCombo 6 gives
				// 0.1 + 0.08 = 0.18.
				GlobalVar.init.SendMessage("messageSlowTime", 0.1f + 0.04f * (GlobalVar.maxCombo - 4));
			}
		} else {
			if (indexAtk < 3) {
				// Air steps 1 and 2 hang for the clip duration minus 0.1 s.
				inAirDelay = (animation[aniName].length / animation[aniName].speed) - 0.1f;
				isAtkCounter = (animation[aniName].length / animation[aniName].speed) - 0.35f / animation[aniName].speed;
				isMoveCounter = animation[aniName].length * animation[aniName].speed + (0.1f - 0.04f * GlobalVar.agility);
			} else {
				// The third air step hangs only 0.25 / speed s, then FixedUpdate drives the player
				// down at 20.
				inAirDelay = 0.25f / animation[aniName].speed;
				isAtkCounter = animation[aniName].length / animation[aniName].speed;
				isMoveCounter = animation[aniName].length / animation[aniName].speed;
				
				GlobalVar.init.SendMessage("messageSlowTime", 0.15f);
				GlobalVar.cam.SendMessage("messageZoomAtkEnd");
			}
		}
		
		// All motion stops at the start of every attack; with inAirDelay this is what holds a jump
		// attack in the air.
		isStopMove = true;
		velocity = Vector3.zero;
		iRigidbody.velocity = Vector3.zero;

		applyScaleButton(2);

		// update inbattlemode
		inBattleModeCounter = 3.0f;
	}

	// send damage
	public void messageSendDamage (GameObject go)
	{
		// The target is notified first without needing a receiver, then damage is sent by message
		// name to the same object.
		go.SendMessage("ReciveDamageFromPlayer", SendMessageOptions.DontRequireReceiver);
		
		// update sp
		if (GlobalVar.sp < 100) {
			// sp grows by 2 + skillLevel / 2 per hit and is only set back to 100 on a later hit:
			// sp 99 with skillLevel 4 becomes 103, then 100 on the next hit.
			GlobalVar.sp += 2 + GlobalVar.skillLevel / 2;
		} else {
			GlobalVar.sp = 100;
		}
		
		// send damage
		if (onGround) {
			if (indexAtk == GlobalVar.maxCombo) {
				// The last combo step (or third air step) sends knockdown damage: atkDamage +
				// Random.Range(1, 4 + atkLevel) + indexAtk + (bonusAtk + atkDamage) / 100.
				go.SendMessage("messageGetDamageKnock", GlobalVar.atkDamage + Random.Range(1, 4 + GlobalVar.atkLevel) + indexAtk + ((bonusAtk + GlobalVar.atkDamage) / 100f));
			} else {
				// Other steps use Random.Range(-2, 2), whose int form returns -2 to 1; e.g.
				// atkDamage 10, step 2, bonusAtk 10 gives 10 + (-2..1) + 2 + 0.2.
				go.SendMessage("messageGetDamage", GlobalVar.atkDamage + Random.Range(-2, 2) + indexAtk + ((bonusAtk + GlobalVar.atkDamage) / 100f));
			}
		} else {
			if (indexAtk == 3) {
				go.SendMessage("messageGetDamageKnock", GlobalVar.atkDamage + Random.Range(1, 4 + GlobalVar.atkLevel) + indexAtk + ((bonusAtk + GlobalVar.atkDamage) / 100f));
			} else {
				go.SendMessage("messageGetDamage", GlobalVar.atkDamage + Random.Range(-2, 2) + indexAtk + ((bonusAtk + GlobalVar.atkDamage) / 100f));
			}
		}
		
		// play sfx
		if (delayPlaySoundMonsterHit <= 0f) {
			AudioSource.PlayClipAtPoint(soundMonsterHit, Vector3.zero, GlobalVar.soundVolume);
			delayPlaySoundMonsterHit = 0.1f;
		}
	}
	
	private void comboCountUpdate ()
	{
		// Counts down without a floor; only the <= 0 check in messageSendDamage matters.
		delayPlaySoundMonsterHit -= Time.deltaTime;
		
		if (GlobalVar.countComboCooldown > 0) {
			GlobalVar.countComboCooldown -= Time.deltaTime;
		} else {
			// When the combo cooldown runs out, hp grows by a tenth of the combo count (25 hits
			// give 2.5) and the combo is cleared.
			GlobalVar.hp += GlobalVar.comboCount / 10f;
			GlobalVar.countComboCooldown = 0;
			GlobalVar.comboCount = 0;
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region skill atk

	private void chargeLoop ()
	{
		// Charging is not possible mid-jump, during a skill, or below Skill1SP.
		if (!isJumping) {
			if (GlobalVar.sp >= GlobalVar.Skill1SP && !isUseSkillAtk) {
				// charge
				if (GlobalVar.sp >= GlobalVar.Skill3SP) {
					// Charge grows at chargeSpeed * (1 + 0.15 * agility); agility 2 charges 1.3
					// times as fast. With sp for skill 3 there is no cap; with less sp, chargeTime
					// stops at the highest affordable level's time.
					chargeTime += Time.deltaTime * GlobalVar.chargeSpeed * ((100f + 15f * GlobalVar.agility) / 100f);
					GlobalVar.init.SendMessage("messageSlowTime", 0.05f);
					GlobalVar.cam.SendMessage("messageZoomCharge");
				} else if (GlobalVar.sp >= GlobalVar.Skill2SP) {
					if (chargeTime < GlobalVar.Skill2ChargeTime) {
						chargeTime += Time.deltaTime * GlobalVar.chargeSpeed * ((100f + 15f * GlobalVar.agility) / 100f);
						GlobalVar.init.SendMessage("messageSlowTime", 0.05f);
						GlobalVar.cam.SendMessage("messageZoomCharge");
					} else {
						chargeTime = GlobalVar.Skill2ChargeTime;
					}
				} else if (GlobalVar.sp >= GlobalVar.Skill1SP) {
					if (chargeTime < GlobalVar.Skill1ChargeTime) {
						chargeTime += Time.deltaTime * GlobalVar.chargeSpeed * ((100f + 15f * GlobalVar.agility) / 100f);
						GlobalVar.init.SendMessage("messageSlowTime", 0.05f);
						GlobalVar.cam.SendMessage("messageZoomCharge");
					} else {
						chargeTime = GlobalVar.Skill1ChargeTime;
					}
				}
				
				// check point charge
				if (chargeTime >= GlobalVar.Skill3ChargeTime) {
					effectCharge.minSize = 3.5f;
					effectCharge.maxSize = 3.5f;
					effectCharge.worldVelocity = Vector3.up * 4;
					effectChargeRenderer.material.color = Color.red;
					
					GlobalVar.chargeIndex = 3;
					// The icon pulse only fires when stepping up from the level below, so each
					// level's icon shows once per charge.
					if (chargeActiveIndex == 2) {
						activeEffectIconSkill(3);
						chargeActiveIndex = 3;
					}

					if (!playSfCharge[3]) {
						playSfCharge[3] = true;
						
						AudioSource.PlayClipAtPoint(soundChargeSkill[3], Vector3.zero, GlobalVar.soundVolume);
					}
				} else if (chargeTime >= GlobalVar.Skill2ChargeTime) {
					effectCharge.minSize = 2.5f;
					effectCharge.maxSize = 2.5f;
					effectCharge.worldVelocity = Vector3.up * 3;
					effectChargeRenderer.material.color = Color.yellow;
					
					GlobalVar.chargeIndex = 2;
					if (chargeActiveIndex == 1) {
						activeEffectIconSkill(2);
						chargeActiveIndex = 2;
					}

					if (!playSfCharge[2]) {
						playSfCharge[2] = true;
						
						AudioSource.PlayClipAtPoint(soundChargeSkill[2], Vector3.zero, GlobalVar.soundVolume);
					}
				} else if (chargeTime >= GlobalVar.Skill1ChargeTime) {
					effectCharge.minSize = 1.5f;
					effectCharge.maxSize = 1.5f;
					effectCharge.worldVelocity = Vector3.up * 2;
					effectChargeRenderer.material.color = Color.green;
					
					GlobalVar.chargeIndex = 1;
					if (chargeActiveIndex == 0) {
						activeEffectIconSkill(1);
						chargeActiveIndex = 1;
					}

					if (!playSfCharge[1]) {
						playSfCharge[1] = true;
						
						AudioSource.PlayClipAtPoint(soundChargeSkill[1], Vector3.zero, GlobalVar.soundVolume);
					}
				} else if (chargeTime > 0.1f) {
					effectCharge.emit = true;
					effectCharge.minSize = 0.5f;
					effectCharge.maxSize = 0.5f;
					effectCharge.worldVelocity = Vector3.zero;
					effectChargeRenderer.material.color = Color.blue;
					
					GlobalVar.chargeIndex = 0;
					chargeActiveIndex = 0;

					if (!playSfCharge[0]) {
						playSfCharge[0] = true;
						
						AudioSource.PlayClipAtPoint(soundChargeSkill[0], Vector3.zero, GlobalVar.soundVolume);
					}
				} else {
					effectCharge.emit = false;
					
					playSfCharge[0] = false;
					playSfCharge[1] = false;
					playSfCharge[2] = false;
					playSfCharge[3] = false;
				}
				
				// etc
				isMoveCounter = 0.1f;
				isDashCounter = 0.1f;
				isStopMove = true;
				
				if (!animation.IsPlaying("Charge")) {
					animation.CrossFade("Charge");
				}
			} else {
				// Without enough sp, or during a skill, holding just resets the charge.
				isStopMove = false;
				isChargeCounter = 0f;
				chargeTime = 0f;
			}
		}
	}
	
	private void chargeAtk ()
	{
		// finish play charge effect
		effectCharge.emit = false;

		// check point chargeAtk & check energy to make skill
		if (chargeTime >= GlobalVar.Skill1ChargeTime && GlobalVar.sp >= 20f && chargeTime < GlobalVar.Skill2ChargeTime) {
			
			// update sp
			if (GlobalVar.fightMode && !GlobalVar.isCheatUnlimitSP) {
				GlobalVar.sp -= GlobalVar.Skill1SP;
				
				if (PlayerPrefs.GetInt("aSkillMaster") < 150) {
					PlayerPrefs.SetInt("aSkillMaster", PlayerPrefs.GetInt("aSkillMaster") + 1);
					
					if (PlayerPrefs.GetInt("aSkillMaster") >= 150) {
						if (LocalizeManager.language == Language.UK) {
							GlobalVar.achiveUnlock.Add("Skill Master");
						} else if (LocalizeManager.language == Language.Cn) {
							GlobalVar.achiveUnlock.Add("技能大师");
						}
					}
				}
			}
			
			// reset time charge
			chargeTime = 0;
			
			// reset indicator
			GlobalVar.chargeIndex = 0;

			// Every action is locked for the full skill clip, and isUseSkillAtk also makes the
			// player ignore bound hits.
			isMoveCounter = animation["Skill1Atk"].length;
			isDashCounter = animation["Skill1Atk"].length;
			isJumpCounter = animation["Skill1Atk"].length;
			isAtkCounter = animation["Skill1Atk"].length;
			isUseSkillAtkCounter = animation["Skill1Atk"].length;
			
			// perform animation
			animation.CrossFade("Skill1Atk", 0.1f);
			cancleIsUseSkill();
			
			// play sound
			StartCoroutine(waitPlaySound(soundSkill[0], 0.1f));
			StartCoroutine(waitPlaySound(sf_mc_voice_skill[0], 0f));
		} else if (chargeTime >= GlobalVar.Skill2ChargeTime && GlobalVar.sp >= 40f && chargeTime < GlobalVar.Skill3ChargeTime) {
			
			//	update sp
			if (GlobalVar.fightMode && !GlobalVar.isCheatUnlimitSP) {
				GlobalVar.sp -= GlobalVar.Skill2SP;
				
				if (PlayerPrefs.GetInt("aSkillMaster") < 150) {
					PlayerPrefs.SetInt("aSkillMaster", PlayerPrefs.GetInt("aSkillMaster") + 1);
					
					if (PlayerPrefs.GetInt("aSkillMaster") >= 150) {
						if (LocalizeManager.language == Language.UK) {
							GlobalVar.achiveUnlock.Add("Skill Master");
						} else if (LocalizeManager.language == Language.Cn) {
							GlobalVar.achiveUnlock.Add("技能大师");
						}
					}
				}
			}
			
			// reset time charge
			chargeTime = 0;
			
			// reset indicator
			GlobalVar.chargeIndex = 0;

			// isMoveCounter is not set here, so the move lock left by chargeLoop is what holds
			// movement at release.
			isDashCounter = animation["Skill2Atk"].length;
			isJumpCounter = animation["Skill2Atk"].length;
			isAtkCounter = animation["Skill2Atk"].length;
			isUseSkillAtkCounter = animation["Skill2Atk"].length;
			
			// perform animation
			animation.CrossFade("Skill2Atk", 0.1f);
			cancleIsUseSkill();
			
			// play sound
			StartCoroutine(waitPlaySound(sf_mc_voice_skill[1], 0f));
		} else if (chargeTime >= GlobalVar.Skill3ChargeTime && GlobalVar.sp >= 100f) {
			
			//	update sp
			if (GlobalVar.fightMode && !GlobalVar.isCheatUnlimitSP) {
				GlobalVar.sp -= GlobalVar.Skill3SP;
				
				if (PlayerPrefs.GetInt("aSkillMaster") < 150) {
					PlayerPrefs.SetInt("aSkillMaster", PlayerPrefs.GetInt("aSkillMaster") + 1);
					
					if (PlayerPrefs.GetInt("aSkillMaster") >= 150) {
						if (LocalizeManager.language == Language.UK) {
							GlobalVar.achiveUnlock.Add("Skill Master");
						} else if (LocalizeManager.language == Language.Cn) {
							GlobalVar.achiveUnlock.Add("技能大师");
						}
					}
				}
			}
			
			// reset time charge
			chargeTime = 0;
			
			// reset indicator
			GlobalVar.chargeIndex = 0;

			isMoveCounter = animation["Skill3Atk"].length;
			isDashCounter = animation["Skill3Atk"].length;
			isJumpCounter = animation["Skill3Atk"].length;
			isAtkCounter = animation["Skill3Atk"].length;
			isUseSkillAtkCounter = animation["Skill3Atk"].length;
			
			// perform animation
			animation.CrossFade("Skill3Atk", 0.1f);
			cancleIsUseSkill();
			
			// play sound
			StartCoroutine(waitPlaySound(soundSkill[2], 0.7f));
			StartCoroutine(waitPlaySound(sf_mc_voice_skill[2], 0f));
		}

		applyScaleButton(2);
	}

	private void updateSkill ()
	{
		// update effect max sp
		if (GlobalVar.sp >= GlobalVar.Skill3SP) {
			effectMaxSpEmit.emit = true;
			
			effectMaxSpEmit.minSize = 0.5f;
			effectMaxSpEmit.maxSize = 0.5f;
			effectMaxSpRenderer.material.color = Color.red;
		} else if (GlobalVar.sp >= GlobalVar.Skill2SP) {
			effectMaxSpEmit.emit = true;
			
			effectMaxSpEmit.minSize = 0.3f;
			effectMaxSpEmit.maxSize = 0.3f;
			effectMaxSpRenderer.material.color = Color.yellow;
		} else if (GlobalVar.sp >= GlobalVar.Skill1SP) {
			effectMaxSpEmit.emit = true;
			
			effectMaxSpEmit.minSize = 0.2f;
			effectMaxSpEmit.maxSize = 0.2f;
			effectMaxSpRenderer.material.color = Color.green;
		} else {
			effectMaxSpEmit.emit = false;
		}
		
		// update animatin play
		if (isUseSkillAtk) {
			if (animation.IsPlaying("Skill1Atk")) {
				// The skill 1 projectile spawns once, at 0.1667 s into the clip, turned 90° from
				// the facing, the sign chosen by which way along x the player faces.
				if (!isFireSkill && animation["Skill1Atk"].time >= 0.16666667f) {
					isFireSkill = true;
					if (iTransform.forward.x > 0f) {
						Instantiate(boundAtkSkill1, boundAtkSkill1PointSpawn.position, Quaternion.AngleAxis(-90f, Vector3.up) * iTransform.rotation);
					} else {
						Instantiate(boundAtkSkill1, boundAtkSkill1PointSpawn.position, Quaternion.AngleAxis(90f, Vector3.up) * iTransform.rotation);
					}
				}
			} else if (animation.IsPlaying("Skill2Atk")) {
				// gimmick
				if (animation["Skill2Atk"].time >= 0.20833333f && animation["Skill2Atk"].time <= 0.33333334f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 0.41666666f && animation["Skill2Atk"].time <= 0.5416667f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 0.625f && animation["Skill2Atk"].time <= 0.75f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 0.8333333f && animation["Skill2Atk"].time <= 0.9583333f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 1.0416666f && animation["Skill2Atk"].time <= 1.1666666f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 1.25f && animation["Skill2Atk"].time <= 1.375f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 1.4583334f && animation["Skill2Atk"].time <= 1.5833334f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 1.6666666f && animation["Skill2Atk"].time <= 1.7916666f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 1.875f && animation["Skill2Atk"].time <= 2f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 2.0833333f && animation["Skill2Atk"].time <= 2.2083333f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 2.2916667f && animation["Skill2Atk"].time <= 2.4166667f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else if (animation["Skill2Atk"].time >= 2.5f && animation["Skill2Atk"].time <= 2.625f) {
					boundAtkSkill2.localPosition = boundAtkSkill2Position;
					if (!playSoundSkill2) {
						StartCoroutine(waitPlaySound(soundSkill[1], 0f));
						playSoundSkill2 = true;
					}
				} else {
					// Between windows the hit volume is parked again and the sound flag cleared,
					// so the next window plays its sound.
					boundAtkSkill2.position = new Vector3(0,10000,0);
					playSoundSkill2 = false;
				}
				
				// Over most of the clip the player creeps forward at speed 2 or more while the
				// ring effects fade in, spin and follow the player.
				if (animation["Skill2Atk"].time >= 0.041666668f && animation["Skill2Atk"].time <= 2.5f) {
					if (velocity.x < 2f) {
						velocity.x = 2f;
					}
					
					foreach (Transform t in effectSkill2) {
						Renderer r = t.renderer;
						r.enabled = true;
						r.material.color = Color.Lerp(r.material.color, new Color(0.5f, 0.5f, 0.5f, 0.5f), Time.fixedDeltaTime * 3f);
						t.RotateAround(Vector3.up, Time.fixedDeltaTime * 30);
						t.position = iTransform.position;
					}
				} else {
					// After that the rings fade out and are hidden and parked once alpha drops to
					// 0.01.
					foreach (Transform t in effectSkill2) {
						Renderer r = t.renderer;
						r.material.color = Color.Lerp(r.material.color, Color.clear, Time.fixedDeltaTime * 3f);
						if (r.material.color.a <= 0.01f) {
							r.enabled = false;
							r.material.color = Color.clear;
							t.position = new Vector3(0, 1000, 0);
						}
					}
				}
			} else if (animation.IsPlaying("Skill3Atk")) {
				// gimmick
				if (animation["Skill3Atk"].time >= 0.6666667f && animation["Skill3Atk"].time < 0.875f) {
					boundAtkSkill3.localPosition = boundAtkSkill3Position;
					
					GlobalVar.init.SendMessage("messageSlowTime", 0.1f);
					GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);
					velocity.x = 2f;
				} else {
					boundAtkSkill3.position = new Vector3(0,10000,0);
				}
				
				if (!isFireSkill && animation["Skill3Atk"].time >= 0.6666667f && animation["Skill3Atk"].time < animation["Skill3Atk"].length) {
					isFireSkill = true;
					
					foreach (Transform t in effectSkill3) {
						Renderer r = t.renderer;
						t.position = iTransform.position;
						
						r.enabled = true;
						r.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					}
					
					// Both effects restart from a tiny scale and grow toward (1.25, 3.25, 1.25)
					// and (1, 1.5, 1) while they are still visible.
					effectSkill3[0].localScale = Vector3.one * 0.01f;
					effectSkill3[1].localScale = Vector3.one * 0.01f;
				}
				
				if (effectSkill3[0].renderer.material.color.a >= 0.01f) {
					effectSkill3[0].localScale = Vector3.Lerp(effectSkill3[0].localScale, Vector3.one * 1.25f + Vector3.up * 2, Time.deltaTime * 10);
					effectSkill3[1].localScale = Vector3.Lerp(effectSkill3[1].localScale, Vector3.one + (Vector3.up / 2), Time.deltaTime * 30);
				}
				
				foreach (Transform t in effectSkill3) {
					Renderer r = t.renderer;
					// Both fade toward clear at rate 5 per second, which also ends the growth
					// check above.
					r.material.color = Color.Lerp(r.material.color, Color.clear, Time.deltaTime * 5);
				}
			}
		} else {
			// Once the skill ends, its effects are hidden at once and the one-shot flag is
			// rearmed.
			isFireSkill = false;
			if (renSkill2.enabled) {
				renSkill2.material.color = Color.clear; 
				renSkill2.enabled = false;
			}
			if (renSkill3.enabled) {
				foreach (Transform t in effectSkill3) {
					Renderer r = t.renderer;
					r.material.color = Color.clear; 
					r.enabled = false;
				}
			}
		}
	}
	
	#endregion

	// ---------------------------------------------------------------------

	#region jump

	private void jump ()
	{
		// Stops a pending combo swing sound started by name.
		StopCoroutine("waitPlaySound");
		
		isMoveCounter = 0;
		
		
		isAtkCounter = 0.25f;
		// The attack lock and combo reset make the first air attack start a new sequence at step
		// 1.
		indexAtk = 0;
		
		effectCharge.emit = false;

		isChargeCounter = 0;
		chargeTime = 0.0f;

		isJumpCounter = 0.25f;
		
		iTransform.position += Vector3.up * 0.1f;

		// FixedUpdate applies this impulse on the next physics step, since it is above 2.
		velocity.y = 11f + bonusJump;
		
		onGround = false;
		
		// play animation
		animation.Stop();
		if (GlobalVar.hp > 0) {
			animation.CrossFade("JumpStart", 0.05f);
			animation.CrossFadeQueued("JumpLoop");
		}
		
		// update achivement
		if (PlayerPrefs.GetInt("aJumper") < 500) {
			PlayerPrefs.SetInt("aJumper", PlayerPrefs.GetInt("aJumper") + 1);
		
			if (PlayerPrefs.GetInt("aJumper") >= 500) {
				if (LocalizeManager.language == Language.UK) {
					GlobalVar.achiveUnlock.Add("The Grasshopper");
				} else if (LocalizeManager.language == Language.Cn) {
					GlobalVar.achiveUnlock.Add("一飞冲天");
				}
			}
		}
		
		// update state jumping
		isJumping = true;

		// update apply scale button
		applyScaleButton(3);

		// play sfx
		StartCoroutine(waitPlaySound(sf_mc_voice_jump, 0f));
	}
	
	// control ground
	private void groundUpdate ()
	{
		// on ground
		if (isNotOnGround) {
			// OnTriggerStay resets the counter while touching terrain, so it measures time since
			// the last contact; after 0.25 s the player counts as airborne and falls into
			// JumpLoop.
			isNotOnGroundCounter += Time.deltaTime;
			if (isNotOnGroundCounter > 0.25f) {
				onGround = false;
				if (GlobalVar.hp > 0) {
					animation.CrossFade("JumpLoop", 0.1f);
				}
			}
		}
		
		// control friction force
		if (iRigidbody.velocity.y <= -7f) {
			isFallingCounter += Time.deltaTime;
			
			if (isFallingCounter > 1f) {
				isFriction = true;
				isFallingCounter = 0f;
			}
		} else {
			isFriction = true;
			isFallingCounter = 0f;
		}
	}

	private void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Terrain") {
			
			// jumpAtk3
			if (animation.IsPlaying("JumpAtk3")) {
				// The third air attack landing shows attack effect 15, so effectAtk needs at least
				// 16 entries.
				activeEffectAtk(15);
				AudioSource.PlayClipAtPoint(sf_mc_JumpAtkDown, Vector3.zero, GlobalVar.soundVolume);
				
				GlobalVar.cam.SendMessage("messageChakeMid", 0.15f);
			}
			
		}
	}
	
	private void OnTriggerStay(Collider hit)
	{
		// A "CheckDownFall" volume puts the player 0.2 left of the current segment's left point,
		// facing right, locks control for 1 s, starts the red flashes and deals 10 damage; this
		// repeats every physics step while overlapping.
		if (hit.collider.name == "CheckDownFall") {
			iTransform.position = path[indexBetweenLeft] - Vector3.right * 0.2f;
			
			isDirForwardRight = true;
			iTmpTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
			iTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
			
			tmpTouch = null;
			
			isStopMove = true;
			velocity = Vector3.zero;
			iRigidbody.velocity = Vector3.zero;
			
			GlobalVar.isCanControlCounter = 1;
			StartCoroutine(kapib());
			
			messageGetDamagePure(10f);
		}
		
		// Terrain contact marks the player grounded and resets the airborne timer.
		if (hit.collider.tag == "Terrain") {
			onGround = true;
			isNotOnGroundCounter = 0;
			
			// jump end
			if (animation.IsPlaying("JumpLoop")) {
				if (GlobalVar.hp > 0) {
					animation.CrossFade("JumpEnd", 0.05f);
				}
				
				// Landing from a fall plays dust and a small shake only when isFriction is set and
				// no long dash lock is active.
				if (isFriction && isDashCounter < 1f) {
					isFriction = false;
					isFallingCounter = 0;
					
					effectDown.emit = true;
					StartCoroutine(endParticle(effectDown));
					
					GlobalVar.cam.SendMessage("messageChakeMin", 0.025f);
				}
			}
			
			// Landing from a jump ends the jump state, resets the combo step and always plays dust
			// and a shake.
			if (isJumping) {
				if (GlobalVar.hp > 0) {
					animation.CrossFade("JumpEnd", 0.05f);
				}
				indexAtk = 0;
				
				if (isFriction) {
					isFriction = false;
					isFallingCounter = 0;
				}
				
				isJumping = false;
				
				effectDown.emit = true;
				StartCoroutine(endParticle(effectDown));

				GlobalVar.cam.SendMessage("messageChakeMin", 0.025f);
			}
			
		} else if (hit.collider.tag == "NotControl") {
			// Standing in a "NotControl" volume keeps renewing a 0.05 s lockout, so control
			// returns shortly after leaving it.
			GlobalVar.isCanControlCounter = 0.05f;
		}
	}
	
	private void OnTriggerExit(Collider hit)
	{
		if (hit.tag == "Terrain") {
			isNotOnGround = true;
		}
	}

	private IEnumerator kapib ()
	{
		// Sets red five times, 0.5 s apart; damUpdate eases the colour back to white between them,
		// so the body pulses red for about 2 s.
		charRenderer.material.color = Color.red;
		
		yield return new WaitForSeconds(0.5f);
		charRenderer.material.color = Color.red;

		yield return new WaitForSeconds(0.5f);
		charRenderer.material.color = Color.red;

		yield return new WaitForSeconds(0.5f);
		charRenderer.material.color = Color.red;

		yield return new WaitForSeconds(0.5f);
		charRenderer.material.color = Color.red;
	}

	private IEnumerator endParticle (ParticleEmitter emit)
	{
		// Stops emission after one particle lifetime, leaving a single burst.
		yield return new WaitForSeconds(emit.maxEnergy);
		
		emit.emit = false;
	}

	#endregion

	// ---------------------------------------------------------------------

	#region dash

	private void dash ()
	{
		// finish play charge effect
		effectCharge.emit = false;
		
		// Any dash attempt cancels a charge, even when the dash itself is refused.
		isChargeCounter = 0;
		chargeTime = 0.0f;
		
		// Dashes need the dash cooldown finished, no knockdown and ground contact.
		if (isDash && !animation.IsPlaying("KnockedDown") && onGround) {
			StopCoroutine("waitPlaySound");
			// Blocks attacking only until inputMethod recomputes isAtk from isAtkCounter on the
			// next frame.
			isAtk = false;
			
			animation.Stop();
			
			effectDash.emit = true;
			isUseDash = true;
			isStopDash = false;
			// Agility 1 gives 0.775 s, agility 2 gives 0.675 s; Update ends the dash motion 0.175
			// s in and the rest is cooldown.
			isDashCounter = 0.775f + (0.1f - 0.1f * GlobalVar.agility);
			
			isMoveCounter = 0.3f;
			
			iRigidbody.velocity = Vector3.zero;
			velocity = Vector3.zero;
			
			animation.CrossFade("Dash", 0.05f);
		
			// A held direction turns the player that way at once; with none, the current facing is
			// kept. Speed is 24 + agility + bonusDash in every case, e.g. agility 2 and bonusDash
			// 1 give 27.
			if (isDirForwardRight) {
				if (isOnControlMoveRight) {
					isDirForwardRight = true;
					iTmpTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
					iTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
					
					velocity.x = 24f + GlobalVar.agility + bonusDash;
				} else if (isOnControlMoveLeft) {
					isDirForwardRight = false;
					iTmpTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
					iTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
					
					velocity.x = 24f + GlobalVar.agility + bonusDash;
				} else {
					velocity.x = 24f + GlobalVar.agility + bonusDash;
				}
			} else {
				if (isOnControlMoveRight) {
					isDirForwardRight = true;
					iTmpTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
					iTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
					
					velocity.x = 24f + GlobalVar.agility + bonusDash;
				} else if (isOnControlMoveLeft) {
					isDirForwardRight = false;
					iTmpTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
					iTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
					
					velocity.x = 24f + GlobalVar.agility + bonusDash;
				} else {
					velocity.x = 24f + GlobalVar.agility + bonusDash;
				}
			}
			
			// update achivement
			if (PlayerPrefs.GetInt("aDashMaster") < 500) {
				// Counts dashes up to 500; the unlock fires once, on the dash that reaches 500.
				PlayerPrefs.SetInt("aDashMaster", PlayerPrefs.GetInt("aDashMaster") + 1);
			
				if (PlayerPrefs.GetInt("aDashMaster") >= 500) {
					if (LocalizeManager.language == Language.UK) {
						GlobalVar.achiveUnlock.Add("Sprinter");
					} else if (LocalizeManager.language == Language.Cn) {
						GlobalVar.achiveUnlock.Add("冲击能手");
					}
				}
			}
			
			applyScaleButton(4);
			
			// play sound
			StartCoroutine(waitPlaySound(soundDash, 0.0f, 0.5f));
			StartCoroutine(waitPlaySound(sf_mc_voice_dash, 0f));
		}
	}

	#endregion
	
	#region damage

	private void messageDamageFromBound (Transform hit)
	{

		// Contact hits are ignored while dead, during knockdown invulnerability and while a skill
		// is playing.
		if (GlobalVar.hp > 0 && timeKnockNoDamage <= 0 && !isUseSkillAtk) {
			isMoveCounter = 0.25f;
			isJumpCounter = 0.25f;
			isAtkCounter = 0.25f;
			indexAtk = 0;
			
			// A charging player keeps the charge pose, but the locks, red tint and reply to the
			// attacker still apply.
			if (!animation.IsPlaying("Charge")) {
				animation.Stop();
				
				Transform mHit = hit.transform;
				
				posEnemyAttack = mHit.position;
				
				// A positive product means the attacker is on the side the player faces, so the
				// player is pushed back and plays HurtBack; otherwise pushed forward with
				// HurtFront.
				if ((mHit.position.x - iTransform.position.x) * iTmpTransform.forward.x > 0) {
					velocity.x = -5f;
					animation.CrossFade("HurtBack", 0.1f);
				} else {
					velocity.x = 5f;
					animation.CrossFade("HurtFront", 0.1f);
				}
			}
			
			charRenderer.material.color = Color.red;
			// Sends messageSendDamage to the attacking object, which then deals the damage.
			hit.SendMessage("messageSendDamage");
			GlobalVar.cam.SendMessage("messageChakeMin", 0.15f);
		}
	}
	
	private void messageGetDamagePure (float damage)
	{
		if (GlobalVar.hp > 0) {
			// Defense does not apply. Values below 1 are raised to 1 unless god mode is on, so 0.4
			// costs 1 hp.
			if (damage < 1 && !GlobalVar.isCheatGodmode) {
				damage = 1;
			}
			
			GlobalVar.hp -= damage;
			
			if (GlobalVar.hp <= 0) {
				activeDie();
			}
			
			effectDam.emit = true;
			
			//hit effect
			GameObject tmpTextDamage = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			// The floating text shows the damage truncated to an integer.
			tmpTextDamage.SendMessage("setText", ((int)damage).ToString());
			tmpTextDamage.SendMessage("setColor", Color.red);
			
			cancleIsHit();
			
			AudioSource.PlayClipAtPoint(sf_mc_hit, Vector3.zero, GlobalVar.soundVolume);
		}
	}
	
	private void messageGetDamagePureKnock (float damage)
	{
		if (GlobalVar.hp > 0) {
			if (damage < 1 && !GlobalVar.isCheatGodmode) {
				damage = 1;
			}
			
			GlobalVar.hp -= damage;
			
			if (GlobalVar.hp <= 0) {
				activeDie();
			} else {
				// Direction 1 always turns the player to face +x and pushes it back at 3 × 5 = 15.
				activeKnock(1, 3f);
				
				// sound
				StartCoroutine(waitPlaySound(sf_mc_voice_dam, 0f));
			}
			
			effectDam.emit = true;
			
			// update achivement
			if (PlayerPrefs.GetInt("aKnocker") < 100) {
				PlayerPrefs.SetInt("aKnocker", PlayerPrefs.GetInt("aKnocker") + 1);
				
				if (PlayerPrefs.GetInt("aKnocker") >= 100) {
					if (LocalizeManager.language == Language.UK) {
						GlobalVar.achiveUnlock.Add("Drunken Master");
					} else if (LocalizeManager.language == Language.Cn) {
						GlobalVar.achiveUnlock.Add("醉拳宗师");
					}
				}
			}
			
			//hit effect
			GameObject tmpTextDamage = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			tmpTextDamage.SendMessage("setText", ((int)damage).ToString());
			tmpTextDamage.SendMessage("setColor", Color.red);
			
			cancleIsHit();
			
			AudioSource.PlayClipAtPoint(sf_mc_hit, Vector3.zero, GlobalVar.soundVolume);
		}
	}
	
	private void messageGetDamage (float damage)
	{
		// God mode skips the whole hit, including effects and sound.
		if (GlobalVar.hp > 0 && !GlobalVar.isCheatGodmode) {
			// Defense reduces damage by a percentage: damage 20, defPercent 15, bonusDef 10 gives
			// 20 × 75 / 100 = 15. At 100 % or more the result drops to the minimum of 1.
			float income = damage * (100 - (GlobalVar.defPercent + bonusDef)) / 100;
			
			if (income < 1) {
				income = 1;
			}
			
			GlobalVar.hp -= income;
			
			if (GlobalVar.hp <= 0) {
				activeDie();
			}
			
			effectDam.emit = true;
			
			//hit effect
			GameObject tmpTextDamage = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			tmpTextDamage.SendMessage("setText", ((int)income).ToString());
			tmpTextDamage.SendMessage("setColor", Color.red);
			
			cancleIsHit();
			
			AudioSource.PlayClipAtPoint(sf_mc_hit, Vector3.zero, GlobalVar.soundVolume);
		}
	}
	
	private void messageGetDamageKnock (float damage)
	{
		if (GlobalVar.hp > 0 && !GlobalVar.isCheatGodmode) {
			float income = damage * (100 - (GlobalVar.defPercent + bonusDef)) / 100;
			
			if (income < 1) {
				income = 1;
			}
			
			GlobalVar.hp -= income;
			
			if (GlobalVar.hp <= 0) {
				activeDie();
			} else {
				// A charging player takes the damage but is not knocked down.
				if (!animation.IsPlaying("Charge")) {
					activeKnock(0, 3f);
				}
				
				// sound
				StartCoroutine(waitPlaySound(sf_mc_voice_dam, 0f));
			}
			
			effectDam.emit = true;
			
			// update achivement
			if (PlayerPrefs.GetInt("aKnocker") < 100) {
				PlayerPrefs.SetInt("aKnocker", PlayerPrefs.GetInt("aKnocker") + 1);
				
				if (PlayerPrefs.GetInt("aKnocker") >= 100) {
					if (LocalizeManager.language == Language.UK) {
						GlobalVar.achiveUnlock.Add("Drunken Master");
					} else if (LocalizeManager.language == Language.Cn) {
						GlobalVar.achiveUnlock.Add("醉拳宗师");
					}
				}
			}
			
			//hit effect
			GameObject tmpTextDamage = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			tmpTextDamage.SendMessage("setText", ((int)income).ToString());
			tmpTextDamage.SendMessage("setColor", Color.red);
			
			cancleIsHit();
			
			AudioSource.PlayClipAtPoint(sf_mc_hit, Vector3.zero, GlobalVar.soundVolume);
		}
	}
	
	private void activeKnock (int dir, float force)
	{
		// Locks move, attack and jump for 1 s and replaces any playing clip with KnockedDown.
		animation.Stop();
		
		isMoveCounter = 1;
		isAtkCounter = 1;
		isJumpCounter = 1;
		
		// Direction 0 turns the player toward the saved attacker and pushes it back at 5 × force;
		// in the air it is also driven down at 15 and any attack hang time is cancelled.
		if (dir == 0) {
			if (posEnemyAttack.x - iTransform.position.x > 0) {
				iTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
				isDirForwardRight = true;
				velocity.x = -5f * force;
				
				if (!onGround) {
					iRigidbody.velocity = new Vector3(iRigidbody.velocity.x, -15, iRigidbody.velocity.z);
					inAirDelay = 0;
				}
			} else {
				iTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
				isDirForwardRight = false;
				velocity.x = -5f * force;
				if (!onGround) {
					iRigidbody.velocity = new Vector3(iRigidbody.velocity.x, -15, iRigidbody.velocity.z);
					inAirDelay = 0;
				}
			}
		} else if (dir == 1) {
			iTransform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
			isDirForwardRight = true;
			velocity.x = -5f * force;
			
			if (!onGround) {
				iRigidbody.velocity = new Vector3(iRigidbody.velocity.x, -15, iRigidbody.velocity.z);
				inAirDelay = 0;
			}
		} else {
			iTransform.rotation = Quaternion.AngleAxis(-90f, Vector3.up);
			isDirForwardRight = false;
			velocity.x = -5f * force;
			if (!onGround) {
				iRigidbody.velocity = new Vector3(iRigidbody.velocity.x, -15, iRigidbody.velocity.z);
				inAirDelay = 0;
			}
		}
		
		animation.CrossFade("KnockedDown");
		// Invulnerable to contact hits for the clip length plus 1 s; damUpdate flashes red during
		// the last 1.5 s of it.
		timeKnockNoDamage = animation["KnockedDown"].length + 1;
	}
	
	private void activeDie ()
	{
		LunarAdmob.cur.ShowFullScreen(TYPEADSFull.Video);
		
		animation.Stop();
		
		// Update only turns control back on through isCanControlCounter, so control stays off
		// until something sets that counter.
		GlobalVar.isCanControl = false;
		
		animation.CrossFade("Dead");
		
		// update achivement
		if (PlayerPrefs.GetInt("aZombi") < 25) {
			PlayerPrefs.SetInt("aZombi", PlayerPrefs.GetInt("aZombi") + 1);
			
			if (PlayerPrefs.GetInt("aZombi") >= 25) {
				if (LocalizeManager.language == Language.UK) {
					GlobalVar.achiveUnlock.Add("Zombie Hero");
				} else if (LocalizeManager.language == Language.Cn) {
					GlobalVar.achiveUnlock.Add("僵尸英雄");
				}
			}
		}
		
		// update sfx
		GlobalVar.init.SendMessage("messageSlowTimeMore", 2);
		// Asks for a respawn 2 s later through the GlobalVar.init object.
		StartCoroutine(waitForNewSpawn());
		
		// play sfx
		StartCoroutine(waitPlaySound(sf_mc_voice_die, 0f));
		
		// send data
		float countPath = path[path.Length-1].x - path[0].x;
		float countNow = iTransform.position.x - path[0].x;
		
		PlaytomicManager.deadAtMissionPercent(Application.loadedLevelName,(countNow * 100) / countPath);
		PlaytomicManager.deadCount(Application.loadedLevelName);
	}
	
	IEnumerator waitForNewSpawn ()
	{
		yield return new WaitForSeconds(2);
		GlobalVar.init.SendMessage("messageRespawnPlayer");
	}
	
	private void damUpdate ()
	{
		// knock down no damage
		if (timeKnockNoDamage > 0) {
			timeKnockNoDamage -= Time.deltaTime;
			
			// In the last 1.5 s of invulnerability the body is tinted red every 0.3 s.
			if (timeKnockNoDamage < 1.5f) {
				if (timeRedBody <= 0) {
					charRenderer.material.color = Color.red;
					timeRedBody = 0.3f;
				} else {
					timeRedBody -= Time.deltaTime;
				}
			}
		} else {
			timeKnockNoDamage = 0;
		}
		// Runs every frame, so any red tint fades to white at rate 5 per second.
		charRenderer.material.color = Color.Lerp (charRenderer.material.color, Color.white, Time.deltaTime * 5f);

		// cancle emmit effect
		if (effectDam.emit) {
			// Damage particles stop after one particle lifetime of emission.
			if (timeEffectDam > effectDam.maxEnergy) {
				effectDam.emit = false;
				timeEffectDam = 0;
			} else {
				timeEffectDam += Time.deltaTime;
			}
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region effect atk

	private void initEffectAtk ()
	{
		// All per-effect arrays are sized to effectAtk, so every effect index is valid in each of
		// them.
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkRotateOriginal = new Quaternion[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		for (int i = 0; i < alphaValue.Length; i++) {
			activeEffectAtkIsUse[i] = false;
			alphaValue[i] = 0;
			fadeOut[i] = false;
			renEffectAtk[i].enabled = false;
			effectAtkRotateOriginal[i] = effectAtk[i].rotation;
			// Effects start blue and fully transparent.
			effectAtkColor[i] = Color.blue;
		}
	}
	
	private void updateEffectAtk ()
	{
		// An active effect fades in at 4 alpha per second until alpha passes 0.5 (about 0.125 s)
		// while shifting toward a pale yellow, then fades out at 1 per second while shifting back
		// to blue, and is disabled once alpha goes negative.
		for (int i = 0; i < alphaValue.Length; i++) {
			if (activeEffectAtkIsUse[i]) {
				if (!fadeOut[i]) {
					if (alphaValue[i] <= 0.5f) {
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(0.5f, 0.5f, 0.25f), Time.deltaTime * 15);
						alphaValue[i] += Time.deltaTime * 4;
					} else {
						fadeOut[i] = true;
					}
				} else {
					if (alphaValue[i] >= 0) {
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], Color.blue, Time.deltaTime * 10f);
						alphaValue[i] -= Time.deltaTime * 1;
					} else {
						alphaValue[i] = 0;
						renEffectAtk[i].enabled = false;
						activeEffectAtkIsUse[i] = false;
						fadeOut[i] = false;
					}
				}
			}
			
			// The colour is written every frame, even for inactive effects, with alpha from
			// alphaValue.
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r, effectAtkColor[i].g, effectAtkColor[i].b, alphaValue[i]);
		}
	}
	
	public void activeEffectAtk (int indexEffectAtk)
	{
		// Public entry point; the index must be within effectAtk. Reactivating an effect restarts
		// its fade but keeps its current alpha.
		effectAtk[indexEffectAtk].position = iTransform.position;
		
		if (iTransform.forward.x > 0f) {
			// rotation.y is the quaternion's y component, not an angle in degrees, so the added
			// turn is below one degree; the left-facing branch adds a 180° turn.
			effectAtk[indexEffectAtk].rotation = effectAtkRotateOriginal[indexEffectAtk] * Quaternion.AngleAxis(0.017453292f * iTransform.rotation.y, Vector3.up);
		} else {
			effectAtk[indexEffectAtk].rotation = effectAtkRotateOriginal[indexEffectAtk] * Quaternion.AngleAxis(0.017453292f * iTransform.rotation.y - 180, Vector3.up);
		}
		
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}

	#endregion

	// ---------------------------------------------------------------------

	#region button

	private void initEffectButton ()
	{
		effectButtonScaleOriginal = new Vector3[5];
		effectButtonScale = new float[5];
		
		// Requires all five moGui entries; the pulse multiplier starts at 1.
		for (int i = 0; i < 5; i++) {
			effectButtonScaleOriginal[i] = moGui[i].localScale;
			effectButtonScale[i] = 1;
		}
	}
	
	private void updateEffectButton ()
	{
		for (int i = 0; i < 5; i++) {
			// A pulse starts at 1.25 and decays at 3 per second, back to normal size in about 0.08
			// s.
			moGui[i].localScale = effectButtonScaleOriginal[i] * effectButtonScale[i];
			if (effectButtonScale[i] > 1) {
				effectButtonScale[i] -= Time.deltaTime * 3;
			}
			if (effectButtonScale[i] < 1) {
				effectButtonScale[i] = 1;
			}
		}
	}

	private void applyScaleButton (int indexButton)
	{
		// indexButton follows the moGui order: 0 left, 1 right, 2 attack, 3 jump, 4 dash.
		effectButtonScale[indexButton] = 1.25f;
	}

	#endregion

	// ---------------------------------------------------------------------

	#region level up

	private void activeEffectLevelUp ()
	{
		// destroy text damage
		GameObject[] textDamagesAll = GameObject.FindGameObjectsWithTag("TextShowDamage");
		// Clears every floating damage text so the level-up text stands alone.
		foreach (GameObject t in textDamagesAll) {
			Destroy(t);
		}
	
		GameObject tmpTextDamage = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up * 2, Quaternion.identity);
		
		if (LocalizeManager.language == Language.UK) {
			tmpTextDamage.SendMessage("setText", "LEVEL UP");
		} else if (LocalizeManager.language == Language.Cn) {
			tmpTextDamage.SendMessage("setText", "升级");
		}
		
		tmpTextDamage.SendMessage("setColor", Color.green);
		// The level-up text is drawn a sixth larger than damage text, in green.
		tmpTextDamage.transform.localScale += Vector3.one / 6.0f;
		
		GlobalVar.init.SendMessage("messageSlowTimeMore", 0.5f);
		
		GameObject.Find("GUI_Controller").SendMessage("activeHighLightLVUp");
		
		Instantiate(effectLvUp, transform.position, Quaternion.identity);

		// play sfx
		StartCoroutine(waitPlaySound(sf_mc_lvUp, 0f));
	}

	#endregion

	// ---------------------------------------------------------------------

	#region effecet effect icon skill

	private void activeEffectIconSkill (int skillNumber)
	{
		// Only one icon is shown at a time; skillNumber is 1-based.
		foreach (Transform t in effectIconSkill) {
			t.renderer.enabled = false;
			t.renderer.material.color = new Color(1, 1, 1, 0);
		}
		
		effectIconSkill[skillNumber-1].renderer.enabled = true;
		effectIconSkill[skillNumber-1].renderer.material.color = new Color(1, 1, 1, 1);
		alphaEffectIconSkill = 1;
		sizeFeectIconSkill = 1;
	}

	private void updateEffectAll ()
	{
		if (alphaEffectIconSkill > 0) {
			// The icon fades out in 0.2 s while growing toward about twice its size, and is hidden
			// when alpha reaches zero.
			alphaEffectIconSkill -= Time.deltaTime * 5;
			
			foreach (Transform t in effectIconSkill) {
				t.renderer.material.color = new Color(1, 1, 1, alphaEffectIconSkill);
				t.localScale = Vector3.one * sizeFeectIconSkill;
			}
			
			if (sizeFeectIconSkill < 2) {
				sizeFeectIconSkill += Time.deltaTime * 5;
			}
		} else {
			alphaEffectIconSkill = 0;
			foreach (Transform t in effectIconSkill) {
				t.renderer.enabled = false;
			}
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region cancle

	private void cancleIsHit ()
	{
		// Sends messageIsHit only the first time the player is hit.
		if (!isHitAchive) {
			isHitAchive = true;
			
			GlobalVar.init.SendMessage("messageIsHit");
		}
	}

	private void cancleIsUseSkill ()
	{
		// Sends messageIsUseSkill only the first time a skill is cast.
		if (!isUseSkillAchive) {
			isUseSkillAchive = true;
			
			GlobalVar.init.SendMessage("messageIsUseSkill");
		}
	}

	#endregion

	// ---------------------------------------------------------------------

	#region play sound

	private IEnumerator waitPlaySound ()
	{
		// Plays the swing and voice sounds for the combo step that atk() just set, after a short
		// delay; the sword clip is at half volume. soundSwingSword needs five entries and
		// sf_mc_voice_swing seven.
		if (onGround) {
			if (indexAtk < GlobalVar.maxCombo) {
				if (indexAtk == 1) {
					yield return new WaitForSeconds(0.2f);
					AudioSource.PlayClipAtPoint(soundSwingSword[0], Vector3.zero, GlobalVar.soundVolume / 2f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[0], Vector3.zero, GlobalVar.soundVolume);
				} else if (indexAtk == 2) {
					yield return new WaitForSeconds(0.2f);
					AudioSource.PlayClipAtPoint(soundSwingSword[3], Vector3.zero, GlobalVar.soundVolume / 2f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[1], Vector3.zero, GlobalVar.soundVolume);
				} else if (indexAtk == 3) {
					yield return new WaitForSeconds(0.15f);
					AudioSource.PlayClipAtPoint(soundSwingSword[2], Vector3.zero, GlobalVar.soundVolume / 2f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[2], Vector3.zero, GlobalVar.soundVolume);
				} else if (indexAtk == 4) {
					yield return new WaitForSeconds(0.2f);
					AudioSource.PlayClipAtPoint(soundSwingSword[2], Vector3.zero, GlobalVar.soundVolume / 2f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[3], Vector3.zero, GlobalVar.soundVolume);
				} else if (indexAtk == 5) {
					yield return new WaitForSeconds(0.15f);
					AudioSource.PlayClipAtPoint(soundSwingSword[2], Vector3.zero, GlobalVar.soundVolume / 2f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[1], Vector3.zero, GlobalVar.soundVolume);
				} else if (indexAtk == 6) {
					yield return new WaitForSeconds(0.2f);
					AudioSource.PlayClipAtPoint(soundSwingSword[2], Vector3.zero, GlobalVar.soundVolume / 2f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[2], Vector3.zero, GlobalVar.soundVolume);
				} else if (indexAtk == 7) {
					yield return new WaitForSeconds(0.2f);
					AudioSource.PlayClipAtPoint(soundSwingSword[3], Vector3.zero, GlobalVar.soundVolume / 2f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[3], Vector3.zero, GlobalVar.soundVolume);
				}
			} else {
				// The finisher's sword sound comes from a separate coroutine started by instance,
				// so StopCoroutine("waitPlaySound") does not cancel it.
				StartCoroutine(waitPlaySound(soundSwingSword[4], 0.25f, 0.5f));
				if (GlobalVar.maxCombo == 4 || GlobalVar.maxCombo == 6 || GlobalVar.maxCombo == 8) {
					yield return new WaitForSeconds(0.25f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[4], Vector3.zero, GlobalVar.soundVolume);
				} else if (GlobalVar.maxCombo == 5) {
					yield return new WaitForSeconds(0.25f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[5], Vector3.zero, GlobalVar.soundVolume);
				} else if (GlobalVar.maxCombo == 7) {
					yield return new WaitForSeconds(0.20f);
					AudioSource.PlayClipAtPoint(sf_mc_voice_swing[6], Vector3.zero, GlobalVar.soundVolume);
				}
			}
		} else {
			if (indexAtk == 1) {
				yield return new WaitForSeconds(0.2f);
				AudioSource.PlayClipAtPoint(soundSwingSword[0], Vector3.zero, GlobalVar.soundVolume / 2f);
				AudioSource.PlayClipAtPoint(sf_mc_voice_swing[0], Vector3.zero, GlobalVar.soundVolume);
			} else if (indexAtk == 2) {
				yield return new WaitForSeconds(0.2f);
				AudioSource.PlayClipAtPoint(soundSwingSword[1], Vector3.zero, GlobalVar.soundVolume / 2f);
				AudioSource.PlayClipAtPoint(sf_mc_voice_swing[2], Vector3.zero, GlobalVar.soundVolume);
			} else if (indexAtk == 3) {
				// The third air step plays its voice first and the sword sound 0.05 s later.
				yield return new WaitForSeconds(0.2f);
				AudioSource.PlayClipAtPoint(sf_mc_voice_swing[6], Vector3.zero, GlobalVar.soundVolume);
				
				yield return new WaitForSeconds(0.05f);
				AudioSource.PlayClipAtPoint(soundSwingSword[4], Vector3.zero, GlobalVar.soundVolume / 2f);
			}
		}
		
		yield return new WaitForSeconds(0.0001f);
	}
	
	private IEnumerator waitPlaySound (AudioClip clip, float waitTime)
	{
		// Started by instance, so StopCoroutine("waitPlaySound") leaves it running.
		yield return new WaitForSeconds(waitTime);
		AudioSource.PlayClipAtPoint(clip, Vector3.zero, GlobalVar.soundVolume);
	}

	private IEnumerator waitPlaySound (AudioClip clip, float waitTime, float volume)
	{
		yield return new WaitForSeconds(waitTime);
		// Uses the given fixed volume unless sound is muted, in which case it plays at 0.
		if (GlobalVar.soundVolume != 0) { 
			AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
		} else {
			AudioSource.PlayClipAtPoint(clip, Vector3.zero, GlobalVar.soundVolume);
		}
	}
	
	// sound on walk
	private void updateSoundPlay ()
	{
		// use time animation run & adjust speed run
		if (animation.IsPlaying("Run")) {
			// Follows the Run clip's time at its current speed and wraps once it passes one
			// playback length.
			aniTimeWalk += Time.deltaTime * animation["Run"].speed;
			if (aniTimeWalk >= animation["Run"].length / animation["Run"].speed) {
				aniTimeWalk = 0;
			}
		}
		
		if (isMove) {
			// Two footstep windows per Run cycle, 0.083–0.167 s and 0.375–0.5 s; the flag limits
			// each window to one sound.
			if (aniTimeWalk >= 0.083333336f && aniTimeWalk <= 0.16666667f || aniTimeWalk >= 0.375f && aniTimeWalk <= 0.5f) {
				if (!isPlaySoundWalk) {
					isPlaySoundWalk = true;
					// The four "Mission2_" levels use the snow footstep; every other level uses
					// the normal one.
					if (Application.loadedLevelName == "Mission2_1" || Application.loadedLevelName == "Mission2_2" || Application.loadedLevelName == "Mission2_3"
						|| Application.loadedLevelName == "Mission2_4") {
						StartCoroutine(waitPlaySound(sf_mc_walk_snow, 0f));
					} else {
						StartCoroutine(waitPlaySound(sf_mc_walk_normal, 0f));
					}
				}
			} else {
				isPlaySoundWalk = false;
			}
		}
	}

	#endregion
}
