/*
 * Drives an enemy that both shoots and uses hit boxes. EnemyAttack enables redBox and picks an
 * animation, a Spine "EnemyBullet" event spawns one bullet, and AnimComplete disables redBox and
 * clears the attack flags. A hit-type event opens hitTypeBox. After 0.05 seconds, each GameObject
 * listed in _UIGame.lstPlayerSetEnemyBeHitType receives GetHitEnemy with the event's integer, and
 * then the list is emptied and the box closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clown : EnemyControl
{
    public BoxCollider2D redBox;
    public BoxCollider2D hitTypeBox;
    public GameObject bullet;
    public Transform bulletPoint;
    public float posX;
    public override void EnemyAttack()
    {
        base.EnemyAttack();

        // Enabled before the branch test, so the box is on even when no animation is chosen.
        redBox.enabled = true;
        // CurrentIndex2 takes priority, and a value of 2 plays attack4. Otherwise numberAttack 1,
        // 2 and 3 play attack1, attack2 and attack4; attack3 is never played here.
        if (CurrentIndex2 == 1)
        {
            SetAnim(attack1, false);

        }
        else if (CurrentIndex2 == 2)
        {
            SetAnim(attack4, false);

        }
        else if (numberAttack == 1)
        {
            SetAnim(attack1, false);

        }
        else if (numberAttack == 2)
        {
            SetAnim(attack2, false);

        }
        else if (numberAttack == 3)
        {
            SetAnim(attack4, false);

        }
    }
    
    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2|| entry.Animation.Name == attack4)
        {
           
            isAttacking = false;
            isSetDistanceAttack = false;
            redBox.enabled = false;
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

        // One prefab serves every attack. When flipped, the muzzle sits posX to the left of the
        // enemy and the bullet fires along -x; otherwise the muzzle is to the right and the bullet
        // fires along +x.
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
    /// An empty list only closes the box. The list is cleared after dispatch, so each listed object
    /// gets this hit once, and a second delayed call still pending finds the list already empty.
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
