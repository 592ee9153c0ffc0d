/*
 * Drives an enemy with two attacks. It enables redBox for each attack and disables it, along with
 * the attack flags, when attack1 or attack2 completes. A Spine event named "EnemyBullet" spawns a
 * single bullet prefab in the facing direction, and Unity destroys it after 3 seconds.
 */
using UnityEngine;

public class Crab : EnemyControl
{
    public BoxCollider2D redBox;
    public GameObject bullet;
    public Transform bulletPoint;
    public float posX;
    public override void EnemyAttack()
    {
        base.EnemyAttack();

        redBox.enabled = true;
        // A CurrentIndex2 of 1 or 2 picks attack1 or attack2 ahead of numberAttack. Any other pair
        // of values starts no animation but leaves redBox on.
        if (CurrentIndex2 == 1)
        {
            SetAnim(attack1, false);

        }
        else if (CurrentIndex2 == 2)
        {
            SetAnim(attack2, false);

        }
        else if (numberAttack == 1)
        {
            SetAnim(attack1, false);

        }
        else if (numberAttack == 2)
        {
            SetAnim(attack2, false);

        }
    }
    
    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2)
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
        // The muzzle goes posX to the left when flipped and posX to the right otherwise, at its
        // own height, and the bullet then travels the same way.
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
   
    
}
