/*
 * Drives a melee enemy with three attacks chosen by numberAttack 1 to 3. redBox is on from
 * EnemyAttack until any of the three animations completes, and the attack flags are cleared at
 * that point. A hit-type event opens hitTypeBox and waits 0.05 seconds. It then calls GetHitEnemy
 * with the event's integer on every GameObject in _UIGame.lstPlayerSetEnemyBeHitType and empties
 * that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Devil : EnemyControl
{
    public BoxCollider2D redBox;
    public BoxCollider2D hitTypeBox;

    public override void EnemyAttack()
    {
       
        base.EnemyAttack();

        // Set before the check, so a numberAttack outside 1..3 leaves the box on with no animation
        // started.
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
    /// The box is closed on both paths; with an empty list, closing it is all that happens.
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
