/*
 * Drives a melee enemy whose numberAttack of 1, 2 or 3 plays attack1, attack2 or attack3. redBox
 * stays enabled from the start of an attack until one of those animations completes, and the
 * attack flags are reset at the same moment. EnemyBeHitType opens hitTypeBox, and 0.05 seconds
 * later it passes the event's integer and this GameObject to GetHitEnemy on each entry of
 * _UIGame.lstPlayerSetEnemyBeHitType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Long : EnemyControl
{
    public BoxCollider2D redBox;
    public BoxCollider2D hitTypeBox;

    public override void EnemyAttack()
    {
       
        base.EnemyAttack();

        // Turned on before numberAttack is checked, so an out-of-range value leaves it on without
        // an animation.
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

        }
    }
    
    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);

        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3)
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
    /// Each listed object is hit once and the list is then cleared; in both branches hitTypeBox
    /// ends disabled.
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
}
