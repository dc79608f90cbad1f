/*
 * Drives an in-game HUD each frame from shared GlobalVar state: health and skill-point bars, a
 * combo counter, warning and go banners, a money readout, a pulsing level-up highlight and a queue
 * of achievement popups. Start records the starting scales of the bars and combo display, and
 * LateUpdate treats them as the full-size reference, so Start must run before the first
 * LateUpdate. Update handles pausing by click, touch or Escape, then runs the banner, highlight
 * and achievement sequences. LateUpdate animates bar colours and heights, the combo display and
 * the root zoom. Pausing sets Time.timeScale to 0, which zeroes Time.deltaTime and freezes every
 * deltaTime-driven lerp here.
 */
using UnityEngine;

public class ScriptGUIControl : MonoBehaviour {
    public Transform hpBar;
    /// <summary>
    /// Scale of hpBar captured in Start; its y is the bar height at 100 HP.
    /// </summary>
    private Vector3 tmpScaleHpBar;

    public Renderer hpBarRenderer;
    /// <summary>
    /// Trailing bar that eases toward hpBar's height in LateUpdate, so a hit leaves a red strip
    /// that shrinks away.
    /// </summary>
    public Transform hpBarFake;
    public Renderer hpBarFakeRenderer;
    /// <summary>
    /// HP seen at the end of the previous LateUpdate; a drop below it flashes the health bar red.
    /// </summary>
    private float lastHP = 100;

    public Transform spBar;
    private Vector3 tmpScaleSpBar;
    public Renderer spBarRenderer;

    public Transform showCombo;
    private tk2dTextMesh comboText;
    private Vector3 tmpScaleShowCombo;
    public Transform showComboText;

    public Renderer maskSpSkill1;
    public Renderer maskSpSkill2;

    private Color colorHpMax = Color.green;
    private Color colorHpMin = Color.magenta;

    /// <summary>
    /// Seconds left before the skill-readiness flashes in LateUpdate may fire again; each flash
    /// resets it to 0.5.
    /// </summary>
    private float spStarCooldown;
    private Camera camGUI;

    /// <summary>
    /// Counts down every Update, paused or not; Escape only pauses once it has reached zero.
    /// </summary>
    private float delayPauseAgain = 0.01f;

    /// <summary>
    /// Set when the warning or go banner sequence finishes, so each plays once per change of
    /// GlobalVar.fightMode.
    /// </summary>
    private bool isWarningPlay = false;
    private bool isGoPlay = false;
    public Renderer tWarning,tGoText,tGoBG;

    public tk2dTextMesh textShowMoney;

    public Transform highLightLvUp;
    public Renderer[] btAll;

    private Transform iTransform;
    public Transform[] iconTransform;

    /// <summary>
    /// Step counter shared by the warning and go banner sequences: 0 means not started, odd steps
    /// grow the banner and even steps shrink it.
    /// </summary>
    private int countKrapib = 0;
    private bool isActiveHighLightLVUp = false;

    private float timer = 0;
    private float alphaHighLightLVUp = 0;
    private Renderer rendererHighLightLVUp;

    void Awake()
    {
        iTransform = gameObject.transform;
    }

    void Start()
    {
        initAchiveUnlock();
        camGUI = GameObject.Find("CameraGUI").camera;        
        initPosButton();
        // The root starts at five times its size; LateUpdate eases it back to 1, so the HUD
        // shrinks into place over the first frames.
        iTransform.localScale = new Vector3(5f, 5f, 1);
        if(GameObject.Find("HP_boss") != null)
        {
            GameObject.Find("HP_boss").transform.position += (Vector3.up*3);
        }

        // Captured before LateUpdate first rescales the bars, so these hold the full-value
        // heights.
        tmpScaleHpBar = hpBar.localScale;
        tmpScaleSpBar = spBar.localScale;
        hpBarFakeRenderer.material.color = Color.red;

        tWarning.enabled = false;
        tGoText.enabled = false;
        tGoBG.enabled = false;

        comboText = showCombo.GetComponent<tk2dTextMesh>();
        tmpScaleShowCombo = showCombo.localScale;

        initShowHighLightLvUp();
    }    

