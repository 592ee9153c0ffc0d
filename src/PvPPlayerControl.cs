/*
 * Drives one computer-controlled hero in a PvP fight, with stats built from a competitor's JSON
 * item, skill and rune data. Start turns that data into health, damage, armor, crit, eight item
 * bonus totals, skill damage, ranges and cooldowns, then subscribes to Spine animation callbacks.
 * Each frame Update picks the nearest trooper as target, walks toward it or picks an attack or
 * skill, and regenerates health. Spine events deliver hits: a collider is enabled, and after a
 * short delay the shared hit lists on UIGamePlayController are read, damage or knockback is
 * applied to each PlayerControl in them, and the lists are cleared. AnimComplete ends each action
 * by clearing state flags and restarting cooldowns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// PlayerAttack and ComboAttack have empty bodies here. Update calls ComboAttack every frame, so
/// any combo input handling has to come from an override.
/// </summary>
public class PvPPlayerControl : MonoBehaviour {

	
	[Header("Index")]
	public int Index;
    /// <summary>
    /// Set once health reaches zero. SetAnim refuses every request while it is true, so the death
    /// animation is never replaced.
    /// </summary>
    bool isDie;
	/// <summary>
	/// Position of this hero's competitor in DataControl's PvP competitor list. All three JSON
	/// blobs read in GetData and GetDamageData_Boss_PvP come from this entry.
	/// </summary>
	public int posInList;
    #region VariableName
    //Ten animation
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
    protected string move;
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

	//Thuoc tinh nguoi choi
	[Header("Move")]
	public float playerSpeed = 4f;
    public float computerSpeed = 3.5f;
    /// <summary>
    /// Bounds for PlayerClampX. The hero's x position is kept between these every frame, whatever
    /// moved it.
    /// </summary>
    public float minclampX = -6.0f;
	public float maxClampX = 12.0f;
    /// <summary>
    /// Range for a basic attack, overwritten in SetDameData from HeroRecipe. ComputerMove walks
    /// toward the target until the distance is at or below this value.
    /// </summary>
    public float minDistanceAttack = 2f;
    /// <summary>
    /// Per-skill ranges, filled by SetDameData from the three distance keys that follow the basic
    /// attack key.
    /// </summary>
    public float[] minDistanceSkill = new float[3];
    public float maxCoolDownMove = 0.15f;
    

	//Set In Unity
	[Header("Head")]
	protected UIGamePlayController _UIGame;
    CameraControl _Camera;
    [HideInInspector]
    public GameManager _Game;
	protected Spine.Unity.SkeletonAnimation anim;
    public Animator animHit;
	public GameObject target;
	/// <summary>
	/// Animation timescale, the hit colliders and the action flags below together describe what the
	/// hero is doing. AnimComplete resets the flags when each animation ends.
	/// </summary>
	public bool isMove = false;
    #endregion

    #region VariableFunction
	//Thuoc tinh de random trong player attack
	[Header("PlayerAttack")]
	public bool isButtonDown;
	/// <summary>
	/// True while a basic attack is chosen. Update keeps the hero facing its target while this is
	/// set, and ComputerMove stays idle.
	/// </summary>
	public bool isAttack;
	/// <summary>
	/// Set when ComputerMove has picked an action, so it does not pick another. AnimComplete clears
	/// it after a skill, hurt, stand-up or stand animation.
	/// </summary>
	public bool isAttacking;
	protected int countAttack;
	protected float coolDownTimeIsPlayerAttack;
	/// <summary>
	/// Set to maxTimeDelayAttack each time an attack animation completes. While it is above zero,
	/// Update does not force an attack animation back to stand.
	/// </summary>
	public float timeDelayAttack;
    /// <summary>
    /// Per-hero delay chosen in Start by Index. It stays 0 for an Index outside 1 to 5.
    /// </summary>
    float maxTimeDelayAttack;
	protected float coolDownMove;//cooldown moi lan an
    /// <summary>
    /// redBox is the attack collider and beHitBox the knockback collider. Each is enabled when a
    /// hit starts and disabled once its delayed hit list has been processed.
    /// </summary>
    public GameObject redBox, beHitBox;

	//Thuoc tinh de random trogn player skill
	[Header("PlayerSkill")]
	public bool isSkill = false;
    #endregion

    #region ComAI
	//Thuoc tinh de random trong computer skill
	[Header("ComAi")]
    public float coolDownTimeIsComAttack;
    protected float maxCoolDownTimeIsComAttack = 0.5f;
    /// <summary>
    /// Per-skill countdowns. The matching skill can only be picked once its entry is at or below
    /// zero.
    /// </summary>
    float[] coolDownTimeComSkill = new float[3];
    /// <summary>
    /// Skill cooldowns loaded in SetDameData from DataControl's skill table.
    /// </summary>
    protected float[] maxCoolDownTimeComSkill = new float[3];
    #endregion

    #region Damage-Health
    //Thuoc tinh mau hien tai
    [Header("SetDame")]
    public float damagePlayer;
    /// <summary>
    /// Damage of the hit being resolved. SetDameScale picks it from DamageBasic or DamageSkill
    /// according to skillNumber.
    /// </summary>
    public float DamageNow;
    public float DamageBasic;
    public float[] DamageSkill = new float[3];

    /// <summary>
    /// 0 means basic attack and 1 to 3 mean skills. It is set by RandomComAttackAndSkill and
    /// PlayerSkill1 to PlayerSkill3, and read when the damage event resolves.
    /// </summary>
    public int skillNumber;//Chi so choi skillNao hien tai, set ben script Skill trade-off

	[Header("SetHealth")]
    public GameObject flyHealth;
    /// <summary>
    /// Fill amount of this image is the health ratio. SetHealth also reads it back to rebuild
    /// maxHealthPlayer.
    /// </summary>
    public UnityEngine.UI.Image healthBarImage;
    public float healthNow;
    public float armorPlayer;
    public float critPlayer;
    [HideInInspector]
    public float maxHealthPlayer;

    //Test
    public DG.Tweening.Tween healthBarTween; 
    #endregion

    #region HurtState
    //Thuoc tinh bi danh
    [Header("Hurt")]
    public bool isHurt = false;
    /// <summary>
    /// isHurt marks a light knockback and isFall a launch. Both block ComputerMove until the hurt
    /// or stand-up animation completes.
    /// </summary>
    public bool isFall = false;
    #endregion

    #region RandomProperty
    [Header("Random Property")]
    public int hoiMau;
	public int coolDownSkill;
    public int crit;
    public int phanSatThuong;
    public int xuyenGiap;
    public int neTranh;
    public int boQuaSatThuong;
    public int satThuongChiMang;
    #endregion

    #region HoiMau
    /// <summary>
    /// Health cap for Healing. It holds the starting health and is not changed by SetHealth.
    /// </summary>
    float maxHealthCheck = 0f;
    /// <summary>
    /// Earliest Time.time at which Healing may act again.
    /// </summary>
    private float timeNow = 0f;
    #endregion

    //Thuoc tinh start game 
    public virtual void Start () {
		//Lay UIGame
		_UIGame = FindObjectOfType<UIGamePlayController>();
        _Camera = _UIGame._Camera;
        _Game = FindObjectOfType<GameManager>();
        //Lay anim tu spine gan vao nhan vat
        anim = GetComponent<Spine.Unity.SkeletonAnimation>();
        //Luu game object nay vao list quan ly
        _UIGame.lstEnemy.Add(this.gameObject);
		//Lay ham dang nghe event anim
        StartListenAnim();
        //Get data
        GetData();
        GetDamageData_Boss_PvP();
        // healthNow is only set by GetData, so this adds the hero's full starting health to the
        // match total.
        _Game.maxHpPlayer += healthNow;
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

    #region GetData
    /// <summary>
    /// Reads the competitor's items, hero levels and rune level, and sums base, item and rune stats
    /// into health, damage, armor and crit. It then adds the item bonus totals and starts the hero
    /// at full health.
    /// </summary>
    void GetData()
    {
        //Doc file json trong dataslot
        HeroSlots heroSlots = JsonUtility.FromJson<HeroSlots>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].itemData);
        HeroInfo heroInfo = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].skillData);
        RuneData runeData = JsonUtility.FromJson<RuneData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].runeData);
        //Lay data
        int level = heroInfo.lstInfo[Index-1].level;
        int star = heroInfo.lstInfo[Index - 1].star;
        // Only the first rune level is used, for every hero.
        int lvlRune = runeData.level[0];
        //Lay truc tiep data cua hero item, tra ve mang int voi index[] la mau, dame, giap, crit
        int[] arrHeroItem = SumValueIndexHero(Index - 1, level, star, lvlRune, heroSlots);
        maxHealthPlayer = arrHeroItem[0];
        // Integer division halves the summed attack before it becomes damagePlayer, for example
        // 301 / 2 = 150.
        damagePlayer = arrHeroItem[1] / 2;
        armorPlayer = arrHeroItem[2];
        critPlayer = arrHeroItem[3];
        //Lay data random property cua hero item
        int[] arrRandomProperty = GetRandomProperty(Index - 1, heroSlots);
        //Gan Data
        hoiMau = arrRandomProperty[0];
        coolDownSkill = arrRandomProperty[1];
        crit = arrRandomProperty[2];
        phanSatThuong = arrRandomProperty[3];
        xuyenGiap = arrRandomProperty[4];
        neTranh = arrRandomProperty[5];
        boQuaSatThuong = arrRandomProperty[6];
        Debug.Log(boQuaSatThuong);
        satThuongChiMang = arrRandomProperty[7];
        // The crit bonus from items stacks on top of the summed crit stat.
        critPlayer += crit;
        healthNow = maxHealthPlayer;
        maxHealthCheck = healthNow;
    }

    //Tinh Dame 
    public void GetDamageData_Boss_PvP()
    {
        int _skillDistance = 0;
        int _skillData = 0;
        switch (Index)
        {
            case 1:
                _skillDistance = 0;
                _skillData = 1;
                break;
            case 2:
                _skillDistance = 4;
                _skillData = 5;
                break;
            case 3:
                _skillDistance = 8;
                _skillData = 9;
                break;
            case 4:
                _skillDistance = 12;
                _skillData = 13;
                break;
            case 5:
                _skillDistance = 16;
                _skillData = 17;
                break;
        }
        // The skill levels are the competitor's own, from its uploaded skill data.
        HeroInfo heroInfo = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].skillData);
        int levelSkill1 = heroInfo.lstInfo[Index - 1].levelSkill1;
        int levelSkill2 = heroInfo.lstInfo[Index - 1].levelSkill2;
        int levelSkill3 = heroInfo.lstInfo[Index - 1].levelSkill3;
        SetDameData(levelSkill1, levelSkill2, levelSkill3, _skillDistance, _skillData);
    }

    /// <summary>
    /// Basic damage always uses level 1. Each skill uses its own level, and all are scaled from
    /// damagePlayer. The distance key after the basic one belongs to skill 1, and so on.
    /// </summary>
    void SetDameData(int levelSkill1, int levelSkill2, int levelSkill3, int _skillDistance, int _skillData)
    {
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1); //Dame danh thuong
        //-----
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, levelSkill1); //Dame skill 1
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, levelSkill2); //Dame skill 2
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, levelSkill3); //Dame skill 3
        //-----
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(_skillDistance); //Khoang cach su dung danh thuong
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(_skillDistance + 1); //Khoang cach su dung skill 1
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(_skillDistance + 2); //Khoang cach su dung skill 2
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(_skillDistance + 3); //Khoang cach su dung skill 3
        for (int i = 0; i < 3; i++)
        {
            //_skillData----Bat dau tu slot mat du lieu ben excel(co id bat dau)
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + _skillData].CD; //Thoi gian su dung skill 1,2,3
        }
    }
    #endregion

    #region UpdateTarget
    /// <summary>
    /// Picks the nearest trooper by 2D distance, keeping the first one found on a tie. With no
    /// troopers the previous target is kept, and it is never cleared here.
    /// </summary>
    void UpdateTarget()
    {
        if (_UIGame.lstTrooper.Count > 0)
        {
            float shortestDistance = Mathf.Infinity;
            GameObject nearestEnemy = null;
            for (int i = 0; i < _UIGame.lstTrooper.Count; i++)
            {
                float distanceToEnemy = Vector2.Distance(transform.position, _UIGame.lstTrooper[i].transform.position);
                if (distanceToEnemy < shortestDistance)
                {
                    shortestDistance = distanceToEnemy;
                    nearestEnemy = _UIGame.lstTrooper[i];
                }
            }

            if (nearestEnemy != null)
            {
                target = nearestEnemy;
            }
        }
    }
    #endregion

    //UPDATE
    public virtual void Update () {
		//Xac dinh quai nao o gan
		UpdateTarget();
        //Chinh huong quai mac ngay khi loi kich
        if (target != null)
		{
            ComputerMove();
            // Skill countdowns tick only while there is a target, so cooldowns pause when no
            // trooper exists.
            CountDownComSkill1();
            CountDownComSkill2();
            CountDownComSkill3();
            if (isAttack)
            {
                Vector2 dir = target.transform.position - transform.position;
                SetFace(dir);
            }
        }
        PlayerClampX();

        //Player
        ComboAttack();
        // After the delay has run out with no attack pending, a lingering attack animation is
        // replaced by the looping stand.
        if (timeDelayAttack <= 0 && !isAttack)
			if (anim.AnimationName == attack1 || anim.AnimationName == attack2 || anim.AnimationName == attack3 || anim.AnimationName == attack4 || anim.AnimationName == attack5)
				SetAnim(stand,true);
        Healing();
    }

    #region ComAI function
    //Dieu khien quai
    public virtual void ComputerMove()
	{
        if (!isHurt && !isFall && !isSkill && !isAttack)
        {
            if (CountDownComAttackAndSkill())
            {
                if (Vector2.Distance(transform.position, target.transform.position) > minDistanceAttack && !isAttacking)
                {
                    Vector2 dir = target.transform.position - transform.position;
                    // Translate moves by the normalized direction times speed per frame, for
                    // example 3.5 units per second toward the target.
                    transform.Translate(dir.normalized * computerSpeed * Time.deltaTime);
                    SetAnim(move, true);
                }
                else if (Vector2.Distance(transform.position, target.transform.position) <= minDistanceAttack && !isAttacking)
                {
                    //Random attack hoac skill
                    RandomComAttackAndSkill();
                    isAttacking = true;
                }
            }
            else
            {
                Vector2 dir = target.transform.position - transform.position;
                SetFace(dir);
                SetAnim(stand, true);
            }
        }
	}

	//Quay quai lai ---------Move to side in new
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
    #endregion
    /// <summary>
    /// Only x is clamped, and y is kept.
    /// </summary>
    private void PlayerClampX()
    {
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, minclampX, maxClampX), transform.position.y);
    }

    #region AnimationFunction
    //Ham start listen anim
    private void StartListenAnim()  
	{
		// Must run after anim is assigned in Start. EndListenAnim removes the same two handlers.
		anim.state.Complete += AnimComplete;
		anim.state.Event += OnEvent;
	}
	//Ham end listen anim
	private void EndListenAnim()
	{
		anim.state.Complete -= AnimComplete;
		anim.state.Event -= OnEvent;
	}
    //Ham set thuc them lan trong 1s
    public virtual void SetAnim(string name, bool loop)
	{
		if (!isDie && anim.AnimationName != name)
		{
			if (name == attack1 || name == attack2 || name == attack3 || name == attack4 || name == attack5) //Doi attack run
			{
				anim.timeScale = 1.1f;
				redBox.GetComponent<BoxCollider2D>().enabled = true;
			}
			else if (name == move)
			{
				anim.timeScale = 1.3f;
			}
			else
				anim.timeScale = 1.0f; //Van toc max trong spine la 1


			anim.state.SetAnimation(0, name, loop);
		}
    }
	//Ham set trang thai animation
	public virtual void AnimComplete(Spine.TrackEntry entry)
	{
		if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3 || entry.Animation.Name == attack4 || entry.Animation.Name == attack5)
		{
			// The delay is reset after every attack. The hero only returns to stand here when no
			// button is held.
			countAttack += 1;
			if (!isButtonDown)
				SetAnim(stand, true);
			timeDelayAttack = maxTimeDelayAttack;
		}
		else if (entry.Animation.Name == skill1)
		{
			isSkill = false;
			isAttack = false;
			isAttacking = false;

			// The skill cooldown restarts from the end of the animation, even though
			// RandomComAttackAndSkill already set it when the skill began.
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
			// Gives the object two more seconds after the death animation finishes before it is
			// removed.
			Destroy(this.gameObject,2f);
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
			// Value 5 waits 0.4 to 0.6 s and value 6 waits 0.2 to 0.4 s before the stand-up
			// animation starts. Its completion then clears isHurt and isFall.
			StartCoroutine (DelayStandUp (5));
		}
		else if (entry.Animation.Name == hatTungNhe)
		{
			StartCoroutine (DelayStandUp (6));
		}
		else if (entry.Animation.Name == standUp)
		{
			isHurt = false;
            isFall = false;
            isAttacking = false;
            SetAnim (stand, true);
		}
		else if (entry.Animation.Name == stand)
		{
			isHurt = false;
            isFall = false;
            isSkill = false;
            isAttacking = false;
        }
    }

	//Ham set khi co event xay ra
	public virtual void OnEvent(Spine.TrackEntry entry, Spine.Event e)
	{
		if (e.Data.Name == "Move_X")
		{
			MoveX (e);
		}
		else if (e.Data.Name == "EventData")
		{
			EventData(e);
		}
		else if (e.Data.Name == "DamageScale")
		{
			DamageScale(e);
		}
		else if (e.Data.Name == "EnemyBeHitType")
		{
			EnemyBeHitType(e);
		}
		else if (e.Data.Name == "soundEvent")
		{
			SoundEvent(e);
		}
	}
	private void MoveX(Spine.Event e)
	{
		// The event's int is in hundredths of a unit: 50 moves 0.5 units over 0.03 s, toward the
		// side the hero faces.
		int distance = e.Int;
		if (anim.skeleton.FlipX)
			transform.DOMoveX(transform.position.x - distance/100f, 0.03f).SetEase(Ease.Linear);
		else
			transform.DOMoveX(transform.position.x + distance/100f, 0.03f).SetEase(Ease.Linear);
	}
	/// <summary>
	/// Chooses a camera effect from the event's int code. Whatever the code, the white and red
	/// screens are hidden afterwards.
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
		else if (e.Int == 9)
		{
			_Camera.ShakeCameraHit();
		}
		else if (e.Int == 10)
		{
			_Camera.BlackScreenShow();
		}
		else if (e.Int == 11)
		{
			
		}
		else if (e.Int == 12)
		{
			_Camera.BlackScreenShow();
		}
		else if (e.Int == 13)
		{
			_Camera.RedScreenShow();
		}
		else if (e.Int == 14)
		{
			_Camera.WhiteScreenShow();
		}
		else if (e.Int == 15)
		{
			_Camera.BlackScreenHidden();
		}
		_Camera.WhiteScreenHidden();
		_Camera.RedScreenHidden();
	}
	private void SoundEvent(Spine.Event e)
	{
		AudioManager.Instance.PlayPlayerAudio(Index,e.String);
	}
    private void DamageScale(Spine.Event e)
    {
        redBox.GetComponent<BoxCollider2D>().enabled = true;
        // The event string is parsed as the damage scale, and the hit is resolved 0.1 s later from
        // whatever is in the shared damage list by then.
        StartCoroutine(DelaySetDamageScale(float.Parse(e.String)));
    }
	private void EnemyBeHitType(Spine.Event e)
	{
		beHitBox.GetComponent<BoxCollider2D>().enabled = true;
		// The knockback list is read 0.05 s later, before the damage list.
		StartCoroutine(DelaySetEnemyBeHitType(e.Int));
	}
    #endregion

    #region Count Down Time Attack
    /// <summary>
    /// Typical countdown pattern: a frame that still has time left subtracts deltaTime and returns
    /// false. True only comes on a later call once the value is at or below zero. With 0.02 s left
    /// and a 0.0167 s frame, it needs three calls to return true.
    /// </summary>
    public bool CountDownTimeDelayAttack()
	{
		if (timeDelayAttack > 0)
		{
			timeDelayAttack -= Time.deltaTime;
		}
		else
		{
			return true;
		}
        return false;
    }
    //Dem nguoc thoi gian delay giua cac lan move
    bool CoolDownMove()
    {
        if(coolDownMove > 0)
        {
            coolDownMove -= Time.deltaTime;
        } else
        {
            return true;
        }
        return false;
    }
    #endregion

    #region PlayerControl Function
    #region CoolDown Time Attack
    //Player
    public virtual void PlayerAttack()
	{
    }

  

    /// <summary>
    /// Called every frame by Update, and empty here.
    /// </summary>
    public virtual void ComboAttack()
	{
    }

    //Delay thuc hien lan click attack tiep theo
    void CountDownTimePlayerAttack()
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
    #endregion

    #region Skill
    //Skill
    public virtual void PlayerSkill1()
    {
        // Prepares skill 1: skillNumber selects DamageSkill[0] for the coming damage event, and
        // isSkill stops AI movement and knockback until AnimComplete sees the skill end.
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
    #endregion
    #endregion

    #region Computer Function
    //Computer
    //Ham count down time computer attack
    bool CountDownComAttackAndSkill()
	{
		if (coolDownTimeIsComAttack > 0)
		{
			coolDownTimeIsComAttack -= Time.deltaTime;
		}
		else
		{
			return true;
		}
        return false;
    }

    /// <summary>
    /// Same countdown pattern for each skill slot. It is ticked from Update and also when
    /// RandomComAttackAndSkill checks availability, so both calls subtract time in the frame a
    /// skill is checked.
    /// </summary>
    bool CountDownComSkill1()
    {
        if (coolDownTimeComSkill[0] > 0)
        {
            coolDownTimeComSkill[0] -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }


    bool CountDownComSkill2()
    {
        if (coolDownTimeComSkill[1] > 0)
        {
            coolDownTimeComSkill[1] -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }


    bool CountDownComSkill3()
    {
        if (coolDownTimeComSkill[2] > 0)
        {
            coolDownTimeComSkill[2] -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }

    //Random nguoi choi nen dung skill hay attack
    void RandomComAttackAndSkill()
    {
        // The int overload of Random.Range excludes the upper bound, so the result is 0 to 3 with
        // equal chance. A skill on cooldown falls back to a basic attack, so a basic attack is
        // always at least a one-in-four choice.
        switch (Random.Range(0, 4))
        {
            case 0:
                isAttack = true;
                skillNumber = 0;
                break;
            case 1:
                //Skill
                if (CountDownComSkill1())
                {
                    PlayerSkill1();
                    coolDownTimeComSkill[0] = maxCoolDownTimeComSkill[0];
                    // Passes Index and the skill number to the UI controller so it can show the
                    // cooldown.
                    _UIGame.GetCoolDoownTime(Index, 1);
                }
                else isAttack = true;
                break;
            case 2:
                //Skill
                if (CountDownComSkill2())
                {
                    PlayerSkill2();
                    coolDownTimeComSkill[1] = maxCoolDownTimeComSkill[1];
                    _UIGame.GetCoolDoownTime(Index, 2);
                }
                else isAttack = true;
                break;
            case 3:
                //Skill
                if (CountDownComSkill3())
                {
                    PlayerSkill3();
                    coolDownTimeComSkill[2] = maxCoolDownTimeComSkill[2];
                    _UIGame.GetCoolDoownTime(Index, 3);
                }
                else isAttack = true;
                break;
            default:
                break;
        }
    }
    #endregion

    #region DecreaseHealth
    /// <summary>
    /// Picks DamageNow from skillNumber, with any other value keeping the previous DamageNow. It
    /// then hits every live PlayerControl in the shared damage list and clears the list, so each
    /// queued target is hit once per event.
    /// </summary>
    void SetDameScale(float damageScaleValue)
    {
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
        if (_UIGame.lstEnemySetDamageScale_PvP.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemySetDamageScale_PvP.Count; i++)
            {
                if (_UIGame.lstEnemySetDamageScale_PvP[i] != null && _UIGame.lstEnemySetDamageScale_PvP[i].GetComponent<PlayerControl>() != null)
                {
                    float[] dameSkillAndBasic = new float[2];
                    // Random.Range with int arguments returns 0 to 999. Armor is ignored when the
                    // draw is below xuyenGiap, a per-mille chance that grows with the stat.
                    if (Random.Range(0, 1000) < xuyenGiap)
                    {
                        dameSkillAndBasic = HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow, DamageBasic, critPlayer, 0, damageScaleValue);
                    }
                    else
                    {
                        float enemyArmor = _UIGame.lstEnemySetDamageScale_PvP[i].GetComponent<PlayerControl>().armorPlayer;
                        dameSkillAndBasic = HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow, DamageBasic, critPlayer, enemyArmor, damageScaleValue);
                    }
                    float shortDame = Mathf.Round(dameSkillAndBasic[0]);
                    // The formula's second element is the crit flag: 2 means a crit, which adds
                    // the flat satThuongChiMang bonus after rounding.
                    if ((int)dameSkillAndBasic[1] == 2)
                    {
                        shortDame += satThuongChiMang;
                    }
                    _UIGame.lstEnemySetDamageScale_PvP[i].GetComponent<PlayerControl>().SetHealth(shortDame, this.gameObject, (int)dameSkillAndBasic[1]);
                    SpawnBeHitEffect(_UIGame.lstEnemySetDamageScale_PvP[i].transform.position);
                }
            }
            // The list is cleared and the attack collider disabled whether or not any entry
            // carried a PlayerControl.
            _UIGame.lstEnemySetDamageScale_PvP.Clear();
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
            redBox.GetComponent<BoxCollider2D>().enabled = false;
    }
	IEnumerator DelaySetDamageScale(float damageScaleValue)
	{
		yield return new WaitForSeconds (0.1f);
		SetDameScale (damageScaleValue);
	}
	//Set xem enemy da di chuyen duoc bao xa trong 1 thoi gian
	void SetEnemyBeHitType(int beHitTypeValue)
	{
		if (_UIGame.lstEnemySetEnemyBeHitType_PvP.Count > 0)
		{
			for (int i = 0; i < _UIGame.lstEnemySetEnemyBeHitType_PvP.Count; i++)
			{
				if (_UIGame.lstEnemySetEnemyBeHitType_PvP[i] != null)
				{
					_UIGame.lstEnemySetEnemyBeHitType_PvP[i].GetComponent<PlayerControl>().GetHitEnemy(beHitTypeValue, this.gameObject);
				}
			}
			_UIGame.lstEnemySetEnemyBeHitType_PvP.Clear();
			beHitBox.GetComponent<BoxCollider2D>().enabled = false;
		}
		else
			beHitBox.GetComponent<BoxCollider2D>().enabled = false;
	}
	IEnumerator DelaySetEnemyBeHitType(int beHitTypeValue)
	{
		yield return new WaitForSeconds (0.05f);
		SetEnemyBeHitType (beHitTypeValue);
	}
    //Ham set mau giam
    public void SetHealth(float damageEnemy, GameObject enemy,int isCrit)
    {
      
        float enemyArmor = enemy.GetComponent<PlayerControl>().armorPlayer;
        if (Random.Range(0f, 1f) > ReturnBlockDamage(neTranh))
        {
            SpawnBeHitEffect(this.transform.position);
            // The running bar tween is finished first, so the fill read below is the settled one
            // and two fills never animate against each other.
            if (healthBarTween != null)
            {
                healthBarTween.Complete();
            }
            // Rebuilds the maximum from the settled bar, for example 600 health at a 0.5 fill
            // gives 1200.
            maxHealthPlayer = healthNow / healthBarImage.fillAmount;
            if (phanSatThuong > 0)
            {
                // The reflected damage uses phanSatThuong as both damage values, a crit value of 1
                // and a scale of 1, against the attacker's armor. It is then applied through the
                // attacker's own SetHealth, where it can be dodged or reflected in turn.
                float[] phanDame = HeroRecipe.Instance.GameDamageCalculationFormula(phanSatThuong, phanSatThuong, 1, enemyArmor, 1);
                enemy.GetComponent<PlayerControl>().SetHealth(phanDame[0], this.gameObject, 1);
            }
            // The reduction grows faster than linearly: a stat of 250 gives 0.2 * 250 = 50 points,
            // and 1000 gives 500.
            int _boQuaSatThuong = (int)(ReturnBlockDamage(boQuaSatThuong) * boQuaSatThuong);
            // The passed damage already holds the attacker's skill, crit and scale against this
            // hero's armor.
            int setDam = (int)(damageEnemy - _boQuaSatThuong);
            if (setDam <= 0)
            {
                setDam = 1;
            }
            healthNow -= setDam;
            healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthPlayer, 0.5f);
            float rdPos = Random.Range(-0.5f, 0.5f);
            // Floating damage text starts up to 0.5 units to either side, above the head, drawn at
            // sorting order 20. DelayFlyHealth later moves it off, and it is destroyed after 1.5
            // s.
            GameObject temp = Instantiate(flyHealth, new Vector2(transform.position.x + rdPos, transform.position.y + 2f), Quaternion.identity);
            temp.GetComponent<MeshRenderer>().sortingOrder = 20;
            temp.transform.SetParent(this.gameObject.transform);
            temp.GetComponent<TextMesh>().text = setDam.ToString();
            StartCoroutine(DelayFlyHealth(temp, rdPos));
            Destroy(temp, 1.5f);
            if (healthNow <= 0)
            {
                healthBarImage.fillAmount = 0;
                _Camera.BlackScreenHidden();
                _Camera.WhiteScreenHidden();
                _Camera.RedScreenHidden();
                playerSpeed = 0f;
                healthBarTween.Kill();
                _UIGame.lstEnemy.Remove(this.gameObject);
                // isDie is set only after SetAnim(die), because SetAnim ignores requests once
                // isDie is true.
                SetAnim(die, false);
                isDie = true;
            }
        }
        else
        {
            // On a dodge, a miss label rises 1.5 units over 0.7 s and is then destroyed.
            GameObject temp = Instantiate(_UIGame.missPrefab, new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
            temp.transform.SetParent(this.transform);
            temp.transform.DOMoveY(temp.transform.position.y + 1.5f, 0.7f);
            Destroy(temp, 0.7f);
        }
    }
    /// <summary>
    /// Returns 1 - 1000 / (1000 + value): 0 gives 0, 250 gives 0.2, 1000 gives 0.5, and larger
    /// values approach 1 without reaching it.
    /// </summary>
    float ReturnBlockDamage(int value)
    {
        float blockDame = 1f - (1000f / (1000f + value));
        return blockDame;
    }
    /// <summary>
    /// Same hit handling as SetHealth with three differences. The dodge roll compares an int from 0
    /// to 999 with neTranh, so neTranh 250 misses on 251 of 1000 draws. The reduction is the flat
    /// boQuaSatThuong value. No damage is reflected.
    /// </summary>
    public void SetHealthPD(float damageEnemy, GameObject enemy, int isCrit)
    {
        float enemyArmor = enemy.GetComponent<PlayerControl>().armorPlayer;
        if (Random.Range(0, 1000) > neTranh)
        {
            SpawnBeHitEffect(this.transform.position);
            if (healthBarTween != null)
            {
                healthBarTween.Complete();
            }
            maxHealthPlayer = healthNow / healthBarImage.fillAmount;
            int setDam = (int)(damageEnemy - boQuaSatThuong); //Bo qua sat thuong
            if (setDam <= 0)
            {
                setDam = 1;
            }
            healthNow -= setDam;
            healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthPlayer, 0.5f);
            float rdPos = Random.Range(-0.5f, 0.5f);
            GameObject temp = Instantiate(flyHealth, new Vector2(transform.position.x + rdPos, transform.position.y + 2f), Quaternion.identity);
            temp.GetComponent<MeshRenderer>().sortingOrder = 20;
            temp.transform.SetParent(this.gameObject.transform);
            temp.GetComponent<TextMesh>().text = setDam.ToString();
            StartCoroutine(DelayFlyHealth(temp, rdPos));
            Destroy(temp, 1.5f);
            if (healthNow <= 0)
            {
                healthBarImage.fillAmount = 0;
                _Camera.BlackScreenHidden();
                _Camera.WhiteScreenHidden();
                _Camera.RedScreenHidden();
                playerSpeed = 0f;
                healthBarTween.Kill();
                _UIGame.lstEnemy.Remove(this.gameObject);
                SetAnim(die, false);
                isDie = true;
            }
        }
        else
        {
            GameObject temp = Instantiate(_UIGame.missPrefab, new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
            temp.transform.SetParent(this.transform);
            temp.transform.DOMoveY(temp.transform.position.y + 1.5f, 0.7f);
            Destroy(temp, 0.7f);
        }
    }
	/// <summary>
	/// After 0.5 s the text is detached so it no longer follows the hero, then drifts 0.1 to 0.7
	/// units further to the side it spawned on and 1 to 1.5 units up over 0.5 s.
	/// </summary>
	IEnumerator DelayFlyHealth(GameObject temp, float rdPos)
	{
		yield return new WaitForSeconds (0.5f);
		temp.transform.parent = null;
        float pos = 0;
		if (rdPos > 0)
		{
			pos = Random.Range (0.1f, 0.7f);
		}
		else
		{
			pos = Random.Range (-0.1f, -0.7f);
		}
      
		temp.transform.DOMove(new Vector2(temp.transform.position.x + pos, temp.transform.position.y + Random.Range(1f, 1.5f)), 0.5f).SetEase(Ease.Linear);
	}

	/// <summary>
	/// Maps the incoming type 0, 2 or 3 to 4, 5 or 6. Type 1 and any other value match no branch
	/// and cause no reaction. Casting a skill also ignores knockback, and a light hit is ignored
	/// while already launched.
	/// </summary>
	public void GetHitEnemy(int beHitTypeValue, GameObject enemy)
	{
		if (beHitTypeValue == 0)
			beHitTypeValue = 4;
		else if (beHitTypeValue == 2)
			beHitTypeValue = 5;
		else if (beHitTypeValue == 3)
			beHitTypeValue = 6;
		if (!isSkill)
		{
			if (beHitTypeValue == 4) //Loai 0 - Bi quat nho bay toi truoc
			{
				if (!isFall)
				{
					isHurt = true;
                    isAttack = false;
                    SetAnim(hurt, false);
					// The hero turns to face the attacker and is pushed away from it. An attacker
					// at exactly the same x causes neither a turn nor a push.
					if (enemy.transform.position.x < this.transform.position.x)
					{
						anim.skeleton.FlipX = true;
						transform.DOMoveX(transform.position.x + 0.3f,0.5f).SetEase(Ease.Linear);
					}
					else if (enemy.transform.position.x > this.transform.position.x)
					{
						anim.skeleton.FlipX = false;
						transform.DOMoveX(transform.position.x - 0.3f,0.5f).SetEase(Ease.Linear);
					}
				}
			}
			else if (beHitTypeValue == 5) //Loai 2 - Bi hat tung manh ve phia truoc
			{
				// Launches override a light hurt. The hero is pushed 2 units for type 5 or 1.5 for
				// type 6 over 0.7 s, and isFall holds until the stand-up animation completes.
				isFall = true;
                isAttack = false;
				SetAnim(hatTungManh, false);
				if (enemy.transform.position.x < this.transform.position.x)
				{
					anim.skeleton.FlipX = true;
					transform.DOMoveX(transform.position.x + 2f,0.7f).SetEase(Ease.Linear);
				}
				else if (enemy.transform.position.x > this.transform.position.x)
				{
					anim.skeleton.FlipX = false;
					transform.DOMoveX(transform.position.x - 2f, 0.7f).SetEase(Ease.Linear);
				}
			}
			else if (beHitTypeValue == 6) //Loai 3 - Bi hat tung nhe ve phia truoc
			{
				isFall = true;
                isAttack = false;
				SetAnim(hatTungNhe, false);
				if (enemy.transform.position.x < this.transform.position.x)
				{
					anim.skeleton.FlipX = true;
					transform.DOMoveX(transform.position.x + 1.5f,0.7f).SetEase(Ease.Linear);
				}
				else if (enemy.transform.position.x > this.transform.position.x)
				{
					anim.skeleton.FlipX = false;
					transform.DOMoveX(transform.position.x - 1.5f, 0.7f).SetEase(Ease.Linear);
				}
			}
		}
	}

    /// <summary>
    /// Fires the Hit trigger on the separate hit Animator.
    /// </summary>
    public void SetAnimHit()
	{
		animHit.SetTrigger("Hit");
	}

	IEnumerator DelayStandUp(int value)
	{
		if (value == 5)
		{
			yield return new WaitForSeconds (Random.Range (0.4f, 0.6f));
			SetAnim (standUp, false);
		}
		else if (value == 6)
		{
			yield return new WaitForSeconds (Random.Range (0.2f, 0.4f));
			SetAnim (standUp, false);
		}
	}

	/// <summary>
	/// Needs at least five entries in _Game.beHitEffect, since the index is 0 to 4. Entry 4 lives
	/// 0.5 s and the others 0.267 s.
	/// </summary>
	void SpawnBeHitEffect(Vector2 pos)
	{
		int effectIndex = Random.Range (0, 5);
		GameObject temp = Instantiate (_Game.beHitEffect[effectIndex], new Vector2 (pos.x, pos.y + 1), Quaternion.identity);
		if (effectIndex == 4)
			Destroy (temp, 0.5f);
		else
			Destroy (temp, 0.267f);
	}

	#endregion

	#region SaveItem
	/// <summary>
	/// Stores one of the item, records it for the match's received list, and for ids 4 to 7 also
	/// advances mission 5 by one.
	/// </summary>
	public void SaveItem(int idItem)
	{
		DataControl.Instance.SetItem (idItem, 1, 0, 0);
		_UIGame.lstItemRecived.Add (idItem);
		if (idItem == 4 || idItem == 5 || idItem == 6 || idItem == 7)
			DataControl.Instance.SetMission (5, 1);
	}
	#endregion

	#region JarMau
	/// <summary>
	/// At most once every 10 seconds, heals hoiMau while below maxHealthCheck, capped at the cap.
	/// With a cap of 1000, health 950 and hoiMau 80, it shows +50 and sets health to 1000.
	/// </summary>
	void Healing()
	{
		if (hoiMau > 0 && healthNow < maxHealthCheck && Time.time >= timeNow)
		{
			// The next allowed time is set before healing, so the 10 s gap counts from this heal.
			timeNow = Time.time + 10f;
			if (healthNow + hoiMau >= maxHealthCheck)
			{
				if (maxHealthCheck - healthNow > 0)
					SpawnHealing((int)(maxHealthCheck - healthNow));
				healthNow = maxHealthCheck;
				if (healthBarTween != null)
				{
					healthBarTween.Complete();
				}
				healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthCheck, 0.5f);
			}
			else
			{
				SpawnHealing (hoiMau);
				healthNow += hoiMau;
				if (healthBarTween != null)
				{
					healthBarTween.Complete();
				}
				healthBarTween = healthBarImage.DOFillAmount (healthNow / maxHealthCheck, 0.5f);
			}
		}
	}
	/// <summary>
	/// Shows a "+N" label 1.5 units above the hero, at z -1 and sorting order 20, rising 1 unit
	/// over 0.7 s before it is destroyed.
	/// </summary>
	void SpawnHealing(int _health)
	{
		GameObject temp = Instantiate(_UIGame.healingPrefab, new Vector3(transform.position.x, transform.position.y + 1.5f, -1f), Quaternion.identity);
		temp.GetComponent<MeshRenderer>().sortingOrder = 20;
		temp.transform.SetParent(this.gameObject.transform);
		temp.GetComponent<TextMesh>().text = "+" + _health.ToString();
		temp.transform.DOMoveY(temp.transform.position.y + 1f, 0.7f); //Tang chi so phong thu
		Destroy(temp, 0.7f);
	}
	#endregion

	#region Find Random Value
	/// <summary>
	/// Each of the four result entries (health, attack, armor, crit, in that order) is the sum of
	/// the equipped items, the hero's base value for its level and star, and the rune bonus for the
	/// rune level.
	/// </summary>
	public int[] SumValueIndexHero(int idHero, int level, int star, int levelRune, HeroSlots heroSlot)//Hàm tra ve đúng 4 chỉ số: máu, dame, giáp, crit
	{
		int[] result = new int[4];
		int[] valueItem = new int[4]; //Tra ve gia tri chi so otor = 4 cua hero -----> máu,, dame giáp, crit---
		valueItem = GetValueIndexItem(idHero, heroSlot);
		int[] valueBasic = new int[4]; //Tra ve gia tri chi so basic cua hero ------> mau, dame, giáp crit
		// The base values are cast to int, so any fraction from HeroRecipe is truncated before
		// summing.
		valueBasic[0] = (int)HeroRecipe.Instance.getNakedHP(idHero, level, star);
		valueBasic[1] = (int)HeroRecipe.Instance.getNakedAtt(idHero, level, star);
		valueBasic[2] = (int)HeroRecipe.Instance.getNakedDef(idHero, level, star);
		valueBasic[3] = (int)HeroRecipe.Instance.getNakedCrit(idHero, level, star);
		int[] runeProperty = new int[4];
		runeProperty[0] = HeroRecipe.Instance.RuneHPValue(levelRune);
		runeProperty[1] = HeroRecipe.Instance.RuneAttValue(levelRune);
		runeProperty[2] = HeroRecipe.Instance.RuneDefValue(levelRune);
		runeProperty[3] = HeroRecipe.Instance.RuneCritValue(levelRune);
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = valueItem[i] + valueBasic[i] + runeProperty[i];
		}
		return result;
	}
	//Lấy giá trị tổng chỉ số 4 item của nổ tướng
	int[] GetValueIndexItem(int idHero, HeroSlots heroSlot) //Tra ve dung 4 chi so cua hero skin dref sai binh thuong
	{
		int[] value = new int[4];
		for (int i = 0; i < Constants.SLOT_ARRAY_LENGTH; i++) //Mỗi hero lấy value index item 4 ô -----
		{
			value [0] += heroSlot.lstItemSlots [idHero].lstSlot[i].healthItem;
            value [1] += heroSlot.lstItemSlots [idHero].lstSlot [i].damageItem;
            value [2] += heroSlot.lstItemSlots [idHero].lstSlot [i].armorItem;
			value [3] += heroSlot.lstItemSlots [idHero].lstSlot [i].critItem;
		}
		return value;
	}


	//Lấy ngẫu nhiên giá trị họi mau của nổ tướng
	public int[] GetRandomProperty(int idHero, HeroSlots _heroSlot)
	{
		int[] result = new int[8]; //Mảng result 8 giá trị tổng 4 ô của hero(5 cái ở 2 ô cuối)
		int d1 = 0;
		int d2 = 0;
		int d3 = 0;
		int d4 = 0;
		int d5 = 0;
		int d6 = 0;
		int d7 = 0;
		int d8 = 0;
        int[] vt = new int[8]; //Mảng vt 8 giá trị đại diện cho
		List<ArrayList> lstRandomSlot1 = new List<ArrayList>();
		List<ArrayList> lstRandomSlot2 = new List<ArrayList>();
		List<ArrayList> lstRandomSlot3 = new List<ArrayList>();
		List<ArrayList> lstRandomSlot4 = new List<ArrayList>();
		// Each pass i reads bonus pair i + 1 from every slot, so each list ends with six pairs in
		// order.
		for (int i = 0; i < 6; i++) //Lặp 6 lần
		{
			if (i == 0)
			{
				var arRandomSlot1 = new ArrayList();
				var arRandomSlot2 = new ArrayList();
				var arRandomSlot3 = new ArrayList();
				var arRandomSlot4 = new ArrayList();
				// Each ArrayList holds the value at [0] and the code at [1], which the tally
				// methods read in that order.
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty1);
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName1);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty1);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName1);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty1);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName1);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty1);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName1);
				lstRandomSlot1.Add(arRandomSlot1);
				lstRandomSlot2.Add(arRandomSlot2);
				lstRandomSlot3.Add(arRandomSlot3);
				lstRandomSlot4.Add(arRandomSlot4);
			}

			else if (i == 1)
			{
				var arRandomSlot1 = new ArrayList();
				var arRandomSlot2 = new ArrayList();
				var arRandomSlot3 = new ArrayList();
				var arRandomSlot4 = new ArrayList();
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty2);
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName2);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty2);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName2);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty2);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName2);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty2);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName2);
				lstRandomSlot1.Add(arRandomSlot1);
				lstRandomSlot2.Add(arRandomSlot2);
				lstRandomSlot3.Add(arRandomSlot3);
				lstRandomSlot4.Add(arRandomSlot4);
			}

			else if (i == 2)
			{
				var arRandomSlot1 = new ArrayList();
				var arRandomSlot2 = new ArrayList();
				var arRandomSlot3 = new ArrayList();
				var arRandomSlot4 = new ArrayList();
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty3);
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName3);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty3);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName3);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty3);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName3);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty3);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName3);
				lstRandomSlot1.Add(arRandomSlot1);
				lstRandomSlot2.Add(arRandomSlot2);
				lstRandomSlot3.Add(arRandomSlot3);
				lstRandomSlot4.Add(arRandomSlot4);
			}

			else if (i == 3)
			{
				var arRandomSlot1 = new ArrayList();
				var arRandomSlot2 = new ArrayList();
				var arRandomSlot3 = new ArrayList();
				var arRandomSlot4 = new ArrayList();
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty4);
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName4);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty4);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName4);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty4);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName4);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty4);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName4);
				lstRandomSlot1.Add(arRandomSlot1);
				lstRandomSlot2.Add(arRandomSlot2);
				lstRandomSlot3.Add(arRandomSlot3);
				lstRandomSlot4.Add(arRandomSlot4);
			}

			else if (i == 4)
			{
				var arRandomSlot1 = new ArrayList();
				var arRandomSlot2 = new ArrayList();
				var arRandomSlot3 = new ArrayList();
				var arRandomSlot4 = new ArrayList();
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty5);
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName5);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty5);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName5);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty5);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName5);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty5);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName5);
				lstRandomSlot1.Add(arRandomSlot1);
				lstRandomSlot2.Add(arRandomSlot2);
				lstRandomSlot3.Add(arRandomSlot3);
				lstRandomSlot4.Add(arRandomSlot4);
			}

			else if (i == 5)
			{
				var arRandomSlot1 = new ArrayList();
				var arRandomSlot2 = new ArrayList();
				var arRandomSlot3 = new ArrayList();
				var arRandomSlot4 = new ArrayList();
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty6);
				arRandomSlot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName6);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty6);
				arRandomSlot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName6);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty6);
				arRandomSlot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName6);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty6);
				arRandomSlot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName6);
				lstRandomSlot1.Add(arRandomSlot1);
				lstRandomSlot2.Add(arRandomSlot2);
				lstRandomSlot3.Add(arRandomSlot3);
				lstRandomSlot4.Add(arRandomSlot4);
			}
		}
		// The four tallies are added element by element, so equal codes from different slots
		// stack.
		vt = GetRandomPropertySlot1(lstRandomSlot1);
		d1 = vt[0];
		d2 = vt[1];
		d3 = vt[2];
		d4 = vt[3];
		d5 = vt[4];
		d6 = vt[5];
		d7 = vt[6];
		d8 = vt[7];
		vt = GetRandomPropertySlot2(lstRandomSlot2);
		d1 += vt[0];
		d2 += vt[1];
		d3 += vt[2];
		d4 += vt[3];
		d5 += vt[4];
		d6 += vt[5];
		d7 += vt[6];
		d8 += vt[7];
		vt = GetRandomPropertySlot3(lstRandomSlot3);
		d1 += vt[0];
		d2 += vt[1];
		d3 += vt[2];
		d4 += vt[3];
		d5 += vt[4];
		d6 += vt[5];
		d7 += vt[6];
		d8 += vt[7];
		vt = GetRandomPropertySlot4(lstRandomSlot4);
		d1 += vt[0];
		d2 += vt[1];
		d3 += vt[2];
		d4 += vt[3];
		d5 += vt[4];
		d6 += vt[5];
		d7 += vt[6];
		d8 += vt[7];

		result [0] = d1;
		result [1] = d2;
		result [2] = d3;
		result [3] = d4;
		result [4] = d5;
		result [5] = d6;
		result [6] = d7;
		result [7] = d8;

		return result;
	}
	/// <summary>
	/// Adds each pair's value to the total for its code, where code "1" goes to result[0] up to
	/// code "8" to result[7]. The code is matched by its text, and any other code is ignored. The
	/// (int) cast unboxes the stored value, so it must be an int.
	/// </summary>
	int[] GetRandomPropertySlot1(List<ArrayList> lstRandomSlot1)
	{
		int[] result = new int[8]; //Mảng result - tổng 4 ô của hero(2 ô đầu có 5 stats tham gia)

		//Chi so cong cua cac o chung
		int d1 = 0;
		int d2 = 0;
		int d3 = 0;
		int d4 = 0;
		int d5 = 0;
		int d6 = 0;
		int d7 = 0;
		int d8 = 0;

		//Lay tu dataManager ra xem co gia tri random la gi 
		for (int i = 0; i < lstRandomSlot1.Count; i++)
		{
			if (lstRandomSlot1[i][1].ToString() == "1")//Mau
			{
				d1 += (int)lstRandomSlot1[i][0];
			}
			else
			if (lstRandomSlot1[i][1].ToString() == "2")//Dame
			{
				d2 += (int)lstRandomSlot1[i][0];
			}
			else
			if (lstRandomSlot1[i][1].ToString() == "3")//Giap
			{
				d3 += (int)lstRandomSlot1[i][0];
			}
			else
			if (lstRandomSlot1[i][1].ToString() == "4")//Crit
			{
				d4 += (int)lstRandomSlot1[i][0];
			}
			else
			if (lstRandomSlot1[i][1].ToString() == "5")//Hoi mau
			{
				d5 += (int)lstRandomSlot1[i][0];
			}
			else
			if (lstRandomSlot1[i][1].ToString() == "6")//CD skill
			{
				d6 += (int)lstRandomSlot1[i][0];
			}
			else
			if (lstRandomSlot1[i][1].ToString() == "7")//Phan don
			{
				d7 += (int)lstRandomSlot1[i][0];
			}
			else
			if (lstRandomSlot1[i][1].ToString() == "8")//Chi mang
			{
				d8 += (int)lstRandomSlot1[i][0];
			}
		}
		result[0] = d1;
		result[1] = d2;
		result[2] = d3;
		result[3] = d4;
		result[4] = d5;
		result[5] = d6;
		result[6] = d7;
		result[7] = d8;
		return result;
	}

	/// <summary>
	/// Same tally as GetRandomPropertySlot1, applied to the second slot's pairs.
	/// </summary>
	int[] GetRandomPropertySlot2(List<ArrayList> lstRandomSlot2)
	{
		int[] result = new int[8];
		int d1 = 0;
		int d2 = 0;
		int d3 = 0;
		int d4 = 0;
		int d5 = 0;
		int d6 = 0;
		int d7 = 0;
		int d8 = 0;

		for (int i = 0; i < lstRandomSlot2.Count; i++)
		{
			if (lstRandomSlot2[i][1].ToString() == "1")
			{
				d1 += (int)lstRandomSlot2[i][0];
			}
			else
			if (lstRandomSlot2[i][1].ToString() == "2")
			{
				d2 += (int)lstRandomSlot2[i][0];
			}
			else
			if (lstRandomSlot2[i][1].ToString() == "3")
			{
				d3 += (int)lstRandomSlot2[i][0];
			}
			else
			if (lstRandomSlot2[i][1].ToString() == "4")
			{
				d4 += (int)lstRandomSlot2[i][0];
			}
			else
			if (lstRandomSlot2[i][1].ToString() == "5")
			{
				d5 += (int)lstRandomSlot2[i][0];
			}
			else
			if (lstRandomSlot2[i][1].ToString() == "6")
			{
				d6 += (int)lstRandomSlot2[i][0];
			}
			else
			if (lstRandomSlot2[i][1].ToString() == "7")
			{
				d7 += (int)lstRandomSlot2[i][0];
			}
			else
			if (lstRandomSlot2[i][1].ToString() == "8")
			{
				d8 += (int)lstRandomSlot2[i][0];
			}
		}
		result[0] = d1;
		result[1] = d2;
		result[2] = d3;
		result[3] = d4;
		result[4] = d5;
		result[5] = d6;
		result[6] = d7;
		result[7] = d8;
		return result;
	}

	/// <summary>
	/// Same tally as GetRandomPropertySlot1, applied to the third slot's pairs.
	/// </summary>
	int[] GetRandomPropertySlot3(List<ArrayList> lstRandomSlot3)
	{
		int[] result = new int[8];
		int d1 = 0;
		int d2 = 0;
		int d3 = 0;
		int d4 = 0;
		int d5 = 0;
		int d6 = 0;
		int d7 = 0;
		int d8 = 0;

		for (int i = 0; i < lstRandomSlot3.Count; i++)
		{
			if (lstRandomSlot3[i][1].ToString() == "1")
			{
				d1 += (int)lstRandomSlot3[i][0];
			}
			else
			if (lstRandomSlot3[i][1].ToString() == "2")
			{
				d2 += (int)lstRandomSlot3[i][0];
			}
			else
			if (lstRandomSlot3[i][1].ToString() == "3")
			{
				d3 += (int)lstRandomSlot3[i][0];
			}
			else
			if (lstRandomSlot3[i][1].ToString() == "4")
			{
				d4 += (int)lstRandomSlot3[i][0];
			}
			else
			if (lstRandomSlot3[i][1].ToString() == "5")
			{
				d5 += (int)lstRandomSlot3[i][0];
			}
			else
			if (lstRandomSlot3[i][1].ToString() == "6")
			{
				d6 += (int)lstRandomSlot3[i][0];
			}
			else
			if (lstRandomSlot3[i][1].ToString() == "7")
			{
				d7 += (int)lstRandomSlot3[i][0];
			}
			else
			if (lstRandomSlot3[i][1].ToString() == "8")
			{
				d8 += (int)lstRandomSlot3[i][0];
			}
		}
		result[0] = d1;
		result[1] = d2;
		result[2] = d3;
		result[3] = d4;
		result[4] = d5;
		result[5] = d6;
		result[6] = d7;
		result[7] = d8;
		return result;
	}
	/// <summary>
	/// Same tally as GetRandomPropertySlot1, applied to the fourth slot's pairs.
	/// </summary>
	int[] GetRandomPropertySlot4(List<ArrayList> lstRandomSlot4)
	{
		int[] result = new int[8];
		int d1 = 0;
		int d2 = 0;
		int d3 = 0;
		int d4 = 0;
		int d5 = 0;
		int d6 = 0;
		int d7 = 0;
		int d8 = 0;

		for (int i = 0; i < lstRandomSlot4.Count; i++)
		{
			if (lstRandomSlot4[i][1].ToString() == "1")
			{
				d1 += (int)lstRandomSlot4[i][0];
			}
			else
			if (lstRandomSlot4[i][1].ToString() == "2")
			{
				d2 += (int)lstRandomSlot4[i][0];
			}
			else
			if (lstRandomSlot4[i][1].ToString() == "3")
			{
				d3 += (int)lstRandomSlot4[i][0];
			}
			else
			if (lstRandomSlot4[i][1].ToString() == "4")
			{
				d4 += (int)lstRandomSlot4[i][0];
			}
			else
			if (lstRandomSlot4[i][1].ToString() == "5")
			{
				d5 += (int)lstRandomSlot4[i][0];
			}
			else
			if (lstRandomSlot4[i][1].ToString() == "6")
			{
				d6 += (int)lstRandomSlot4[i][0];
			}
			else
			if (lstRandomSlot4[i][1].ToString() == "7")
			{
				d7 += (int)lstRandomSlot4[i][0];
			}
			else
			if (lstRandomSlot4[i][1].ToString() == "8")
			{
				d8 += (int)lstRandomSlot4[i][0];
			}
		}
		result[0] = d1;
		result[1] = d2;
		result[2] = d3;
		result[3] = d4;
		result[4] = d5;
		result[5] = d6;
		result[6] = d7;
		result[7] = d8;
		return result;
	}
    #endregion
}
