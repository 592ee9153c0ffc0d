/*
 * Drives a ranged enemy with two attacks, and each attack fires its own bullet prefab. EnemyAttack
 * picks the animation. A Spine event named "EnemyBullet" inside that animation makes OnEvent spawn
 * the bullet, and AnimComplete clears the attack flags when the animation ends. A CurrentIndex2 of
 * 1 or 2 overrides numberAttack when the animation is chosen, but the bullet prefab is always
 * chosen by numberAttack.
 */
using Spine;
using UnityEngine;
using AnimationState = Spine.AnimationState;

public class Archer : EnemyControl
{
    /// <summary>
    /// Paired by index with bulletPoint and posX: slot 0 serves numberAttack 1 and slot 1 serves
    /// numberAttack 2.
    /// </summary>
    public GameObject[] bullet;
    public Transform[] bulletPoint;
    public float[] posX;
    public override void EnemyAttack()
    {
        base.EnemyAttack();
       
        if (CurrentIndex2 == 1)
        {
            SetAnim(attack1, false);
        }
        else if (CurrentIndex2 == 2)
        {
            SetAnim(attack2, false);
        }
        else
        {
            // If neither CurrentIndex2 nor numberAttack is 1 or 2, no animation starts.
            if (numberAttack == 1)
            {
                SetAnim(attack1, false);
            }
            else if (numberAttack == 2)
            {
                SetAnim(attack2, false);
            }
        }
    }
    
    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);

        // Any other animation leaves isAttacking and isSetDistanceAttack unchanged.
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2)
        {
            isAttacking = false;
            isSetDistanceAttack = false;
        }
    }

    public override void OnEvent(TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);

        if (e.Data.Name == "EnemyBullet")
        {
            // A numberAttack other than 1 or 2 spawns no bullet for this event.
            if (numberAttack == 1)
            {
                SpawnBullet1();
            }
            else if (numberAttack == 2)
            {
                SpawnBullet2();
            }
        }
    }

    private void SpawnBullet1()
    {
        // Moves the muzzle posX[0] ahead of the enemy on its facing side and keeps the muzzle's
        // height. At x 5 with posX[0] 1.5, a flipped skeleton puts it at 3.5; otherwise it goes to
        // 6.5.
        if (anim.skeleton.FlipX)
        {
            bulletPoint[0].position = new Vector2(transform.position.x - posX[0], bulletPoint[0].position.y);
        }
        else
        {
            bulletPoint[0].position = new Vector2(transform.position.x + posX[0], bulletPoint[0].position.y);
        }

        var newBullet = Instantiate(bullet[0], new Vector2(bulletPoint[0].position.x, bulletPoint[0].position.y), Quaternion.identity);
        // A flipped skeleton fires along -x, otherwise along +x, and damageEnemy and this
        // GameObject are passed to the bullet with the direction.
        if (anim.skeleton.FlipX)
        {
            newBullet.GetComponent<BulletControl>().SetDir(new Vector2(-1f, 0f), damageEnemy, gameObject);
        }
        else
        {
            newBullet.GetComponent<BulletControl>().SetDir(new Vector2(1f, 0f), damageEnemy, gameObject);
        }
        // Unity destroys the bullet 3 seconds after it spawns, if it still exists then.
        Destroy(newBullet, 3f);
      
    }
    /// <summary>
    /// Same steps as SpawnBullet1, using slot 1 of each array.
    /// </summary>
    private void SpawnBullet2()
    {
        if (anim.skeleton.FlipX)
        {
            bulletPoint[1].position = new Vector2(transform.position.x - posX[1], bulletPoint[1].position.y);
        }
        else
        {
            bulletPoint[1].position = new Vector2(transform.position.x + posX[1], bulletPoint[1].position.y);
        }

        var newBullet = Instantiate(bullet[1], new Vector2(bulletPoint[1].position.x, bulletPoint[1].position.y), Quaternion.identity);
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
}
