/*
 * Singleton holding item sprites; the first instance stays and later duplicates destroy their
 * GameObject.
 */
using UnityEngine;

public class SpriteControl : MonoBehaviour
{
    public static SpriteControl Instance { get; set; }

    public Sprite[] itemSprites;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
