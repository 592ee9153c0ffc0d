/*
 * Drives an enemy with three attacks chosen by numberAttack, combining a hit box and a bullet.
 * EnemyAttack opens redBox, AnimComplete closes it and clears the attack flags, and for attack3
 * DelayAttack reopens it on a timer. A Spine event named "EnemyBullet" spawns one bullet prefab.
 * Hit-type events reach every GameObject in _UIGame.lstPlayerSetEnemyBeHitType after 0.05 seconds,
 * and then that list is emptied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Succubus : EnemyControl
{
    public BoxCollider2D redBox;
    public BoxCollider2D hitTypeBox;
    public GameObject bullet;
    public Transform bulletPoint;
    public float posX;
    public override void EnemyAttack()
    {
        base.EnemyAttack();

        // Opened even when numberAttack is outside 1..3 and no animation starts.
        redBox.enabled = true;
        if (numberAttack == 1)
        {
            SetAnim(attack1, false);
           
        }else if (numberAttack == 2)
        {
            SetAnim(attack2, false);
            
        }
        else if(numberAttack == 3)
        {
            SetAnim(attack3, false);
            StartCoroutine(DelayAttack());
        }
    }


    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2|| entry.Animation.Name == attack3)
        {
         
            isAttacking = false;
            isSetDistanceAttack = false;
            redBox.enabled = false;
        }
    }
    public override void EnemyBeHitType(Spine.Event e)
    {
        base.EnemyBeHitType(e);
        hitTypeBox.enabled = true;
        StartCoroutine(DelaySetEnemyBeHitType(e.Int));
    }

    IEnumerator DelaySetEnemyBeHitType(int beHitTypeValue)
    {
        yield return new WaitForSeconds(0.05f);

        SetEnemyBeHitType(beHitTypeValue);
       
    }

    /// <summary>
    /// Both paths close hitTypeBox; only a non-empty list is dispatched and then cleared.
    /// </summary>
    private void SetEnemyBeHitType(int beHitTypeValue)
    {
        if (_UIGame.lstPlayerSetEnemyBeHitType.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstPlayerSetEnemyBeHitType.Count; i++)
            {
                _UIGame.lstPlayerSetEnemyBeHitType[i].GetComponent<PlayerControl>().GetHitEnemy(beHitTypeValue, gameObject);
            }


            _UIGame.lstPlayerSetEnemyBeHitType.Clear();
            hitTypeBox.enabled = false;
        }
        else
        {
            hitTypeBox.enabled = false;
        }
            
    }
    

    public override void OnEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);
        if (e.Data.Name == "EnemyBullet")
        {
            SpawnBullet();
        }
    }

    /// <summary>
    /// The muzzle moves posX to the facing side at its own height; for example, x 4 and posX 1 give
    /// 3 when flipped and 5 otherwise. The bullet flies the same way, and Unity destroys it 3
    /// seconds later.
    /// </summary>
    private void SpawnBullet()
    {
        if (anim.skeleton.FlipX)
        {
            bulletPoint.position = new Vector2(transform.position.x - posX, bulletPoint.position.y);
        }
        else
        {
            bulletPoint.position = new Vector2(transform.position.x + posX, bulletPoint.position.y);
        }

        var newBullet = Instantiate(bullet, new Vector2(bulletPoint.position.x, bulletPoint.position.y), Quaternion.identity);
        if (anim.skeleton.FlipX)
        {
            newBullet.GetComponent<BulletControl>().SetDir(new Vector2(-1f, 0f), damageEnemy, gameObject);
        }
        else
        {
            newBullet.GetComponent<BulletControl>().SetDir(new Vector2(1f, 0f), damageEnemy, gameObject);
        }
        Destroy(newBullet, 3f);
      
    }

    /// <summary>
    /// Opens redBox at 1 s and again at 2.2333 s after attack3 starts, without checking which
    /// animation is playing at those moments.
    /// </summary>
    IEnumerator DelayAttack()
    {
        yield return new WaitForSeconds(1f);
        redBox.enabled = true;
        yield return new WaitForSeconds(1.2333f);
        redBox.enabled = true;
    }
}
