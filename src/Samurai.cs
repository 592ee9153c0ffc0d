/*
 * Drives a melee enemy with three attacks chosen by numberAttack. redBox opens when an attack
 * starts and closes when attack1, attack2 or attack3 completes; for attack3, DelayAttack reopens
 * it at set times during the animation. Hit-type events are passed after 0.05 seconds to every
 * GameObject in _UIGame.lstPlayerSetEnemyBeHitType, and that list is then cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Samurai : EnemyControl
{
    public BoxCollider2D redBox;
    public BoxCollider2D hitTypeBox;
    public override void EnemyAttack()
    {
      
        base.EnemyAttack();

        // Opened on every call, even when numberAttack is outside 1..3.
        redBox.enabled = true;
        if (numberAttack == 1)
        {
            SetAnim(attack1, false);

        }
        else if (numberAttack == 2)
        {
            SetAnim(attack2, false);

        }
        else if (numberAttack == 3)
        {
            SetAnim(attack3, false);
            // Only attack3 starts the timed reopening of the box.
            StartCoroutine(DelayAttack());
        }
    }


    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);

        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3)
        {
           
            isAttacking = false;
            isSetDistanceAttack = false;
            // DelayAttack turns the box back on only while attack3 still plays.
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
    /// With an empty list the box is only closed; otherwise each listed object gets GetHitEnemy
    /// once before the list is cleared.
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

    /// <summary>
    /// The checks run 0.9333 s and 1.1666 s (0.9333 + 0.2333) after attack3 starts.
    /// </summary>
    IEnumerator DelayAttack()
    {
        yield return new WaitForSeconds(0.9333f);
        if (anim.AnimationName == attack3)
            redBox.enabled = true;
        yield return new WaitForSeconds(0.2333f);
        if (anim.AnimationName == attack3)
            redBox.enabled = true;
    }
}
