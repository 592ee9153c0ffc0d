/*
 * Keeps one shared instance that records a map mode and switches to the Map scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RightFrameControl : MonoBehaviour
{
    public static RightFrameControl Instance { get; set; }

    [HideInInspector]
    public int mapIndex = 0;

    /// <summary>
    /// A second copy destroys its own GameObject, so Instance stays on the first one.
    /// </summary>
    void Awake()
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

    void Start()
    {
        
    }

    public void ButtonOpenPanelCounterPart()
    {
        // Set before the scene load so the value is already 1 when the Map scene starts.
        mapIndex = 1;
        SceneManager.LoadScene("Map");
        AudioManager.Instance.PlayAudioButton();
    }
}
