using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Map-scene tutorial step: it moves showObjectTut3 back under parentObjectTut3.
/// </summary>
public class TutorialMap : MonoBehaviour
{
    public Transform showObjectTut3;
    public Transform parentObjectTut3;
    public GameObject panelTut3;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void ShowTut3()
    {
        showObjectTut3.SetParent(parentObjectTut3);
    }
}
