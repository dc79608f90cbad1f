/*
 * Runs a boss enemy as a timer-driven state machine. Each frame it measures the flat distance to
 * the player, counts down aiCounter in cooldownUpdate, runs the handler for the current state, and
 * picks the next state when the counter runs out. Attacks spawn projectile prefabs inside fixed
 * animation-time windows, while warps and summoning run as coroutines that move the boss after its
 * vanish clip. Damage arrives through SendMessage handlers: normal hits send it into an HP-loss
 * phase that refills hp to 5, while knock damage, a fall trigger or a warp that ends at zero hp
 * kill it. Death grants achievements, experience and coins, then loads the next scene after a
 * delay.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI3_Boss : MonoBehaviour {
	
	/// <summary>
	/// Base value; Start records it as maxHP before multiplying it by the global monster HP factor.
	/// </summary>
	private float hp=2500;
	private float atkDamage=15;
	private int exp=100;
	public GameObject magicAtk1;
	public GameObject skullAtk2;
	public GameObject bigSkullAtk3;
	public GameObject summonMonster;
	public GameObject effectWarp;
	/// <summary>
	/// Number of summoned monsters still alive; set to 3 per summon and lowered by summonDie.
	/// </summary>
	int countSummon;
	/// <summary>
	/// Seconds until another summon is allowed; it only ticks down at the end of aiUpdate.
	/// </summary>
	float cooldownSummon=0;
	
	private enum AIEvent{Intro,Stay,Hate,Warp,Atk1,Atk2,Atk3,Summon,HpLose,Die}
	/// <summary>
	/// Starting in Stay with a 0.5 s counter means the first expiry plays the intro, because
	/// isPlayIntro is still false.
	/// </summary>
	private AIEvent aiEvent=AIEvent.Stay;
	private float aiCounter=0.5f;
	
	/// <summary>
	/// Bounds on the x position a warp may target; useWarp flips to the other side of the player
	/// rather than cross them.
	/// </summary>
	public float limitXMin,limitXMax;
	
	Transform HpBar;
	Vector3 tmpPosHpBar;
	Transform gradeHpBar;
	float maxHP;
	public Renderer[] matRenderer;
	/// <summary>
	/// False while the renderer colours are being blended after a damage flash.
	/// </summary>
	bool isBlendColorStop=true;
	
	public ParticleEmitter effectDam;
	
	public Transform targetAtk;
	
	/// <summary>
	/// Raised by cooldownUpdate when aiCounter runs out and cleared by aiUpdate, so each expiry
	/// yields exactly one decision.
	/// </summary>
	bool isAiNext=false;
	bool isPlayIntro=false;
	/// <summary>
	/// Holds last frame's player-dead state so the boss-HP report at death is sent once per death.
	/// </summary>
	bool isPlayerDead=false;
	
	float distance;
	
	private Transform player;
	private Transform iTransform;
	private Rigidbody iRigidbody;
	private Animation iAnimation;
	
	public GameObject money;
	
	public GameObject textShowDamage;
	
	private Vector3 velocity=Vector3.zero;
	
	/// <summary>
	/// Name of the current attack clip; the fire-window checks read its playback time and
	/// messageSendDamage uses it to choose the damage kind.
	/// </summary>
	private string useAtkAniName=string.Empty;
	
	bool isInstantSummon=false;
	
	public ParticleSystem parHpLose;
	
	/// <summary>
	/// Cached in Awake so the components exist before Start and before any message arrives.
	/// </summary>
	private void InitPerformance(){
		iTransform=this.gameObject.transform;
		iRigidbody=this.gameObject.rigidbody;
		iAnimation=this.gameObject.animation;
	}
	
	void Awake(){
		InitPerformance();
	}
	
	/// <summary>
	/// Renderers stay hidden until the intro starts, and the HP bar's resting position is stored so
	/// Update can slide it away and back.
	/// </summary>
	void Start () {	
		player=GameObject.FindGameObjectWithTag("Player").transform;
		animationSetup();
		
		foreach (Renderer mat in matRenderer){
			mat.enabled=false;
		}
		
		HpBar=GameObject.Find("HP_boss").transform;
		tmpPosHpBar=HpBar.position;
		gradeHpBar=GameObject.Find("Boss HP_Bar").transform;
		
		maxHP=hp;
		
		hp*=GlobalVar.monsterHpMutiply; // <-----------------------------------Boss HP
		
		StartCoroutine(playSoundShot(sf_intro,0));
	}
	
	void animationSetup(){
		// Action clips go on layer 1 so they override Idle, which stays on the default layer 0.
		iAnimation["Atk1"].layer=1;
		iAnimation["Atk2"].layer=1;
		iAnimation["Atk3"].layer=1;
		iAnimation["Summon"].layer=1;
		iAnimation["Intro"].layer=1;
		iAnimation["Hate"].layer=1;
		iAnimation["Appear"].layer=1;
		iAnimation["Invisible"].layer=1;
		iAnimation["Death"].layer=1;
	}
	
	void Update () {
		
		// Seconds since the last accepted hit; the trigger and damage handlers need it above 0.02
		// s or 0.05 s.
		countReciveDamaeAgin+=Time.deltaTime;
		
		// Height is ignored, so only horizontal separation drives the close-range warp checks.
		distance=Vector3.Distance(new Vector3(iTransform.position.x,0,iTransform.position.z),new Vector3(player.position.x,0,player.position.z));
		
		// Counting down before aiUpdate lets an expiry be acted on in the same frame.
		cooldownUpdate();
		aiUpdate();
		
		// After a damage flash, renderer colours are blended back toward white each frame.
		if (aiEvent!=AIEvent.Die && isBlendColorStop==false){
			if (matRenderer[0].material.color.r>0.05f) {
				foreach (Renderer mat in matRenderer){
					mat.material.color=Color.Lerp(mat.material.color,Color.white,Time.deltaTime*5f);
				}
			} else {
				isBlendColorStop=true;
			}
		}
			
		// The bar slides 3 units down into view once the intro has played while hp is positive,
		// and back to its stored spot otherwise.
		if (isPlayIntro && hp>0){
			showBossHP();
			HpBar.transform.position=Vector3.Lerp(HpBar.transform.position,tmpPosHpBar-Vector3.up*3f,Time.deltaTime*15);
		} else {
			HpBar.transform.position=Vector3.Lerp(HpBar.transform.position,tmpPosHpBar,Time.deltaTime*15);
		}
		
		
	}
	
	
	void FixedUpdate(){
		// Only x comes from the script; y keeps the physics value so gravity still works, and z is
		// forced to 0.
		iRigidbody.velocity=new Vector3(velocity.x,iRigidbody.velocity.y,0);
	}
	
	/// <summary>
	/// The counter runs only while no decision is pending; when it crosses below zero it is clamped
	/// to 0 and raises isAiNext. A counter set to exactly 0, as activeDie does, never fires.
	/// </summary>
	void cooldownUpdate(){
		if (isAiNext==false ){
			if (aiCounter>0){ 
				aiCounter-=Time.deltaTime;
				if (aiCounter<0){
					aiCounter=0;
					isAiNext=true;
				}
			}
		}
	}
	
	void aiUpdate(){
		switch(aiEvent){
		case AIEvent.Intro:
			aiIntro();
			break;
		case AIEvent.Stay:
			aiStay();
			break;
		case AIEvent.Hate:
			aiHate();
			break;
		case AIEvent.Warp:
			aiWarp();
			break;
		case AIEvent.Atk1:
			aiAtk1();
			break;
		case AIEvent.Atk2:
			aiAtk2();
			break;
		case AIEvent.Atk3:
			aiAtk3();
			break;
		case AIEvent.Summon:
			Summon();
			break;	
		case AIEvent.HpLose:
			aiHpLose();
			break;
		case AIEvent.Die:
			aiDie();
			break;
		}
		
		if (isAiNext==true) {
			isAiNext=false;
			if (aiEvent==AIEvent.Intro) {
				aiEvent=AIEvent.Stay;
				aiCounter=2;
				GlobalVar.isCutScene=false;
			}
			// The first Stay expiry starts the intro and shows the renderers. After that, a player
			// closer than 3 units makes the boss warp away. Otherwise integer Random.Range(1,3)
			// gives 1 or 2, so each test is an even split: Atk1 50%, Atk2 25%, Atk3 25%, or, on
			// the other branch, a summon if its cooldown has elapsed, else Atk1 or Atk2 evenly.
			if (aiEvent==AIEvent.Stay){
				if (isPlayIntro==false) {
					isPlayIntro=true;
					aiEvent=AIEvent.Intro;
					aiCounter=iAnimation["Intro"].length;
					if (iAnimation.IsPlaying("Intro")==false) {
						iAnimation.Play("Intro");	
					}
					foreach (Renderer mat in matRenderer){
						mat.enabled=true;
					}
				} else {
					if (distance<3){
						useWarp();
					} else {
						if (Random.Range(1,3)==1){
							if (Random.Range(1,3)==1){
								useAtk1();
							} else if (Random.Range(1,3)==1){
								useAtk2();
							} else {
								useAtk3();
							}
						} else {
							if (cooldownSummon<=0){
								useSummon();
							} else if (Random.Range(1,3)==1){
								useAtk1();
							} else {
								useAtk2();
							}
						}
					}
				}
			} else if (aiEvent==AIEvent.Atk1){
				// Random.Range(1,10) yields 1 to 9, so after an attack there is a 1-in-9 chance to
				// warp, otherwise an idle pause of 0.2 to 2.5 s.
				if (Random.Range(1,10)==1){
					useWarp();
				} else {
					aiEvent=AIEvent.Stay;
					aiCounter=Random.Range(0.2f,2.5f);
				}
			} else if (aiEvent==AIEvent.Atk2){
				if (Random.Range(1,10)==1){
					useWarp();
				} else {
					aiEvent=AIEvent.Stay;
					aiCounter=Random.Range(0.2f,2.5f);
				}
			} else if (aiEvent==AIEvent.Atk3){
				if (Random.Range(1,10)==1){
					useWarp();
				} else {
					aiEvent=AIEvent.Stay;
					aiCounter=Random.Range(0.2f,2.5f);
				}	
			} else if (aiEvent==AIEvent.Warp){
				// After a warp, half the time an attack follows. Otherwise, a player within 2
				// units triggers a summon or a warp/Atk2, and a farther player gets a brief 0.2 to
				// 0.5 s idle.
				if (Random.Range(1,3)==1){
					if (Random.Range(1,3)==1){
						useAtk1();
					} else if (Random.Range(1,3)==1){
						useAtk2();
					} else {
						useAtk3();
					}
				} else {
					if (distance<2f){
						if (cooldownSummon<=0){
							useSummon();
						} else {
							if (Random.Range(1,3)==1){
								useWarp();
							} else {
								useAtk2();
							}
						}
					} else {
						aiEvent=AIEvent.Stay;
						aiCounter=Random.Range(0.2f,0.5f);
					}
				}
			} else if (aiEvent==AIEvent.HpLose){
				// Ends the HP-loss phase: hp is refilled to 5 and isHpLose is cleared, so a later
				// depletion through messageGetDamage starts the phase again.
				aiEvent=AIEvent.Stay;
				aiCounter=0.01f;
				
				hp=5;
				isHpLose=false;
				if (parHpLose.isPlaying){
					parHpLose.Stop();
				}
			}
				
			
		}
		
		// While the player is dead, the boss is pinned in Stay and the 5 s counter is reset each
		// frame, so no new action starts.
		if (GlobalVar.hp<=0 && aiEvent!=AIEvent.Die){
			aiEvent=AIEvent.Stay;
			aiCounter=5;
			
			if (!isPlayerDead){
				PlaytomicManager.deadAtBossHP(Application.loadedLevelName,hp);
			}
		}
		isPlayerDead=GlobalVar.hp<=0;
		
		if (cooldownSummon>0) {
			cooldownSummon-=Time.deltaTime;	
		}
	}
	
	void aiIntro(){
		GlobalVar.cam.SendMessage("messageChakeMin",0.1f);
	}
	
	/// <summary>
	/// Turns smoothly toward the player on the horizontal plane only and keeps the Idle loop
	/// playing.
	/// </summary>
	void aiStay(){
		Vector3 relativePosRotation=player.position-iTransform.position;
		
		iTransform.rotation=Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(relativePosRotation.x,0,relativePosRotation.z),Vector3.up),Time.deltaTime*5);
		
		if (iAnimation.IsPlaying("Idle")==false){
			iAnimation.CrossFade("Idle");	
		}
		
	}
	
	void aiHate(){}
	
	void aiWarp(){}
	
	/// <summary>
	/// Snaps to face +x or -x depending on which side the player is on, so projectiles travel along
	/// the level axis.
	/// </summary>
	void aiAtk1(){
		
		if (player.position.x-iTransform.position.x>0){
			iTransform.rotation=Quaternion.LookRotation(Vector3.right,Vector3.up);
		} else {
			iTransform.rotation=Quaternion.LookRotation(Vector3.left,Vector3.up);
		}
		
		useBoundAtk1CounterTime();
	}
	
	void aiAtk2(){
		
		if (player.position.x-iTransform.position.x>0){
			iTransform.rotation=Quaternion.LookRotation(Vector3.right,Vector3.up);
		} else {
			iTransform.rotation=Quaternion.LookRotation(Vector3.left,Vector3.up);
		}
		
		useBoundAtk2CounterTime();
	}
	
	void aiAtk3(){
		
		useBoundAtk3CounterTime();
		
		Vector3 relativePosRotation=player.position-iTransform.position;
		
		iTransform.rotation=Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(relativePosRotation.x,0,relativePosRotation.z),Vector3.up),Time.deltaTime*5);
	}
	
	/// <summary>
	/// Once the monsters have spawned, the boss drifts along x toward the player. When countSummon
	/// reaches 0 it warps out and the drift flag is cleared.
	/// </summary>
	void Summon(){
		if (isInstantSummon){
			iTransform.position=Vector3.Lerp(iTransform.position,new Vector3(player.position.x,iTransform.position.y,iTransform.position.z),Time.deltaTime);
		}
		
		Vector3 relativePosRotation=player.position-iTransform.position;
		iTransform.rotation=Quaternion.Lerp(iTransform.rotation,Quaternion.LookRotation(new Vector3(relativePosRotation.x,0,relativePosRotation.z),Vector3.up),Time.deltaTime*5);
		
		if (countSummon<=0){
			useWarp();
			isInstantSummon=false;
		}
	}
	
	void aiHpLose(){
		if (parHpLose.isPlaying == false){
			parHpLose.Play();
		}
		
		if (parHpLose.isPlaying){
			parHpLose.transform.RotateAroundLocal(Vector3.up,Time.deltaTime*5);
		}
	}
	
	/// <summary>
	/// Runs only while isBlendColorStop is false, meaning a damage flash was still fading when
	/// death began. It then lerps toward gray and snaps to gray once the red channel drops to
	/// gray's level.
	/// </summary>
	void aiDie(){
		
		if (isBlendColorStop==false){
			if (matRenderer[0].material.color.r>Color.gray.r) {
				foreach (Renderer mat in matRenderer){
					mat.material.color=Color.Lerp(mat.material.color,Color.gray,Time.deltaTime);
				}
			} else {
				foreach (Renderer mat in matRenderer){
					mat.material.color=Color.gray;
					isBlendColorStop=true;
				}
			}
		}
	}
	
	/// <summary>
	/// The counter covers both the vanish and reappear clips. The side of the player is chosen at
	/// random, and if that side would pass the limit the opposite side is used. For example, with
	/// the player at x=10, distance 6 and limitXMin 8, the left target 4 fails, so the boss goes to
	/// x=16.
	/// </summary>
	void useWarp(){
		aiEvent=AIEvent.Warp;
		
		aiCounter=iAnimation["Invisible"].length+iAnimation["Appear"].length;
		
		iAnimation.CrossFade("Invisible",0.1f);
		
		// Integer Random.Range gives 5, 6 or 7; this local shadows the distance field.
		int distance=Random.Range(5,8);
		
		if (Random.Range(0,2)>0){
			if (limitXMin<player.position.x-distance){
				StartCoroutine(StartWarp(new Vector3(player.position.x-distance,Random.Range(player.position.y,player.position.y+0.5f),player.position.z)));
			} else {
				StartCoroutine(StartWarp(new Vector3(distance+player.position.x,Random.Range(player.position.y,player.position.y+0.5f),player.position.z)));
			}
		} else {
			if (limitXMax>distance+player.position.x){
				StartCoroutine(StartWarp(new Vector3(distance+player.position.x,Random.Range(player.position.y,player.position.y+0.5f),player.position.z)));
			} else {
				StartCoroutine(StartWarp(new Vector3(player.position.x-distance,Random.Range(player.position.y,player.position.y+0.5f),player.position.z)));
			}
		}
	}
	
	/// <summary>
	/// Crossfading to Idle first resets the blend before the attack clip. The counter is the clip
	/// length plus 1 s, and the sound is delayed 1.125 s to land inside the 1.083–1.167 s fire
	/// window.
	/// </summary>
	void useAtk1(){
		
		iAnimation.CrossFade("Idle",0.1f);
		
		string watAtk=string.Empty;
		watAtk="Atk1";
		
		iAnimation.CrossFade(watAtk,0.1f);
		
		aiEvent=AIEvent.Atk1;
		
		aiCounter=iAnimation[watAtk].length+1;
		
		useAtkAniName=watAtk;
		
		StartCoroutine(playSoundShot(sf_atk[0],1.125f));
	}
	
	void useAtk2(){
		
		iAnimation.CrossFade("Idle",0.1f);
		
		string watAtk=string.Empty;
		watAtk="Atk2";
		
		iAnimation.CrossFade(watAtk,0.1f);
		
		aiEvent=AIEvent.Atk2;
		
		aiCounter=iAnimation[watAtk].length+1;
		
		useAtkAniName=watAtk;
		
		StartCoroutine(playSoundShot(sf_atk[1],2.125f));
	}
	
	void useAtk3(){
		
		iAnimation.CrossFade("Idle",0.1f);
		
		string watAtk=string.Empty;
		watAtk="Atk3";
		
		iAnimation.CrossFade(watAtk,0.1f);
		
		aiEvent=AIEvent.Atk3;
		
		aiCounter=iAnimation[watAtk].length+1;
		
		useAtkAniName=watAtk;
		
		StartCoroutine(playSoundShot(sf_atk[2],1.625f));
	}
	
	void useSummon(){
		
		if (cooldownSummon<=0){
			StartCoroutine(useSummonMode());
		}	
	}
	
	/// <summary>
	/// Each summoned death lowers the count and restarts a 15 s cooldown, so the next summon waits
	/// at least 15 s after the latest kill.
	/// </summary>
	void summonDie(){
		countSummon--;
		cooldownSummon=15;
	}
	
	/// <summary>
	/// The 5 s cooldown set at once keeps useSummon from starting a second run. The boss vanishes,
	/// warps 2 units above and 3 behind the player, plays Appear and then Summon, and spawns three
	/// monsters at x offsets of -8 to 7.
	/// </summary>
	IEnumerator useSummonMode(){
		
		cooldownSummon=5f;
		
		aiEvent=AIEvent.Summon;
		
		countSummon=3;
		
		iAnimation.CrossFade("Invisible",0.1f);
		
		yield return new WaitForSeconds(iAnimation["Invisible"].length-2f);
		
		// StartWarp waits its own full Invisible length before moving, running alongside the
		// Appear wait below.
		StartCoroutine(StartWarp(new Vector3(player.position.x,player.position.y+2,player.position.z+3)));
		
		iAnimation.CrossFade("Appear",0.1f);
		
		yield return new WaitForSeconds(iAnimation["Appear"].length);
		
		iAnimation.CrossFade("Summon",0.1f);
		
		yield return new WaitForSeconds(1.20833334f);
		
		StartCoroutine(playSoundShot(sf_atk[3],1.20833334f));
		
		Instantiate(summonMonster,new Vector3(player.position.x+Random.Range(-8,8),player.position.y+1,player.position.z),Quaternion.identity);
		Instantiate(summonMonster,new Vector3(player.position.x+Random.Range(-8,8),player.position.y+1,player.position.z),Quaternion.identity);
		Instantiate(summonMonster,new Vector3(player.position.x+Random.Range(-8,8),player.position.y+1,player.position.z),Quaternion.identity);
		
		yield return new WaitForSeconds(iAnimation["Summon"].length);
		
		isInstantSummon=true;
	}
	
	/// <summary>
	/// isFire lets the projectile spawn only once per pass through the time window and resets when
	/// playback leaves it. The projectile uses targetAtk's x and y with the player's z.
	/// </summary>
	void useBoundAtk1CounterTime(){
		if (iAnimation[useAtkAniName].time >= 1.08333334f && iAnimation[useAtkAniName].time <= 1.16666666f){
			if (isFire==false){
				isFire=true;
				
				Instantiate(magicAtk1,new Vector3(targetAtk.position.x,targetAtk.position.y,player.position.z),iTransform.rotation);
				
			}
		} else {
			isFire=false;
		}
	}
	
	/// <summary>
	/// forward.x is ±1 here because aiAtk2 snaps the facing, so a boss at x=0 facing right drops
	/// skulls at x=-10 and x=-20.
	/// </summary>
	void useBoundAtk2CounterTime(){
		if (iAnimation[useAtkAniName].time >= 2.08333333f && iAnimation[useAtkAniName].time <= 2.16666667f){
			if (isFire==false){
				isFire=true;
				
				Instantiate(skullAtk2,new Vector3(iTransform.position.x+(iTransform.forward.x*-10),player.position.y,player.position.z),iTransform.rotation);
				Instantiate(skullAtk2,new Vector3(iTransform.position.x+(iTransform.forward.x*-20),player.position.y,player.position.z),iTransform.rotation);
			}
		} else {
			isFire=false;
		}
	}
	
	/// <summary>
	/// The window is 1.583–1.667 s; the big skull appears 6 units above the player, turned 180°
	/// about y.
	/// </summary>
	void useBoundAtk3CounterTime(){
		if (iAnimation[useAtkAniName].time >= 1.58333334f && iAnimation[useAtkAniName].time <= 1.16666666f+0.5f){
			if (isFire==false){
				isFire=true;
				
				Instantiate(bigSkullAtk3,player.position+new Vector3(0,6,0),Quaternion.AngleAxis(180,Vector3.up));
				
			}
		} else {
			isFire=false;
		}
	}
	
	float countReciveDamaeAgin=0;
	
	/// <summary>
	/// Gives hit feedback and adds to the combo without changing hp.
	/// </summary>
	void ReciveDamageFromPlayer(){
		if (aiEvent!=AIEvent.Die && countReciveDamaeAgin>0.02f){
			
			countReciveDamaeAgin=0;
			
			foreach (Renderer mat in matRenderer){
				mat.material.color=Color.red;
				isBlendColorStop=false;
			}
			
			StopCoroutine("StartEmit");
			StartCoroutine(StartEmit(effectDam));
			
			GlobalVar.plusCombo(); // <------------ REcive Attack COMBO++
		}
	}
	
	private bool isHpLose=false;
	
	void OnTriggerEnter(Collider hit) {
		
		// Falling into CheckDownFall kills the boss in any state. Resetting the timer also makes
		// the check below fail in the same call.
		if (hit.collider.name=="CheckDownFall" && countReciveDamaeAgin>0.05f){
				
			countReciveDamaeAgin=0;	
			
			activeDie();
			
		}
		
		if (aiEvent!=AIEvent.Die && countReciveDamaeAgin>0.05f){
			countReciveDamaeAgin=0;
			
			// For outer-bound hits, the striking object is asked to deliver damage back through
			// messageSendDamage, passing this GameObject.
			if (hit.collider.tag=="BoundPlayerAtk"){
				
			} else if (hit.collider.tag=="BoundPlayerAtkOut"){
				
				foreach (Renderer mat in matRenderer){
					mat.material.color=Color.red;
					isBlendColorStop=false;
				}
				
				StopCoroutine("StartEmit");
				StartCoroutine(StartEmit(effectDam));
				
				hit.transform.SendMessage("messageSendDamage",this.gameObject);
				
				GlobalVar.plusCombo(); // <------------ REcive Attack COMBO++
			}
		}
	}
	
	/// <summary>
	/// Depleting hp here starts the HP-loss phase rather than death. The hp&gt;0 guard also blocks
	/// further hits until that phase refills hp to 5.
	/// </summary>
	void messageGetDamage(float damage){
		if (isDie==false && hp>0){
			hp-=damage;
			
			if (hp<=0){
				activeHpLose();
			}
			
			GlobalVar.cam.SendMessage("messageChakeMin",0.1f);
			
			GameObject tmpText=Instantiate(textShowDamage,iTransform.position+Vector3.up,Quaternion.identity) as GameObject;
			
			tmpText.SendMessage("setText",((int)damage).ToString());
			tmpText.SendMessage("setColor",Color.yellow);
		}
		
	}
	
	/// <summary>
	/// isHpLose keeps the phase from restarting; the 1 s counter gives aiHpLose time to run the
	/// particles.
	/// </summary>
	void activeHpLose(){
		if (isHpLose==false){
			isHpLose=true;
			
			iAnimation.Stop();
			
			iAnimation.Play("Idle");
			
			aiEvent=AIEvent.HpLose;
			aiCounter=1;
		}
	}
	
	/// <summary>
	/// Knock damage at zero kills directly. Its number is orange and slightly larger.
	/// </summary>
	void messageGetDamageKnock(float damage){
		if (hp>0){
			hp-=damage;
			
			if (hp<=0){
				activeDie();
			}
			
			GlobalVar.cam.SendMessage("messageChakeMin",0.1f);
			
			GameObject tmpText=Instantiate(textShowDamage,iTransform.position+Vector3.up,Quaternion.identity) as GameObject;
			
			tmpText.SendMessage("setText",((int)damage).ToString());
			tmpText.SendMessage("setColor",new Color(1,0.5f,0,1));
			
			tmpText.transform.localScale+=Vector3.one*0.05f;
		}
	}
	
	/// <summary>
	/// Atk1 and Atk4 deal 15 plus an integer -1 to 1. Other attacks knock with a float offset of
	/// ±3, giving 12 to 18.
	/// </summary>
	void messageSendDamage(){
		if (useAtkAniName=="Atk1"){
			player.SendMessage("messageGetDamage",atkDamage+Random.Range(-1,2));
		} else if (useAtkAniName=="Atk4"){
			player.SendMessage("messageGetDamage",atkDamage+Random.Range(-1,2));
		} else {
			player.SendMessage("messageGetDamageKnock",atkDamage+Random.Range(-atkDamage/5,atkDamage/5));
		}
	}
	
	private bool isFire=false;
	private bool isDie=false;
	
	public AudioClip[] sf_atk;
	public AudioClip sf_warp;
	public AudioClip sf_die;
	public AudioClip sf_intro;
	
	/// <summary>
	/// Setting aiCounter to 0 stops further decisions, since cooldownUpdate only counts a positive
	/// value. The achievement and the mission unlock are written at most once to PlayerPrefs.
	/// </summary>
	void activeDie(){
		if (parHpLose.IsAlive()){
			parHpLose.Clear();
		}
		
		isDie=true;
		
		if (PlayerPrefs.GetInt("aUnderTaker")<1){
			PlayerPrefs.SetInt("aUnderTaker",1);
			if(LocalizeManager.language==Language.En){
				GlobalVar.achiveUnlock.Add("Under Taker");
			} else if(LocalizeManager.language==Language.Cn){
				GlobalVar.achiveUnlock.Add("黑暗勇士");
			}
		}
		
		if (PlayerPrefs.GetInt("missionUnlock")<4)
			PlayerPrefs.SetInt("missionUnlock",4);
		
		GlobalVar.init.SendMessage("messageSlowTimeMore",1);
		StopCoroutine("StartWarp");
		iAnimation.Stop();
		iAnimation["Death"].speed=0.45f;
		iAnimation.CrossFade("Death",0.1f);
		
		aiEvent=AIEvent.Die;
		aiCounter=0;
		
		Vector3 relativePosRotation=player.position-iTransform.position;
		iTransform.rotation=Quaternion.LookRotation(new Vector3(relativePosRotation.x,0,relativePosRotation.z),Vector3.up);
		
		GlobalVar.cam.SendMessage("messageChakeMid",0.15f);
		
		dropMoney();
		
		GameObject[] tmpArray;
		// Only objects whose root also carries the tag are destroyed, so tagged children of other
		// roots survive.
		tmpArray=GameObject.FindGameObjectsWithTag("BoundMonsterAtk");
		
		foreach (GameObject tmp in tmpArray){
			if (tmp.transform.root.tag=="BoundMonsterAtk"){
				Destroy(tmp);
			}
		}
		
		StartCoroutine(playSoundShot(sf_die,0));
		
		PlaytomicManager.timePlayToWinBoss(Application.loadedLevelName,PlaytomicManager.getTimer());
		PlaytomicManager.bossDeadPlayerHPLeft(Application.loadedLevelName,GlobalVar.hp);
	}
	
	/// <summary>
	/// The kill count is capped at 10, and the achievement fires on the 10th kill. Integer
	/// Range(15,20) gives 15 to 19 coins; from the 10th kill on, 15 coins and 20 exp are added, so
	/// that kill yields 30 to 34 coins and 120 exp.
	/// </summary>
	void dropMoney(){
		
		if (PlayerPrefs.GetInt("aHunM3B")<10){
			PlayerPrefs.SetInt("aHunM3B",PlayerPrefs.GetInt("aHunM3B")+1);
			if (PlayerPrefs.GetInt("aHunM3B")>=10){
				PlayerPrefs.SetInt("aHunM3B",10);
				if(LocalizeManager.language==Language.En){
					GlobalVar.achiveUnlock.Add("Lord Necromancer Master");
				} else if(LocalizeManager.language==Language.Cn){
					GlobalVar.achiveUnlock.Add("大战法王");
				}
			}
		}
		
		int amount=Random.Range(15,20);
		int amountExp=exp;
		if (PlayerPrefs.GetInt("aHunM3B")>=10){
			amount+=15;
			amountExp+=20;
		}
		
		
		GlobalVar.giveExp(amountExp);
		
		GameObject tmpText=Instantiate(textShowDamage,iTransform.position+Vector3.up*1.5f,Quaternion.identity) as GameObject;
			
		tmpText.transform.localScale+=Vector3.one*0.002f;
		tmpText.SendMessage("setText","EXP+"+amountExp.ToString());
		tmpText.SendMessage("setColor",Color.white);
		
		for (int i=0;i<amount;i++) {
			// Coins spawn at the boss's x, 1 unit up, on the player's z so they stay in the play
			// plane.
			Instantiate(money,new Vector3(iTransform.position.x,iTransform.position.y+1,player.position.z),Quaternion.identity);	
		}
		
		StartCoroutine(WaitCutScene());
	}
	
	// Misc
	IEnumerator StartWarp(Vector3 pos) {
		
		// Moves only after the vanish clip, leaving effects at both the old and new spots, then
		// faces the player and reappears.
		yield return new WaitForSeconds(iAnimation["Invisible"].length);
		
		Instantiate(effectWarp,iTransform.position+Vector3.up,Quaternion.identity);
		
		
		iTransform.position=pos;
		
		Instantiate(effectWarp,iTransform.position+Vector3.up,Quaternion.identity);
		
		Vector3 relativePosRotation=player.position-iTransform.position;
		iTransform.rotation=Quaternion.LookRotation(new Vector3(relativePosRotation.x,0,relativePosRotation.z),Vector3.up);
		iAnimation.CrossFade("Appear",0.1f);
		
		StartCoroutine(playSoundShot(sf_warp,0));
		
		// A boss whose hp is already at or below zero when the warp lands dies here.
		if (hp<=0){
			activeDie();
		}
	}
	
	/// <summary>
	/// Emission runs for the emitter's maxEnergy; StartEmitTime takes an explicit duration instead.
	/// </summary>
	IEnumerator StartEmit(ParticleEmitter emit) {
		emit.emit=true;
		yield return new WaitForSeconds(emit.maxEnergy);
		emit.emit=false;
	}
	
	IEnumerator StartEmitTime(ParticleEmitter emit,float times) {
		emit.emit=true;
		yield return new WaitForSeconds(times);
		emit.emit=false;
	}
	
	void showBossHP(){
		// Scales the bar's y by the ratio of hp to maxHP.
		gradeHpBar.transform.localScale=new Vector3(1,hp/maxHP,1);
	}
	
	
	/// <summary>
	/// Victory music starts 0.5 s after death and the next scene loads 5.75 s later, 6.25 s in all.
	/// </summary>
	IEnumerator WaitCutScene(){
		yield return new WaitForSeconds(0.5f);
		
		GameObject.Find("XSoundSceneControl").SendMessage("changeSoundVictory");
		
		GlobalVar.fightModeBoss=false;
		
		yield return new WaitForSeconds(5.75f);
		
		Application.LoadLevel("EndMission3");
	}
	
	IEnumerator playSoundShot(AudioClip soundClip,float waitTime){
		
		yield return new WaitForSeconds(waitTime);
		
        // Plays at the world origin after the delay, at the global sound volume.
        AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);	
	}
}
