/*
 * Drives one melee enemy on a side-scrolling plane, moving only along world X while its Z velocity
 * is held at zero. Update first measures the XZ distance to the player, then cooldownUpdate counts
 * down aiCounter, and aiUpdate runs the current AIEvent handler. When the counter expires,
 * aiUpdate picks the next state, and animationBasic chooses a locomotion clip from the resulting
 * speed. The velocity field is shared between the state handlers and FixedUpdate, which writes it
 * to the rigidbody. Damage arrives through trigger contacts and SendMessage calls, and it ends
 * either in a temporary HpLose state or in activeDie, which grants rewards and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class ScriptAI1_1 : MonoBehaviour {
    /// <summary>
    /// Attack hitbox. It sits at its authored local position only while useBoundAtkTime is
    /// positive; the rest of the time it is parked 1000 units above the enemy.
    /// </summary>
    public Transform boundAtk;
    /// <summary>
    /// The authored local position of boundAtk, captured in Start before any code parks the hitbox
    /// away.
    /// </summary>
    Vector3 tmpBoundPos;
    public Renderer[] matRenderer;
    /// <summary>
    /// When true, the per-frame color blend in Update (or the gray fade in aiDie) is skipped. Each
    /// hit clears it again.
    /// </summary>
    bool isBlendColorStop = false;
    public ParticleEmitter effectDam;

    enum AIEvent { Stay, Chase, Evade, Atk, Dam, Knock, HpLose, Die, MoveToCenter };
    AIEvent aiEvent;

    bool isAiNext = false;
    float distance;
    Transform player;

    float hp = 45f;
    /// <summary>
    /// Timer for the red flash while knocked back. Every 0.25 s the materials are set back to red.
    /// </summary>
    float countKrapib = 0f;

    public GameObject money;

    Transform iTransform;
    Rigidbody iRigidbody;
    Animation iAnimation;

    float atkDamage = 4f;
    int exp = 2;

    /// <summary>
    /// Seconds until the next state decision. The starting value of 2 means the default Stay state
    /// lasts 2 s before the first choice.
    /// </summary>
    float aiCounter = 2f;

    float rangeAtk = 2f;
    Vector3 velocity = Vector3.zero;
    float isRunSpeed = 4f;
    float isWalkSpeed = 1.5f;

    public GameObject textShowDamage;

    Vector3[] path;

    public ParticleSystem parHpLose;

    void InitPerformance()
    {
        iTransform = gameObject.transform;
        // The components are cached once, so the per-frame code reuses them instead of looking
        // them up again.
        iRigidbody = gameObject.rigidbody;
        iAnimation = gameObject.animation;
    }

    void setupPath()
    {
        // The path is loaded in Awake so that aiMoveToCenter and aiOutOfRange can index it from
        // the very first Update. GlobalVar.indexPathFightMode picks the two points that bound the
        // fight area.
        path = iTweenPath.GetPath(GlobalVar.usePathName);
    }

    void Awake()
    {
        InitPerformance();
        setupPath();
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Only the authored position is saved here; switchBoundAtk overwrites localPosition every
        // frame from then on.
        tmpBoundPos = boundAtk.localPosition;
        animationSetup();

        // Scales the base 45 hp. For example, a multiplier of 1.5 gives 67.5 hp.
        hp = hp * GlobalVar.monsterHpMutiply;

        // Must run before the first Update, because updateEffectAtk indexes the arrays built here.
        initEffectAtk();
    }

    void animationSetup()
    {
        // Attack, hit, knockback and death clips are put on layer 1. This lets them override the
        // layer-0 locomotion clips that animationBasic crossfades every frame.
        iAnimation["Atk1"].layer = 1;
        iAnimation["Atk2"].layer = 1;
        iAnimation["Hit"].layer = 1;
        iAnimation["Hit2"].layer = 1;
        iAnimation["KnockBack"].layer = 1;
        iAnimation["Death"].layer = 1;

        iAnimation["Death"].layer = 1;
    }

    float useBoundAtkTime = 0;
    float useBoundAtkTimeMax = 0.3f;

    string useAtkAniName = string.Empty;

    float countReciveDamaeAgin = 0f;
    bool isHpLose = false;

    void Update()
    {
        // Time since the last accepted hit. Both damage paths require it to exceed 0.02 s, so at
        // most one hit reaction is accepted per 0.02 s.
        countReciveDamaeAgin += Time.deltaTime;

        // Y is dropped from both points, so height differences do not affect the attack-range or
        // evade checks.
        distance = Vector3.Distance(new Vector3(iTransform.position.x, 0f, iTransform.position.z), new Vector3(player.position.x, 0f, player.position.z));

        // The counter is stepped before aiUpdate, so a counter that expires this frame is acted on
        // in the same frame.
        cooldownUpdate();
        aiUpdate();
        animationBasic();

        // During knockback the materials are forced back to red every 0.25 s, and the blend below
        // fades them toward white in between, which makes them flash.
        if (aiEvent == AIEvent.Knock)
        {
            countKrapib += Time.deltaTime;

            if (countKrapib > 0.25f)
            {
                foreach (Renderer mat in matRenderer)
                {
                    mat.material.color = Color.red;
                }

                countKrapib = 0f;
            }
        }
            

        if (aiEvent != AIEvent.Die && !isBlendColorStop)
        {
            // This test is made on the first renderer only, and the result applies to all of them.
            // matRenderer must hold at least one entry.
            if (matRenderer[0].material.color.r > 0.05f)
            {
                foreach (Renderer mat in matRenderer)
                {
                    mat.material.color = Color.Lerp(mat.material.color, Color.white, Time.deltaTime * 10f);
                }
            }
            else
            {
                isBlendColorStop = true;
            }
        }

        updateEffectAtk();

        if (GlobalVar.soundVolume > 0f)
        {
            updateSoundPlay();
        }
    }

    void FixedUpdate()
    {
        // Outside the three moving states, X velocity bleeds toward zero by 0.5 per physics step,
        // clamped at zero. For example, a knockback push of 2.5 stops after 5 steps.
        if (aiEvent != AIEvent.Chase && aiEvent != AIEvent.Evade && aiEvent != AIEvent.MoveToCenter)
        {
            if (velocity.x > 0f)
            {
                velocity.x -= 0.5f;
                if (velocity.x < 0f) velocity.x = 0f;
            }
            else if (velocity.x < 0f)
            {
                velocity.x += 0.5f;
                if (velocity.x > 0f) velocity.x = 0f;
            }
        }

        // Only X comes from the AI. Y keeps whatever the physics engine produced (gravity and
        // landing), and Z is zeroed to keep the enemy on its lane.
        iRigidbody.velocity = new Vector3(
            velocity.x,
            iRigidbody.velocity.y,
            0f);
    }

    void animationBasic()
    {
        if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock)
        {
            // Speed is projected onto the facing direction: positive means moving forward,
            // negative means backing away. Within ±0.5 the enemy counts as idle.
            if (iRigidbody.velocity.x * iTransform.forward.x > 0.5f)
            {
                if (iRigidbody.velocity.x * iTransform.forward.x > isWalkSpeed)
                {
                    // The run clip speed scales with actual speed. For example, moving at 3 while
                    // facing +X plays Run at 3/4 = 0.75.
                    iAnimation["Run"].speed = iRigidbody.velocity.x * iTransform.forward.x / isRunSpeed;
                    iAnimation.CrossFade("Run");
                }
                else
                {
                    iAnimation["StepForward"].speed = iRigidbody.velocity.x * iTransform.forward.x / isWalkSpeed;
                    iAnimation.CrossFade("StepForward");
                }
            }
            else if (iRigidbody.velocity.x * iTransform.forward.x < -0.5f)
            {
                iAnimation.CrossFade("StepBackward");
            }
            else
            {
                iAnimation.CrossFade("Idle");
            }
        }
    }

    void cooldownUpdate()
    {
        // Counting only happens while no decision is pending. Setting aiCounter to 0 (as activeDie
        // does) stops the countdown entirely, so no new decision is ever made.
        if (!isAiNext && aiCounter > 0)
        {
            aiCounter -= Time.deltaTime;
            if (aiCounter < 0)
            {
                aiCounter = 0;
                isAiNext = true;
            }
        }

        switchBoundAtk();
    }
    /// <summary>
    /// The current state's handler runs first. Then, if the counter has expired, the transition
    /// table below chooses the next state and a new counter value.
    /// </summary>
    void aiUpdate()
    {
        switch (aiEvent)
        {
            case AIEvent.Stay: aiStay(); break;
            case AIEvent.Chase: aiChase(); break;
            case AIEvent.Atk: aiAtk(); break;
            case AIEvent.Evade: aiEvade(); break;
            case AIEvent.Dam: aiDam(); break;
            case AIEvent.Knock: aiKnock(); break;
            case AIEvent.HpLose: aiHpLose(); break;
            case AIEvent.Die: aiDie(); break;
            case AIEvent.MoveToCenter: aiMoveToCenter(); break;
        }

        if (isAiNext)
        {
            isAiNext = false;
            if (aiEvent == AIEvent.Stay)
            {
                aiEvent = AIEvent.Stay;
                aiCounter = 1f;
                // Nearly on top of the player (under 0.5) the enemy backs off for 0.5–1.5 s;
                // otherwise it starts chasing.
                if (distance < 0.5f)
                {
                    aiEvent = AIEvent.Evade;
                    aiCounter = Random.Range(0.5f, 1.5f);
                }
                else
                {
                    aiEvent = AIEvent.Chase;
                }
            }
            else if (aiEvent == AIEvent.Dam)
            {
                if (hp <= 0f)
                {
                    aiEvent = AIEvent.HpLose;
                    aiCounter = 1.25f;
                }
                else
                {
                    // The integer Random.Range excludes its upper bound, so this returns 1 or 2,
                    // which is an even chance.
                    if (Random.Range(1, 3) == 1)
                    {
                        aiEvent = AIEvent.Evade;
                        aiCounter = Random.Range(0.25f, 1.5f);
                    }
                    else
                    {
                        aiEvent = AIEvent.Stay;
                        aiCounter = Random.Range(0.1f, 0.25f);
                    }
                }
            }
            else if (aiEvent == AIEvent.Evade)
            {
                aiEvent = AIEvent.Stay;
                aiCounter = Random.Range(0.5f, 1f);
            }
            else if (aiEvent == AIEvent.Atk)
            {
                if (Random.Range(1, 3) == 1)
                {
                    aiEvent = AIEvent.Evade;
                    aiCounter = Random.Range(0.25f, 1.5f);
                }
                else
                {
                    aiEvent = AIEvent.Stay;
                    aiCounter = Random.Range(0.25f, 0.5f);
                }
            }
            else if (aiEvent == AIEvent.Knock)
            {
                aiEvent = AIEvent.Stay;
                aiCounter = Random.Range(0.5f, 1f);
            }
            else if (aiEvent == AIEvent.MoveToCenter)
            {
                aiEvent = AIEvent.Stay;
                aiCounter = Random.Range(0.25f, 0.5f);
            }
            else if (aiEvent == AIEvent.HpLose)
            {
                // Leaving HpLose revives the enemy with 5 hp. Only damage that arrives through
                // messageGetDamageKnock can finish it off.
                aiEvent = AIEvent.Stay;
                aiCounter = 0.01f;
                hp = 5f;
                isHpLose = false;

                if (parHpLose.isPlaying)
                {
                    parHpLose.Stop();
                }
            }
        }

        // The bounds check runs after the transition, so it can override a state that was just
        // chosen.
        aiOutOfRange();

        // While the player's hp is at or below zero, this resets the counter to 5 every frame. The
        // enemy therefore stays idle in Stay until the player recovers.
        if (GlobalVar.hp <= 0 && aiEvent != AIEvent.Die)
        {
            aiEvent = AIEvent.Stay;
            aiCounter = 5f;
        }
    }

    void aiStay()
    {
        Vector3 v = player.position - iTransform.position;
        // Turns to face the player on the XZ plane. The lerp factor deltaTime*5 makes the turn
        // gradual rather than instant.
        iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(v.x, 0f, v.z), Vector3.up), Time.deltaTime * 5f);
    }

    void aiChase()
    {
        if (distance > rangeAtk)
        {
            Vector3 v = player.position - iTransform.position;
            iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(v.x, 0f, v.z), Vector3.up), Time.deltaTime * 5f);

            // Beyond attack range plus 1 (3 units) the enemy runs at 4. Between 2 and 3 units it
            // walks at 1.5, easing in faster so it does not overshoot.
            if (distance > rangeAtk + 1f)
            {
                velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isRunSpeed, Time.deltaTime * isRunSpeed);
            }
            else
            {
                velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isWalkSpeed, Time.deltaTime * isWalkSpeed * 4f);
            }
        }
        else
        {
            Vector3 v = player.position - iTransform.position;
            // Snaps to face the player immediately, so the attack swing points at the player.
            iTransform.rotation = Quaternion.LookRotation(new Vector3(v.x, 0f, v.z), Vector3.up);

            // Range(1, 10) yields 1 to 9, so the enemy attacks 8 times out of 9 and evades
            // otherwise.
            int randomAtk = Random.Range(1, 10);
            if (randomAtk > 1)
            {
                useAtk();
            }
            else
            {
                aiEvent = AIEvent.Evade;
                aiCounter = Random.Range(0.5f, 1.5f);
            }
        }
    }

    void aiAtk()
    {
        // Runs each frame in Atk to open the hitbox window near the end of the clip.
        useBoundAtkCounterTime();
    }

    void aiDam()
    {
        // A hit cancels any pending hitbox time and parks the hitbox immediately, so an
        // interrupted swing cannot land.
        useBoundAtkTime = 0f;
        boundAtk.localPosition = Vector3.up * 1000f;
    }

    void aiKnock()
    {
        useBoundAtkTime = 0f;
        boundAtk.localPosition = Vector3.up * 1000f;
    }

    void aiHpLose()
    {
        if (!parHpLose.isPlaying)
        {
            parHpLose.Play();
        }

        if (parHpLose.isPlaying)
        {
            // Spins the hp-lose particle system around its local up axis while it plays.
            parHpLose.transform.RotateAroundLocal(Vector3.up, Time.deltaTime * 5f);
        }
    }

    void aiDie()
    {
        if (!isBlendColorStop)
        {
            // Fades all materials toward gray over time. Once the first renderer's red channel
            // reaches gray's level, every material is snapped to gray.
            if (matRenderer[0].material.color.r > Color.gray.r)
            {
                foreach (Renderer mat in matRenderer)
                {
                    mat.material.color = Color.Lerp(mat.material.color, Color.gray, Time.deltaTime);
                }
            }
            else
            {
                foreach (Renderer mat in matRenderer)
                {
                    mat.material.color = Color.gray;
                    isBlendColorStop = true;
                }
            }
        }
    }

    void aiMoveToCenter()
    {
        // p1 − (p1 − p0)/2 is the midpoint of the two fight-area path points. For example, X
        // values 0 and 10 give a target X of 5.
        Vector3 v = path[GlobalVar.indexPathFightMode[1]] - ((path[GlobalVar.indexPathFightMode[1]] - path[GlobalVar.indexPathFightMode[0]]) / 2) - iTransform.position;

        iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(v.x, 0f, v.z), Vector3.up), Time.deltaTime * 5f);

        // Moves at twice run speed (8) toward the midpoint, so it returns to the fight area
        // quickly.
        velocity.x = Mathf.Lerp(velocity.x, iTransform.forward.x * isRunSpeed * 2f, Time.deltaTime * isRunSpeed);
    }

    void aiEvade()
    {
        Vector3 v = player.position - iTransform.position;
        iTransform.rotation = Quaternion.Lerp(iTransform.rotation, Quaternion.LookRotation(new Vector3(v.x, 0f, v.z), Vector3.up), Time.deltaTime * 5f);

        // Keeps facing the player while sliding backwards at 1.5/1.25 = 1.2.
        velocity.x = Mathf.Lerp(velocity.x, -iTransform.forward.x * (isWalkSpeed / 1.25f), Time.deltaTime * isWalkSpeed * 4f);
    }

    void aiOutOfRange()
    {
        // Die, Knock and Stay are exempt. In every other state, leaving the X range between the
        // two path points forces MoveToCenter.
        if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Stay)
        {
            // This assumes the first fight-area point has the smaller X. While the enemy stays
            // outside, the counter is re-randomized every frame, so MoveToCenter lasts until it is
            // back inside the range.
            if (iTransform.position.x < path[GlobalVar.indexPathFightMode[0]].x || iTransform.position.x > path[GlobalVar.indexPathFightMode[1]].x)
            {
                aiEvent = AIEvent.MoveToCenter;
                aiCounter = Random.Range(0.1f, 1f);
            }
        }
    }

    void useAtk()
    {
        string aniName = string.Empty;

        if (Random.Range(1, 3) == 1)
        {
            aniName = "Atk1";
            // The swing sound is delayed to length − 0.25 s, which is the same moment
            // useBoundAtkCounterTime opens the hitbox.
            StartCoroutine(playSoundShot(sf_atk[0], iAnimation[aniName].length - 0.25f));
        }
        else
        {
            aniName = "Atk2";
            StartCoroutine(playSoundShot(sf_atk[1], iAnimation[aniName].length - 0.25f));
        }

        iAnimation.CrossFade(aniName, 0.1f);
        aiEvent = AIEvent.Atk;
        // The Atk state lasts one second longer than the clip, which leaves a pause after each
        // swing.
        aiCounter = iAnimation[aniName].length + 1f;

        useAtkAniName = aniName;
    }

    void useBoundAtkCounterTime()
    {
        // The window opens during the last 0.25 s of the clip. Each frame inside it refills the
        // hitbox timer to 0.3 s, gives the enemy a small forward lunge at 1.5, and triggers the
        // matching slash effect.
        if (iAnimation[useAtkAniName].time > iAnimation[useAtkAniName].length - 0.25f)
        {
            useBoundAtkTime = useBoundAtkTimeMax;
            velocity.x = iTransform.forward.x * 1.5f;

            if (useAtkAniName == "Atk1")
            {
                activeEffectAtk(0);
            }
            else if (useAtkAniName == "Atk2")
            {
                activeEffectAtk(1);
            }
        }
        else
        {
            useBoundAtkTime = 0f;
        }
    }

    void switchBoundAtk()
    {
        // Called from cooldownUpdate every frame. While the timer is positive, the hitbox sits at
        // its authored position; once the timer drains, it is parked 1000 units up.
        if (useBoundAtkTime > 0f)
        {
            boundAtk.localPosition = tmpBoundPos;
            useBoundAtkTime -= Time.deltaTime;
        }
        else
        {
            useBoundAtkTime = 0f;
            boundAtk.localPosition = Vector3.up * 1000f;
        }
    }

    /// <summary>
    /// Plays the hit reaction only: red flash, Dam state, and a push along the player's parent
    /// forward at 2.5. It does not change hp.
    /// </summary>
    void ReciveDamageFromPlayer()
    {
        // Dead, knocked or already-hit enemies ignore the call, as do calls within 0.02 s of the
        // last accepted hit.
        if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam && countReciveDamaeAgin > 0.02f)
        {
            countReciveDamaeAgin = 0f;

            foreach (Renderer mat in matRenderer)
            {
                mat.material.color = Color.red;
                isBlendColorStop = false;
            }

            // During MoveToCenter the hit flashes and emits particles but does not interrupt the
            // return trip.
            if (aiEvent != AIEvent.MoveToCenter)
            {
                aiEvent = AIEvent.Dam;
                // A counter of 0.01 makes the Dam transition run almost immediately. That
                // transition either enters HpLose or picks Evade or Stay.
                aiCounter = 0.01f;
                iAnimation.CrossFade("Hit2", 0.1f);
                velocity = player.transform.parent.forward * 2.5f;

                // Cancels pending coroutines, including a delayed attack sound from a swing that
                // was interrupted.
                StopAllCoroutines();
            }

            StopCoroutine("StartEmit");
            StartCoroutine(StartEmit(effectDam));
            GlobalVar.plusCombo();
        }

    }

    void OnTriggerEnter(Collider hit)
    {
        // Touching the named fall-check trigger kills the enemy regardless of its current state or
        // hp.
        if (hit.collider.name == "CheckDownFall" && countReciveDamaeAgin > 0.02f)
        {
            countReciveDamaeAgin = 0f;
            activeDie();
            return;
        }

        if (aiEvent != AIEvent.Die && aiEvent != AIEvent.Knock && aiEvent != AIEvent.Dam && countReciveDamaeAgin > 0.02f)
        {
            countReciveDamaeAgin = 0f;

            if (hit.collider.tag == "BoundPlayerAtk")
            {

            }
            else if (hit.collider.tag == "BoundPlayerAtkOut")
            {
                foreach (Renderer mat in matRenderer)
                {
                    mat.material.color = Color.red;
                    isBlendColorStop = false;
                }

                // The hit reaction here matches ReciveDamageFromPlayer, but the push follows the
                // hitting collider's parent forward instead of the player's.
                if (aiEvent != AIEvent.MoveToCenter)
                {
                    aiEvent = AIEvent.Dam;
                    aiCounter = 0.01f;
                    iAnimation.CrossFade("Hit2", 0.1f);
                    velocity = hit.transform.parent.forward * 2.5f;

                    StopAllCoroutines();
                }

                StopCoroutine("StartEmit");
                StartCoroutine(StartEmit(effectDam));
                // Passes this enemy to the object that hit it.
                hit.transform.SendMessage("messageSendDamage", this.gameObject);
                GlobalVar.plusCombo();
            }
        }
    }

    void messageGetDamage(float damage)
    {
        if (!isDie)
        {
            // hp is only reduced while positive, so hits taken during HpLose do not push it
            // further below zero.
            if (hp > 0)
            {
                hp -= damage;
            }

            if (hp <= 0f)
            {
                activeHpLose();
            }

            // Shakes the camera slightly and spawns a yellow number, truncated to an int, one unit
            // above the enemy.
            GlobalVar.cam.SendMessage("messageChakeMin", 0.1f);
            GameObject tex = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
            tex.SendMessage("setText", ((int)damage).ToString());
            tex.SendMessage("setColor", Color.yellow);
        }
    }

    void activeHpLose()
    {
        // The guard stops repeated hits from restarting the HpLose timer. The flag is cleared when
        // HpLose ends in aiUpdate.
        if (!isHpLose)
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
        if (!isDie)
        {
            if (hp > 0)
            {
                hp -= damage;
            }

            // Unlike messageGetDamage, a knockback hit that leaves hp at or below zero kills the
            // enemy outright.
            if (hp <= 0f)
            {
                activeDie();
            }
            else
            {
                activeKnock();
            }

            GameObject tex = (GameObject)Instantiate(textShowDamage, iTransform.position + Vector3.up, Quaternion.identity);
            tex.SendMessage("setText", ((int)damage).ToString());
            tex.SendMessage("setColor", new Color(1f, 0.5f, 0f, 1f));
            // Knockback damage numbers are orange and slightly larger than normal ones.
            tex.transform.localScale = tex.transform.localScale + (Vector3.one * 0.05f);
        }
    }

    // Send damage to player
    void messageSendDamage()
    {      
        if (iAnimation.IsPlaying("Atk1"))
        {
            // The integer Range(-1, 2) adds −1, 0 or 1. Atk1 therefore deals 3 to 5 as a normal
            // hit, while Atk2 deals 5 to 7 as a knockback hit.
            player.SendMessage("messageGetDamage", atkDamage + Random.Range(-1, 2));
        }
        else if (iAnimation.IsPlaying("Atk2"))
        {
            player.SendMessage("messageGetDamageKnock", (atkDamage * 1.5f) + Random.Range(-1, 2));
        }
    }

    bool isDie;

    void activeDie()
    {
        if (!isDie)
        {
            // Clears any hp-lose particles still alive so they do not linger on the corpse.
            if (parHpLose.IsAlive())
            {
                parHpLose.Clear();
            }

            isDie = true;
            iAnimation.Stop();
            iAnimation.CrossFade("Death", 0.1f);
            aiEvent = AIEvent.Die;
            aiCounter = 0f;
            Vector3 v = player.position - iTransform.position;
            iTransform.rotation = Quaternion.LookRotation(new Vector3(v.x, 0f, v.z), Vector3.up);
            velocity.y = 5f;
            // Launches the body 10 to 14 units along the player's facing on X, away from the
            // player's swing.
            velocity.x = Random.Range(10, 15) * player.forward.x;

            GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);
            GlobalVar.init.SendMessage("messageDie");

            // The object is removed 3.5 s later, which leaves time for the death animation and
            // gray fade.
            Destroy(this.gameObject, 3.5f);

            dropMoney();

            StartCoroutine(playSoundShot(sf_die, 0f));
        }
    }

    void activeKnock()
    {
        iAnimation.CrossFade("KnockBack", 0.1f);
        aiEvent = AIEvent.Knock;
        // Knock lasts exactly one KnockBack clip. After that, the transition table returns the
        // enemy to Stay.
        aiCounter = iAnimation["KnockBack"].length;

        Vector3 v = player.position - iTransform.position;
        iTransform.rotation = Quaternion.LookRotation(new Vector3(v.x, 0f, v.z), Vector3.up);
        velocity.x = Random.Range(6, 10) * player.forward.x;

        GlobalVar.cam.SendMessage("messageChakeMid", 0.1f);
    }


    void dropMoney()
    {
        // A persistent kill counter capped at 150. The kill that reaches 150 adds an achievement
        // name in the current language.
        if (PlayerPrefs.GetInt("aHunM11") < 150)
        {
            PlayerPrefs.SetInt("aHunM11", PlayerPrefs.GetInt("aHunM11") + 1);

            if (PlayerPrefs.GetInt("aHunM11") >= 150)
            {
                PlayerPrefs.SetInt("aHunM11", 150);

                if (LocalizeManager.language == Language.En)
                {
                    GlobalVar.achiveUnlock.Add("Forest Guard Master");
                }
                else if (LocalizeManager.language == Language.Cn)
                {
                    GlobalVar.achiveUnlock.Add("丛林守护大师");
                }
            }
        } 


        int dropItemAmount = Random.Range(1, 3);
        int expAmount = exp;

        // Once the counter is at 150, each kill drops one extra coin and gives 2 extra exp. For
        // example, the base 2 exp becomes 4, and 1–2 coins become 2–3.
        if (PlayerPrefs.GetInt("aHunM11") >= 150)
        {
            dropItemAmount += 1;
            expAmount += 2;
        }

        GlobalVar.giveExp(expAmount);
        GameObject tex = (GameObject)Instantiate(textShowDamage, iTransform.position + (Vector3.up * 1.5f), Quaternion.identity);
        tex.transform.localScale = tex.transform.localScale + (Vector3.one * 0.002f);
        tex.SendMessage("setText", "EXP+" + expAmount.ToString());
        tex.SendMessage("setColor", Color.white);

        for (int i = 0; i < dropItemAmount; i++)
        {
            // Coins spawn one unit above the enemy but at the player's Z, which places them in the
            // player's lane.
            Instantiate(money, new Vector3(iTransform.position.x, iTransform.position.y + 1f, player.position.z), Quaternion.identity);
        }
    }

    IEnumerator StartEmit(ParticleEmitter emit)
    {
        emit.emit = true;
        // Emits for maxEnergy seconds (the longest particle lifetime), then switches emission off.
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
    /// All per-effect arrays share effectAtk's length. Index 0 is used for Atk1 and index 1 for
    /// Atk2, so at least two effects are expected.
    /// </summary>
    void initEffectAtk()
    {
        activeEffectAtkIsUse = new bool[effectAtk.Length];
        alphaValue = new float[effectAtk.Length];
        fadeOut = new bool[effectAtk.Length];
        effectAtkColor = new Color[effectAtk.Length];
        renEffectAtk = new Renderer[effectAtk.Length];

        for (int i = 0; i < effectAtk.Length; i++)
        {
            renEffectAtk[i] = effectAtk[i].renderer;
        }

        for (int i = 0; i < alphaValue.Length; i++)
        {
            activeEffectAtkIsUse[i] = false;
            alphaValue[i] = 0f;
            fadeOut[i] = false;
            renEffectAtk[i].enabled = false;
            effectAtkColor[i] = Color.blue;
        }
    }

    void updateEffectAtk()
    {
        for (int i = 0; i < alphaValue.Length; i++)
        {
            if (activeEffectAtkIsUse[i])
            {
                if (!fadeOut[i])
                {
                    // Fading in, alpha rises by 4 per second until it passes 0.5 (about 0.125 s)
                    // while the tint moves toward a dull yellow. Fading out, alpha falls by 1 per
                    // second (about 0.5 s) back toward blue, after which the renderer is hidden
                    // and the slot is freed.
                    if (alphaValue[i] <= 0.5f)
                    {
                        effectAtkColor[i] = Color.Lerp(effectAtkColor[i], new Color(0.5f, 0.5f, 0.25f), Time.deltaTime * 15f);
                        alphaValue[i] += Time.deltaTime * 4f;
                    }
                    else
                    {
                        fadeOut[i] = true;
                    }
                }
                else
                {
                    if (alphaValue[i] >= 0f)
                    {
                        effectAtkColor[i] = Color.Lerp(effectAtkColor[i], Color.blue, Time.deltaTime * 10f);
                        alphaValue[i] -= Time.deltaTime * 1f;
                    }
                    else
                    {
                        alphaValue[i] = 0f;
                        renEffectAtk[i].enabled = false;
                        activeEffectAtkIsUse[i] = false;
                        fadeOut[i] = false;
                    }
                }
            }

            // The color is written every frame even for inactive slots, so a hidden effect always
            // holds its latest alpha.
            renEffectAtk[i].material.color =
                new Color(
                effectAtkColor[i].r,
                effectAtkColor[i].g,
                effectAtkColor[i].b,
                alphaValue[i]);
        }
    }

    void activeEffectAtk(int indexEffectAtk)
    {
        activeEffectAtkIsUse[indexEffectAtk] = true;
        // Clearing fadeOut restarts the fade-in from the current alpha. While this is called every
        // frame during an attack window, the effect therefore stays near its peak.
        fadeOut[indexEffectAtk] = false;
        renEffectAtk[indexEffectAtk].enabled = true;
    }

    public AudioClip[] sf_atk;
    public AudioClip sf_die;

    IEnumerator playSoundShot(AudioClip soundClip, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Plays at the world origin rather than at the enemy, using the global volume.
        AudioSource.PlayClipAtPoint(soundClip, Vector3.zero, GlobalVar.soundVolume);
    }

    bool isPlaySoundWalk;
    float aniTimeWalk;
    void updateSoundPlay()
    {
        if (iAnimation.IsPlaying("Run"))
        {
            // Tracks the clip's local time, scaled by its playback speed, and wraps at
            // length/speed. It drives the footstep windows below.
            aniTimeWalk += Time.deltaTime * iAnimation["Run"].speed;
            if (aniTimeWalk >= iAnimation["Run"].length / iAnimation["Run"].speed)
            {
                aniTimeWalk = 0f;
            }
        }
        else if (iAnimation.IsPlaying("StepForward"))
        {
            aniTimeWalk += Time.deltaTime * iAnimation["StepForward"].speed;
            if (aniTimeWalk >= iAnimation["StepForward"].length / iAnimation["StepForward"].speed)
            {
                aniTimeWalk = 0f;
            }
        }
        else if (iAnimation.IsPlaying("StepBackward"))
        {
            aniTimeWalk += Time.deltaTime * iAnimation["StepBackward"].speed;
            if (aniTimeWalk >= iAnimation["StepBackward"].length / iAnimation["StepBackward"].speed)
            {
                aniTimeWalk = 0f;
            }
        }

        // Footsteps play only in the moving states. Each clip has two time windows per cycle, and
        // isPlaySoundWalk makes each window play the step sound only once.
        if (aiEvent == AIEvent.Chase || aiEvent == AIEvent.Evade || aiEvent == AIEvent.MoveToCenter)
        {
            if (iAnimation.IsPlaying("Run"))
            {
                
                if (aniTimeWalk >= 0.041666668f && aniTimeWalk <= 0.125f || aniTimeWalk >= 0.41666666f && aniTimeWalk <= 0.5f)
                {
                    if (!isPlaySoundWalk)
                    {
                        isPlaySoundWalk = true;
                        audio.Play();
                    }
                }
                else
                {
                    isPlaySoundWalk = false;
                }
            }
            else if (iAnimation.IsPlaying("StepForward"))
            {

                if (aniTimeWalk >= 0.125f && aniTimeWalk <= 0.20833333f || aniTimeWalk >= 0.875f && aniTimeWalk <= 0.9583333f)
                {
                    if (!isPlaySoundWalk)
                    {
                        isPlaySoundWalk = true;
                        audio.Play();
                    }
                }
                else
                {
                    isPlaySoundWalk = false;
                }
            }
            else if (iAnimation.IsPlaying("StepBackward"))
            {

                if (aniTimeWalk >= 0.25f && aniTimeWalk <= 0.33333334f || aniTimeWalk >= 0.9166667f && aniTimeWalk <= 1f)
                {
                    if (!isPlaySoundWalk)
                    {
                        isPlaySoundWalk = true;
                        audio.Play();
                    }
                }
                else
                {
                    isPlaySoundWalk = false;
                }
            }
        }
    }
}
