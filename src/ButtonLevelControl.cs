/*
 * Sets up one level button on a level-select map. SetLevelIndex stores the 1-based level number
 * and owning MapControl, and enables the button only when the saved "LevelGamePlay" value has
 * reached that level. Start later shows the earned stars and draws the connecting line. A click
 * hands the level back to MapControl.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonLevelControl : MonoBehaviour
{
    private MapControl _Map;
    public int levelIndex;
    public Text levelText;
    public GameObject[] starObject;
    private int star;

    [Header("Stage Line")]
    public LineRenderer line;
    public Transform linePoint;
    public Transform stagePoint;

    private void Start()
    {
        StarGamePlay _starGamePlay = DataControl.Instance.GetStarGamePlay();

        // levelIndex is 1-based, so level 1 reads starNumber[0]; it must be set before Start runs.
        // The star count must not exceed starObject.Length.
        star = _starGamePlay.starNumber[levelIndex - 1];

        if(star > 0)
        {
            for(int i = 0; i < star; i++)
            {
                starObject[i].SetActive(true);
            }
        }

        DrawStageLine();
    }

    public void SetLevelIndex(int _levelIndex, MapControl _MapControl)
    {
        _Map = _MapControl;
        levelIndex = _levelIndex;
        levelText.text = _levelIndex.ToString();

        // With a stored value of 3, levels 1 to 3 stay white and clickable, while level 4 turns
        // green and its Button is disabled.
        if (ObscuredPrefs.GetInt("LevelGamePlay") >= levelIndex)
        {
            gameObject.GetComponent<Image>().color = Color.white;
            gameObject.GetComponent<Button>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<Image>().color = Color.green;
            gameObject.GetComponent<Button>().enabled = false;
        }
    }

    public void ButtonClick()
    {
        _Map.ButtonOpenpanelSelectHero(levelIndex);
    }

    void DrawStageLine()
    {
        // Index 0 is the line's start at linePoint and index 1 its end at stagePoint, so the
        // LineRenderer needs at least two positions.
        line.SetPosition(0, linePoint.transform.position);
        line.SetPosition(1, stagePoint.transform.position);
    }
}
