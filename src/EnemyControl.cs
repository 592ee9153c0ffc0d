/*
 * Runs one enemy: Start hooks Spine animation callbacks, spawns an entry effect and loads
 * level-scaled stats from EnemyRecipe. Each frame it targets the nearest trooper, then waits out
 * an attack cooldown, walks into a chosen attack range, or calls the virtual EnemyAttack, and
 * finally clamps x. GetHitPlayer starts knockback animations and SetHealth updates the bars and
 * floating damage text, paying out drops and experience on death. Animation-complete callbacks end
 * knockback and destroy the object after the die animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class EnemyControl : MonoBehaviour
{
	/// <summary>
	/// ID minus one is the row passed to EnemyRecipe, so IDs start at 1.
	/// </summary>
	[Header("Index")]
	public int ID = 1;

	/// <summary>
	/// Index selects the spawn effect, which collider is disabled on death, and, minus one, the
	/// death sound.
	/// </summary>
	public int Index;

	/// <summary>
	/// Number of attacks RandomDistanceAttack picks from: 1, 2 or 3; other values leave the
	/// previous range and attack number.
	/// </summary>
	public int CurrentIndex = 1;
	/// <summary>
	/// 0 picks a random attack through RandomDistanceAttack, 1 and 2 fix attack 1 or 2; any other
	/// value keeps the previous range.
	/// </summary>
	[Header("Index2")]
	public int CurrentIndex2 = 0;

	/// <summary>
	/// When true GetHitPlayer ignores every hit, while SetHealth still applies damage.
	/// </summary>
	public bool isNotHurt;

	protected UIGamePlayController _UIGame;

	private GameManager _Game;


	public SkeletonAnimation anim;

	protected string move = "yidong";

	protected string stand = "daiji";

	protected string attack1 = "gongji1";

	protected string attack2 = "gongji2";

	protected string attack3 = "gongji3";

	protected string attack4 = "gongji4";

    protected string hatTungNhe = "jifei";

	protected string hatTungManh = "fukong";

	protected string hurt = "jitui";

	protected string standUp = "qishen";

	protected string die = "siwang";
	
	[Header("Info")]
	private int enemyDropGold;

	private int goldNumber;

	private int enemyDropDiamond;

	private float enemyExp;

	[HideInInspector]
	public int idItem;
	
	[Header("Move")]
	public float speed = 2f;

	[HideInInspector]
	public float minclampX = -100f;

	[HideInInspector]
	public float maxClampX = 100f;

	[HideInInspector]
	public float minDistanceAttack = 1.5f;
	
	public float distanceAttack1 = 2f;

	public float distanceAttack2 = 3f;

	public float distanceAttack3 = 4f;

	[Header("head")]
	public GameObject target;

	
	private bool isDie;
	
	/// <summary>
	/// isAttack means approach and strike once the cooldown ends; isAttacking, set by EnemyAttack,
	/// stops the cooldown and blocks knockback until cleared.
	/// </summary>
	[Header("Attack")]
	public bool isAttack;

	public bool isAttacking;

	/// <summary>
	/// While true the attack range is not chosen again.
	/// </summary>
	protected bool isSetDistanceAttack;

	protected int numberAttack;

	/// <summary>
	/// Seconds before isAttack is set; EnemyAttack refills it from maxCoolDownTimeAttack, and
	/// recovery from hurt or a fall sets it to 1.
	/// </summary>
	protected float coolDownTimeAttack = 1.4f;

	public float maxCoolDownTimeAttack = 1.4f;

	public float damageEnemy;

    [Header("Health")]
    public Image healthBarImage;

    public Image healthEffectImage;

    public float healthNow;

    private float maxHealthEnemy;

    public float armorEnemy;

    private Tween hpBar1tween;

    private Tween hpbar2tween;

	[Header("Hurt")]
	protected bool isHurt;

	protected bool isFall;

	/// <summary>
	/// Min and max knockback distances in world units; the pushes last 0.5 s for hurt, 1.5 s for
	/// hatTungManh and 1 s for hatTungNhe.
	/// </summary>
	private float[] hurtValue = new float[]
    {
        0.5f,
        0.7f
    };

	private float[] hatTungNheValue = new float[]
    {
        2.8f,
        3f
    };

	private float[] hatTungManhValue = new float[]
    {
        3.8f,
        4f
    };

	private void Start()
	{
		_UIGame = FindObjectOfType<UIGamePlayController>();
		_Game = FindObjectOfType<GameManager>();
        StartAnim();
        SpawnEnemyEffect();
        GetData();
        AudioManager.Instance.PlayAudioEnemyOut();
	}

    /// <summary>
    /// Levels 66 and 67 scale the enemy by the sum of player levels instead of EnemyLevel, and any
    /// tutorial forces level 1. Health is also copied into GameManager's maxHpEnemy and curHpEnemy,
    /// so the latest enemy to spawn sets them.
    /// </summary>
    private void GetData()
    {
        int lvGame =0;
        if(GameManager.Instance.LevelIndex==66 || GameManager.Instance.LevelIndex==67)
        {
            lvGame = _Game.sumLevelPlayer;
        }
        else
        {
            lvGame = _Game.EnemyLevel;
        }
        if(TutorialIndex.Instance.isTut)
        {
            lvGame=1;
        }
        int enemyID = ID - 1;
		damageEnemy = EnemyRecipe.Instance.getNakedAtt(enemyID, lvGame);
		healthNow = EnemyRecipe.Instance.getNakedHP(enemyID, lvGame);
		armorEnemy = EnemyRecipe.Instance.getNakedDef(enemyID, lvGame);
		enemyExp = EnemyRecipe.Instance.getNpcDropExp(enemyID, lvGame);
		enemyDropGold = EnemyRecipe.Instance.getNpcDropGold(enemyID, lvGame);
		goldNumber = EnemyRecipe.Instance.getNpcDropGoldNum(enemyID, lvGame);
		enemyDropDiamond = EnemyRecipe.Instance.getNpcDropDiamond(enemyID, lvGame);
        _Game.maxHpEnemy = healthNow;
        _Game.curHpEnemy = healthNow;
    }

	private void StartAnim()
	{
		// These callbacks drive knockback recovery, death cleanup, Move_X steps and the
		// overridable hit hook.
		anim.state.Complete += AnimComplete;
		anim.state.Event += OnEvent;
	}
	
	private void EndAnim()
	{
		anim.state.Complete -= AnimComplete;
		anim.state.Event -= OnEvent;
	}

	/// <summary>
	/// Linear scan for the nearest trooper by 2D distance; a tie keeps the earlier entry because
	/// the comparison is strict. An empty list clears the target, so Update plays the idle
	/// animation.
	/// </summary>
	private void UpdateTarget()
	{
		if (_UIGame.lstTrooper.Count > 0)
		{
			var closestDistance = float.PositiveInfinity;
			GameObject closeTarget = null;
			for (int i = 0; i < _UIGame.lstTrooper.Count; ++i)
			{
				var distance = Vector2.Distance(transform.position, _UIGame.lstTrooper[i].transform.position);
				if (distance < closestDistance)
				{
					closestDistance = distance;
					closeTarget = _UIGame.lstTrooper[i];
				}
			}
			if (closeTarget != null)
			{
				target = closeTarget;
			}
		}
		else
		{
			target = null;
		}
	}

	public virtual void Update()
	{
		UpdateTarget();
		if (target != null)
		{
			EnemyMove();
		}
		else
		{
			SetAnim(stand, true);
		}
		EnemyClampX();
	}

	private void EnemyMove()
	{
		if (!isFall && !isHurt && !isDie)
		{
			if (isAttack)
			{
				SetFace(target.transform.position - transform.position);
				if (!isSetDistanceAttack)
				{
					isSetDistanceAttack = true;
					if(CurrentIndex2 == 0)
					{
						RandomDistanceAttack();
					}
					else if(CurrentIndex2 == 1)
					{
						SetDistanceAttack1();
					}
					else if(CurrentIndex2 == 2)
					{
						SetDistanceAttack2();
					}
				}
				
				var distanceBetween = Vector2.Distance(transform.position, target.transform.position);
				
				// Example: with distanceAttack2 (3) chosen and the target 5 units away, the enemy
				// moves speed*deltaTime toward it each frame until within 3, then attacks.
				if (distanceBetween > minDistanceAttack)
				{
					Vector2 direction = target.transform.position - transform.position;
					var normalizeDir = direction.normalized;
					transform.Translate(normalizeDir * speed * Time.deltaTime);
					SetAnim(move, true);

				}
				else
				{
					EnemyAttack();
				}
			}
			else
			{
				if (!isAttacking)
				{
					SetAnim(stand, true);
					CountDownAttack();
				}
			}
		}
	}

	private void SetFace(Vector2 dir)
	{
		if (dir.x > 0)
		{
			anim.skeleton.FlipX = false;
		}

		if (dir.x < 0)
		{
			anim.skeleton.FlipX = true;
		}
	}

	private void EnemyClampX()
	{
		transform.position = new Vector2(Mathf.Clamp(transform.position.x, minclampX, maxClampX), transform.position.y);
	}

	/// <summary>
	/// Ignores requests once dead or when the animation already plays, and while attack1 or attack2
	/// plays it will not switch to the other of those two; any other animation may cut in.
	/// </summary>
	public void SetAnim(string name, bool loop)
	{
		if (!isDie)
		{
			if (anim.AnimationName != name)
			{
				if (anim.AnimationName == attack1 || anim.AnimationName == attack2)
				{
					if (name != attack1 && name != attack2)
					{
						anim.state.SetAnimation(0, name, loop);
					}
				}
				else
				{
					anim.state.SetAnimation(0, name, loop);
				}
			}
		}
	}

	/// <summary>
	/// hatTungNhe waits 0.5 to 0.7 s and hatTungManh 1 to 1.2 s before standUp plays, through
	/// DelayStandUp.
	/// </summary>
	public virtual void AnimComplete(TrackEntry entry)
	{
		if (entry.Animation.Name == hatTungNhe)
		{
			StartCoroutine(DelayStandUp(3));
		}
		else if (entry.Animation.Name == hatTungManh)
		{
			StartCoroutine(DelayStandUp(2));
		}
		else if (entry.Animation.Name == standUp)
		{
			// Recovery clears every state flag and allows the next attack after a fixed 1 s,
			// whatever maxCoolDownTimeAttack is.
			SetAnim(stand, true);
			isFall = false;
			isHurt = false;
			isAttack = false;
			isAttacking = false;
			coolDownTimeAttack = 1f;
		}
		else if (entry.Animation.Name == hurt)
		{
			SetAnim(stand, true);
			isFall = false;
			isHurt = false;
			isAttack = false;
			isAttacking = false;
			coolDownTimeAttack = 1f;
		}
		else if (entry.Animation.Name == die)
		{
			// Destroying only on completion lets the die animation play out; SetHealth has already
			// removed the enemy from lstEnemy.
			Destroy(gameObject);
		}
	}

	public virtual void OnEvent(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.Name == "Move_X")
		{
			MoveX(e);
		}
		else if (e.Data.Name == "EnemyBeHitType")
		{
			EnemyBeHitType(e);
		}
	}
	
	/// <summary>
	/// The event's Int is in hundredths of a unit, applied over 0.03 s in the facing direction: 50
	/// moves 0.5 units left when flipped.
	/// </summary>
	private void MoveX(Spine.Event e)
	{
		int distanceMove = e.Int;
		if (anim.skeleton.FlipX)
		{
			transform.DOMoveX(transform.position.x - distanceMove / 100f, 0.03f).SetEase(Ease.Linear);
		}
		else
		{
			transform.DOMoveX(transform.position.x + distanceMove / 100f, 0.03f).SetEase(Ease.Linear);
		}
	}

	public virtual void EnemyBeHitType(Spine.Event e)
	{
	}
	
	private void CountDownAttack()
	{
		if (coolDownTimeAttack > 0)
		{
			coolDownTimeAttack -= Time.deltaTime;
		}
		else
		{
			isAttack = true;
		}
	}

	private void RandomDistanceAttack()
	{
		if (CurrentIndex == 1)
		{
            minDistanceAttack = distanceAttack1;
            numberAttack = 1;
		}
		else if(CurrentIndex == 2)
		{
			var rdAtt = UnityEngine.Random.Range(0, 2);

			if(rdAtt == 0)
            {
				minDistanceAttack = distanceAttack1;
				numberAttack = 1;
			}
			else if(rdAtt == 1)
            {
				minDistanceAttack = distanceAttack2;
				numberAttack = 2;
			}
		}
		else if (CurrentIndex == 3)
		{
			var rdAtt = UnityEngine.Random.Range(0, 3);

			if(rdAtt == 0)
            {
				minDistanceAttack = distanceAttack1;
				numberAttack = 1;
			}
			else if(rdAtt == 1)
            {
				minDistanceAttack = distanceAttack2;
				numberAttack = 2;
			}
			else if(rdAtt == 2)
            {
				minDistanceAttack = distanceAttack3;
				numberAttack = 3;
			}
		}
	}

	private void SetDistanceAttack1()
    {
		minDistanceAttack = distanceAttack1;
		numberAttack = 1;
	}

	private void SetDistanceAttack2()
    {
		minDistanceAttack = distanceAttack2;
		numberAttack = 2;
	}

	/// <summary>
	/// Restarts the cooldown and switches from approaching to attacking; being virtual, derived
	/// enemies can add the strike itself.
	/// </summary>
	public virtual void EnemyAttack()
	{
        coolDownTimeAttack = maxCoolDownTimeAttack;
		isAttack = false;
		isAttacking = true;
	}

	//set damage
	public void SetDame(GameObject player)
	{
        // Deals this enemy's damage through the player's PlayerControl, passing this object as the
        // source, then plays the player's hit animation.
        player.GetComponent<PlayerControl>().SetHealth(damageEnemy, gameObject, 1);
		player.GetComponent<PlayerControl>().SetAnimHit();
	}

    public void SetHealth(float damagePlayer, int isCrit)
    {
        damagePlayer = Mathf.Round(damagePlayer);
        if (!isDie)
        {
            // Finishing the old tweens first snaps the bars to their last target so max HP and
            // the new hit start from a settled fill.
            if (hpBar1tween != null)
            {
                hpBar1tween.Complete();
            }
            if (hpbar2tween != null)
            {
                hpbar2tween.Complete();
            }
            // Max health comes from the current fill: 300 health at fill 0.6 gives 500, and a 100
            // hit then moves both bars toward 200/500 = 0.4, the front in 0.5 s and the effect bar
            // in 1 s.
            maxHealthEnemy = healthNow / healthBarImage.fillAmount;
            healthNow -= damagePlayer;
            _Game.curHpEnemy = healthNow;
            hpBar1tween = healthBarImage.DOFillAmount(healthNow / maxHealthEnemy, 0.5f);
            hpbar2tween = healthEffectImage.DOFillAmount(healthNow / maxHealthEnemy, 1f);
            if (isCrit == 1)
            {
                float rdPosX = UnityEngine.Random.Range(-0.5f, 0.5f);
                // The text spawns 2.5 units up at a random x offset of -0.5 to 0.5, follows the
                // enemy for 0.5 s, and is destroyed after 1.5 s.
                GameObject temp = Instantiate(_UIGame.flyHealth, new Vector2(transform.position.x + rdPosX, transform.position.y + 2.5f), Quaternion.identity);
                temp.GetComponent<MeshRenderer>().sortingOrder = 20;
                temp.transform.SetParent(this.transform);
                temp.GetComponent<TextMesh>().text = damagePlayer.ToString();
                StartCoroutine(DelayFlyHealth(temp, rdPosX));
                Destroy(temp, 1.5f);
            }
            else
            {
                float rdPosX = UnityEngine.Random.Range(-0.5f, 0.5f);
                GameObject temp = Instantiate(_UIGame.flyHealthCrit, new Vector2(transform.position.x + rdPosX, transform.position.y + 2.5f), Quaternion.identity);
                temp.GetComponent<MeshRenderer>().sortingOrder = 20;
                temp.transform.SetParent(this.transform);
                temp.GetComponent<TextMesh>().text = damagePlayer.ToString();
                temp.GetComponent<TextMesh>().font = _UIGame.critFont;
                StartCoroutine(DelayFlyHealthCrit(temp, rdPosX));
                Destroy(temp, 1.5f);
            }

            // Removal from lstEnemy happens at once, so the enemy leaves that list while its die
            // animation still plays.
            if (healthNow <= 0)
            {
                _UIGame.lstEnemy.Remove(this.gameObject);
                // SetAnim must run before isDie is set, because SetAnim ignores every request once
                // isDie is true.
                SetAnim(die, false);
                isDie = true;
                DieEnemyEffect();
                DropGold();
                DropDiamond();
                SendExp();
                DropItem();

                if(Index==4 || Index==6)
                {
                    GetComponent<EdgeCollider2D>().enabled = false;
                }
                else
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                }

                AudioManager.Instance.PlayEnemyAudioDie(Index-1);
            }
        }
    }

    /// <summary>
    /// After 0.5 s the text is detached and drifts 0.1 to 0.7 units further out on its spawn side
    /// while rising 1 to 1.5 units over 0.5 s.
    /// </summary>
    IEnumerator DelayFlyHealth(GameObject temp, float rdPos)
    {
        yield return new WaitForSeconds(0.5f);

        temp.transform.parent = null;
        float driftX = 0;
        
        if (rdPos > 0)
        {
            driftX = UnityEngine.Random.Range(0.1f, 0.7f);
        }
        else
        {
            driftX = UnityEngine.Random.Range(-0.1f, -0.7f);
        }
        
        temp.transform.DOMove(new Vector2(temp.transform.position.x + driftX, temp.transform.position.y + UnityEngine.Random.Range(1, 1.5f)), 0.5f).SetEase(Ease.Linear);
    }

    IEnumerator DelayFlyHealthCrit(GameObject temp, float rdPos)
    {
        yield return new WaitForSeconds(0.5f);

        temp.transform.parent = null;
        float driftX = 0;

        if (rdPos > 0)
        {
            driftX = UnityEngine.Random.Range(0.1f, 0.7f);
        }
        else
        {
            driftX = UnityEngine.Random.Range(-0.1f, -0.7f);
        }

        temp.transform.DOMove(new Vector2(temp.transform.position.x + driftX, temp.transform.position.y + UnityEngine.Random.Range(1, 1.5f)), 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Hit type 0 gives a short hurt push, 2 a long hatTungManh push, 3 a hatTungNhe push; other
    /// values do nothing. Enemies that are attacking or already falling are not knocked back. The
    /// enemy turns to face the player and slides the way the player faces: an unflipped player
    /// pushes it toward +x.
    /// </summary>
    public void GetHitPlayer(int beHitTypeValue, GameObject player)
	{
		if (!isNotHurt)
		{
			if (!isAttacking)
			{
                // bi beHitType
				if (beHitTypeValue == 0)
				{
					if (!isFall)
					{
						isHurt = true;
						SetAnim(hurt, false);

						if (!player.transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
						{
							anim.skeleton.FlipX = true;
							transform.DOMoveX(transform.position.x + UnityEngine.Random.Range(hurtValue[0], hurtValue[1]), 0.5f).SetEase(Ease.Linear);
						}
						else
						{
							anim.skeleton.FlipX = false;
							transform.DOMoveX(transform.position.x - UnityEngine.Random.Range(hurtValue[0], hurtValue[1]), 0.5f).SetEase(Ease.Linear);
						}
					}
				}
				else if (beHitTypeValue == 2)
				{
					if (!isFall)
					{
						isFall = true;
						SetAnim(hatTungManh, false);

						if (!player.transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
						{
							anim.skeleton.FlipX = true;
							transform.DOMoveX(transform.position.x + UnityEngine.Random.Range(hatTungManhValue[0], hatTungManhValue[1]), 1.5f).SetEase(Ease.Linear);
						}
						else
						{
							anim.skeleton.FlipX = false;
							transform.DOMoveX(transform.position.x - UnityEngine.Random.Range(hatTungManhValue[0], hatTungManhValue[1]), 1.5f).SetEase(Ease.Linear);
						}
					}
				}
				else if (beHitTypeValue == 3)
				{
					if (!isFall)
					{
						isFall = true;
						SetAnim(hatTungNhe, false);

						if (!player.transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
						{
							anim.skeleton.FlipX = true;
							transform.DOMoveX(transform.position.x + UnityEngine.Random.Range(hatTungNheValue[0], hatTungNheValue[1]), 1f).SetEase(Ease.Linear);
						}
						else
						{
							anim.skeleton.FlipX = false;
							transform.DOMoveX(transform.position.x - UnityEngine.Random.Range(hatTungNheValue[0], hatTungNheValue[1]), 1f).SetEase(Ease.Linear);
						}
					}
				}
			}
		}
	}
    
	/// <summary>
	/// Values other than 2 or 3 end without playing standUp.
	/// </summary>
	IEnumerator DelayStandUp(int value)
	{
		if (value == 2)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 1.2f));
			SetAnim(standUp, false);
		}
		else if (value == 3)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 0.7f));
			SetAnim(standUp, false);
		}
	}
    
    //Spawn
    private void SpawnEnemyEffect()
    {
        // Index 13 to 34 uses the second spawn effect, every other Index the first; the effect
        // lasts 0.4 s.
        if (Index >= 13 && Index <= 34)
        {
            GameObject temp = Instantiate(_UIGame.spawnEnemyEffect[1], transform.position, Quaternion.identity);
            Destroy(temp, 0.4f);
        }
        else
        {
			GameObject temp = Instantiate(_UIGame.spawnEnemyEffect[0], transform.position, Quaternion.identity);
            Destroy(temp, 0.4f);
        }
    }

    private void DieEnemyEffect()
    {
        GameObject temp = Instantiate(_UIGame.dieEnemyEffect, transform.position, Quaternion.identity);
        Destroy(temp, 0.333f);
    }

    private void DropGold()
    {
        // Each of goldNumber pickups carries the full enemyDropGold; nothing drops if either is
        // zero.
        if (enemyDropGold != 0 && goldNumber != 0)
        {
            for (int i = 0; i < goldNumber; i++)
            {
                GameObject temp = Instantiate(_Game.goldPrefabs, transform.position, Quaternion.identity);
                temp.GetComponent<GoldControl>().enemyDropGold = enemyDropGold;
            }
        }
    }

    private void DropDiamond()
    {
        if (enemyDropDiamond != 0)
        {
            GameObject temp = Instantiate(_Game.diamondPrefabs, transform.position, Quaternion.identity);
            temp.GetComponent<DiamondControl>().enemyDropDiamond = enemyDropDiamond;
        }
    }

    /// <summary>
    /// Every trooper in the list receives the full experience value, not a share.
    /// </summary>
    private void SendExp()
    {
        if (_UIGame.lstTrooper.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstTrooper.Count; i++)
            {
                _UIGame.lstTrooper[i].GetComponent<PlayerControl>().GetExp(enemyExp);
            }
        }
    }

    private void DropItem()
    {
        // idItem 0 means no drop; otherwise idItem-1 indexes SpriteControl.itemSprites.
        if (idItem != 0)
        {
            GameObject temp = Instantiate(_Game.itemPrefabs, transform.position, Quaternion.identity);
            temp.GetComponent<DropItemControl>().idItem = idItem;
            temp.GetComponent<SpriteRenderer>().sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        }
    }
}
