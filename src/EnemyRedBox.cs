/*
 * Enemy attack hitbox: a Player or Trooper entering it plays a hit sound, takes the enemy's
 * damage, then the box disables its collider.
 */
using UnityEngine;

public class EnemyRedBox : MonoBehaviour
{
    public EnemyControl _Enemy;

    private void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Trooper")
        {
            AudioManager.Instance.PlayAudioBeHit(1);
            _Enemy.SetDame(other.gameObject);
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
