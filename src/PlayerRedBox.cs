/*
 * Trigger box that, on touching a target, plays the hit sound and queues the object in the UI
 * controller's damage-scale list; targets are enemies, or players and troopers when isEnemyPvP is
 * set.
 */
using UnityEngine;

public class PlayerRedBox : MonoBehaviour
{

    public bool isEnemyPvP;
    public PlayerControl _Player;

    UIGamePlayController _UIGame;

    void Start()
    {
        _UIGame = FindObjectOfType<UIGamePlayController>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isEnemyPvP)
        {
            if (other.tag == "Enemy")
            {
                AudioManager.Instance.PlayAudioHit();
                _UIGame.lstEnemySetDamageScale.Add(other.gameObject);
            }
        }
        else
        {
            if (other.tag == "Player" || other.tag == "Trooper")
            {
                AudioManager.Instance.PlayAudioHit();
                _UIGame.lstEnemySetDamageScale_PvP.Add(other.gameObject);
            }
        }
    }
}
