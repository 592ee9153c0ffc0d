using UnityEngine;

/// <summary>
/// Enemy bullet (Archer, Cannon, Clown, Crab, Succubus): flies along the direction its shooter
/// gives and hits the first hero it touches as the shooter's melee box does. The shooter destroys
/// a bullet that hits nothing after 3 seconds.
/// </summary>
public class BulletControl : MonoBehaviour
{
    public float speed = 8f;

    Vector2 dir;
    GameObject owner;

    /// <summary>
    /// dir is (-1, 0) or (1, 0) by the shooter's facing. The damage is the owner's: the hit goes
    /// through its EnemyControl, whose damageEnemy PlayerControl.SetHealth reads.
    /// </summary>
    public void SetDir(Vector2 dir, float damage, GameObject owner)
    {
        this.dir = dir;
        this.owner = owner;
    }

    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
    }

    /// <summary>
    /// A shooter already gone (destroyed after its death animation) deals no damage; the bullet
    /// flies on.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Trooper")
        {
            if (owner != null)
            {
                AudioManager.Instance.PlayAudioBeHit(1);
                owner.GetComponent<EnemyControl>().SetDame(other.gameObject);
                Destroy(gameObject);
            }
        }
    }
}
