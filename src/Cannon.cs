/*
 * Drives a ranged enemy whose attack always plays the attack1 animation and plays sound 1 through
 * AudioManager. A Spine event named "EnemyBullet" during the animation spawns the bullet prefab
 * chosen by numberAttack. AnimComplete clears the attack flags once attack1 or attack2 finishes.
 */
using Spine;
using UnityEngine;
using UnityEngine.SceneManagement;
using AnimationState = Spine.AnimationState;

public class Cannon : EnemyControl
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
       
        // Each branch starts attack1, so the only thing that matters is whether any condition
        // holds. If none is true, no animation starts, though the sound below still plays.
        if (CurrentIndex2 == 1)
        {
            SetAnim(attack1, false);
           
        }else if (CurrentIndex2 == 2)
        {
            SetAnim(attack1, false);
      
        }else if (numberAttack == 1)
        {
            SetAnim(attack1, false);
          
        }
        else if (numberAttack == 2)
        {
            SetAnim(attack1, false);
         
        }
        AudioManager.Instance.PlayAudioOther(1);
    }
    
    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);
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
            // A numberAttack outside 1 and 2 spawns no bullet.
            if (numberAttack == 1)
            {
                SpawnBullet1();
            }else if (numberAttack == 2)
            {
                SpawnBullet2();
            }
            
        }
    }

    private void SpawnBullet1()
    {
        // Places the muzzle posX[0] ahead on the facing side, at its current height. For example,
        // x 2 with posX[0] 0.8 gives 1.2 when flipped and 2.8 otherwise.
        if (anim.skeleton.FlipX)
        {
            bulletPoint[0].position = new Vector2(transform.position.x - posX[0], bulletPoint[0].position.y);
        }
        else
        {
            bulletPoint[0].position = new Vector2(transform.position.x + posX[0], bulletPoint[0].position.y);
        }

        var newBullet = Instantiate(bullet[0], new Vector2(bulletPoint[0].position.x, bulletPoint[0].position.y), Quaternion.identity);
        // A flipped skeleton fires along -x and any other along +x; both pass damageEnemy and this
        // GameObject to the bullet.
        if (anim.skeleton.FlipX)
        {
            newBullet.GetComponent<BulletControl>().SetDir(new Vector2(-1f, 0f), damageEnemy, gameObject);
        }
        else
        {
            newBullet.GetComponent<BulletControl>().SetDir(new Vector2(1f, 0f), damageEnemy, gameObject);
        }
        // Unity destroys the bullet after 3 seconds if it still exists.
        Destroy(newBullet, 3f);
      
    }
    /// <summary>
    /// Mirrors SpawnBullet1, using slot 1 of each array.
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
