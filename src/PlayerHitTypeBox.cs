/*
 * Trigger box that queues what it touches for the UI controller's hit-type handling: enemies
 * normally, or players and troopers when isEnemyPvP is set.
 */
using UnityEngine;

public class PlayerHitTypeBox : MonoBehaviour {

    /// <summary>
    /// Selects both the target tags and which UI list receives them.
    /// </summary>
    public bool isEnemyPvP;
    public PlayerControl _Player;

    UIGamePlayController _UIGame;

	void Start ()
    {
        _UIGame = FindObjectOfType<UIGamePlayController>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
    {
        if (!isEnemyPvP)
        {
            if (other.tag == "Enemy")
            {
                _UIGame.lstEnemySetEnemyBeHitType.Add(other.gameObject);
            }
        }
        else
        {
            if (other.tag == "Player" || other.tag == "Trooper")
            {
                _UIGame.lstEnemySetEnemyBeHitType_PvP.Add(other.gameObject);
            }
        }
    }
}