    /// <summary>
    /// Shifts the icons by how far the aspect ratio departs from 3:2. For 16:9, (1.778 - 1.5) *
    /// 4.75 ≈ 1.32 units: icons 0 and 1 move left and icon 2 moves right. For 4:3 the move is
    /// negative, pulling them inward. iconTransform needs at least three entries.
    /// </summary>
    void initPosButton()
    {
        float _ratio = 1.5f;
        float _realRatio = (float)Screen.width / (float)Screen.height;

        float _move = (_realRatio - _ratio) * 4.75f;

        iconTransform[0].position += (Vector3.left * _move);
        iconTransform[1].position += (Vector3.left * _move);
        iconTransform[2].position += (Vector3.right * _move);
    }

	void Update () {
        delayPauseAgain -= Time.deltaTime;

        if (!GlobalVar.isPause)
        {
            // Editor, web player and macOS builds react to mouse release; every other platform
            // tests touches.
            if (Application.isEditor || Application.isWebPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    RaycastHit _hit;
                    // Ray from the GUI camera, at most 10 units long; only a collider named
                    // PauseHit triggers the pause.
                    if (Physics.Raycast(camGUI.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0))
                                        ,out _hit
                                        ,10))
                    {
                        if (_hit.collider.name.Equals("PauseHit"))
                        {
                            GlobalVar.isPause = true;
                            if(LunarAdmob.cur != null)
                                LunarAdmob.cur.ShowBanner();
                            // A time scale of 0 makes Time.deltaTime 0, which stops the lerp
                            // animations until play resumes.
                            Time.timeScale = 0;
                            delayPauseAgain = 0.01f;

                            // Progress is saved whenever the game pauses, and the level-up
                            // highlight is hidden.
                            GlobalVar.saveGame();
                            deactiveHighLightLVUp();

                            if (ScriptTutorialIconControl.stateTu == 1 && Application.loadedLevelName == "MissionTutorial")
                            {
                                GameObject.Find("TutorIconControl").SendMessage("activeIcon", 2);
                            }
                        }
                    }
                }
            }
            else
            {                
                // Each touch present this frame is tested, whatever its phase.
                foreach (Touch _t in Input.touches)
                {
                    RaycastHit _hit;
                    if (Physics.Raycast(camGUI.ScreenPointToRay(new Vector3(_t.position.x, _t.position.y, 0))
                                        , out _hit
                                        , 10))
                    {
                        if (_hit.collider.name.Equals("PauseHit"))
                        {
                            GlobalVar.isPause = true;
                            Time.timeScale = 0;
                            delayPauseAgain = 0.01f;

                            LunarAdmob.cur.ShowBanner();

                            GlobalVar.saveGame();
                            deactiveHighLightLVUp();

                            if (ScriptTutorialIconControl.stateTu == 1 && Application.loadedLevelName == "MissionTutorial")
                            {
                                GameObject.Find("TutorIconControl").SendMessage("activeIcon", 2);
                            }
                        }
                    }
                }
            }

            // Lies inside the unpaused branch, so Escape can pause but never unpause here.
            if (Input.GetKeyDown(KeyCode.Escape) && delayPauseAgain <= 0)
            {
                GlobalVar.isPause = true;
                LunarAdmob.cur.ShowBanner();
                Time.timeScale = 0;
                delayPauseAgain = 0.01f;

                GlobalVar.saveGame();
                deactiveHighLightLVUp();

                if (ScriptTutorialIconControl.stateTu == 1 && Application.loadedLevelName == "MissionTutorial")
                {
                    GameObject.Find("TutorIconControl").SendMessage("activeIcon", 2);
                }
            }

        }

        // These run even while paused, but their deltaTime-based motion stalls.
        updateTextShowMode();
        updateShowHighLightLvUp();

        updateAchiveUnlock();
	}

    void LateUpdate()
    {
        // Flash red on a drop in HP; the lerp below then pulls the colour back toward the HP
        // blend.
        if (lastHP > GlobalVar.hp)
            hpBarRenderer.material.color = Color.red;

        // The target colour runs from green at 100 HP to magenta at 0 HP; at 40 HP it is green *
        // 0.4 + magenta * 0.6.
        hpBarRenderer.material.color = Color.Lerp(hpBarRenderer.material.color, (colorHpMax * (GlobalVar.hp / 100f) + colorHpMin * (1 - GlobalVar.hp / 100f)), Time.deltaTime * 25f);
        // The SP bar eases back to brightened blue, fading out the red set when the top skill is
        // ready.
        spBarRenderer.material.color = Color.Lerp(spBarRenderer.material.color, Color.blue * 1.25f, Time.deltaTime * 2);

        maskSpSkill1.material.color = Color.Lerp(maskSpSkill1.material.color, Color.black, Time.deltaTime * 2);
        maskSpSkill2.material.color = Color.Lerp(maskSpSkill2.material.color, Color.black, Time.deltaTime * 2);

        if (spStarCooldown > 0)
        {
            spStarCooldown -= Time.deltaTime;
        }
        else
        {
            if (GlobalVar.sp >= GlobalVar.Skill1SP)
            {
                spStarCooldown = 0.5f;
                maskSpSkill1.material.color = Color.green;
                if (GlobalVar.sp >= GlobalVar.Skill2SP)
                {
                    maskSpSkill2.material.color = Color.yellow;
                    if (GlobalVar.sp >= GlobalVar.Skill3SP)
                    {
                        spBarRenderer.material.color = Color.red;
                    }
                }
            }
        }

        // Height is linear in the value out of 100: y = hp * initialY / 100. With an initial y of
        // 2, 50 HP gives 1.
        hpBar.localScale = new Vector3(hpBar.localScale.x, GlobalVar.hp / (100f / tmpScaleHpBar.y), hpBar.localScale.z);
        spBar.localScale = new Vector3(spBar.localScale.x, GlobalVar.sp / (100f / tmpScaleSpBar.y), spBar.localScale.z);

        hpBarFake.localScale = new Vector3(hpBarFake.localScale.x
                                            , Mathf.Lerp(hpBarFake.localScale.y, hpBar.localScale.y, Time.deltaTime * 10f)
                                            , hpBarFake.localScale.z);

        // Leading spaces pad one- and two-digit counts toward three-character width: 7 becomes "
        // 7", 42 becomes " 42".
        if (GlobalVar.comboCount < 10)
        {
            comboText.text = "  " + GlobalVar.comboCount.ToString();
        }
        else if (GlobalVar.comboCount < 100)
        {
            comboText.text = " " + GlobalVar.comboCount.ToString();
        }
        else
        {
            comboText.text = string.Empty + GlobalVar.comboCount.ToString();
        }

        // The threshold grows with maxCombo: 1.5 at a maxCombo of 4, 2.5 at 8. Above it the
        // display swells toward 1.25x; below it, it settles back and the text fades to white.
        if (GlobalVar.countComboCooldown > (1.5f) + (GlobalVar.maxCombo - 4) * 0.25f)
        {
            showCombo.localScale = Vector3.Lerp(showCombo.localScale, tmpScaleShowCombo * 1.25f, Time.deltaTime * 25f);            
        }
        else
        {
            showCombo.localScale = Vector3.Lerp(showCombo.localScale, tmpScaleShowCombo, Time.deltaTime * 10f);
            comboText.color = Color.Lerp(comboText.color, Color.white, Time.deltaTime * 10f);
            comboText.Commit();
        }

        // Past a higher threshold with the same offset, the scale jitters by a random vector of
        // length one third each frame and the text turns red.
        if (GlobalVar.countComboCooldown > (1.85f) + (GlobalVar.maxCombo - 4) * 0.25f)
        {
            showCombo.localScale = tmpScaleShowCombo * 1.25f + (Random.onUnitSphere/3f);
            comboText.color = Color.red;
            comboText.Commit();
        }

        // Above 0.5 the display slides in to x = 3. Otherwise it slides out toward x = 15 and
        // hides once past x = 8.
        if (GlobalVar.countComboCooldown > 0.5f)
        {
            showCombo.renderer.enabled = true;
            showComboText.gameObject.active = true;
            showCombo.position = Vector3.Lerp(showCombo.position, new Vector3(3, showCombo.position.y, showCombo.position.z), Time.deltaTime * 20f);
        }
        else
        {
            if (showCombo.position.x > 8)
            {
                showCombo.renderer.enabled = false;
                showComboText.gameObject.active = false;
            }

            showCombo.position = Vector3.Lerp(showCombo.position, new Vector3(15, showCombo.position.y, showCombo.position.z), Time.deltaTime * 5f);
            
        }

        if(GlobalVar.isCutScene && !GlobalVar.isPause)
        {
            // During a cutscene the HUD root zooms toward 30x.
            iTransform.localScale = Vector3.Lerp(iTransform.localScale,new Vector3(30,30,1),Time.deltaTime*20f);
        }
        else if (!GlobalVar.isCutScene && !GlobalVar.isPause)
        {
            if (!iTransform.localScale.Equals(Vector3.one))
            {
                // Snaps to exactly 1 once within 0.001, since the lerp alone only approaches it.
                if (iTransform.localScale.x > 1.001f)
                {
                    iTransform.localScale = Vector3.Lerp(iTransform.localScale, Vector3.one, Time.deltaTime * 20f);
                }
                else
                {
                    iTransform.localScale = Vector3.one;
                }
            }
        }

        // Stored for the next frame's damage check.
        lastHP = GlobalVar.hp;
    }

    /// <summary>
    /// While paused outside a cutscene, the root is fixed at 3x. LateUpdate's zoom branches skip
    /// paused frames, so it stays there.
    /// </summary>
    void OnGUI()
    {
        if(GlobalVar.isPause && !GlobalVar.isCutScene)
        {
            iTransform.localScale = new Vector3(3, 3, 1);
        }
    }

    /// <summary>
    /// Refreshes the money text every frame, then steps whichever banner sequence matches
    /// GlobalVar.fightMode.
    /// </summary>
    void updateTextShowMode()
    {
        textShowMoney.text = GlobalVar.money.ToString();
        textShowMoney.Commit();

        if (GlobalVar.fightMode)
        {
            // Clearing this lets the go banner play again after the fight ends.
            isGoPlay = false;
            if (!isWarningPlay)
            {
                if (countKrapib == 0)
                {
                    tWarning.enabled = true;
                    tWarning.transform.localScale = Vector3.one * 0.01f;
                    countKrapib = 1;
                }

                // Steps 1 to 6 give three pulses. Odd steps grow toward 0.4 and advance once past
                // 0.3. Even steps shrink toward 0.1 and advance below 0.15. At step 7 the warning
                // hides.
                if (countKrapib < 7)
                {
                    if (countKrapib % 2 == 1)
                    {
                        tWarning.transform.localScale = Vector3.Lerp(tWarning.transform.localScale, Vector3.one * 0.40f, Time.deltaTime * 10);
                        if (tWarning.transform.localScale.x > 0.3f)
                        {
                            countKrapib++;
                        }
                    }
                    else
                    {
                        tWarning.transform.localScale = Vector3.Lerp(tWarning.transform.localScale, Vector3.one * 0.1f, Time.deltaTime * 5);
                        if (tWarning.transform.localScale.x < 0.15f)
                        {
                            countKrapib++;
                        }
                    }
                }
                else
                {
                    // Marked as played, so it stays hidden for the rest of this fight.
                    isWarningPlay = true;
                    countKrapib = 0;
                    tWarning.enabled = false;
                }
            }
        }
        else
        {
            // fightMode starts false and isGoPlay starts false, so the go banner also plays when
            // the scene begins.
            if (!isGoPlay)
            {
                if (countKrapib == 0)
                {
                    // Clearing this lets the warning play again at the next fight.
                    isWarningPlay = false;

                    tGoText.enabled = true;
                    tGoBG.enabled = true;

                    tGoText.material.color = Color.white;
                    tGoBG.material.color = Color.white;

                    tGoText.transform.localScale = Vector3.one * 0.01f;
                    tGoBG.transform.localScale = Vector3.one * 0.01f;
                    countKrapib = 1;
                }

                // Steps 1 to 7 alternate growing and shrinking. Step 8 shrinks and fades to clear
                // until alpha drops below 0.05. Step 9 ends the sequence.
                if (countKrapib < 9)
                {
                    if (countKrapib % 2 == 1)
                    {
                        tGoText.transform.localScale = Vector3.Lerp(tGoText.transform.localScale, new Vector3(0.35f, 0.1f, 0.13f), Time.deltaTime * 10);
                        tGoBG.transform.localScale = Vector3.Lerp(tGoBG.transform.localScale, new Vector3(0.5f, 0.1f, 0.33f), Time.deltaTime * 10);

                        if (tGoText.transform.localScale.x > 0.33f)
                        {
                            countKrapib++;
                        }
                    }
                    else
                    {
                        if (countKrapib != 8)
                        {
                            tGoText.transform.localScale = Vector3.Lerp(tGoText.transform.localScale, new Vector3(0.15f, 0.1f, 0.05f), Time.deltaTime * 10);
                            tGoBG.transform.localScale = Vector3.Lerp(tGoBG.transform.localScale, new Vector3(0.3f, 0.1f, 0.3f), Time.deltaTime * 10);

                            if (tGoText.transform.localScale.x < 0.17f)
                            {
                                countKrapib++;
                            }
                        }
                        else
                        {
                            tGoText.transform.localScale = Vector3.Lerp(tGoText.transform.localScale, new Vector3(0.05f, 0.1f, 0.02f), Time.deltaTime * 5);
                            tGoBG.transform.localScale = Vector3.Lerp(tGoBG.transform.localScale, new Vector3(0.35f, 0.1f, 0.3f), Time.deltaTime * 5);

                            tGoText.material.color = Color.Lerp(tGoText.material.color, Color.clear, Time.deltaTime * 10);
                            tGoBG.material.color = Color.Lerp(tGoBG.material.color, Color.clear, Time.deltaTime * 10);

                            if (tGoText.material.color.a < 0.05f)
                            {
                                countKrapib++;
                            }
                        }


                    }
                }
                else
                {
                    isGoPlay = true;
                    countKrapib = 0;

                    tGoText.enabled = false;
                    tGoBG.enabled = false;
                }
            }
            else
            {
                isGoPlay = true;
                countKrapib = 0;

                tGoText.enabled = false;
                tGoBG.enabled = false;
            }

        }
    }

    void initShowHighLightLvUp()
    {
        rendererHighLightLVUp = highLightLvUp.renderer;
        rendererHighLightLVUp.enabled = false;
    }

    /// <summary>
    /// Alpha is |sin(timer)|, and the timer advances 5 per second, so each fade-in and fade-out
    /// takes π/5 ≈ 0.63 s. The timer passes 100 after 20 s, which switches the highlight off.
    /// </summary>
    void updateShowHighLightLvUp()
    {
        if (isActiveHighLightLVUp)
        {
            timer += Time.deltaTime * 5;
            alphaHighLightLVUp = Mathf.Abs(Mathf.Sin(timer));

            rendererHighLightLVUp.material.color = new Color(rendererHighLightLVUp.material.color.r,
                                                            rendererHighLightLVUp.material.color.g,
                                                            rendererHighLightLVUp.material.color.b,
                                                            alphaHighLightLVUp);

            highLightLvUp.transform.RotateAround(highLightLvUp.forward, Time.deltaTime * 10);

            if (timer > 100)
            {
                deactiveHighLightLVUp();
            }
        }
    }

    /// <summary>
    /// Resetting the timer starts the pulse at alpha 0, since sin 0 = 0.
    /// </summary>
    void activeHighLightLVUp()
    {
        isActiveHighLightLVUp = true;
        timer = 0;
        rendererHighLightLVUp.enabled = true;
    }

    void deactiveHighLightLVUp()
    {
        isActiveHighLightLVUp = false;
        rendererHighLightLVUp.enabled = false;
    }

    /// <summary>
    /// Element 0 is the popup that shows achievement names queued in GlobalVar.achiveUnlock.
    /// </summary>
    public Transform[] achiveTransform;
    public UILabel achiveUnlockName;

    /// <summary>
    /// Resting position of the popup, captured before initAchiveUnlock lifts it.
    /// </summary>
    Vector3 posAchiveUnlockTmp;
    bool isShowAchive;
    /// <summary>
    /// Starts at -3, so the first popup waits 3 s after the scene starts. After each popup it is
    /// reset to 0, so a queued one follows on the next frame.
    /// </summary>
    float timerLengthShow = -3;
    public AudioClip sf_achivement;

    void initAchiveUnlock()
    {
        posAchiveUnlockTmp = achiveTransform[0].position;
        // Parked 5 units above rest and hidden until an achievement arrives.
        achiveTransform[0].position += (Vector3.up * 5);
        achiveTransform[0].gameObject.active = false;
    }

    void updateAchiveUnlock()
    {
        if (GlobalVar.achiveUnlock.Count > 0)
        {
            if (isShowAchive == false)
            {
                if (timerLengthShow >= 0)
                {
                    achiveUnlockName.text = GlobalVar.achiveUnlock[0];

                    isShowAchive = true;

                    // Lifted another 5 units, so the popup slides down from 10 units above its
                    // resting spot.
                    achiveTransform[0].position += (Vector3.up * 5);
                    achiveTransform[0].gameObject.active = true;

                    // The ad banner is hidden while a popup shows and restored after it is
                    // removed.
                    LunarAdmob.cur.HideBanner();
                    AudioSource.PlayClipAtPoint(sf_achivement,Vector3.zero,GlobalVar.soundVolume);
                }
                else
                {
                    timerLengthShow += Time.deltaTime;
                }
            }
            else
            {
                // The timer keeps counting from where the wait ended. From 0 to 3 s the popup
                // eases down to rest, then eases back to 5 units above. After 4 s it is dismissed.
                timerLengthShow += Time.deltaTime;       
                if(timerLengthShow > 0 && timerLengthShow < 3)
                    achiveTransform[0].position = Vector3.Lerp(achiveTransform[0].position, posAchiveUnlockTmp, Time.deltaTime * 10);
                else
                    achiveTransform[0].position = Vector3.Lerp(achiveTransform[0].position, posAchiveUnlockTmp + (Vector3.up * 5), Time.deltaTime * 5);

                if (timerLengthShow > 4)
                {
                    // Entries are removed from the front, so achievements show one at a time in
                    // queue order.
                    GlobalVar.achiveUnlock.RemoveAt(0);
                    isShowAchive = false;
                    timerLengthShow = 0;
                    achiveTransform[0].gameObject.active = false;

                    LunarAdmob.cur.ShowBanner();
                }
            }
            
        }
    }
}
