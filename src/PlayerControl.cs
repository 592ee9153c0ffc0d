/*
 * Runs one allied hero in a 2D battle. The user controls it when isPlayer is set; otherwise it
 * acts as an AI companion that picks the nearest enemy, walks up to it, and attacks or casts a
 * skill. Start takes shared references from UIGamePlayController and GameManager, assigns the UI
 * bars, then calls GetData to load level, stats, random properties and skill cooldowns. Each frame
 * Update ticks timers, moves the hero, clamps x and sends a lingering attack clip back to idle.
 * Spine clip completions and keyframe events feed back into the class: events open the hit boxes
 * and, after a short coroutine delay, apply damage and hit reactions to the targets listed on
 * UIGamePlayController. Incoming blows go through SetHealth, which applies dodge, reflect, crit
 * and flat reduction, and handles death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Hero slot numbered from 1. The switches in Start and GetData handle 1 to 5, and data lookups
    /// use Index - 1.
    /// </summary>
    [Header("Index")]
    public int Index;
    /// <summary>
    /// Chooses between user control and AI in Update. SetHealth clears it when the controlled hero
    /// dies.
    /// </summary>
    public bool isPlayer;
    /// <summary>
    /// Set once the death clip has started. From then on SetAnim ignores every request, so the
    /// death clip is never replaced.
    /// </summary>
    private bool isDie;
    public bool isPvP;

    /// <summary>
    /// Spine clip names. SetAnim and AnimComplete compare against these strings to pick the time
    /// scale, the hit box state and the follow-up state.
    /// </summary>
    [Header("NameAnim")]
    protected string move;
    [Header("NameAnim")]
    protected string stand = "daiji";
    [Header("NameAnim")]
    protected string attack1 = "pugong_01";
    [Header("NameAnim")]
    protected string attack2 = "pugong_02";
    [Header("NameAnim")]
    protected string attack3 = "pugong_03";
    [Header("NameAnim")]
    protected string attack4 = "pugong_04";
    [Header("NameAnim")]
    protected string attack5 = "pugong_05";
    [Header("NameAnim")]
    protected string skill1 = "jineng1";
    [Header("NameAnim")]
    protected string skill2 = "jineng2";
    [Header("NameAnim")]
    protected string skill3 = "jineng3";
    [Header("NameAnim")]
    protected string solo = "zhandoudaiji";
    [Header("NameAnim")]
    protected string die = "siwang_01";
    [Header("NameAnim")]
    protected string hatTungNhe = "jifei";
    [Header("NameAnim")]
    protected string hatTungManh = "fukong";
    [Header("NameAnim")]
    protected string hurt = "jitui";
    [Header("NameAnim")]
    protected string standUp = "qishen";

    [Header("Move")]
    public float playerSpeed = 4;
    public float computerSpeed = 3.5f;
    /// <summary>
    /// PlayerClampX forces x into this range every frame, for both user and AI heroes.
    /// </summary>
    public float minclampX = -6;
    public float maxClampX = 12;
    /// <summary>
    /// The AI stops walking and picks an attack or skill once it is within this distance of an
    /// enemy target.
    /// </summary>
    public float minDistanceAttack = 2;
    public float[] minDistanceSkill = new float[3];
    /// <summary>
    /// Pause after each finished basic attack before the user hero may walk again. CoolDownMove
    /// counts it down.
    /// </summary>
    public float maxCoolDownMove = 0.15f;

    [Header("Head")]
    protected UIGamePlayController _UIGame;
    private CameraControl _Camera;
    [HideInInspector]
    public GameManager _Game;
    public TutorialGameManager _TutGame;
    private PvPGameManager _PvPGame;
    protected SkeletonAnimation anim;
    public Animator animHit;
    public GameObject target;
    public bool isMove;

    [Header("PlayerAttack")]
    public bool isButtonDown;
    public bool isAttack;
    public bool isAttacking;
    protected int countAttack;
    /// <summary>
    /// While this is positive the combo counter is kept. Once it reaches zero,
    /// CountDownTimePlayerAttack resets countAttack every frame.
    /// </summary>
    protected float coolDownTimeIsPlayerAttack;
    /// <summary>
    /// Set to maxTimeDelayAttack when an attack clip ends. While it is positive, Update leaves the
    /// attack clip on screen instead of going back to idle.
    /// </summary>
    public float timeDelayAttack;
    private float maxTimeDelayAttack;
    protected float coolDownMove;
    /// <summary>
    /// Shared pause after each AI skill before the AI may act again. Start lowers it to 0.5 in PvP.
    /// </summary>
    protected float maxCoolDownTimeIsComAttack = 1.5f;
    /// <summary>
    /// Collider opened for the damage window. SetDameScale and skill completion close it.
    /// </summary>
    public GameObject redBox;
    /// <summary>
    /// Collider opened for the hit-reaction window. SetEnemyBeHitType closes it.
    /// </summary>
    public GameObject beHitBox;

    [Header("PlayerSkill")]
    public bool isSkill;

    [Header("ComAi")]
    public float coolDownTimeIsComAttack;
    /// <summary>
    /// Time left on each AI skill. A skill may only be cast by the AI when its slot is at or below
    /// zero.
    /// </summary>
    private float[] coolDownTimeComSkill = new float[3];
    protected float[] maxCoolDownTimeComSkill = new float[3];

    [Header("SetDame")]
    public float[] DamageSkill = new float[3];
    public float damagePlayer;
    public float DamageNow;
    public float DamageBasic;
    /// <summary>
    /// 0 for a basic attack, 1 to 3 for skills. SetDameScale picks DamageBasic or a DamageSkill
    /// entry by this value.
    /// </summary>
    public int skillNumber;

    [Header("SetHealth")]
    public GameObject flyHealth;
    public Image healthBarImage;
    public float healthNow;
    public float armorPlayer;
    public float critPlayer;
    [HideInInspector]
    public float maxHealthPlayer;
    public Tween healthBarTween;

    [Header("Hurt")]
    public bool isHurt;
    public bool isFall;

    [Header("Exp")]
    private Tween expBarTween;
    public Image expBarImage;
    public float maxExpLevelUp;
    public float expNow;
    public Text levelText;
    public int lv;

    public GameObject levelUpPrefab;

    /// <summary>
    /// Filled by GetData in this order. hoiMau is health per heal tick; coolDownSkill is a percent
    /// cut to skill cooldowns; crit is added to critPlayer; phanSatThuong is reflected damage;
    /// xuyenGiap is a chance out of 1000 to ignore armor; neTranh and boQuaSatThuong go through
    /// ReturnBlockDamage; satThuongChiMang is a flat bonus on crits.
    /// </summary>
    [Header("Random Property")]
    public int hoiMau;
    public int coolDownSkill;
    public int crit;
    public int phanSatThuong;
    public int xuyenGiap;
    public int neTranh;
    public int boQuaSatThuong;
    public int satThuongChiMang;
    /// <summary>
    /// Health at load. Healing never raises health above it.
    /// </summary>
    private float maxHealthCheck;
    /// <summary>
    /// Time.time at which the next heal tick is allowed.
    /// </summary>
    private float timeNow;

    // Use this for initialization
    public virtual void Start()
    {
        // The UI controller must be in the scene, since the camera, tutorial manager and PvP
        // manager are all read from it.
        _UIGame = FindObjectOfType<UIGamePlayController>();
        _Camera = _UIGame._Camera;
        _Game = FindObjectOfType<GameManager>();
        _TutGame = _UIGame._TutGame;
        _PvPGame = _UIGame._PvPGame;
        // In PvP the AI acts again after 0.5 s instead of 1.5 s, and it starts with that wait.
        if (isPvP)
        {
            maxCoolDownTimeIsComAttack = 0.5f;
            coolDownTimeIsComAttack = 0.5f;
        }

        anim = GetComponent<SkeletonAnimation>();
        // Registering in lstTrooper makes this hero count when GetExp splits exp. SetHealth
        // removes it again on death.
        _UIGame.lstTrooper.Add(gameObject);
        StartListenAnim();

        // The UI bars and tag are chosen before GetData runs, because GetData writes to these
        // bars.
        if (isPlayer)
        {
            healthBarImage = _UIGame.healBarPlayer;
            expBarImage = _UIGame.expBarPlayerImage;
            levelText = _UIGame.lvPlayerText;
            this.gameObject.tag = "Player";
        }
        else
        {
            healthBarImage = _UIGame.healthBarTrooper;
            expBarImage = _UIGame.expBarTrooperImage;
            levelText = _UIGame.lvTrooperText;
            this.gameObject.tag = "Trooper";
        }

        GetData();
        GetDamageData();
        // Each hero adds its starting health to the shared total.
        _Game.maxHpPlayer += healthNow;

        // Hero-specific pause after an attack clip before falling back to idle. Any other Index
        // leaves it at 0.
        switch (Index)
        {
            case 1:
                maxTimeDelayAttack = 0.12f;
                break;
            case 2:
                maxTimeDelayAttack = 0.22f;
                break;
            case 3:
                maxTimeDelayAttack = 0.13f;
                break;
            case 4:
                maxTimeDelayAttack = 0.33f;
                break;
            case 5:
                maxTimeDelayAttack = 0.202f;
                break;
        }
    }

    private void GetData()
    {
        int heroIndex = Index - 1;
        int level = DataControl.Instance.GetLevel(heroIndex);
        // In the tutorial, heroes 5 and 3 use fixed levels of 50 and 20 instead of their saved
        // levels.
        if (TutorialIndex.Instance.isTut)
        {
            if (Index == 5)
            {
                level = 50;
            }
            else if (Index == 3)
            {
                level = 20;
            }
        }

        _Game.sumLevelPlayer += level;

        // Stats by position: health, damage, armor, crit.
        int[] stats = new int[4];
        stats = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

        healthNow = stats[0];
        damagePlayer = stats[1];
        if (isPvP)
        {
            // PvP halves damage, e.g. 300 becomes 150.
            damagePlayer = damagePlayer / 2;
        }
        armorPlayer = stats[2];
        critPlayer = stats[3];

        // Starts the health bar full.
        healthBarImage.fillAmount = healthNow / healthNow;

        // Exp needed to reach the next level from the loaded level.
        maxExpLevelUp = HeroRecipe.Instance.getMaxExpValue(heroIndex, level);
        expNow = DataControl.Instance.GetExp(heroIndex);

        expBarImage.fillAmount = expNow / maxExpLevelUp;

        lv = level;
        levelText.text = lv.ToString();

        int[] randomProperties = new int[8];
        randomProperties = HeroRecipe.Instance.GetRandomProperty(Index - 1);

        hoiMau = randomProperties[0];
        coolDownSkill = randomProperties[1];
        crit = randomProperties[2];
        phanSatThuong = randomProperties[3];
        xuyenGiap = randomProperties[4];
        neTranh = randomProperties[5];
        boQuaSatThuong = randomProperties[6];
        satThuongChiMang = randomProperties[7];

        // The random crit bonus adds straight onto the base crit.
        critPlayer += crit;

        maxHealthCheck = healthNow;

        // Each hero reads its three skill entries from its own block of the skill table: hero 1
        // uses 1 to 3, hero 2 uses 5 to 7, hero 3 uses 9 to 11, hero 4 uses 13 to 15 and hero 5
        // uses 17 to 19. Each cooldown is cut by coolDownSkill percent, e.g. CD 10 with
        // coolDownSkill 20 gives 10 - 2 = 8. The result sets the AI timer and is copied into the
        // UI controller's array for that hero.
        switch (Index)
        {
            case 1:
                for (int j = 0; j < 3; j++)
                {
                    float coolDown = DataControl.Instance._dataSkill.Skill[j + Index-1 + 1].CD - ((DataControl.Instance._dataSkill.Skill[j + Index-1 + 1].CD) * coolDownSkill / 100f);
                    maxCoolDownTimeComSkill[j] = coolDown;

                    _UIGame.maxCoolDownTimeHero1[j] = coolDown;
                }
                break;

            case 2:
                for (int j = 0; j < 3; j++)
                {
                    float coolDown = DataControl.Instance._dataSkill.Skill[j + Index + 3].CD - ((DataControl.Instance._dataSkill.Skill[j + Index + 3].CD) * coolDownSkill / 100f);
                    maxCoolDownTimeComSkill[j] = coolDown;

                    _UIGame.maxCoolDownTimeHero2[j] = coolDown;
                }
                break;

            case 3:
                for (int j = 0; j < 3; j++)
                {
                    float coolDown = DataControl.Instance._dataSkill.Skill[j + Index + 6].CD - ((DataControl.Instance._dataSkill.Skill[j + Index + 6].CD) * coolDownSkill / 100f);
                    maxCoolDownTimeComSkill[j] = coolDown;

                    _UIGame.maxCoolDownTimeHero3[j] = coolDown;
                }
                break;

            case 4:
                for (int j = 0; j < 3; j++)
                {
                    float coolDown = DataControl.Instance._dataSkill.Skill[j + Index + 9].CD - ((DataControl.Instance._dataSkill.Skill[j + Index + 9].CD) * coolDownSkill / 100f);
                    maxCoolDownTimeComSkill[j] = coolDown;

                    _UIGame.maxCoolDownTimeHero4[j] = coolDown;
                }
                break;

            case 5:
                for (int j = 0; j < 3; j++)
                {
                    float coolDown = DataControl.Instance._dataSkill.Skill[j + Index + 12].CD - ((DataControl.Instance._dataSkill.Skill[j + Index + 12].CD) * coolDownSkill / 100f);
                    maxCoolDownTimeComSkill[j] = coolDown;

                    _UIGame.maxCoolDownTimeHero5[j] = coolDown;
                }
                break;
        }
    }

    /// <summary>
    /// Virtual and empty here. Start calls it right after GetData, so an override sees the loaded
    /// stats.
    /// </summary>
    public virtual void GetDamageData()
    {
        
    }

    /// <summary>
    /// Picks the nearest entry of lstEnemy by straight-line distance, keeping the first one on
    /// ties. With no enemies the target becomes the object tagged Player, so an AI hero falls back
    /// to following the user hero.
    /// </summary>
    private void UpdateTarget()
    {
        // actually finding the nearest enemy!
        if (_UIGame.lstEnemy.Count > 0)
        {
            float shortestDistance = Mathf.Infinity;
            GameObject nearestEnemy = null;
            for (int i = 0; i < _UIGame.lstEnemy.Count; i++)
            {
                float distanceToEnemy = Vector2.Distance(transform.position, _UIGame.lstEnemy[i].transform.position);
                if (distanceToEnemy < shortestDistance)
                {
                    shortestDistance = distanceToEnemy;
                    nearestEnemy = _UIGame.lstEnemy[i];
                }
            }
            if (nearestEnemy != null)
            {
                target = nearestEnemy;
            }
        }
        else
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Tags are reapplied every frame because SetHealth retags a dead Player as Trooper. A hero
        // that becomes the player again drops its AI target.
        if (isPlayer)
        {
            if (gameObject.tag != "Player")
            {
                gameObject.tag = "Player";
                target = null;
            }

            CountDownTimePlayerAttack();
            CountDownTimeDelayAttack();
            CoolDownMove();
        }
        else
        {
            if (gameObject.tag != "Trooper")
            {
                gameObject.tag = "Trooper";
            }

            // AI path: refresh the target every frame, move or act, and tick the three skill
            // timers.
            UpdateTarget();

            if (target != null)
            {
                ComputerMove();

                //AI attack
                CountDownComSkill1();
                CountDownComSkill2();
                CountDownComSkill3();

                // During an attack, keep facing the target even if it moves behind.
                if (isAttack)
                {
                    Vector2 dir = target.transform.position - transform.position;
                    SetFace(dir);
                }
            }
        }

        // Both modes clamp x and run ComboAttack every frame.
        PlayerClampX();
        ComboAttack();

        // Once the post-attack pause has run out and no attack is pending, a leftover attack clip
        // is replaced by idle.
        if (timeDelayAttack <= 0 && !isAttack)
        {
            if (anim.AnimationName == attack1 ||
                anim.AnimationName == attack2 ||
                anim.AnimationName == attack3 ||
                anim.AnimationName == attack4 ||
                anim.AnimationName == attack5)
            {
                SetAnim(stand, true);
            }
        }

        Healing();
    }

    /// <summary>
    /// Only the sign of dir.x matters. The hero walks left or right at playerSpeed units per second
    /// and faces that way, and stands when x is 0. Input is ignored while hurt, knocked down,
    /// attacking, in a skill, or during the post-attack move pause.
    /// </summary>
    public virtual void PlayerMove(Vector2 dir)
    {
        if (!isHurt && !isFall && isPlayer && !isAttack && !isSkill && CoolDownMove())
        {

            if (dir.x > 0)
            {
                Vector2 moveDir = new Vector2(1, 0);
                transform.Translate(moveDir.normalized * playerSpeed * Time.deltaTime);
                SetAnim(move, true);
                SetFace(dir);
            }
            else if (dir.x < 0)
            {
                Vector2 moveDir = new Vector2(-1, 0);
                transform.Translate(moveDir.normalized * playerSpeed * Time.deltaTime);
                SetAnim(move, true);
                SetFace(dir);
            }
            else if (dir.x == 0)
            {
                SetAnim(stand, true);
            }
        }
    }

    public virtual void ComputerMove()
    {
        if (!isHurt && !isFall && !isSkill && !isAttack)
        {
            // An enemy target (anything not tagged Player) is chased until within
            // minDistanceAttack. Then one attack or skill is chosen, and isAttacking blocks
            // another choice until a clip completion clears it. While the shared AI cooldown runs,
            // the hero stands facing the target.
            if (target.tag != "Player")
            {
                if (CountDownComAttackAndSkill())
                {
                    if (Vector2.Distance(transform.position, target.transform.position) > minDistanceAttack && !isAttacking)
                    {
                        Vector2 dir = target.transform.position - transform.position;
                        transform.Translate(dir.normalized * computerSpeed * Time.deltaTime);
                        SetAnim(move, true);
                    }
                    else if (Vector2.Distance(transform.position, target.transform.position) <= minDistanceAttack && !isAttacking)
                    {
                        RandomComAttackAndSkill();
                        isAttacking = true;
                    }
                }
                else
                {
                    Vector2 dir1 = target.transform.position - transform.position;
                    SetFace(dir1);
                    SetAnim(stand, true);
                }
            }
            else
            {
                // When following the user hero, walk toward it until within 1 unit, then stand.
                Vector2 dir2 = target.transform.position - transform.position;
                SetFace(dir2);
                if (Vector2.Distance(transform.position, target.transform.position) >= 1)
                {
                    Vector2 dir1 = target.transform.position - transform.position;
                    transform.Translate(dir1.normalized * computerSpeed * Time.deltaTime);
                    SetAnim(move, true);
                }
                else
                {
                    SetAnim(stand, true);
                }
            }
        }
    }

    /// <summary>
    /// FlipX true faces left. A dir.x of 0 keeps the current facing.
    /// </summary>
    private void SetFace(Vector2 dir)
    {
        if (dir.x > 0)
        {
            anim.skeleton.FlipX = false;
        }
        else if (dir.x < 0)
        {
            anim.skeleton.FlipX = true;
        }
    }

    /// <summary>
    /// Only x is clamped; y is left unchanged.
    /// </summary>
    private void PlayerClampX()
    {
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, minclampX, maxClampX), transform.position.y);
    }

    /// <summary>
    /// Subscribes both handlers to the Spine state. EndListenAnim removes the same two.
    /// </summary>
    private void StartListenAnim()
    {
        anim.state.Complete += AnimComplete;
        anim.state.Event += OnEvent;
    }

    private void EndListenAnim()
    {
        anim.state.Complete -= AnimComplete;
        anim.state.Event -= OnEvent;
    }

    /// <summary>
    /// A request for the clip already playing is ignored, so calling this every frame does not
    /// restart loops. Attack clips play at 1.1 speed and open the damage box, walking plays at 1.3,
    /// and everything else at 1.
    /// </summary>
    public virtual void SetAnim(string name, bool loop)
    {
        if (!isDie)
        {
            if (anim.AnimationName != name)
            {
                if (name == attack1 || name == attack2 || name == attack3 || name == attack4 || name == attack5)
                {
                    anim.timeScale = 1.1f;
                    redBox.GetComponent<BoxCollider2D>().enabled = true;
                }
                else if (name == move)
                {
                    anim.timeScale = 1.3f;
                }
                else
                {
                    anim.timeScale = 1f;
                }

                anim.state.SetAnimation(0, name, loop);
            }
        }
    }

    public virtual void AnimComplete(TrackEntry entry)
    {
        if (entry.Animation.Name == attack1 ||
            entry.Animation.Name == attack2 ||
            entry.Animation.Name == attack3 ||
            entry.Animation.Name == attack4 ||
            entry.Animation.Name == attack5)
        {
            // Counts finished attack clips in the current combo. CountDownTimePlayerAttack and the
            // skill methods reset it.
            countAttack++;
            if (isPlayer)
            {
                coolDownMove = maxCoolDownMove;
                isAttack = false;
            }
            // Without the attack button held, the hero returns to idle at once. Otherwise the
            // attack clip stays until Update or another SetAnim replaces it.
            if (!isButtonDown)
            {
                SetAnim(stand, true);
            }
            timeDelayAttack = maxTimeDelayAttack;
        }
        else if (entry.Animation.Name == skill1)
        {
            // When a skill ends, the action flags are cleared, this skill's AI cooldown and the
            // shared AI cooldown both restart, and the damage box closes.
            isSkill = false;
            isAttack = false;
            isAttacking = false;
            coolDownTimeComSkill[0] = maxCoolDownTimeComSkill[0];
            coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
            SetAnim(stand, true);
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (entry.Animation.Name == skill2)
        {
            isSkill = false;
            isAttack = false;
            isAttacking = false;
            coolDownTimeComSkill[1] = maxCoolDownTimeComSkill[1];
            coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
            SetAnim(stand, true);
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (entry.Animation.Name == skill3)
        {
            isSkill = false;
            isAttack = false;
            isAttacking = false;
            coolDownTimeComSkill[2] = maxCoolDownTimeComSkill[2];
            coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
            SetAnim(stand, true);
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (entry.Animation.Name == die)
        {
            // The object is removed 2 s after the death clip ends.
            Destroy(gameObject, 2f);
        }
        else if (entry.Animation.Name == hurt)
        {
            isHurt = false;
            isFall = false;
            isSkill = false;
            isAttacking = false;
            SetAnim(stand, true);
        }
        else if (entry.Animation.Name == hatTungManh)
        {
            // Knock-up clips end on the ground. DelayStandUp then waits 0.4 to 0.6 s for the
            // strong one or 0.2 to 0.4 s for the light one before playing the rise clip.
            StartCoroutine(DelayStandUp(5));
        }
        else if (entry.Animation.Name == hatTungNhe)
        {
            StartCoroutine(DelayStandUp(6));
        }
        else if (entry.Animation.Name == standUp)
        {
            isHurt = false;
            isFall = false;
            isAttacking = false;
            SetAnim(stand, true);
        }
        else if (entry.Animation.Name == stand)
        {
            // Whenever an idle loop completes, all reaction and action flags are cleared as a
            // fallback.
            isHurt = false;
            isFall = false;
            isSkill = false;
            isAttacking = false;
        }
    }

    /// <summary>
    /// Routes Spine keyframe events by name. Unknown names are ignored.
    /// </summary>
    public virtual void OnEvent(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.Name == "Move_X")
        {
            MoveX(e);
        }
        else if(e.Data.Name == "EventData")
        {
            EventData(e);
        }
        else if(e.Data.Name == "DamageScale")
        {
            DamageScale(e);
        }
        else if(e.Data.Name == "EnemyBeHitType")
        {
            EnemyBeHitType(e);
        }
        else if(e.Data.Name == "soundEvent")
        {
            SoundEvent(e);
        }
    }

    /// <summary>
    /// The event int is a distance in hundredths of a unit, e.g. 50 moves 0.5 units over 0.03 s.
    /// The move goes toward negative x when the skeleton faces left.
    /// </summary>
    private void MoveX(Spine.Event e)
    {
        int distance = e.Int;
        if (anim.skeleton.FlipX)
        {
            transform.DOMoveX(transform.position.x - distance / 100f, 0.03f).SetEase(Ease.Linear);
        }
        else
        {
            transform.DOMoveX(transform.position.x + distance / 100f, 0.03f).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// The event int picks a camera call: 6 ShakeCameraHitShanPing, 7 and 9 ShakeCameraHit, 8
    /// ShakeCameraUp, 10 and 12 BlackScreenShow, 13 RedScreenShow, 14 WhiteScreenShow, 15
    /// BlackScreenHidden. Other values make no call here.
    /// </summary>
    private void EventData(Spine.Event e)
    {
        if (e.Int == 6)
        {
            _Camera.ShakeCameraHitShanPing();
        }
        else if (e.Int == 7)
        {
            _Camera.ShakeCameraHit();
        }
        else if (e.Int == 8)
        {
            _Camera.ShakeCameraUp();
        }
        else if(e.Int == 9)
        {
            _Camera.ShakeCameraHit();
        }
        else if(e.Int == 10)
        {
            _Camera.BlackScreenShow();
        }
        else if(e.Int == 12)
        {
            _Camera.BlackScreenShow();
        }
        else if(e.Int == 13)
        {
            _Camera.RedScreenShow();
        }
        else if(e.Int == 14)
        {
            _Camera.WhiteScreenShow();
        }
        else if(e.Int == 15)
        {
            _Camera.BlackScreenHidden();
        }

        // These two hide calls run after every event, whichever branch ran.
        _Camera.WhiteScreenHidden();
        _Camera.RedScreenHidden();
    }

    private void SoundEvent(Spine.Event e)
    {
        // The event string names the sound, played together with this hero's Index.
        AudioManager.Instance.PlayPlayerAudio(Index, e.String);
    }

    private void DamageScale(Spine.Event e)
    {
        redBox.GetComponent<BoxCollider2D>().enabled = true;
        // The event string is the damage multiplier, parsed as a float. The box opens now and
        // damage is applied 0.1 s later.
        StartCoroutine(DelaySetDamageScale(float.Parse(e.String)));
    }

    private void EnemyBeHitType(Spine.Event e)
    {
        beHitBox.GetComponent<BoxCollider2D>().enabled = true;
        // The event int is the hit-reaction type, handed to each target 0.05 s later.
        StartCoroutine(DelaySetEnemyBeHitType(e.Int));
    }

    /// <summary>
    /// Ticks the post-attack pause and returns true once it is at or below zero.
    /// </summary>
    public bool CountDownTimeDelayAttack()
    {
        if (timeDelayAttack > 0)
        {
            timeDelayAttack -= Time.deltaTime;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Subtracts this frame's time and returns false while the move pause is still running.
    /// </summary>
    private bool CoolDownMove()
    {
        if (coolDownMove > 0)
        {
            coolDownMove -= Time.deltaTime;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Only sets isAttack to request a basic attack; this method starts no clip.
    /// </summary>
    public virtual void PlayerAttack()
    {
        if (isPlayer && !isSkill && !isHurt && !isFall)
        {
            skillNumber = 0;
            isAttack = true;
        }
    }

    /// <summary>
    /// Virtual and empty here. Update calls it every frame in both modes.
    /// </summary>
    public virtual void ComboAttack()
    {

    }

    /// <summary>
    /// While the timer is at or below zero, countAttack is forced back to 0 every frame.
    /// </summary>
    private void CountDownTimePlayerAttack()
    {
        if (coolDownTimeIsPlayerAttack > 0)
        {
            coolDownTimeIsPlayerAttack -= Time.deltaTime;
        }
        else
        {
            countAttack = 0;
        }
    }

    /// <summary>
    /// Shared by user input and by RandomComAttackAndSkill, and it does no cooldown check itself.
    /// The combo resets, and the damage box stays open for the whole clip until AnimComplete closes
    /// it.
    /// </summary>
    public virtual void PlayerSkill1()
    {
        skillNumber = 1;
        isSkill = true;
        isAttack = false;
        countAttack = 0;
        redBox.GetComponent<BoxCollider2D>().enabled = true;

        SetAnim(skill1, false);
    }

    public virtual void PlayerSkill2()
    {
        skillNumber = 2;
        isSkill = true;
        isAttack = false;
        countAttack = 0;
        redBox.GetComponent<BoxCollider2D>().enabled = true;

        SetAnim(skill2, false);
    }

    public virtual void PlayerSkill3()
    {
        skillNumber = 3;
        isSkill = true;
        isAttack = false;
        countAttack = 0;
        redBox.GetComponent<BoxCollider2D>().enabled = true;

        SetAnim(skill3, false);
    }

    /// <summary>
    /// Shared AI delay. It only ticks when ComputerMove reaches this check, which needs no hurt,
    /// fall, skill or attack flag set.
    /// </summary>
    private bool CountDownComAttackAndSkill()
    {
        if (coolDownTimeIsComAttack > 0)
        {
            coolDownTimeIsComAttack -= Time.deltaTime;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Called every AI frame from Update, and once more when the AI rolls this skill.
    /// </summary>
    private bool CountDownComSkill1()
    {
        if (coolDownTimeComSkill[0] > 0)
        {
            coolDownTimeComSkill[0] -= Time.deltaTime;
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool CountDownComSkill2()
    {
        if (coolDownTimeComSkill[1] > 0)
        {
            coolDownTimeComSkill[1] -= Time.deltaTime;
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool CountDownComSkill3()
    {
        if (coolDownTimeComSkill[2] > 0)
        {
            coolDownTimeComSkill[2] -= Time.deltaTime;
            return false;
        }
        else
        {
            return true;
        }
    }

    private void RandomComAttackAndSkill()
    {
        // Integer Random.Range excludes its top value, so index is 0 to 3 with equal odds. 0 is a
        // basic attack; 1 to 3 try that skill and fall back to a basic attack if its timer is
        // still running. A cast restarts the skill timer and tells the UI to show the cooldown.
        int index = UnityEngine.Random.Range(0, 4);
        switch (index)
        {
            case 0:
                isAttack = true;
                skillNumber = 0;
                break;
            case 1:
                if (CountDownComSkill1())
                {
                    PlayerSkill1();
                    coolDownTimeComSkill[0] = maxCoolDownTimeComSkill[0];
                    _UIGame.GetCoolDoownTime(Index, 1);
                }
                else
                {
                    isAttack = true;
                }
                break;
            case 2:
                if (CountDownComSkill2())
                {           
                    PlayerSkill2();
                    coolDownTimeComSkill[1] = maxCoolDownTimeComSkill[1];
                    _UIGame.GetCoolDoownTime(Index, 2);
                }
                else
                {
                    isAttack = true;
                }
                break;
            case 3:
                if (CountDownComSkill3())
                {                   
                    PlayerSkill3();
                    coolDownTimeComSkill[2] = maxCoolDownTimeComSkill[2];
                    _UIGame.GetCoolDoownTime(Index, 3);
                }
                else
                {
                    isAttack = true;
                }
                break;
        }
    }

    private void SetDameScale(float damageScaleValue)
    {
        // Chooses the base damage by skillNumber. Any value outside 0 to 3 leaves DamageNow as it
        // was.
        if (skillNumber == 0)
        {
            DamageNow = DamageBasic;
        }
        else if (skillNumber == 1)
        {
            DamageNow = DamageSkill[0];
        }
        else if (skillNumber == 2)
        {
            DamageNow = DamageSkill[1];
        }
        else if (skillNumber == 3)
        {
            DamageNow = DamageSkill[2];
        }

        // Only listed targets still in lstEnemy take damage. The whole list is emptied after the
        // pass, and the box closes either way.
        if (_UIGame.lstEnemySetDamageScale.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemySetDamageScale.Count; i++)
            {
                if (_UIGame.lstEnemy.Contains(_UIGame.lstEnemySetDamageScale[i]))
                {
                    float[] damageResult = new float[2];
                    // Armor piercing is rolled out of 1000, e.g. xuyenGiap 150 ignores armor 15%
                    // of the time.
                    if (UnityEngine.Random.Range(0, 1000) < xuyenGiap)
                    {
                        damageResult = HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow, DamageBasic, critPlayer, 0, damageScaleValue);
                    }
                    else
                    {
                        // Target armor comes from EnemyControl in PvE and from PvPPlayerControl in
                        // PvP.
                        float enemyArmor = 0;
                        if (!isPvP)
                        {
                            enemyArmor = _UIGame.lstEnemySetDamageScale[i].GetComponent<EnemyControl>().armorEnemy;
                        }
                        else
                        {
                            enemyArmor = _UIGame.lstEnemySetDamageScale[i].GetComponent<PvPPlayerControl>().armorPlayer;
                        }
                        damageResult = HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow, DamageBasic, critPlayer, enemyArmor, damageScaleValue);
                    }

                    // Slot 0 is the damage, rounded to a whole number. Slot 1 equal to 2 marks a
                    // crit, which adds satThuongChiMang on top.
                    float damage = Mathf.Round(damageResult[0]);

                    if ((int)damageResult[1] == 2)
                    {
                        damage += satThuongChiMang;
                    }

                    if (!isPvP)
                    {
                        _UIGame.lstEnemySetDamageScale[i].GetComponent<EnemyControl>().SetHealth(damage, (int)damageResult[1]);
                    }
                    else
                    {
                        _UIGame.lstEnemySetDamageScale[i].GetComponent<PvPPlayerControl>().SetHealth(damage, gameObject, (int)damageResult[1]);
                    }
                    SpawnBeHitEffect(_UIGame.lstEnemySetDamageScale[i].transform.position);
                }
            }
            _UIGame.lstEnemySetDamageScale.Clear();
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    IEnumerator DelaySetDamageScale(float damageScaleValue)
    {
        yield return new WaitForSeconds(0.1f);
        SetDameScale(damageScaleValue);
    }

    private void SetEnemyBeHitType(int beHitTypeValue)
    {
        // Same filter and clearing as SetDameScale. Each matching target receives the reaction
        // type and this hero as the attacker.
        if (_UIGame.lstEnemySetEnemyBeHitType.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemySetEnemyBeHitType.Count; i++)
            {
                if (_UIGame.lstEnemy.Contains(_UIGame.lstEnemySetEnemyBeHitType[i]))
                {
                    if (!isPvP)
                    {
                        _UIGame.lstEnemySetEnemyBeHitType[i].GetComponent<EnemyControl>().GetHitPlayer(beHitTypeValue, gameObject);
                    }
                    else
                    {
                        _UIGame.lstEnemySetEnemyBeHitType[i].GetComponent<PvPPlayerControl>().GetHitEnemy(beHitTypeValue, gameObject);
                    }
                }
            }
            _UIGame.lstEnemySetEnemyBeHitType.Clear();
            beHitBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            beHitBox.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    IEnumerator DelaySetEnemyBeHitType(int beHitTypeValue)
    {
        yield return new WaitForSeconds(0.05f);
        SetEnemyBeHitType(beHitTypeValue);
    }

    /// <summary>
    /// Handles a blow from an enemy, or from a rival hero in PvP. isCrit is 2 for a critical hit.
    /// </summary>
    public void SetHealth(float damageEnemy, GameObject enemy, int isCrit)
    {
        float enemyArmor = 0;
        float enemyDamage = 0;

        if (!isPvP)
        {
            enemyArmor = enemy.GetComponent<EnemyControl>().armorEnemy;
            enemyDamage = enemy.GetComponent<EnemyControl>().damageEnemy;
        }
        else
        {
            enemyArmor = enemy.GetComponent<PvPPlayerControl>().armorPlayer;
        }

        // ReturnBlockDamage(neTranh) is the dodge chance, e.g. neTranh 1000 dodges half of all
        // blows.
        if (UnityEngine.Random.Range(0f, 1f) > ReturnBlockDamage(neTranh))
        {
            // An enemy's damage is taken against this hero's armor here; a rival hero's blow comes
            // with its skill, crit, scale and this hero's armor already in it.
            float[] damageResult = isPvP ? new float[] { damageEnemy, isCrit } : HeroRecipe.Instance.GameDamageCalculationFormula(enemyDamage, enemyDamage, 1, armorPlayer, 1);

            SpawnBeHitEffect(transform.position);

            // The running bar tween is finished first so the full health below and the new tween
            // read a settled fill value.
            if (healthBarTween != null)
            {
                healthBarTween.Complete();
            }

            // Max health is derived from the settled bar, e.g. 600 health at fill 0.6 gives 1000.
            maxHealthPlayer = healthNow / healthBarImage.fillAmount;

            // phan sat thuong
            if (phanSatThuong > 0)
            {
                // The reflected amount is phanSatThuong itself, run through the formula against
                // the attacker's armor. It is sent back before this hero's health changes.
                float[] reflectResult = HeroRecipe.Instance.GameDamageCalculationFormula(phanSatThuong, phanSatThuong, 1, enemyArmor, 1);

                if (!isPvP)
                {
                    enemy.GetComponent<EnemyControl>().SetHealth(reflectResult[0], 1);
                }
                else
                {
                    enemy.GetComponent<PvPPlayerControl>().SetHealthPD(reflectResult[0], gameObject, 1);
                }
            }

            // The crit doubles the damage after armor has been applied, and before the flat
            // reduction below is taken off; a rival's blow holds its crit already.
            if (isCrit == 2 && !isPvP)
            {
                damageResult[0] = damageResult[0] * 2;
            }

            // Flat reduction is boQuaSatThuong times its own block fraction, e.g. 500 × (1 -
            // 1000/1500) gives 166. The final damage never drops below 1.
            int valueDef = (int)(ReturnBlockDamage(boQuaSatThuong) * boQuaSatThuong);

            int damage = (int)(damageResult[0] - valueDef);

            if (damage <= 0)
            {
                damage = 1;
            }

            healthNow -= damage;

            // The bar tweens to the new fraction of the derived max over 0.5 s.
            healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthPlayer, 0.5f);

            // The damage number spawns 2 units up with a random x offset within ±0.5. It follows
            // the hero for 0.5 s, then drifts away, and is destroyed after 1.5 s.
            float rdPos = UnityEngine.Random.Range(-0.5f, 0.5f);

            GameObject temp = Instantiate(flyHealth, new Vector2(transform.position.x + rdPos, transform.position.y + 2), Quaternion.identity);

            temp.GetComponent<MeshRenderer>().sortingOrder = 20;

            temp.transform.SetParent(transform);

            temp.GetComponent<TextMesh>().text = damage.ToString();

            StartCoroutine(DelayFlyHealth(temp, rdPos));

            Destroy(temp, 1.5f);

            // Death is only checked outside the tutorial, so tutorial heroes can drop below zero
            // and keep fighting.
            if (!TutorialIndex.Instance.isTut)
            {
                if (healthNow <= 0)
                {
                    _Camera.BlackScreenHidden();
                    _Camera.WhiteScreenHidden();
                    _Camera.RedScreenHidden();

                    playerSpeed = 0;

                    healthBarTween.Kill(false);

                    _UIGame.lstTrooper.Remove(gameObject);

                    // The death clip must start before isDie is set, because SetAnim does nothing
                    // once isDie is true.
                    SetAnim(die, false);
                    isDie = true;

                    // A dying user hero is retagged Trooper and loses isPlayer before the UI is
                    // told. A dying companion reports a trooper death instead.
                    if (gameObject.tag == "Player")
                    {
                        gameObject.tag = "Trooper";
                        isPlayer = false;

                        _UIGame.PlayerDie();
                    }
                    else if (gameObject.tag == "Trooper")
                    {
                        _UIGame.TrooperDie();
                    }
                }
            }
        }
        else
        {
            // On a dodge, the miss text rises 1.5 units over 0.7 s and is then destroyed.
            GameObject miss = Instantiate(_UIGame.missPrefab, new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
            miss.transform.SetParent(transform);
            miss.transform.DOMoveY(miss.transform.position.y + 1.5f, 0.7f);
            Destroy(miss, 0.7f);
        }
    }

    private float ReturnBlockDamage(int value)
    {
        // Turns a rating into a fraction below 1 that grows with diminishing returns: 0 gives 0,
        // 1000 gives 0.5, 3000 gives 0.75.
        return 1 - (1000f / (value + 1000f));
    }

    IEnumerator DelayFlyHealth(GameObject temp, float rdPos)
    {
        yield return new WaitForSeconds(0.5f);
        // Unparenting stops the number from following the hero. It then drifts 0.1 to 0.7 units to
        // the side it spawned on and 1 to 1.5 units up over 0.5 s.
        temp.transform.parent = null;

        float driftX = 0f;

        if (rdPos > 0)
        {
            driftX = UnityEngine.Random.Range(0.1f, 0.7f);
        }
        else
        {
            driftX = UnityEngine.Random.Range(-0.1f, -0.7f);
        }

        temp.transform.DOMove(new Vector2(temp.transform.position.x + driftX, temp.transform.position.y + UnityEngine.Random.Range(1f, 1.5f)), 0.5f).SetEase(Ease.Linear);
    }

    public void GetHitEnemy(int beHitTypeValue, GameObject enemy)
    {
        // In PvP, types 0, 2 and 3 become 4, 5 and 6; other values pass through. Only 4 to 6 have
        // an effect below, and a hero inside a skill ignores all reactions.
        if (isPvP)
        {
            if (beHitTypeValue == 0)
            {
                beHitTypeValue = 4;
            }
            else if (beHitTypeValue == 2)
            {
                beHitTypeValue = 5;
            }
            else if (beHitTypeValue == 3)
            {
                beHitTypeValue = 6;
            }
        }

        if (!isSkill)
        {
            // Type 4 is a flinch that is skipped while already knocked down. The hero turns toward
            // the attacker and slides 0.3 units away from it over 0.5 s; if both x values are
            // equal, neither facing nor position changes.
            if (beHitTypeValue == 4)
            {
                if (!isFall)
                {
                    isHurt = true;
                    isAttack = false;

                    SetAnim(hurt, false);
                    if (enemy.transform.position.x < transform.position.x)
                    {
                        anim.skeleton.FlipX = true;
                        transform.DOMoveX(transform.position.x + 0.3f, 0.5f).SetEase(Ease.Linear);
                    }
                    else if (enemy.transform.position.x > transform.position.x)
                    {
                        anim.skeleton.FlipX = false;
                        transform.DOMoveX(transform.position.x - 0.3f, 0.5f).SetEase(Ease.Linear);
                    }
                }
            }
            else if (beHitTypeValue == 5)
            {
                // Type 5 knocks the hero up and pushes it 2 units away over 0.7 s. Type 6 below
                // does the same with 1.5 units.
                isFall = true;
                isAttack = false;

                SetAnim(hatTungManh, false);
                if (enemy.transform.position.x < transform.position.x)
                {
                    anim.skeleton.FlipX = true;
                    transform.DOMoveX(transform.position.x + 2, 0.7f).SetEase(Ease.Linear);
                }
                else if (enemy.transform.position.x > transform.position.x)
                {
                    anim.skeleton.FlipX = false;
                    transform.DOMoveX(transform.position.x - 2, 0.7f).SetEase(Ease.Linear);
                }
            }
            else if (beHitTypeValue == 6)
            {
                isFall = true;
                isAttack = false;

                SetAnim(hatTungNhe, false);
                if (enemy.transform.position.x < transform.position.x)
                {
                    anim.skeleton.FlipX = true;
                    transform.DOMoveX(transform.position.x + 1.5f, 0.7f).SetEase(Ease.Linear);
                }
                else if (enemy.transform.position.x > transform.position.x)
                {
                    anim.skeleton.FlipX = false;
                    transform.DOMoveX(transform.position.x - 1.5f, 0.7f).SetEase(Ease.Linear);
                }
            }
        }
    }

    public void SetAnimHit()
    {
        // Fires the Hit trigger on the separate Animator in animHit.
        animHit.SetTrigger("Hit");
    }

    IEnumerator DelayStandUp(int value)
    {
        // Values other than 5 and 6 end at once without standing up.
        if (value == 5)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.6f));
            SetAnim(standUp, false);
        }
        else if (value == 6)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.4f));
            SetAnim(standUp, false);
        }
    }

    private void SpawnBeHitEffect(Vector2 pos)
    {
        // Integer Random.Range(0, 5) gives 0 to 4, so beHitEffect needs at least five entries. The
        // effect spawns 1 unit above pos; effect 4 lasts 0.5 s and the others 0.267 s.
        int index = UnityEngine.Random.Range(0, 5);

        GameObject temp = Instantiate(_Game.beHitEffect[index], new Vector2(pos.x, pos.y + 1), Quaternion.identity);
        
        if (index == 4)
        {
            Destroy(temp, 0.5f);
        }
        else
        {
            Destroy(temp, 0.267f);
        }
    }

    public void GetExp(float exp)
    {
        // Level-up happens on the first call after expNow has reached maxExpLevelUp, and the exp
        // passed on that call is not added. Otherwise exp is shared among live heroes: a lone hero
        // gets all of it (doubled when vip is 1), with two heroes each gets half, and any other
        // count adds nothing.
        if (expNow >= maxExpLevelUp)
        {
            expNow = 0;
            expBarTween.Kill(false);
            expBarImage.fillAmount = 0;

            // Saved exp is reset to 0 before the saved level is raised and read back.
            DataControl.Instance.SetExp(Index - 1, (int)expNow);
            DataControl.Instance.SetLevel(Index - 1);
            lv = DataControl.Instance.GetLevel(Index - 1);
            maxExpLevelUp = HeroRecipe.Instance.getMaxExpValue(Index - 1, lv);
            levelText.text = lv.ToString();

            GameObject temp = Instantiate(levelUpPrefab, transform.position, Quaternion.identity);

            Destroy(temp, 0.633f);

            AudioManager.Instance.PlayAudioLevelUp();
        }
        else
        {
            if (_UIGame.lstTrooper.Count == 1)
            {
                if (DataControl.Instance.vip == 1)
                {
                    expNow += exp * 2;
                }
                else
                {
                    expNow += exp;
                }
                // countExp records the exp without the vip doubling.
                _Game.countExp += (int)exp;
                if (TutorialIndex.Instance.isTut)
                {
                    _TutGame.countExp += (int)exp;
                }
            }
            else if (_UIGame.lstTrooper.Count == 2)
            {
                expNow += exp / 2;
                _Game.countExp += (int)(exp / 2);
            }

            if (expBarTween != null)
            {
                expBarTween.Complete();
            }
            // Any running tween is finished first so the new one starts from a settled fill. The
            // current exp is saved on every non-level-up call.
            expBarTween = expBarImage.DOFillAmount(expNow / maxExpLevelUp, 0.5f);

            DataControl.Instance.SetExp(Index - 1, (int)expNow);
        }
    }

    public void SaveItem(int idItem)
    {
        // Saves the item through DataControl and adds it to the list of items received. Ids 4 to 7
        // also add progress to mission 5.
        DataControl.Instance.SetItem(idItem, 1, 0, 0);
        _UIGame.lstItemRecived.Add(idItem);

        if (idItem == 4 || idItem == 5 || idItem == 6 || idItem == 7)
        {
            DataControl.Instance.SetMission(5, 1);
        }
    }

    private void Healing()
    {
        // Every 10 s of game time while below maxHealthCheck, adds hoiMau, capped at the max. The
        // first tick comes at once because timeNow starts at 0. E.g. max 1000, health 950, hoiMau
        // 80 shows +50 and sets health to 1000.
        if (hoiMau > 0)
        {
            if (healthNow < maxHealthCheck)
            {
                if (Time.time >= timeNow)
                {
                    timeNow = Time.time + 10;

                    if (healthNow + hoiMau >= maxHealthCheck)
                    {
                        if (maxHealthCheck - healthNow > 0)
                        {
                            SpawnHealing((int)(maxHealthCheck - healthNow));
                        }

                        healthNow = maxHealthCheck;

                        if (healthBarTween != null)
                        {
                            healthBarTween.Complete();
                        }
                        healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthCheck, 0.5f);
                    }
                    else
                    {
                        SpawnHealing(hoiMau);
                        healthNow += hoiMau;

                        if (healthBarTween != null)
                        {
                            healthBarTween.Complete();
                        }

                        healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthCheck, 0.5f);
                    }
                }
            }
        }
    }

    private void SpawnHealing(int _health)
    {
        // The heal number spawns 1.5 units up at z -1 with sorting order 20. It follows the hero
        // while rising 1 unit and is destroyed after 0.7 s.
        GameObject temp = Instantiate(
            _UIGame.healingPrefab,
            new Vector3(transform.position.x, transform.position.y + 1.5f, -1),
            Quaternion.identity);

        temp.GetComponent<MeshRenderer>().sortingOrder = 20;
        temp.transform.SetParent(transform);

        temp.GetComponent<TextMesh>().text = "+" + _health.ToString();
        temp.transform.DOMoveY(temp.transform.position.y + 1f, 0.7f);

        Destroy(temp, 0.7f);
    }
}
