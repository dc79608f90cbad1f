/*
 * Runs one enemy as a timer-driven state machine. Each frame Update measures the horizontal
 * distance to the player, counts down aiCounter, runs the current state's behaviour, and picks a
 * new state with a random duration when the counter runs out. Movement is only an x velocity:
 * state code sets it, FixedUpdate slows it and writes it to the rigidbody with z held at zero.
 * Hits arrive through triggers and SendMessage handlers, which tint the renderers, move the state
 * to Dam, Knock, HpLose or Die, and spawn floating text. Attacks act inside animation time
 * windows, and death pays out money and experience before the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI2_2 : MonoBehaviour {
	
	//============================= ====================================================================
	enum AIEvent {Stay, Chase, Evade, Atk, Dam, Knock, HpLose, Die, MoveToCenter};
	/// <summary>
	/// The hit volume for Atk2. It is parked 1000 units up while idle and moved back to its saved
	/// local position (tmpBound2Pos) during the attack window.
	/// </summary>
	public Transform boundAtk2;
	public GameObject iceBolt;
	public GameObject iceBlast;
	Vector3 tmpBound2Pos;
	public Renderer[] matRenderer;
	bool isBlendColorStop;
	public ParticleEmitter effectDam;
	AIEvent aiEvent;
	bool isAiNext;
	float hp = 70f;
	float distance;
	Transform player;
	float atkDamage = 6f;
	int exp = 5;
	/// <summary>
	/// Seconds left in the current state. It starts at 1, so the first Stay lasts one second.
	/// </summary>
	float aiCounter = 1f;
	/// <summary>
	/// The distance at which Chase stops approaching and attacks. It is rolled again on each Stay
	/// to Chase transition.
	/// </summary>
	float rangeAtk = 2f;
	Vector3 velocity = Vector3.zero;
	float isRunSpeed = 4f;
	float isWalkSpeed = 1.5f;
	float countKrapib;
	public GameObject money;
	Transform iTransform;
	Rigidbody iRigidbody;
	Animation iAnimation;
	public GameObject textShowDamage;
	string useAtkAniName = string.Empty;
	/// <summary>
	/// The two indices in GlobalVar.indexPathFightMode pick the points whose x values bound the
	/// fight area, left then right.
	/// </summary>
	Vector3[] path;
	public ParticleSystem parHpLose;
	bool isFire;
	/// <summary>
	/// Seconds since the last accepted hit; the hit handlers use it to ignore repeat contacts.
	/// </summary>
	float countReciveDamaeAgin;
	bool isHpLose;
	bool isDie;
	public Transform[] effectAtk;
	/// <summary>
	/// The effect arrays below run parallel to effectAtk and share its indices.
	/// </summary>
	Renderer[] renEffectAtk;
	bool[] activeEffectAtkIsUse;
	float[] alphaValue;
	bool[] fadeOut;
	Color[] effectAtkColor;
	public AudioClip[] sf_atk;
	public AudioClip sf_die;
	bool isPlaySoundWalk;
	float aniTimeWalk;
	//============================= ====================================================================
	void InitPerformance(){
		iTransform = gameObject.transform;
		iRigidbody = gameObject.rigidbody;
		iAnimation = gameObject.animation;
	}
	//============================= ====================================================================
	void setupPath(){
		// Awake fetches the path so it exists before any Update reads it.
		path = iTweenPath.GetPath(GlobalVar.usePathName);			
	}
	//============================= ====================================================================
	void Awake(){
		InitPerformance();
		setupPath();
	}
	//============================= ====================================================================
	void Start(){
		// Needs an object tagged Player. boundAtk2's local position is saved here, before the
		// parking code moves it away.
		player=GameObject.FindGameObjectWithTag("Player").transform;
		tmpBound2Pos = boundAtk2.localPosition;
		animationSetup();
		// HP is scaled once. For example, 70 with a multiplier of 1.5 gives 105.
		hp *= GlobalVar.monsterHpMutiply;
		initEffectAtk();
	}
	//============================= ====================================================================
	void animationSetup(){		
		// Layer 1 lets these clips play over the layer-0 Idle and Step crossfades that the state
		// code starts every frame, so those crossfades don't replace them.
		iAnimation["Atk1"].layer = 1;
		iAnimation["Atk2"].layer = 1;
		iAnimation["Atk3"].layer = 1;			
		iAnimation["Hit"].layer = 1;			
		iAnimation["KnockBack"].layer = 1;			
		iAnimation["Death"].layer = 1;
	}
	//============================= ====================================================================
	void Update(){		
		countReciveDamaeAgin+=Time.deltaTime;
		// The y values are zeroed, so height differences don't count toward range.
		distance = Vector3.Distance(new Vector3(iTransform.position.x, 0f, iTransform.position.z),
				new Vector3(player.position.x, 0, player.position.z));			
		// The countdown runs before aiUpdate, so a counter that expires this frame is handled in
		// the same frame.
		cooldownUpdate();	
		aiUpdate();
		
		//resetColor
		if(aiEvent==AIEvent.Knock){
			countKrapib+=Time.deltaTime;				
			if(countKrapib>0.25f){
				foreach(Renderer ren in matRenderer){
					ren.material.color = Color.red;
				}
				countKrapib=0;
			}				
		}
		// The first renderer stands for all of them, so matRenderer needs at least one entry.
		if(aiEvent!=AIEvent.Die && isBlendColorStop==false){
			if(matRenderer[0].material.color.r>0.05f){
				foreach(Renderer ren in matRenderer){
					ren.material.color = Color.Lerp(ren.material.color, Color.white, Time.deltaTime*10f);
				}
			}else{
				isBlendColorStop=true;
			}
		}	
		updateEffectAtk();
		if(GlobalVar.soundVolume>0){
			updateSoundPlay();
		}				
	}
	//============================= ====================================================================
	void FixedUpdate() { 
		// Outside the moving states, x speed drops by 0.5 per physics step and stops at zero. For
		// example, 1.2 goes to 0.7, then 0.2, then 0 (not -0.3).
		if(aiEvent!=AIEvent.Chase && aiEvent!=AIEvent.Evade && aiEvent!= AIEvent.MoveToCenter ){
			if(velocity.x>0){
				velocity.x -= 0.5f;
				if(velocity.x<0){
					velocity.x = 0;
				}
			}else if(velocity.x<0){
				velocity.x += 0.5f;
				if(velocity.x>0){
					velocity.x = 0;
				}
			}		
		}
		// Vertical speed stays under physics control, and z is forced to 0 so the body moves along
		// x only.
		iRigidbody.velocity = new Vector3(velocity.x, iRigidbody.velocity.y, 0f);
	}	
	//============================= ====================================================================
	void cooldownUpdate(){
		// isAiNext is raised only when a positive counter crosses below zero. A counter set to
		// exactly 0, as activeDie does, never raises it, so Die has no next state.
		if(isAiNext == false){
			if(aiCounter>0){
				aiCounter -= Time.deltaTime;	
				if(aiCounter<0){
					aiCounter = 0;
					isAiNext=true;
				}
				
			}
		}		
	}
	//============================= ====================================================================
	void aiUpdate(){
		switch(aiEvent){
			case AIEvent.Stay: //=============================================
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
		// State transitions. Each branch sets the next state and how long it lasts.
		if(isAiNext){			
			isAiNext = false;
			if(aiEvent==AIEvent.Stay){				
				// Closer than 0.25 units, the enemy backs off. Otherwise it chases with a new
				// attack range: within 3 units it is 1.5 or 2.5 with equal odds, and farther away
				// it is a float from 5 to 6.5.
				if(distance<0.25f){
					aiEvent=AIEvent.Evade;
					aiCounter = Random.Range(0.5f, 1.5f);
				}else{
					aiEvent=AIEvent.Chase;
					if(distance<=3f){
						// The integer Random.Range excludes its upper bound, so (1, 3) returns 1
						// or 2.
						if(Random.Range(1, 3)==1){
							rangeAtk = 1.5f;
						}else{
							rangeAtk = 2.5f;
						}
					}else{
						rangeAtk = Random.Range(5f, 6.5f);
					}					
				}
			}else if(aiEvent==AIEvent.Dam){
				// A hit that left HP at zero or below leads to the HpLose stagger rather than
				// death.
				if(hp<=0){
					aiEvent=AIEvent.HpLose;
					aiCounter = 1.25f;
				}else{
					if(Random.Range(1, 3)==1){
						aiEvent=AIEvent.Evade;
						aiCounter = Random.Range(0.25f, 1.5f);
					}else{
						aiEvent=AIEvent.Stay;
						aiCounter = Random.Range(0.1f, 0.25f);
					}
				}		
			}else if(aiEvent==AIEvent.Evade){				
				aiEvent=AIEvent.Stay;
				aiCounter = Random.Range(0.5f, 1f);					
			}else if(aiEvent==AIEvent.Atk){				
				if(Random.Range(1, 3)==1){
					aiEvent=AIEvent.Evade;
					aiCounter = Random.Range(0.25f, 1.5f);
				}else{
					aiEvent=AIEvent.Stay;
					aiCounter = Random.Range(0.25f, 0.5f);
				}
			}else if(aiEvent==AIEvent.Knock){				
				aiEvent=AIEvent.Stay;
				aiCounter = Random.Range(0.5f, 1f);					
			}else if(aiEvent==AIEvent.MoveToCenter){				
				aiEvent=AIEvent.Stay;
				aiCounter = Random.Range(0.25f, 0.5f);
			}else if(aiEvent==AIEvent.HpLose){				
				// When HpLose ends the enemy comes back with 5 HP, so light hits never kill it.
				// Death comes only from activeDie.
				aiEvent=AIEvent.Stay;
				aiCounter = 0.01f;
				hp = 5;
				isHpLose = false;
				if(parHpLose.isPlaying){
					parHpLose.Stop();
				}							
			}
		}
		// This runs after the transitions, so an out-of-bounds enemy can override the state just
		// chosen.
		aiOutOfRange();
		
		//die
		if(GlobalVar.hp<=0 && aiEvent!=AIEvent.Die){
			aiEvent = AIEvent.Stay;
			aiCounter = 5;						
		}
	}
	//============================= ====================================================================
	void aiStay(){
		// Turns smoothly toward the player on the ground plane only.
		Vector3 lookDir = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,
				Quaternion.LookRotation(new Vector3(lookDir.x, 0f, lookDir.z), Vector3.up),
				Time.deltaTime * 5f);
		if(!iAnimation.IsPlaying("Idle")){
			iAnimation.CrossFade("Idle");
		}
		boundAtk2.position = Vector3.up*1000;
	}
	//============================= ====================================================================
	void aiChase(){
		// Beyond range it approaches, running when more than 1 unit past rangeAtk and walking
		// within that last unit. Inside range it faces the player at once and acts.
		if(distance>rangeAtk){			
			Vector3 lookDir = player.position - iTransform.position;
			iTransform.rotation = Quaternion.Lerp(iTransform.rotation,
					Quaternion.LookRotation(new Vector3(lookDir.x, 0f, lookDir.z), Vector3.up),
					Time.deltaTime * 5f);
			if(distance>rangeAtk+1){
				// Only forward.x is used, because FixedUpdate applies x alone.
				velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x*isRunSpeed, Time.deltaTime*(isRunSpeed));						
			}else{
				velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x*isWalkSpeed, Time.deltaTime*(isWalkSpeed)*4);
			}
		}else{
			Vector3 lookDir = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(lookDir.x, 0f, lookDir.z), Vector3.up);
			// Random.Range(1, 10) gives 1 to 9, so it attacks with 8/9 odds and evades with 1/9.
			// Within 3 units it picks Atk3 or Atk2 evenly; farther away it picks the Atk1
			// projectile.
			if(Random.Range(1, 10)>1){
				if(distance<=3f){
					if(Random.Range(1, 3)>1){
						useAtk(3);
					}else{
						useAtk(2);						
					}
				}else{
					useAtk(1);									
				}
			}else{
				aiEvent=AIEvent.Evade;
				aiCounter = Random.Range(0.5f, 1.5f);	
			}			
		}		
		// This layer-0 crossfade also runs on the frame an attack starts; the attack clip on layer
		// 1 plays over it.
		if(!iAnimation.IsPlaying("StepForward")){	
			iAnimation["StepForward"].speed = 1f;
			iAnimation.CrossFade("StepForward");					
		} 
	}
	//============================= ====================================================================
	void aiEvade(){
		Vector3 lookDir = player.position - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,
				Quaternion.LookRotation(new Vector3(lookDir.x, 0f, lookDir.z), Vector3.up),
				Time.deltaTime * 5f);
		// Backs away at 1.5 / 1.25 = 1.2 units per second while still facing the player.
		velocity.x = Mathf.Lerp(velocity.x, -iTransform.forward.x*(isWalkSpeed/1.25f), Time.deltaTime*(isWalkSpeed*4));	
		if(!iAnimation.IsPlaying("StepBackward")){
			iAnimation.CrossFade("StepBackward");					
		} 
	}
	//============================= ====================================================================
	void aiAtk(){		
		// Idle fills the base layer while the attack clip plays on layer 1.
		if(!iAnimation.IsPlaying("Idle")){
			iAnimation.CrossFade("Idle");					
		} 
		useBoundAtkCounterTime();
	}
	//============================= ====================================================================
	void aiDam(){
		boundAtk2.position = Vector3.up*1000;
	}
	//============================= ====================================================================
	void aiKnock(){
		boundAtk2.position = Vector3.up*1000;
	}
	//============================= ====================================================================
	void aiHpLose(){
		if(parHpLose.isPlaying==false){
			parHpLose.Play();
		}
		if(parHpLose.isPlaying){
			// Spins the particle system while it is playing.
			parHpLose.transform.RotateAroundLocal(Vector3.up, Time.deltaTime*5);
		}					
	}
	//============================= ====================================================================
	void aiDie(){		
		if(isBlendColorStop==false){
			// Fades toward gray at rate deltaTime. Once the red channel reaches gray's 0.5 or
			// less, it snaps to gray and stops blending.
			if(matRenderer[0].material.color.r>Color.gray.r){				
				foreach(Renderer ren in matRenderer){
					ren.material.color = Color.Lerp(ren.material.color, Color.gray, Time.deltaTime);
				}
			}else{						
				foreach(Renderer ren in matRenderer){
					ren.material.color = Color.gray;
					isBlendColorStop = true;
				}
			}
		}	
		boundAtk2.position = Vector3.up*1000;
	}
	//============================= ====================================================================
	void aiMoveToCenter(){	
		// p1 - (p1 - p0) / 2 is the midpoint of the two points. For x values 0 and 10 it gives 5.
		Vector3 target = path[GlobalVar.indexPathFightMode[1]]-(path[GlobalVar.indexPathFightMode[1]]-path[GlobalVar.indexPathFightMode[0]])/2;
		Vector3 lookDir = target - iTransform.position;
		iTransform.rotation = Quaternion.Lerp(iTransform.rotation,
				Quaternion.LookRotation(new Vector3(lookDir.x, 0f, lookDir.z), Vector3.up),
				Time.deltaTime * 5f);	
		// Moves at twice run speed, 8 units per second, and the step animation plays at double
		// speed to match.
		velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x*isRunSpeed*2, Time.deltaTime*(isRunSpeed));						
		if(!iAnimation.IsPlaying("StepForward")){	
			iAnimation["StepForward"].speed = 2f;
			iAnimation.CrossFade("StepForward");					
		} 
	}
	//============================= ====================================================================
	void aiOutOfRange(){
		// Stay, Knock and Die are exempt from the bounds check. MoveToCenter is not, so while the
		// enemy stays outside, this resets the counter every frame and keeps MoveToCenter until it
		// is back between the bounds.
		if(aiEvent!=AIEvent.Die && aiEvent!=AIEvent.Knock && aiEvent!=AIEvent.Stay){
			if(iTransform.position.x<path[GlobalVar.indexPathFightMode[0]].x || iTransform.position.x>path[GlobalVar.indexPathFightMode[1]].x){
				aiEvent=AIEvent.MoveToCenter;
				aiCounter = Random.Range(0.1f, 0.3f);
			}
		}
	}
	//============================= ====================================================================
	void useAtk(int i){
		// A value outside 1 to 3 leaves the clip name empty.
		string useAt = string.Empty;
		if(i==1){
			useAt = "Atk1";	
			//play sound after 12 frame for playing in time with ani
			StartCoroutine(playSoundShot(sf_atk[0], 12f/24f));
		}else if(i==2){
			useAt = "Atk2";	
			//play sound after 10 frame for playing in time with ani
			StartCoroutine(playSoundShot(sf_atk[1], 10f/24f));
		}else if(i==3){
			useAt = "Atk3";	
			//play sound after 16 frame for playing in time with ani
			StartCoroutine(playSoundShot(sf_atk[2], 16f/24f));
		}	
		iAnimation.CrossFade(useAt, 0.1f);
		aiEvent=AIEvent.Atk;
		// The state outlasts the clip by a second. For example, a 1.2 s clip gives a 2.2 s Atk
		// state.
		aiCounter = iAnimation[useAt].length+1;	
		// useBoundAtkCounterTime reads this name to find the hit window.
		useAtkAniName = useAt;	
				
	}
	//============================= ====================================================================
	void useBoundAtkCounterTime(){
		// Windows are clip times at 24 fps (Atk1 covers frames 11 to 14). isFire allows one spawn
		// per pass through a window and resets outside it.
		if(useAtkAniName=="Atk1"){
			if(iAnimation[useAtkAniName].time>=11f/24f && iAnimation[useAtkAniName].time<=14f/24f){
				if(isFire==false){
					isFire=true;
					// Spawned one unit ahead and one unit up, using the enemy's rotation.
					Instantiate(iceBolt, iTransform.position + iTransform.forward + iTransform.up, iTransform.localRotation);	
					velocity.x=iTransform.forward.x*3f;
					activeEffectAtk(1);
				} 
			}else{
				isFire=false;
			}
		}else if(useAtkAniName=="Atk2"){
			// Atk2 has no latch. For every frame inside the window the hit volume stays in place
			// and the lunge velocity is applied again. Its damage comes from the messageSendDamage
			// animation event.
			if(iAnimation[useAtkAniName].time>=9f/24f && iAnimation[useAtkAniName].time<=11f/24f){
				boundAtk2.localPosition = tmpBound2Pos;
				velocity.x=iTransform.forward.x*5;
				activeEffectAtk(0);
			}else{
				boundAtk2.position = Vector3.up*1000;
			}
		}else if(useAtkAniName=="Atk3"){
			if(iAnimation[useAtkAniName].time>=15f/24f && iAnimation[useAtkAniName].time<=17f/24f){
				if(isFire==false){
					isFire=true;
					// The blast's rotation is a fixed 90 degrees about up, whatever way the enemy
					// faces.
					Instantiate(iceBlast, iTransform.position+iTransform.up*0.5f, Quaternion.AngleAxis(90, Vector3.up));	
					velocity.x=iTransform.forward.x*3f;
					activeEffectAtk(1);
					GlobalVar.cam.SendMessage("messageChakeMid", 0.15f);
				} 
			}else{
				isFire=false;
			}
		}
	}
	//============================= ====================================================================
	void ReciveDamageFromPlayer(){
		// This only reacts to the hit and leaves HP unchanged. It is ignored during Die, Knock and
		// Dam, and within 0.02 s of the last hit.
		if(aiEvent!=AIEvent.Die && aiEvent!= AIEvent.Knock && aiEvent!=AIEvent.Dam){	
			if(countReciveDamaeAgin>0.02f){
				
				countReciveDamaeAgin=0;
				foreach(Renderer ren in matRenderer){
					ren.material.color = Color.red;
					isBlendColorStop = false;
				}
				// During MoveToCenter the tint and particles still play, but the state and
				// movement don't change.
				if(aiEvent != AIEvent.MoveToCenter){
					aiEvent = AIEvent.Dam;
					aiCounter = 0.01f;
					iAnimation.Stop("Hit");
					iAnimation.Play("Hit");
					// Replaces the whole velocity, pushing the enemy along the forward direction
					// of the player's parent transform.
					velocity = player.transform.parent.forward*2.5f;
					
					// This also cancels any pending delayed attack sounds.
					StopAllCoroutines();
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				GlobalVar.plusCombo();
			}		
		}	
	}
	//============================= ====================================================================
	void OnTriggerEnter(Collider hit) {
		// The fall trigger kills the enemy in any state. activeDie's own flag keeps it from
		// running twice.
		if(hit.collider.name=="CheckDownFall"){
			if(countReciveDamaeAgin>0.05f){
				countReciveDamaeAgin=0;
				activeDie();
			}
		}
		if(aiEvent!=AIEvent.Die && aiEvent!= AIEvent.Knock && aiEvent!=AIEvent.Dam){	
			// Any trigger that passes this gate resets the hit timer, whatever its tag.
			if(countReciveDamaeAgin>0.05f){
				countReciveDamaeAgin=0;
				if(hit.collider.tag=="BoundPlayerAtk"){
				}else if(hit.collider.tag=="BoundPlayerAtkOut"){
					foreach(Renderer ren in matRenderer){
						ren.material.color = Color.red;
						isBlendColorStop = false;
					}					
					if(aiEvent != AIEvent.MoveToCenter){
						aiEvent = AIEvent.Dam;
						aiCounter = 0.01f;
						iAnimation.Stop("Hit");
						iAnimation.Play("Hit");
						velocity = hit.transform.parent.forward*2.5f;
						StopAllCoroutines();
					}	
					StopCoroutine("StartEmit");
					StartCoroutine(StartEmit(effectDam));
					// The attacking object receives this enemy through messageSendDamage.
					hit.transform.SendMessage("messageSendDamage", gameObject);
					GlobalVar.plusCombo();
				}	
			}				
		}
	}	
	//============================= ====================================================================
	void messageGetDamage(float damage){
		if(isDie==false){			
			// HP is reduced only while positive, and at zero or below the enemy enters HpLose. For
			// example, 4 HP taking 6 damage drops to -2 and starts HpLose.
			if(hp>0f){
				hp -= damage;				
			}
			if(hp<=0f){
				activeHpLose();
			}
			GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
			GameObject tmp = (GameObject) Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			// The text shows damage truncated toward zero, so 6.7 shows "6".
			tmp.SendMessage("setText", ((int) (damage)).ToString());
			tmp.SendMessage("setColor", Color.yellow);
		}	
	}
	//============================= ====================================================================
	void activeHpLose(){
		// The flag stops repeated hits at zero HP from restarting the stagger. It is cleared when
		// HpLose ends.
		if(!isHpLose){
			isHpLose = true;
			iAnimation.Stop();
			iAnimation.Play("Idle");
			aiEvent = AIEvent.HpLose;
			aiCounter = 1f;
		}
	}
	//============================= ====================================================================
	void messageGetDamageKnock(float damage){
		if(isDie==false){
			if(hp>0f){
				hp -= damage;				
			}
			// A knock hit that leaves HP at zero or below kills the enemy. Otherwise it knocks the
			// enemy back.
			if(hp<=0f){		
				activeDie();			
			}else{
				activeKnock();			
			}
			GameObject tmp = (GameObject) Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
			tmp.SendMessage("setText", ((int) (damage)).ToString());
			// Knock damage text is orange and slightly larger than the yellow text for normal
			// hits.
			tmp.SendMessage("setColor", new Color(1f, 0.5f, 0f, 1f));
			tmp.transform.localScale += Vector3.one*0.05f;	
		}
	}
	//============================= ====================================================================
	//use for animation event: Atk2
	void messageSendDamage(){
		if(iAnimation.IsPlaying("Atk2")){
			// The integer range adds -1, 0 or 1, so the hit deals 5 to 7.
			player.SendMessage("messageGetDamageKnock", atkDamage+Random.Range(-1, 2));
		}		
	}
	//============================= ====================================================================
	void activeDie(){
		// Runs only once. The counter of 0 leaves Die without a next state, and the object is
		// destroyed 3.5 s later.
		if(isDie==false){
			if(parHpLose.IsAlive()){
				parHpLose.Clear();
			}
			isDie = true;
			iAnimation.Stop();
			iAnimation.CrossFade("Death", 0.1f);
			aiEvent = AIEvent.Die;
			aiCounter = 0;						
			Vector3 lookDir = player.position - iTransform.position;
			iTransform.rotation = Quaternion.LookRotation(new Vector3(lookDir.x, 0f, lookDir.z), Vector3.up);
			velocity.y = 5f;
			// The integer range gives 8 to 14, scaled by the player's forward x.
			velocity.x = Random.Range(8, 15)*player.forward.x;	
			GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);	
			GlobalVar.init.SendMessage("messageDie");
			Destroy(gameObject, 3.5f);
			dropMoney();
			//play sound not wait
			StartCoroutine(playSoundShot(sf_die, 0));
		}		
	}
	//============================= ====================================================================
	void activeKnock(){
		// Knock lasts exactly the KnockBack clip, then turns into Stay. Callers check isDie,
		// because this method doesn't.
		iAnimation.CrossFade("KnockBack", 0.1f);
		aiEvent = AIEvent.Knock;
		aiCounter = iAnimation["KnockBack"].length;						
		Vector3 lookDir = player.position - iTransform.position;
		iTransform.rotation = Quaternion.LookRotation(new Vector3(lookDir.x, 0f, lookDir.z), Vector3.up);	
		velocity.x = Random.Range(6, 10)*player.forward.x;	
		GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);	
	}
	//============================= ====================================================================
	void dropMoney(){	
		//achive		
		if(PlayerPrefs.GetInt("aHunM22")<150){
			PlayerPrefs.SetInt("aHunM22", PlayerPrefs.GetInt("aHunM22")+1);
			if(PlayerPrefs.GetInt("aHunM22")>=150){
				PlayerPrefs.SetInt("aHunM22",150);
				if(LocalizeManager.language == Language.En){
					GlobalVar.achiveUnlock.Add("Snow Warrior Master");
				}else if(LocalizeManager.language == Language.Cn){
					GlobalVar.achiveUnlock.Add("雪地勇士");
				}	
			}											
		}
		
		//money
		int rand = Random.Range(1, 3);		
		//exp
		int expHunt = exp;
		// At the cap, each kill gives one extra coin and 3 extra experience (5 becomes 8).
		if(PlayerPrefs.GetInt("aHunM22")>=150){
			rand++;
			expHunt += 3;
		}
		GlobalVar.giveExp(expHunt);
		
		GameObject tmpExp = (GameObject) Instantiate(textShowDamage, iTransform.position + Vector3.up*1.5f, Quaternion.identity);
		tmpExp.transform.localScale += Vector3.one*0.002f;
		tmpExp.SendMessage("setText", "EXP+"+expHunt.ToString());
		tmpExp.SendMessage("setColor", Color.white);
		
		
		for(int i=0; i<rand; i++){
			// Coins spawn at the player's z so they land in the player's lane.
			Instantiate(money, new Vector3(iTransform.position.x, iTransform.position.y+1,player.position.z), Quaternion.identity);
		}
		
	}
	//============================= ====================================================================
	IEnumerator StartEmit(ParticleEmitter emit){
		// Emits for the emitter's maxEnergy seconds, then stops.
		emit.emit=true;
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit=false;
	}
	//============================= ====================================================================
	//============================= ====================================================================
	
	void initEffectAtk(){
		// Every effect starts hidden, fully transparent and blue. Both loops cover the same
		// length.
		activeEffectAtkIsUse = new bool[effectAtk.Length];
		alphaValue = new float[effectAtk.Length];
		fadeOut = new bool[effectAtk.Length];
		effectAtkColor = new Color[effectAtk.Length];
		renEffectAtk = new Renderer[effectAtk.Length];
		for(int i=0; i<effectAtk.Length; i++){
			renEffectAtk[i] = effectAtk[i].renderer;
		}		
		for(int i=0; i<alphaValue.Length; i++){
			activeEffectAtkIsUse[i] = false;
			alphaValue[i] = 0;
			fadeOut[i] = false;
			renEffectAtk[i].enabled = false;
			effectAtkColor[i] = Color.blue;
		}			
	}
	
	void updateEffectAtk(){		
		// Fades in at 4 alpha per second until alpha passes 0.5 (about 0.13 s), warming the
		// colour. Then it fades out at 1 per second back toward blue and hides. The colour is
		// written every frame, even for inactive effects.
		for(int i=0; i<alphaValue.Length; i++){
			if(activeEffectAtkIsUse[i]){
				if(!fadeOut[i]){
					if(alphaValue[i]<=0.5f){
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(0.5f, 0.5f, 0.25f), Time.deltaTime*15);
						alphaValue[i] += Time.deltaTime*4;
					}else{
						fadeOut[i] = true;
					}
				}else{
					if(alphaValue[i]>=0){
						effectAtkColor[i] = Color.Lerp(effectAtkColor[i], Color.blue, Time.deltaTime*10);
						alphaValue[i] -= Time.deltaTime*1;
					}else{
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
	
	void activeEffectAtk(int indexEffectAtk){
		// Fade-in restarts from the current alpha. Atk2 calls this every frame of its window,
		// which holds the effect near 0.5 alpha until the window ends.
		activeEffectAtkIsUse[indexEffectAtk] = true;
		fadeOut[indexEffectAtk] = false;
		renEffectAtk[indexEffectAtk].enabled = true;
		
	}	
	
	IEnumerator playSoundShot(AudioClip soundClip, float waitTime){
		yield return new WaitForSeconds (waitTime);
		// The clip plays at the world origin at the global volume. A wait of 0 plays it at once.
		AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
	}
	//============================= ====================================================================
	void updateSoundPlay(){
		//find aniTime walk
		if(iAnimation.IsPlaying("StepForward")){
			// Keeps its own walk-cycle clock, scaled by clip speed and wrapped at length divided
			// by speed.
			aniTimeWalk+=Time.deltaTime*iAnimation["StepForward"].speed;	
			if(aniTimeWalk>=iAnimation["StepForward"].length/iAnimation["StepForward"].speed){
				aniTimeWalk=0;
			}				
		}else if(iAnimation.IsPlaying("StepBackward")){
			aniTimeWalk+=Time.deltaTime*iAnimation["StepBackward"].speed;	
			if(aniTimeWalk>=iAnimation["StepBackward"].length/iAnimation["StepBackward"].speed){
				aniTimeWalk=0;
			}				
		}
		//play sound
		if(aiEvent==AIEvent.Chase || aiEvent==AIEvent.Evade || aiEvent==AIEvent.MoveToCenter){
			if(iAnimation.IsPlaying("StepForward")){
				// Footsteps play in two windows of each cycle, 1/12 to 2/12 and 7/12 to 8/12
				// forward. The flag plays each window once and resets outside it.
				if((aniTimeWalk>=1/12f && aniTimeWalk<=2/12f) ||
				   (aniTimeWalk>=7/12f && aniTimeWalk<=8/12f)){
					if(!isPlaySoundWalk){
						isPlaySoundWalk = true;
						audio.Play();
					}
				}else{
					isPlaySoundWalk = false;
				}
			}else if(iAnimation.IsPlaying("StepBackward")){
				// Backward steps use later windows, 2/12 to 3/12 and 9/12 to 10/12.
				if((aniTimeWalk>=2/12f && aniTimeWalk<=3/12f) ||
				   (aniTimeWalk>=9/12f && aniTimeWalk<=10/12f)){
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
