/*
 * Drives one melee enemy as a timer-driven state machine. Each frame Update measures the player's
 * distance on the ground plane and counts down aiCounter. aiUpdate runs the current state's
 * behaviour, then picks the next state when the timer expires. FixedUpdate turns the shared
 * velocity.x into rigidbody motion along x only. Damage arrives through SendMessage handlers and
 * trigger contacts. Attack hitboxes are parked 1000 units up when idle and returned to their saved
 * local positions only during set animation windows; death fades the enemy grey, pays out exp and
 * coins, and destroys it after 3.5 s.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI3_1 : MonoBehaviour {
	public Transform boundAtk1;
	public Transform boundAtk2;

	/// <summary>
	/// Local hitbox positions saved in Start, so the hitboxes can be restored after being parked
	/// far above the scene.
	/// </summary>
	Vector3 tmpBound1Pos,tmpBound2Pos;

	public Renderer[] matRenderer;
	/// <summary>
	/// Stops the per-frame colour blend once it has finished; set false again whenever a hit
	/// flashes the renderers red.
	/// </summary>
	bool isBlendColorStop;

	public ParticleEmitter effectDam;

	AIEvent aiEvent;
	/// <summary>
	/// Set by cooldownUpdate when aiCounter runs out; consumed once per expiry in aiUpdate.
	/// </summary>
	bool isAiNext;
	/// <summary>
	/// Horizontal distance to the player, measured with both y values zeroed.
	/// </summary>
	float distance;

	Transform player;
	public GameObject money;

	Transform iTransform;
	Rigidbody iRigidbody;
	Animation iAnimation;

	bool isIntro;

	enum AIEvent{
		Intro,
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

	void InitPerformance(){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		iAnimation = gameObject.animation;
	}
	
	/// <summary>
	/// Renderers start hidden and are shown only when the Spawn clip starts. The path is loaded
	/// here because aiOutOfRange indexes it from the first Update.
	/// </summary>
	void Awake(){
		InitPerformance();
		setupPath();
		foreach(Renderer rendererObj in matRenderer){rendererObj.enabled = false;}
	}
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;

		tmpBound1Pos = boundAtk1.localPosition;
		tmpBound2Pos = boundAtk2.localPosition;
		// Moving the hitboxes 1000 units up takes them out of any contact without disabling their
		// objects.
		boundAtk1.position = Vector3.up*1000;
		boundAtk2.position = Vector3.up*1000;

		animationSetup();

		// Scales the field default of 100; a multiplier of 1.5 gives 150 hp.
		hp = hp*GlobalVar.monsterHpMutiply;

		initEffectAtk();
	}

	/// <summary>
	/// Layer 1 lets these one-shot clips override the layer-0 movement clips started with
	/// CrossFade.
	/// </summary>
	void animationSetup(){
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Hit"].layer = 1;
		iAnimation["Knockback"].layer = 1;
		iAnimation["Knockback"].speed = 1.5f;
		iAnimation["Death"].layer = 1;
		iAnimation["Spawn"].layer = 1;
	}

	
	void Update () {
		// Time since the last accepted hit; it acts as a debounce of 0.02 s for messages and 0.05
		// s for triggers.
		countReciveDamaeAgin += Time.deltaTime;
		distance = Vector3.Distance(new Vector3(iTransform.position.x,0,iTransform.position.z),new Vector3(player.position.x,0,player.position.z));

		cooldownUpdate();
		aiUpdate();

		// After a red hit flash, lerps every renderer toward white at rate 10 while the first
		// renderer's red channel is above 0.05.
		if (aiEvent != AIEvent.Die && !isBlendColorStop) {
			if (matRenderer[0].material.color.r > 0.05f) {
				foreach(Renderer rendererObj in matRenderer){
					rendererObj.material.color = Color.Lerp(rendererObj.material.color,Color.white,Time.deltaTime*10);
				}
			}else{
				isBlendColorStop = true;
			}
		}

		updateEffectAtk();

		if (GlobalVar.soundVolume > 0) {
			updateSoundPlay();
		}
	}

	void FixedUpdate () {
		// Outside the moving states, velocity.x loses 0.5 per physics step and is clamped at zero;
		// 8 reaches 0 in 16 steps.
		if (aiEvent != AIEvent.Chase && aiEvent != AIEvent.Evade && aiEvent != AIEvent.MoveToCenter) {
			if (velocity.x > 0) {	
				velocity.x -= 0.5f;
				if (velocity.x < 0){velocity.x = 0;}
			}else if (velocity.x < 0) {
				velocity.x += 0.5f;
				if (velocity.x > 0){velocity.x = 0;}
			}
		}

		// Keeps gravity's y velocity and pins z to 0, so the enemy moves only along x.
		iRigidbody.velocity = new Vector3(velocity.x, iRigidbody.velocity.y, 0);
	}

	/// <summary>
	/// Fires only when the counter crosses below zero. A counter of exactly 0 never fires, so Die
	/// (set to 0) and Chase (entered with the spent counter) end only through other code paths.
	/// </summary>
	void cooldownUpdate(){
		if (!isAiNext) {
			if (aiCounter > 0) {
				aiCounter -= Time.deltaTime;
				if (aiCounter < 0) {
					aiCounter = 0;
					isAiNext = true;
				}
			}
		}
	}

	/// <summary>
	/// Starts in Intro, the enum's default, with the 2.5 s field value. The first expiry moves it
	/// to Stay for 0.1 s. That Stay plays Spawn and shows the renderers. The next expiry returns to
	/// Stay, and only after that does chasing begin.
	/// </summary>
	void aiUpdate(){
		switch (aiEvent) {
		case AIEvent.Intro:
			aiIntro();
			break;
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
				case AIEvent.HpLose:
			aiHpLose();
			break;
		case AIEvent.Die:
			aiDie();
			break;
		case AIEvent.MoveToCenter:
			aiMoveToCenter();
			break;
		}
		
		if(isAiNext){
			isAiNext = false;
			
			if(aiEvent == AIEvent.Intro){
				aiEvent = AIEvent.Stay;
				aiCounter = 0.1f;
			}else if(aiEvent == AIEvent.Stay){
				if (!isIntro) {
					aiEvent = AIEvent.Intro;
					aiCounter = iAnimation["Spawn"].length;
					iAnimation.Play("Spawn");
					foreach(Renderer rendererObj in matRenderer){rendererObj.enabled = true;}
					isIntro = true;
				}else{
					// Within 0.25 it backs off. Otherwise it chases, and when within 3 it picks an
					// attack range of 1.5 or 3 with even odds (Random.Range(1,3) yields 1 or 2);
					// farther away the previous range is kept.
					if (distance < 0.25f) {
						aiEvent = AIEvent.Evade;
						aiCounter = Random.Range(0.5f,1.5f);
					} else {
						aiEvent = AIEvent.Chase;
						if (distance <= 3) {
							if(Random.Range(1,3)==1){
								rangeAtk = 1.5f;
							}else{
								rangeAtk = 3f;
							}
						}
					}
				}
			}else if(aiEvent == AIEvent.Dam){
				// Once hp is spent, a hit leads to the HpLose stagger for 1.25 s; otherwise it
				// evades or pauses with even odds.
				if(hp <= 0){
					aiEvent = AIEvent.HpLose;
					aiCounter = 1.25f;
				}else{
					if(Random.Range(1,3) == 1){
						aiEvent = AIEvent.Evade;
						aiCounter = Random.Range(0.25f,1.5f);
					}else{
						aiEvent = AIEvent.Stay;
						aiCounter = Random.Range(0.1f,0.25f);
					}
				}
			}else if(aiEvent == AIEvent.Evade){
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.5f,1);
			}else if(aiEvent == AIEvent.Atk){
				if(Random.Range(1,3) == 1){
					aiEvent = AIEvent.Evade;
					aiCounter = Random.Range(0.25f,1.5f);
				}else{
					aiEvent = AIEvent.Stay;
					aiCounter = Random.Range(0.25f,0.5f);
				}
			}else if(aiEvent == AIEvent.MoveToCenter){
				aiEvent = AIEvent.Stay;
				aiCounter = Random.Range(0.25f,0.5f);
			}else if(aiEvent == AIEvent.HpLose){
				aiEvent = AIEvent.Stay;
				aiCounter = 0.01f;
				hp = 5;
				isHpLose = false;
				if(parHpLose.isPlaying){
					parHpLose.Stop();
				}
			}
		}
		
		// Runs after the transitions, so leaving the fight area overrides whatever state was just
		// chosen.
		aiOutOfRange();
		
		// While the player is dead this is reapplied every frame, holding the enemy in Stay.
		if(GlobalVar.hp <= 0 && aiEvent != AIEvent.Die){
			aiEvent = AIEvent.Stay;
			aiCounter = 5;
		}
	}

        public ParticleSystem parHpLose;
	
	void aiIntro(){
	}
	
	/// <summary>
	/// Turns smoothly toward the player on the ground plane, idles, and keeps both hitboxes parked.
	/// </summary>
	void aiStay(){
		Vector3 diffPlayer = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(diffPlayer.x,0,diffPlayer.z), Vector3.up),Time.deltaTime*5);
		if(!iAnimation.IsPlaying("Idle")){iAnimation.CrossFade("Idle");}

		boundAtk1.position = Vector3.up*1000;
		boundAtk2.position = Vector3.up*1000;
	}

	/// <summary>
	/// Beyond rangeAtk + 1 it runs; in the last unit before range it walks with a blend rate four
	/// times faster. Only the x part of forward drives movement.
	/// </summary>
	void aiChase(){
		if (distance > rangeAtk) {
			Vector3 diffPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(diffPlayer.x,0,diffPlayer.z), Vector3.up),Time.deltaTime*5);
			if (distance > rangeAtk + 1) {
				velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x * isRunSpeed,Time.deltaTime*isRunSpeed);
			}else{
				velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x * isWalkSpeed,Time.deltaTime*isWalkSpeed*4);
			}
		} else {
			// In range it snaps to face the player. Random.Range(1,10) gives 1 to 9, so it attacks
			// 8 times in 9 and evades otherwise. Close up (at most 1.5) it favours Atk1 3 to 1;
			// farther out it favours Atk2 3 to 1.
			Vector3 diffPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(diffPlayer.x,0,diffPlayer.z), Vector3.up);
			if(Random.Range(1,10)> 1){
				if (distance <= 1.5f) {
					if(Random.Range(1,5)> 1){
						useAtk(1);
					}else{
						useAtk(2);
					}
				}else{	
					if(Random.Range(1,5)> 1){
						useAtk(2);
					}else{
						useAtk(1);
					}
				}
			}else{
				aiEvent = AIEvent.Evade;
				aiCounter = Random.Range(0.5f,1.5f);
			}
		}


		if (!iAnimation.IsPlaying("Stepforward")) {
			iAnimation["Stepforward"].speed = (1);
			iAnimation.CrossFade("Stepforward");
		}
	}
	

	void aiEvade(){
		Vector3 diffPlayer = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(diffPlayer.x,0,diffPlayer.z), Vector3.up),Time.deltaTime*5);
		// Backs away at isWalkSpeed / 1.25, 2 units per second with the defaults, while still
		// turning toward the player.
		velocity.x = Mathf.Lerp(velocity.x,-iTransform.forward.x * (isWalkSpeed/1.25f),Time.deltaTime*isWalkSpeed*4);
		if(!iAnimation.IsPlaying("Stepbackward")){
			iAnimation.CrossFade("Stepbackward");
		}
	}

	/// <summary>
	/// Hit timing is driven by useBoundAtkCounterTime reading the attack clip's time.
	/// </summary>
	void aiAtk(){
		if (!iAnimation.IsPlaying("Idle")) {iAnimation.CrossFade("Idle");}
		useBoundAtkCounterTime();
	}
	
	void aiDam(){
		boundAtk1.position = Vector3.up*1000;
		boundAtk2.position = Vector3.up*1000;	
	}

	/// <summary>
	/// Plays the stagger particles once and spins them while they run.
	/// </summary>
	void aiHpLose(){
		if (!parHpLose.isPlaying) {
			parHpLose.Play();
		}
		if(parHpLose.isPlaying){
			parHpLose.transform.RotateAroundLocal(Vector3.up,Time.deltaTime*5);
		}
	}

	/// <summary>
	/// Fades toward grey at rate 1 and snaps to grey once red drops to grey's red value.
	/// </summary>
	void aiDie(){
		if (!isBlendColorStop) {
			if (matRenderer[0].material.color.r > Color.gray.r) {
				foreach(Renderer rendererObj in matRenderer){
					rendererObj.material.color = Color.Lerp(rendererObj.material.color,Color.gray,Time.deltaTime);
				}
			}else{
				foreach(Renderer rendererObj in matRenderer){
					rendererObj.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}
		}

		boundAtk1.position = Vector3.up*1000;
		boundAtk2.position = Vector3.up*1000;
	}

	Vector3[] path;
	void setupPath() {
		path = iTweenPath.GetPath(GlobalVar.usePathName);
	}

	void aiMoveToCenter(){
		// p1 - (p1 - p0) / 2 is the midpoint; ends at x 10 and 20 give 15. It runs there at double
		// run speed.
		Vector3 centerPoint = path[GlobalVar.indexPathFightMode[1]] - (path[GlobalVar.indexPathFightMode[1]] - path[GlobalVar.indexPathFightMode[0]])/2;

		Vector3 diffPlayer = centerPoint - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(diffPlayer.x,0,diffPlayer.z), Vector3.up),Time.deltaTime*5);
		velocity.x = Mathf.Lerp(velocity.x,iTransform.forward.x * isRunSpeed*2,Time.deltaTime*isRunSpeed);
		if(!iAnimation.IsPlaying("Run")){
			iAnimation["Run"].speed = 1;
			iAnimation.CrossFade("Run");
		}
	}
	
	/// <summary>
	/// The fight area spans the x values of the two path points. While outside, every frame
	/// re-enters MoveToCenter and resets the timer, so the return ends only after the enemy is back
	/// inside and the timer expires.
	/// </summary>
	void aiOutOfRange(){
		if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Stay) {
			if(iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x || iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x){
				aiEvent = AIEvent.MoveToCenter;
				aiCounter = Random.Range(0.1f,1);
			}
		}
	}

	float hp = 100f;
	
	float atkDamage = 6;
	int exp = 6;
	
	float aiCounter = 2.5f;
		
	float rangeAtk = 1.5f;
	
	Vector3 velocity = Vector3.zero;
	float isRunSpeed = 2.5f,isWalkSpeed = 2.5f;

	/// <summary>
	/// Atk1 queues sounds at 18/43 s and 1 s, Atk2 one at 14/42 s. The state lasts the clip length
	/// plus one second, and the clip name selects the hit windows.
	/// </summary>
	void useAtk(int i){
		string aniName = "";
		if (i == 1) {
			aniName = "Atk1";
			StartCoroutine(playSoundShot(sf_atk[0],18f/43f));
			StartCoroutine(playSoundShot(sf_atk[0],1f));
		}else if(i == 2){
			aniName = "Atk2";
			StartCoroutine(playSoundShot(sf_atk[1],14f/42f));
		}

		iAnimation.CrossFade(aniName,0.1f);
		aiEvent = AIEvent.Atk;
		aiCounter = iAnimation[aniName].length + 1;
		useAtkAniName = aniName;
	}

	string useAtkAniName = string.Empty;
	/// <summary>
	/// Atk1 hits from 18/43 (about 0.42) to 0.5 s and from 39/43 (about 0.91) to 1 s of clip time,
	/// lunging at 4 and showing effect 0 or 1. Atk2 hits from 0.25 to 0.375 s, lunging at 8 with
	/// effect 2. Outside these windows the hitbox stays parked.
	/// </summary>
	void useBoundAtkCounterTime(){
		if (useAtkAniName == "Atk1") {
			if (iAnimation[useAtkAniName].time >= 18f/43f && iAnimation[useAtkAniName].time <= 0.5f) {
				boundAtk1.localPosition = tmpBound1Pos;
				velocity.x = iTransform.forward.x * 4;
				activeEffectAtk(0);
			} else if (iAnimation[useAtkAniName].time >= 39f/43f && iAnimation[useAtkAniName].time <= 1) {
				boundAtk1.localPosition = tmpBound1Pos;
				velocity.x = iTransform.forward.x * 4;
				activeEffectAtk(1);
			} else {
				boundAtk1.position = Vector3.up*1000;
			}
		}else if(useAtkAniName == "Atk2"){
			if (iAnimation[useAtkAniName].time >= 0.25f && iAnimation[useAtkAniName].time <= 0.375f) {
				boundAtk2.localPosition = tmpBound2Pos;
				velocity.x = iTransform.forward.x * 8;
				activeEffectAtk(2);
			} else {
				boundAtk2.position = Vector3.up*1000;
			}
		}
	}

	float countReciveDamaeAgin = 0;
	
	/// <summary>
	/// Ignored while dying, knocked or already hurt, or within 0.02 s of the last hit. The stagger
	/// chance is atkLevel + 1 out of 9; at atkLevel 2 that is 3 in 9. StopAllCoroutines also drops
	/// queued attack sounds. The push from the player's parent forward applies even without a
	/// stagger.
	/// </summary>
	void ReciveDamageFromPlayer () {
		if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam && countReciveDamaeAgin > 0.02f) {
			countReciveDamaeAgin = 0;

			foreach(Renderer rendererObj in matRenderer){
				rendererObj.material.color = Color.red;
				isBlendColorStop = false;
			}

			if(aiEvent != AIEvent.MoveToCenter){
				if (Random.Range(1,10) <= GlobalVar.atkLevel+1) {
					aiEvent = AIEvent.Dam;
					aiCounter = 0.01f;
					
					iAnimation.Stop("Hit");
					iAnimation.Play("Hit");

					StopAllCoroutines();
				}
				velocity = player.transform.parent.forward * 2.5f;
			}

			StopCoroutine("StartEmit");
			StartCoroutine(StartEmit(effectDam));
			GlobalVar.plusCombo();
		}
	}

	/// <summary>
	/// The fall trigger kills. It also zeroes the debounce, so the hit check below cannot run on
	/// the same contact.
	/// </summary>
	void OnTriggerEnter(Collider hit){
		if( hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > 0.05f) {
			countReciveDamaeAgin = 0;
			activeDie();
		}			
		if(aiEvent != AIEvent.Die && aiEvent != AIEvent.Dam && aiEvent != AIEvent.Intro && countReciveDamaeAgin > 0.05f){
			countReciveDamaeAgin = 0;
			if (hit.collider.tag == "BoundPlayerAtk") {
			}else if (hit.collider.tag == "BoundPlayerAtkOut") {
				foreach(Renderer rendererObj in matRenderer){
					rendererObj.material.color = Color.red;
					isBlendColorStop = false;
				}
				
				if(aiEvent != AIEvent.MoveToCenter){
					aiEvent = AIEvent.Dam;
					aiCounter = 0.01f;
					
					iAnimation.Stop("Hit");
					iAnimation.Play("Hit");
					
					velocity = hit.transform.parent.forward * 2.5f;
					StopAllCoroutines();
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				
				hit.transform.SendMessage("messageSendDamage",this.gameObject);
				GlobalVar.plusCombo();
			}
		}
	}

	public GameObject textShowDamage;

	/// <summary>
	/// hp is reduced only while positive, and running out starts the HpLose stagger, not death. The
	/// damage text truncates, so 7.8 shows as 7.
	/// </summary>
	void messageGetDamage(float damage){
		if (!isDie) {
			if (hp > 0) {
				hp -= damage;
			}
			if(hp <= 0){
				activeHpLose();
			}
			
			//cameraShake
			GlobalVar.cam.SendMessage("messageChakeMin",0.1f);
			
			//textShow
			GameObject tmpTextShow = (GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up,Quaternion.identity);
			tmpTextShow.SendMessage("setText",((int)damage).ToString());
			tmpTextShow.SendMessage("setColor",Color.yellow);
		}
	}

	bool isHpLose = false;
	/// <summary>
	/// Guarded so repeated lethal hits do not restart the stagger; the flag clears when HpLose
	/// ends.
	/// </summary>
	void activeHpLose(){
		if (!isHpLose) {
			isHpLose = true;
			iAnimation.Stop();
			iAnimation.Play("Idle");
			aiEvent = AIEvent.HpLose;
			aiCounter = 1;
		}
	}

	/// <summary>
	/// Knock damage that empties hp kills outright; otherwise it staggers. Its text is orange and
	/// slightly enlarged.
	/// </summary>
	void messageGetDamageKnock(float damage){
		if (!isDie) {
			if (hp > 0) {
				hp -= damage;
			}
			if(hp <= 0){
				activeDie();
			}else{
				activeKnock();
			}
			
			//textShow
			GameObject tmpTextShow = (GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up,Quaternion.identity);
			tmpTextShow.SendMessage("setText",((int)damage).ToString());
			tmpTextShow.SendMessage("setColor",new Color(1,0.5f,0f,1));
			tmpTextShow.transform.localScale += Vector3.one*0.05f;
		}
	}
	
	/// <summary>
	/// Damage depends on the clip playing. Atk1 deals 6 plus -1, 0 or 1, so 5 to 7. Atk2 deals 9
	/// plus the same range, so 8 to 10, as knock damage.
	/// </summary>
	void messageSendDamage(){
		if(iAnimation.IsPlaying("Atk1")){
			player.SendMessage("messageGetDamage",atkDamage+Random.Range(-1,2));
		}else if(iAnimation.IsPlaying("Atk2")){
			player.SendMessage("messageGetDamageKnock",atkDamage*1.5f+Random.Range(-1,2));
		}
	}

	bool isDie = false;
	/// <summary>
	/// Runs once. It sets the Die state with a zero counter so no transition follows. It launches
	/// the body 5 to 11 units along the player's forward x, notifies the camera and game manager,
	/// and destroys the object after 3.5 s.
	/// </summary>
	void activeDie(){
		if (!isDie) {
			if(parHpLose.IsAlive()){parHpLose.Clear();}
			isDie = true;
			iAnimation.Stop();
			iAnimation.CrossFade("Death",0.1f);
			aiEvent = AIEvent.Die;
			aiCounter = 0;
			
			Vector3 diffPlayer = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(diffPlayer.x,0,diffPlayer.z), Vector3.up);
			velocity.y = 5;
			velocity.x = Random.Range(5,12) * player.forward.x;
			
			GlobalVar.cam.SendMessage("messageChakeMid",0.1f);
			GlobalVar.init.SendMessage("messageDie");
			
			Destroy(this.gameObject,3.5f);
			dropMoney();

			StartCoroutine(playSoundShot(sf_die,0));
		}
	}
	
	/// <summary>
	/// A persistent kill count caps at 150; reaching it adds the achievement name for the current
	/// language.
	/// </summary>
	void dropMoney(){
		if (PlayerPrefs.GetInt("aHunM31") < 150) {
			PlayerPrefs.SetInt("aHunM31",PlayerPrefs.GetInt("aHunM31") + 1);
			if(PlayerPrefs.GetInt("aHunM31") >= 150){
				PlayerPrefs.SetInt("aHunM31",150);
				if(LocalizeManager.language == Language.En){
					GlobalVar.achiveUnlock.Add("Skeleton Soldier Master");
				}else if(LocalizeManager.language == Language.Cn){
					GlobalVar.achiveUnlock.Add("骷髅兵师");
				}					
			}
		}

		// One or two coins. At the cap there is one more coin and exp goes from 6 to 10. Coins
		// spawn at the player's z.
		int maxMoney = Random.Range(1,3);
		
		int tmpExp = this.exp;
		if(PlayerPrefs.GetInt("aHunM31") >= 150){
			maxMoney ++;
			tmpExp += 4;
		}
		GlobalVar.giveExp(tmpExp);
		GameObject tmpTextShow = (GameObject)Instantiate(textShowDamage,iTransform.position+Vector3.up*1.5f,Quaternion.identity);
		tmpTextShow.transform.localScale += Vector3.one*0.002f;
		tmpTextShow.SendMessage("setText","EXP+"+tmpExp.ToString());
		tmpTextShow.SendMessage("setColor",Color.white);
		
		for (int i = 0; i < maxMoney; i++) {
			Instantiate(money, new Vector3(iTransform.position.x,iTransform.position.y+1,player.position.z), Quaternion.identity);
		}
	}
	
	void activeKnock(){
		aiEvent = AIEvent.Dam;
		aiCounter = 0.01f;
		iAnimation.Stop("Hit");
		iAnimation.Play("Hit");
	}

	/// <summary>
	/// Emits for the emitter's maxEnergy seconds, then stops.
	/// </summary>
	IEnumerator StartEmit(ParticleEmitter emit){
		emit.emit = true;
		
		yield return new WaitForSeconds(emit.maxEnergy);
		
		emit.emit = false;
	}

	public Transform[] effectAtk;
	Renderer[] renEffectAtk;
	bool[] activeEffectAtkIsUse;
	float[] alphaValue;
	bool[] fadeOut;
	Color[] effectAtkColor;

	/// <summary>
	/// Parallel arrays, one slot per attack effect, all starting hidden and blue.
	/// </summary>
	void initEffectAtk(){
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
	/// <summary>
	/// Fade-in raises alpha by 4 per second until past 0.5, about 0.125 s, tinting toward a
	/// yellowish colour. Fade-out lowers alpha by 1 per second back toward blue, then hides the
	/// slot. The colour is written every frame, even for idle slots.
	/// </summary>
	void updateEffectAtk(){
		for (int i = 0; i < alphaValue.Length; i++) {
			if(activeEffectAtkIsUse[i]){
				if (!fadeOut[i]) {
					if (alphaValue[i] <= 0.5f) {
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i],new Color(0.5f,0.5f,0.25f,1),Time.deltaTime*15);
						alphaValue[i] += Time.deltaTime*4;
					}else{
						fadeOut[i] = true;
					}
				}else{
					if(alphaValue[i] >= 0){
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i],Color.blue,Time.deltaTime*10);
						alphaValue[i] -= Time.deltaTime*1;
					}else{
						alphaValue[i] = 0;
						renEffectAtk[i].enabled = false;
						activeEffectAtkIsUse[i] = false;
						fadeOut[i] = false;
					}
				}
			}
			renEffectAtk[i].material.color = new Color(effectAtkColor[i].r,effectAtkColor[i].g,effectAtkColor[i].b,alphaValue[i]);
		}
	}
	
	/// <summary>
	/// Called every frame inside a hit window. Clearing fadeOut keeps the effect in its rising
	/// phase.
	/// </summary>
	void activeEffectAtk(int indexEffectAtk){
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
	}

	public AudioClip[] sf_atk;
	public AudioClip sf_die;

	/// <summary>
	/// Plays at the world origin with the global volume after the delay.
	/// </summary>
	IEnumerator playSoundShot(AudioClip soundClip,float waitTime){
		yield return new WaitForSeconds(waitTime);
		AudioSource.PlayClipAtPoint(soundClip,Vector3.zero,GlobalVar.soundVolume);
	}

	bool isPlaySoundWalk;
	float aniTimeWalk;
	/// <summary>
	/// aniTimeWalk is a separate phase clock that wraps at clip length divided by speed. Footsteps
	/// fire in windows measured in 72nds of a cycle. The isPlaySoundWalk latch plays each window
	/// once.
	/// </summary>
	void updateSoundPlay(){
		
		if (iAnimation.IsPlaying("Run")) {
			aniTimeWalk += Time.deltaTime*iAnimation["Run"].speed;
			if(aniTimeWalk >= iAnimation["Run"].length/iAnimation["Run"].speed){aniTimeWalk = 0;}
		}else if(iAnimation.IsPlaying("Stepforward")){
			aniTimeWalk += Time.deltaTime*iAnimation["Stepforward"].speed;
			if(aniTimeWalk >= iAnimation["Stepforward"].length/iAnimation["Stepforward"].speed){aniTimeWalk = 0;}
		}else if(iAnimation.IsPlaying("Stepbackward")){
			aniTimeWalk += Time.deltaTime*iAnimation["Stepbackward"].speed;
			if(aniTimeWalk >= iAnimation["Stepbackward"].length/iAnimation["Stepbackward"].speed){aniTimeWalk = 0;}
		}

		if (aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade) {
			if(iAnimation.IsPlaying("Run") && !iAnimation.IsPlaying("Spawn") && !iAnimation.IsPlaying("Idle")){
				if((aniTimeWalk >= 3f/72f && aniTimeWalk <= 9f/72f) || (aniTimeWalk >= 36f/72f && aniTimeWalk <= 42f/72f)){
					if(!isPlaySoundWalk){
						isPlaySoundWalk = true;
						audio.Play();
					}
				}else{
					isPlaySoundWalk = false;
				}
			}else if(iAnimation.IsPlaying("Stepforward") && !iAnimation.IsPlaying("Spawn") && !iAnimation.IsPlaying("Idle")){
				if((aniTimeWalk >= 6f/72f && aniTimeWalk <= 12f/72f) || (aniTimeWalk >= 48f/72f && aniTimeWalk <= 54f/72f)){
					if(!isPlaySoundWalk){
						isPlaySoundWalk = true;
						audio.Play();
					}
				}else{
					isPlaySoundWalk = false;
				}
			}else if(iAnimation.IsPlaying("Stepbackward") && !iAnimation.IsPlaying("Spawn") && !iAnimation.IsPlaying("Idle")){
				if((aniTimeWalk >= 21f/72f && aniTimeWalk <= 27f/72f) || (aniTimeWalk >= 60f/72f && aniTimeWalk <= 66f/72f)){
					if(!isPlaySoundWalk){
						isPlaySoundWalk = true;
						audio.Play();
					}
				}else{
					isPlaySoundWalk = false;
				}
			}
		}
	}
}
