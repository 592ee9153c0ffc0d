/*
 * Trigger that appends each object tagged Player or Trooper entering it to the gameplay
 * controller's lstPlayerSetEnemyBeHitType list.
 */
using UnityEngine;

public class EnemyHitTypeBox : MonoBehaviour
{
    private UIGamePlayController _UIGame;
    private void Start()
    {
        _UIGame = FindObjectOfType<UIGamePlayController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Trooper")
        {
            _UIGame.lstPlayerSetEnemyBeHitType.Add(other.gameObject);
        }
    }
}
