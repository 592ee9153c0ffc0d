/*
 * Runs the level-select map. It reads saved progress from ObscuredPrefs, pages through twelve
 * stages of five levels each by swipe or by ButtonLeft and ButtonRight, and opens a hero-selection
 * panel for a picked level that lists drops, stars and sweep controls. When
 * RightFrameControl.Instance.mapIndex is 1, the same component instead runs three daily-limited
 * special levels and a timed free-diamond reward. Hero picks live in _SelectHero.lstSelectHero (at
 * most two, oldest dropped first), and idRole carries the chosen locked hero from the select
 * buttons through the buy panel, payment and unlock dialog. Sweeps pay gold, diamonds, rolled
 * items and exp without playing, and every scene change goes through the "Loading" scene after
 * LoadingController.typeLoading is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;
using I2.Loc;

public class MapControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first MapControl to wake; any later one destroys its own GameObject and leaves
    /// this pointing at the first.
    /// </summary>
    public static MapControl Instance { get; set; }
    /// <summary>
    /// Highest unlocked level, from the "LevelGamePlay" pref; Start turns a stored 0 into 1 and
    /// saves it. ShowStageLevel enables only level buttons up to this number, and ShowGift checks
    /// it against the last level of the stage.
    /// </summary>
    private int MaxLevel;

    /// <summary>
    /// Current stage page, kept between 1 and 12 by ButtonLeft, ButtonRight and ReturnStageIndex.
    /// Page n holds levels (n-1)*5+1 to n*5, so page 3 shows levels 11 to 15.
    /// </summary>
    private int stageIndex = 1;

    [HideInInspector]
    public int LevelIndex;

    public GameObject[] btnLevelObject;
    public SelectHero _SelectHero;
    public GameObject panelSelectHero;
    public Sprite selectHeroSprite;
    public Sprite notSelectHero;
    public Sprite bgSelectHeroSprite;
    public GameObject[] imgSelectHero;
    public GameObject[] btnSelectHero;
    public SkeletonAnimation[] anim;
    public Text goldText;
    public Text diamondText;
    public Image[] dropItemImage;
    public Text[] dropIteNameText;
    public GameObject[] dropItemObj;
    public GameObject dropContent;
    /// <summary>
    /// World-space press point recorded by Update; the release point goes into curPos, and only
    /// their x difference is used.
    /// </summary>
    private Vector2 prePos;
    private Vector2 curPos;
    /// <summary>
    /// Gates stage paging: it is cleared while a panel, a page tween or a tutorial step is up, and
    /// set again when they close or finish.
    /// </summary>
    private bool isScroll;

    public GameObject stageLevelObject;
    public Button[] levelButton;
    public GameObject[] btnArrowObject;
    public Text[] numberLevelText;
    public GameObject[] starLevelObject;
    public Text stageText;
    public GameObject[] buttonObject;
    public GameObject[] buttonPoint;
    public GameObject[] levelPoint;
    public GameObject[] stagePoint;
    public LineRenderer[] line;
    /// <summary>
    /// Which of four button layouts (0 to 3) the current page uses. Layout k reads buttonPoint and
    /// stagePoint entries 5k to 5k+4, so those arrays need at least 20 entries.
    /// </summary>
    private int rdStagePoint;

    public Button giftButton;
    public Image giftImage;
    public Text giftNumberText;
    public GameObject panelGiftDialog;
    public Image[] itemGiftDialogImage;
    public Text[] itemGiftDialogNumberText;
    public Text[] itemGiftDialogNameText;

    [Header("Unlock hero")]
    public GameObject[] unlockHeroImage;
    public GameObject panelBuyHero;
    public Image[] skillImage;
    public Text[] nameSkillText;
    public Image bigImage;
    public Image bigImageEffect;
    public SkeletonAnimation animBuyHero;
    public SkeletonDataAsset[] heroAsset;
    public Sprite[] skillSprite;
    public Sprite[] bigSprite;
    public GameObject effectGiftObject;
    public GameObject[] priceHeroObject;
    public Text[] powerHeroText;
    public Text nameHeroText;
    public Text nameHeroDesText;
    public Text desText;
    public Text[] titleText;
    public Image priceImage;
    public Sprite[] sprPrice;
    public GameObject panelDialogUnlockHero;
    public SkeletonAnimation animDialogUnlockHero;
    public Text nameDialogUnlockHeroText;

    public GameObject panelMap;
    [Header("counter part")]
    public GameObject panelMapCounterPart;
    public GameObject[] lockObject;
    public Text[] numberCounterPartText;
    

    /// <summary>
    /// Hide coroutine for dialogNeedLevel, shared by both messages it shows, kept so a new message
    /// can stop the old timer.
    /// </summary>
    IEnumerator checkDialogNeedLevel;
    public GameObject dialogNeedLevel;
    public Text levelDialogNeedLevelText;

    [Header("Sweep")]
    int levelNow;
    public Text numberTimesText;
    public GameObject panelSweep;
    public GameObject panelDialogNotSweep;
    /// <summary>
    /// Hide coroutine for panelDialogNotSweep, kept so a repeated tap restarts the timer.
    /// </summary>
    IEnumerator checkDialogNotSweep;
    public GameObject[] sweepObject;
    public GameObject sweepContent;
    public GameObject[] itemSweepContent;
    public Text[] expSweepText;
    public Text[] goldSweepText;
    public Text[] diamondSweepText;
    public Image[] lstImageSweep1;
    public Image[] lstImageSweep2;
    public Image[] lstImageSweep3;
    public Image[] lstImageSweep4;
    public Image[] lstImageSweep5;
    public GameObject[] buttonSweepObject;
    public GameObject[] lockSweepObject;
    public Text levelShowText;
    public GameObject[] starShow;
    public Text numberHeroText;

    [Header("Selected Effect")] public GameObject[] selectedEffectObject;

    /// <summary>
    /// Object the first tutorial step moved under panelTut3, held so the second step can hand it
    /// back to parentTut.
    /// </summary>
    [Header("Tut 3 + 6")] private Transform tempObject;
    /// <summary>
    /// Tutorial step counter shared by ShowTut3 and ShowTut6: 0 before any step, 1 after the first,
    /// 2 after the second. At 2, further calls only reopen the panel.
    /// </summary>
    public int countTut;
    public GameObject panelTut3;
    public Transform[] showObjectTut3;
    public Transform[] showObjectTut6;
    public Transform parentTut;
    public RectTransform arrowTut;
    public RectTransform posGoTut;
    public GameObject panelShopGold;
    public GameObject panelShopDiamond;

    /// <summary>
    /// One row per free-diamond claim already taken (freeData[5]), giving the wait's minutes and
    /// seconds. Row 0 holds -1 minutes, so ShowFreeDiamond's test (elapsed &gt;= -1 + 1) passes at
    /// once and the first claim needs no wait.
    /// </summary>
    private int[,] timeData = new int[5, 2]
    {
        {-1, 0},
        {7, 59},
        {7, 59},
        {9, 59},
        {14, 59},
    };
    /// <summary>
    /// Diamonds paid per claim, indexed by the claims taken before this one: the first claim pays 1
    /// and the fifth pays 5.
    /// </summary>
    private int[] diamondData = new int[5]
    {
        1, 2, 3, 4, 5
    };
    [Header("Free Diamond")]
    double minutesFreeDiamond, secondsFreeDiamond;
    public Button btnFreeDiamond;
    public Text timeText;
    /// <summary>
    /// While true, Update calls CoolDownFreeDiamond every frame to redraw the timer.
    /// </summary>
    private bool isCoolDown;
    public GameObject panelDialogFreeDiamond;
    public Text nameDialogFreeDiamondText;
    public Text numberDialogFreeDiamondText;
    public GameObject redPointFreeDiamond;
    public GameObject effectFree;

    /// <summary>
    /// Keeps one instance in Instance, loads the saved "Tut" step into TutorialIndex before Start
    /// reads it, and hides the free-diamond button once all five claims are used.
    /// </summary>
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
        
        TutorialIndex.Instance.TutIndex = ObscuredPrefs.GetInt("Tut");

        // freeData[5] counts free-diamond claims; timeData and diamondData have five rows, so at 5
        // there is nothing left to give.
        if (DataControl.Instance.GetFreeGift().freeData[5] >= 5)
        {
            btnFreeDiamond.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// MaxLevel must be loaded before NextLevel, because NextLevel's fallback branch and
    /// ShowStageLevel read it.
    /// </summary>
    void Start()
    {
        MaxLevel = ObscuredPrefs.GetInt("LevelGamePlay");
        if (MaxLevel == 0)
        {
            MaxLevel = 1;
            ObscuredPrefs.SetInt("LevelGamePlay", MaxLevel);
        }

        // mapIndex 0 is the stage map with paging on; mapIndex 1 is the special-level mode, where
        // paging stays off.
        if (RightFrameControl.Instance.mapIndex == 0)
        {
            isScroll = true;
            panelMap.SetActive(true);

            // Tutorial steps 2 and 5 start here with countTut at 0, lifting the first highlighted
            // object; tapping level 2 or 3 later runs the second step.
            if (TutorialIndex.Instance.TutIndex == 2)
            {
                ShowTut3();
            }
            else if (TutorialIndex.Instance.TutIndex == 5)
            {
                ShowTut6();
            }
        }
        else if (RightFrameControl.Instance.mapIndex == 1)
        {
            isScroll = false;
            panelMapCounterPart.SetActive(true);
            // The daily reset must run before the counts are shown, so the panel never shows the
            // previous day's numbers.
            SaveCounterPartDay();
            ShowButtonCounterPart();
            ShowNumberCounterPart();
            ShowFreeDiamond();
        }
        
        // NextLevel calls ShowStageLevel on most paths, and that call picks rdStagePoint; ShowLine
        // must follow it to draw lines for that layout.
        NextLevel();
        ShowLine();
        // Adding zero leaves the balances as they are, while goldText and diamondText are passed
        // to DataControl with them.
        DataControl.Instance.AddGold(0, goldText);
        DataControl.Instance.AddDiamond(0, diamondText);
    }

    /// <summary>
    /// Maps a level to its stage in blocks of five, stage = ceiling(level / 5): 11 gives 3, 15
    /// gives 3 and 16 gives 4. Levels of 5 or less, including 0, give stage 1, and levels above 60
    /// leave stageIndex unchanged.
    /// </summary>
    private void ReturnStageIndex(int _MaxLevel)
    {
        if (_MaxLevel <= 5)
        {
            stageIndex = 1;
        }
        else if (_MaxLevel > 5 && _MaxLevel <= 10)
        {
            stageIndex = 2;
        }
        else if (_MaxLevel > 10 && _MaxLevel <= 15)
        {
            stageIndex = 3;
        }
        else if (_MaxLevel > 15 && _MaxLevel <= 20)
        {
            stageIndex = 4;
        }
        else if (_MaxLevel > 20 && _MaxLevel <= 25)
        {
            stageIndex = 5;
        }
        else if (_MaxLevel > 25 && _MaxLevel <= 30)
        {
            stageIndex = 6;
        }
        else if (_MaxLevel > 30 && _MaxLevel <= 35)
        {
            stageIndex = 7;
        }
        else if (_MaxLevel > 35 && _MaxLevel <= 40)
        {
            stageIndex = 8;
        }
        else if (_MaxLevel > 40 && _MaxLevel <= 45)
        {
            stageIndex = 9;
        }
        else if (_MaxLevel > 45 && _MaxLevel <= 50)
        {
            stageIndex = 10;
        }
        else if (_MaxLevel > 50 && _MaxLevel <= 55)
        {
            stageIndex = 11;
        }
        else if (_MaxLevel > 55 && _MaxLevel <= 60)
        {
            stageIndex = 12;
        }
    }

    /// <summary>
    /// A nonzero "NextLevel" pref means the select panel should open for the level after it. On the
    /// map, that level's stage is shown, so next 7 opens level 8 on stage 2. In special-level mode
    /// the panel data is loaded and the Loading scene starts at once with typeLoading 1, as
    /// ButtonOpenGamePlay does. With no value, the page of MaxLevel is shown.
    /// </summary>
    void NextLevel()
    {
        int next = ObscuredPrefs.GetInt("NextLevel");
        if ((next != 0) && RightFrameControl.Instance.mapIndex == 0)
        {
            int LevelNextUp = next + 1;
            ButtonOpenpanelSelectHero(next + 1);
            ReturnStageIndex(LevelNextUp);
            // Unless LevelNextUp equals MaxLevel, ShowStageLevel takes its branch that enables all
            // five buttons of the page.
            ShowStageLevel(LevelNextUp);
        }
        else if ((next != 0) && RightFrameControl.Instance.mapIndex == 1)
        {
            // Opening the panel first loads _dataStage for the level and rerolls ListItem's drops
            // before the scene changes.
            ButtonOpenpanelSelectHero(next+1);
            LoadingController.typeLoading = 1;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            ReturnStageIndex(MaxLevel);
            ShowStageLevel(MaxLevel);
        }


    }

    /// <summary>
    /// Swipes are measured in world units between mouse press and release. A drag of more than 1.5
    /// to the right pages back (ButtonLeft), and more than 1.5 to the left pages forward, so
    /// pressing at x 0 and releasing at x 2 goes back one stage. Shorter drags do nothing.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            prePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (curPos.x - prePos.x > 1.5f)
            {
                ButtonLeft();
            }
            else if (curPos.x - prePos.x < -1.5f)
            {
                ButtonRight();
            }
        }

        if (isCoolDown)
        {
            CoolDownFreeDiamond();
        }
    }
    /// <summary>
    /// Starts the level load with typeLoading 1. SceneManager.LoadScene finishes only after the
    /// current frame, so the tutorial save and sound below still run. Only the "Tut" pref moves
    /// from 2 to 3 or from 5 to 6; TutorialIndex itself is not changed here.
    /// </summary>
    public void ButtonOpenGamePlay()
    {
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading");

        if (TutorialIndex.Instance.TutIndex == 2)
        {
            ObscuredPrefs.SetInt("Tut", 3);
        }
        else if (TutorialIndex.Instance.TutIndex == 5)
        {
            ObscuredPrefs.SetInt("Tut", 6);
        }
        AudioManager.Instance.PlayAudioButton();

    }

    /// <summary>
    /// Loads the Loading scene with typeLoading 0, the same value ButtonClosePanelCounterPart uses,
    /// as opposed to 1 for starting a level.
    /// </summary>
    public void ButtonBack()
    {
        LoadingController.typeLoading = 0;
        SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Clears the selected look of all five heroes but leaves lstSelectHero as it is, so the same
    /// picks come back when the panel opens again; paging is allowed again.
    /// </summary>
    public void ButtonClosePanelSelectHero()
    {
        isScroll = true;
        panelSelectHero.SetActive(false);
        for (int i = 1; i < 6; i++)
        {
            RemoveImageSelected(i);
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Fills the select panel for a 1-based level. It loads that level's stage JSON into
    /// DataControl._dataStage, stops paging, and redraws the picks (choosing hero 1 when none),
    /// lock and power per hero, drops, sweep state, stars and the slot effect. Levels up to 60 use
    /// the level itself as the drop-table index and show sweep controls. Higher levels (61 and 66
    /// to 68 here) take the index from the stage's EnemyDrop and hide the sweep buttons. Both
    /// starNumber and dataStageJson must cover the level passed.
    /// </summary>
    public void ButtonOpenpanelSelectHero(int _level)
    {
        levelNow = _level;
        // The sweep methods read enemy data from _dataStage, so it has to be loaded here for
        // levelNow before any sweep.
        DataControl.Instance._dataStage = JsonUtility.FromJson<StageData>(DataControl.Instance.dataStageJson[_level-1].text);
        
        
        isScroll = false;
        panelSelectHero.SetActive(true);
        LevelIndex = _level;

        // An empty list gets hero 1 through ButtonSelectHero1, which also plays the button sound,
        // so a hero is selected before any play or sweep.
        if (_SelectHero.lstSelectHero.Count == 0)
        {
            ButtonSelectHero1();
        }
        else
        {
            for (int i = 0; i < _SelectHero.lstSelectHero.Count; i++)
            {
                AddImageSelected(_SelectHero.lstSelectHero[i]);
            }
        }

        for (int i = 0; i < Constants.HERO_NUMBER; i++)
        {
            ShowUnlock(i);
        }

        if (_level <= 60)
        {
            SetImageDropItem(_level);
            RandomDropItem(_level);
            SaveSweep saveSweep = DataControl.Instance.GetSweep();
            // Shows sweeps left out of 5 for this level: with 2 used it reads "3 / 5".
            numberTimesText.text = LocalizationManager.GetTranslation("map_numberSweep") + ": " +
                                   (5 - saveSweep.sweep[levelNow - 1]) + " / 5";
            // Converts the level to "stage - slot": 12 gives 12/5+1 = 3 and 12%5 = 2, so "3 - 2";
            // 10 gives 3 and 0, corrected to "2 - 5".
            int shownStage = _level / 5 + 1;
            int shownLevel = _level % 5;
            if (shownLevel == 0)
            {
                shownStage -= 1;
                shownLevel = 5;
            }

            levelShowText.text = shownStage + " - " + shownLevel;
            for (int i = 0; i < buttonSweepObject.Length; i++)
            {
                buttonSweepObject[i].SetActive(true);
            }

            // With vip equal to 1, the sweep buttons work and the counter shows. Otherwise the
            // lock overlays show and only the Button component is disabled, so the buttons stay
            // visible under the locks.
            if (DataControl.Instance.vip == 1)
            {
                for (int i = 0; i < lockSweepObject.Length; i++)
                {
                    lockSweepObject[i].SetActive(false);
                    numberTimesText.gameObject.SetActive(true);
                    buttonSweepObject[i].GetComponent<Button>().enabled = true;
                }
            }
            else
            {
                for (int i = 0; i < lockSweepObject.Length; i++)
                {
                    lockSweepObject[i].SetActive(true);
                    numberTimesText.gameObject.SetActive(false);
                    buttonSweepObject[i].GetComponent<Button>().enabled = false;
                }
            }
        }
        else
        {
            // Special levels above 60 read the drop-table index from the loaded stage data instead
            // of from the level number.
            int stageNumber = DataControl.Instance._dataStage.EnemyDrop;
            SetImageDropItem(stageNumber);
            RandomDropItem(stageNumber);
            for (int i = 0; i < buttonSweepObject.Length; i++)
            {
                buttonSweepObject[i].SetActive(false);
            }

        }

        //star selected
        StarGamePlay starGamePlay = DataControl.Instance.GetStarGamePlay();
        // All star icons are hidden first, then the first starNumber of them are shown, so a level
        // with 2 stars shows starShow[0] and starShow[1]. starShow needs as many entries as the
        // highest star count.
        for (int i = 0; i < starShow.Length; i++)
        {
            starShow[i].SetActive(false);
        }
        if (starGamePlay.starNumber[_level - 1] > 0)
        {
            for (int i = 0; i < starGamePlay.starNumber[_level - 1]; i++)
            {
                starShow[i].SetActive(true);
            }
        }
        
        for (int i = 0; i < selectedEffectObject.Length; i++)
        {
            selectedEffectObject[i].SetActive(false);
        }

        // Position of the level within its stage: 13 gives 3, while 15 gives 0, which is read as 5
        // and lights selectedEffectObject[4].
        int slot = _level % 5;
        if (slot == 0) slot = 5;
        selectedEffectObject[slot - 1].SetActive(true);

    }

    /// <summary>
    /// heroIndex is 0-based here, while lstSelectHero holds 1-based ids. A locked hero shows its
    /// lock and price. An unlocked one shows a power value from getFightValue, fed the four values
    /// of SumValueIndexHero in the order 1, 2, 0, 3 plus the summed levels of its three skills.
    /// </summary>
    private void ShowUnlock(int heroIndex)
    {
        if (DataControl.Instance.GetUnlockHero().hero[heroIndex] == (int)Constants.UNLOCK_HERO.LOCKED)
        {
            unlockHeroImage[heroIndex].SetActive(true);
            priceHeroObject[heroIndex].SetActive(true);
            powerHeroText[heroIndex].gameObject.SetActive(false);
        }
        else
        {
            unlockHeroImage[heroIndex].SetActive(false);
            priceHeroObject[heroIndex].SetActive(false);
            powerHeroText[heroIndex].gameObject.SetActive(true);
            int sumSkillLv = DataControl.Instance.GetLevelSkill(heroIndex, (int)Constants.SKILL.ACTIVE_SKILL) +
                             DataControl.Instance.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL1) +
                             DataControl.Instance.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL2);
            int[] info = HeroRecipe.Instance.SumValueIndexHero(heroIndex);
            powerHeroText[heroIndex].text = LocalizationManager.GetTranslation("main_ui_bag_power") + " " +
                                        ((int) HeroRecipe.Instance.getFightValue(info[1], info[2], info[0], info[3],
                                            sumSkillLv)).ToString();
        }
    }

    /// <summary>
    /// Toggles hero 1, which needs no unlock. An unpicked hero joins while fewer than two are
    /// picked; with two picked it replaces the oldest, so [2, 3] becomes [3, 1]. A picked hero is
    /// removed only when two are picked, so the last remaining pick can't be cleared.
    /// </summary>
    public void ButtonSelectHero1()
    {        
        if (!_SelectHero.lstSelectHero.Contains(1))
        {
            if (_SelectHero.lstSelectHero.Count < 2)
            {
                _SelectHero.lstSelectHero.Add(1);
                AddImageSelected(1);
            }
            else
            {
                // The visuals are swapped before the list changes; Count is 2 before and after the
                // swap, so the counter text written in these calls is right either way.
                RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                AddImageSelected(1);
                _SelectHero.lstSelectHero.RemoveAt(0);
                _SelectHero.lstSelectHero.Add(1);
                
            }
        }
        else if (_SelectHero.lstSelectHero.Count == 2)
        {
            _SelectHero.lstSelectHero.Remove(1);
            RemoveImageSelected(1);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Once hero 2 is unlocked, the same toggle rules as hero 1 apply. While it is locked, a
    /// balance of at least 150000 gold buys it at once through ButtonBuyHero with idRole 1; less
    /// gold opens the buy panel instead.
    /// </summary>
    public void ButtonSelectHero2()
    {        
        if (DataControl.Instance.GetUnlockHero().hero[1] == (int)Constants.UNLOCK_HERO.UNLOCKED)
        {
            if (!_SelectHero.lstSelectHero.Contains(2))
            {
                if (_SelectHero.lstSelectHero.Count < 2)
                {
                    _SelectHero.lstSelectHero.Add(2);
                    AddImageSelected(2);
                }
                else
                {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(2);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(2);
                }
            }
            else if (_SelectHero.lstSelectHero.Count == 2)
            {
                _SelectHero.lstSelectHero.Remove(2);
                RemoveImageSelected(2);
            }

        }
        else
        {
            if (DataControl.Instance.GetGold() >= 150000)
            {
                idRole = 1;
                ButtonBuyHero();
            }
            else
            {
                ButtonOpenPanelHero2();
            }
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero 3 follows the same rules and is bought directly at 400 diamonds or more, with idRole 2.
    /// </summary>
    public void ButtonSelectHero3()
    {
        if (DataControl.Instance.GetUnlockHero().hero[2] == (int)Constants.UNLOCK_HERO.UNLOCKED)
        {
            if (!_SelectHero.lstSelectHero.Contains(3))
            {
                if (_SelectHero.lstSelectHero.Count < 2)
                {
                    _SelectHero.lstSelectHero.Add(3);
                    AddImageSelected(3);
                }
                else
                {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(3);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(3);
                }
            }
            else if (_SelectHero.lstSelectHero.Count == 2)
            {
                _SelectHero.lstSelectHero.Remove(3);
                RemoveImageSelected(3);
            }

        }
        else
        {
            if (DataControl.Instance.GetDiamond() >= 400)
            {
                idRole = 2;
                ButtonBuyHero();
            }
            else
            {
                ButtonOpenPanelHero3();
            }
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Same toggle rules, but a locked hero 4 always opens the buy panel (idRole 3), whose purchase
    /// goes only through PayManager.
    /// </summary>
    public void ButtonSelectHero4()
    {
        if (DataControl.Instance.GetUnlockHero().hero[3] == (int)Constants.UNLOCK_HERO.UNLOCKED)
        {
            if (!_SelectHero.lstSelectHero.Contains(4))
            {
                if (_SelectHero.lstSelectHero.Count < 2)
                {
                    _SelectHero.lstSelectHero.Add(4);
                    AddImageSelected(4);
                }
                else
                {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(4);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(4);
                }
            }
            else if (_SelectHero.lstSelectHero.Count == 2)
            {
                _SelectHero.lstSelectHero.Remove(4);
                RemoveImageSelected(4);
            }

        }
        else
        {
            ButtonOpenPanelHero4();
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero 5 follows the same rules and is bought directly at 1000 diamonds or more, with idRole
    /// 4.
    /// </summary>
    public void ButtonSelectHero5()
    {
        if (DataControl.Instance.GetUnlockHero().hero[4] == (int)Constants.UNLOCK_HERO.UNLOCKED)
        {
            if (!_SelectHero.lstSelectHero.Contains(5))
            {
                if (_SelectHero.lstSelectHero.Count < 2)
                {
                    _SelectHero.lstSelectHero.Add(5);
                    AddImageSelected(5);
                }
                else
                {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(5);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(5);
                }
            }
            else if (_SelectHero.lstSelectHero.Count == 2)
            {
                _SelectHero.lstSelectHero.Remove(5);
                RemoveImageSelected(5);
            }

        }
        else
        {
            if (DataControl.Instance.GetDiamond() >= 1000)
            {
                idRole = 4;
                ButtonBuyHero();
            }
            else
            {
                ButtonOpenPanelHero5();
            }
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows hero id (1 to 5) as picked in slot id - 1: selected background, visible overlay and
    /// the looping "zhandoudaiji" animation. The counter text uses Count at the moment of the call,
    /// and "SaveSelectHero" is set to "1" on every call; other ids change only the text and the
    /// pref.
    /// </summary>
    private void AddImageSelected(int id)
    {
        switch (id)
        {
            case 1:
                btnSelectHero[0].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[0].SetActive(true);
                anim[0].state.SetAnimation(0, "zhandoudaiji" ,true);
                break;
            case 2:
                btnSelectHero[1].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[1].SetActive(true);
                anim[1].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 3:
                btnSelectHero[2].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[2].SetActive(true);
                anim[2].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 4:
                btnSelectHero[3].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[3].SetActive(true);
                anim[3].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 5:
                btnSelectHero[4].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[4].SetActive(true);
                anim[4].state.SetAnimation(0, "zhandoudaiji", true);
                break;
        }
        numberHeroText.text = LocalizationManager.GetTranslation("map_numberHero") + ": " + _SelectHero.lstSelectHero.Count + " / 2";
        ObscuredPrefs.SetString("SaveSelectHero", "1");
    }

    /// <summary>
    /// Reverses AddImageSelected for one id: plain background, hidden overlay and the looping
    /// "daiji" animation. It does not touch the "SaveSelectHero" pref.
    /// </summary>
    private void RemoveImageSelected(int id)
    {
        switch (id)
        {
            case 1:
                btnSelectHero[0].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[0].SetActive(false);
                anim[0].state.SetAnimation(0, "daiji", true);
                break;
            case 2:
                btnSelectHero[1].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[1].SetActive(false);
                anim[1].state.SetAnimation(0, "daiji", true);
                break;
            case 3:
                btnSelectHero[2].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[2].SetActive(false);
                anim[2].state.SetAnimation(0, "daiji", true);
                break;
            case 4:
                btnSelectHero[3].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[3].SetActive(false);
                anim[3].state.SetAnimation(0, "daiji", true);
                break;
            case 5:
                btnSelectHero[4].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[4].SetActive(false);
                anim[4].state.SetAnimation(0, "daiji", true);
                break;
        }
        numberHeroText.text = LocalizationManager.GetTranslation("map_numberHero") + ": " + _SelectHero.lstSelectHero.Count + " / 2";
        
    }

    /// <summary>
    /// Lists the level's UIShow item ids. Each id fills the image and localized name at the same
    /// index, so those arrays need at least as many entries as UIShow has. Only the first
    /// dropItemObj.Length - 1 slots are turned on, and each one widens the content to count * 130
    /// by 140; with 6 slots and 4 ids the width ends at 520.
    /// </summary>
    private void SetImageDropItem(int _level)
    {
        dropContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        var spaceContent = 130;
        int countShow = 0;
        for (int i = 0; i < dropItemObj.Length; i++)
        {
            dropItemObj[i].SetActive(false);
        }
        for (int i = 0; i < DataControl.Instance._dataStageDrop.Drop[_level - 1].UIShow.Length; i++)
        {
            dropItemImage[i].sprite = SpriteControl.Instance.itemSprites[DataControl.Instance._dataStageDrop.Drop[_level - 1].UIShow[i] - 1];
            dropIteNameText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + DataControl.Instance._dataStageDrop.Drop[_level - 1].UIShow[i]);
            if (i < dropItemObj.Length - 1)
            {
                countShow++;
                dropItemObj[i].SetActive(true);
                dropContent.GetComponent<RectTransform>().sizeDelta = new Vector2(countShow * spaceContent, 140);
            }

        }
    }

    /// <summary>
    /// Rebuilds ListItem.Instance.lstItem for a 1-based level. Only library entries with Min equal
    /// to Max and Max above 0 roll. Each rolls Max times with Random.Range(0, 100), which gives 0
    /// to 99, and adds its ID when the roll is at most Chance. An entry with Max 3 and Chance 50
    /// adds between zero and three copies.
    /// </summary>
    private void RandomDropItem(int _level)
    {
        // The list is cleared first, so ListItem.Instance.lstItem holds only this level's drops.
        ListItem.Instance.lstItem.Clear();
        // An empty Library leaves the list empty after the clear above.
        if (DataControl.Instance._dataStageDrop.Drop[_level - 1].Library.Length != 0)
        {
            
            for (int i = 0; i < DataControl.Instance._dataStageDrop.Drop[_level - 1].Library.Length; i++)
            {
                if (DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Min ==
                                        DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Max &&
                                        DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Max!=0)
                {
                    for (int t = 0; t < DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Max; t++)
                    {
                        int roll = UnityEngine.Random.Range(0, 100);
                        if (roll <= DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Chance)
                        {
                            ListItem.Instance.lstItem.Add(DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].ID);
                        }
                    }
                    
                }
                
            }
        }
    }

    // LevelButton

    public void ButtonLevel1()
    {
        // Level number is (stageIndex - 1) * 5 + slot, so slot 1 on stage 3 opens level 11; the
        // other four level buttons differ only in the slot.
        int lvl = (stageIndex - 1) * 5 + 1;
        ButtonOpenpanelSelectHero(lvl);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonLevel2()
    {
        int lvl = (stageIndex - 1) * 5 + 2;
        ButtonOpenpanelSelectHero(lvl);
        AudioManager.Instance.PlayAudioButton();

        // Calls ShowTut3 again; with countTut left at 1 by Start, this runs the second tutorial
        // step.
        if (TutorialIndex.Instance.TutIndex == 2)
        {
            ShowTut3();
        }
    }

    public void ButtonLevel3()
    {
        int lvl = (stageIndex - 1) * 5 + 3;
        ButtonOpenpanelSelectHero(lvl);
        AudioManager.Instance.PlayAudioButton();

        // Same as level 2, but for tutorial step 5 and ShowTut6.
        if (TutorialIndex.Instance.TutIndex == 5)
        {
            ShowTut6();
        }
    }

    public void ButtonLevel4()
    {
        int lvl = (stageIndex - 1) * 5 + 4;
        ButtonOpenpanelSelectHero(lvl);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonLevel5()
    {
        int lvl = (stageIndex - 1) * 5 + 5;
        ButtonOpenpanelSelectHero(lvl);
        AudioManager.Instance.PlayAudioButton();
    }


    /// <summary>
    /// Redraws the current page for stageIndex: gift, stars, a fresh layout, title, level buttons,
    /// button positions and the slot effect. When _MaxLevel equals MaxLevel, only levels up to it
    /// are enabled; any other value, as NextLevel may pass, enables all five.
    /// </summary>
    private void ShowStageLevel(int _MaxLevel)
    {
        ShowGift();
        ShowStar();

        // Range(0, 4) yields 0 to 3. A draw equal to the current layout is moved one step (0 to 1,
        // 1 to 2, 2 to 1, 3 to 2), so every call shows a layout different from the last.
        int tempStage = UnityEngine.Random.Range(0, 4);
        if (rdStagePoint == tempStage)
        {
            if (tempStage < 2)
            {
                rdStagePoint = tempStage + 1;
            }
            else
            {
                rdStagePoint = tempStage - 1;
            }
        }
        else
        {
            rdStagePoint = tempStage;
        }

        stageText.text = LocalizationManager.GetTranslation("map_ui_stage") + ": " + stageIndex;

        // All buttons are greyed first, then those at or below _MaxLevel are enabled. With
        // MaxLevel 13 on stage 3, levels 11 to 13 are enabled while 14 and 15 stay grey; stage 4
        // is all grey and stage 2 all enabled. levelButton needs as many entries as
        // numberLevelText.
        if (_MaxLevel == MaxLevel)
        {
            for (int i = 0; i < numberLevelText.Length; i++)
            {
                numberLevelText[i].text = stageIndex + " - " + (i + 1);
                levelButton[i].enabled = false;
                levelButton[i].GetComponent<Image>().color = new Color32(180, 180, 180, 255);
            }

            for (int i = 0; i < levelButton.Length; i++)
            {
                if (_MaxLevel >= ((stageIndex - 1) * 5) + i + 1)
                {
                    levelButton[i].enabled = true;
                    levelButton[i].GetComponent<Image>().color = Color.white;
                }
            }
        }
        else
        {
            for (int i = 0; i < numberLevelText.Length; i++)
            {
                numberLevelText[i].text = stageIndex + " - " + (i + 1);
                levelButton[i].enabled = false;
                levelButton[i].GetComponent<Image>().color = new Color32(180, 180, 180, 255);
            }

            for (int i = 0; i < levelButton.Length; i++)
            {
                levelButton[i].enabled = true;
                levelButton[i].GetComponent<Image>().color = Color.white;
            }
        }

        // Layout k copies buttonPoint entries 5k to 5k+4 onto the five level buttons.
        for (int i = 0; i < buttonObject.Length; i++)
        {
            switch (rdStagePoint)
            {
                case 0:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition =
                        buttonPoint[i].transform.GetComponent<RectTransform>().localPosition;
                    break;
                case 1:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition =
                        buttonPoint[i + 5].transform.GetComponent<RectTransform>().localPosition;
                    break;
                case 2:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition =
                        buttonPoint[i + 10].transform.GetComponent<RectTransform>().localPosition;
                    break;
                case 3:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition =
                        buttonPoint[i + 15].transform.GetComponent<RectTransform>().localPosition;
                    break;
            }
        }

        // On the map, the slot effect moves to _MaxLevel's slot only when that level is on this
        // page. ButtonLeft and ButtonRight clear all effects before paging, so other pages show
        // none.
        if (RightFrameControl.Instance.mapIndex == 0)
        {
            int lvl = _MaxLevel % 5;

            if (lvl == 0)
            {
                lvl = 5;
            }

            if (_MaxLevel <= stageIndex * 5 && _MaxLevel > (stageIndex - 1) * 5)
            {
                for (int i = 0; i < selectedEffectObject.Length; i++)
                {
                    selectedEffectObject[i].SetActive(false);
                }

                selectedEffectObject[lvl - 1].SetActive(true);
            }
        }

    }

    /// <summary>
    /// For each of the five slots, hides every star child and then shows the first starNumber of
    /// them for level (stageIndex - 1) * 5 + i + 1; slot 0 on stage 2 reads starNumber[5], which is
    /// level 6. Each starLevelObject needs at least that many children.
    /// </summary>
    private void ShowStar()
    {
        StarGamePlay starGamePlay = DataControl.Instance.GetStarGamePlay();
        for (int i = 0; i < starLevelObject.Length; i++)
        {
            for (int j = 0; j < starLevelObject[i].transform.childCount; j++)
            {
                starLevelObject[i].transform.GetChild(j).gameObject.SetActive(false);
            }
            
            int numberStar = starGamePlay.starNumber[((stageIndex - 1) * 5) + i];
            if (numberStar > 0)
            {
                for (int j = 0; j < numberStar; j++)
                {
                    starLevelObject[i].transform.GetChild(j).gameObject.SetActive(true);
                }
            }
            
        }

    }

    /// <summary>
    /// Moves to the next stage, stopping at 12. isScroll stays false until the Right callback, so
    /// swipes during the tween are ignored. The page slides to -1280 in 0.2 s; RightComplete then
    /// moves it to +1280 and slides it back to 0, so the new page enters from the right. Lines and
    /// slot effects are hidden meanwhile.
    /// </summary>
    public void ButtonRight()
    {
        if (stageIndex < 12 && isScroll)
        {
            isScroll = false;
            stageIndex++;

            stageLevelObject.transform.DOLocalMoveX(-1280, 0.2f).SetEase(Ease.Linear).OnComplete(RightComplete);
            HideLine();
            for (int i = 0; i < selectedEffectObject.Length; i++)
            {
                selectedEffectObject[i].SetActive(false);
            }            

            AudioManager.Instance.PlayAudioButton();
        }
    }

    /// <summary>
    /// Moves to the previous stage, stopping at 1. It mirrors ButtonRight, sliding out to +1280 so
    /// the new page comes in from the left through LeftComplete and Left.
    /// </summary>
    public void ButtonLeft()
    {
        
        if (stageIndex > 1 && isScroll)
        {
            isScroll = false;
            stageIndex--;

            stageLevelObject.transform.DOLocalMoveX(1280, 0.2f).SetEase(Ease.Linear).OnComplete(LeftComplete);
            HideLine();
            for (int i = 0; i < selectedEffectObject.Length; i++)
            {
                selectedEffectObject[i].SetActive(false);
            }
            AudioManager.Instance.PlayAudioButton();
        }
    }

    /// <summary>
    /// Runs with the page off screen: it jumps the page to the opposite side, starts the slide back
    /// to 0, and redraws the page for the new stageIndex while the slide runs.
    /// </summary>
    private void LeftComplete()
    {

        stageLevelObject.transform.GetComponent<RectTransform>().localPosition = new Vector3(-1280, 0);
        stageLevelObject.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear).OnComplete(Left);
        ShowStageLevel(MaxLevel);
    }

    /// <summary>
    /// Mirror of LeftComplete, used when paging forward.
    /// </summary>
    private void RightComplete()
    {
        stageLevelObject.transform.GetComponent<RectTransform>().localPosition = new Vector3(1280, 0);
        stageLevelObject.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear).OnComplete(Right);
        ShowStageLevel(MaxLevel);
    }

    /// <summary>
    /// ShowLine reads transform.position when it is called, so lines are drawn only after the page
    /// has stopped; paging is then allowed again.
    /// </summary>
    private void Left()
    {
        ShowLine();
        isScroll = true;
    }

    private void Right()
    {
        ShowLine();
        isScroll = true;
    }

    /// <summary>
    /// Draws one line per level from levelPoint[i] to stagePoint[i + 5 * rdStagePoint]. When
    /// paging, HideLine hides every stagePoint beforehand, so only the current layout's five stay
    /// visible.
    /// </summary>
    private void ShowLine()
    {
        for (int i = 0; i < levelPoint.Length; i++)
        {
            levelPoint[i].SetActive(true);
            line[i].enabled = true;

            switch (rdStagePoint)
            {
                case 0:
                    stagePoint[i].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i].transform.position);
                    break;
                case 1:
                    stagePoint[i + 5].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i + 5].transform.position);
                    break;
                case 2:
                    stagePoint[i + 10].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i + 10].transform.position);
                    break;
                case 3:
                    stagePoint[i + 15].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i + 15].transform.position);
                    break;
            }

        }
    }

    /// <summary>
    /// Hides the level points, the lines and all stagePoint entries of every layout.
    /// </summary>
    private void HideLine()
    {
        for (int i = 0; i < levelPoint.Length; i++)
        {
            levelPoint[i].SetActive(false);
            line[i].enabled = false;
        }
        for (int i = 0; i < stagePoint.Length; i++)
        {
            stagePoint[i].SetActive(false);
        }            
    }

    /// <summary>
    /// Diamonds paid by each stage's gift, indexed by stageIndex - 1.
    /// </summary>
    int[] giftNumber = new int[12]
    {
        10,15,20,25,30,35,40,45,50,55,60,70
    };

    /// <summary>
    /// Item id per stage whose sprite shows on the gift button; ids are 1-based into itemSprites.
    /// </summary>
    int[] giftIDItem = new int[12]
    {
        97,120,97,120,97,120,97,120,97,120,97,97
    };

    /// <summary>
    /// Extra item given once with a stage's gift; 0 means the gift is diamonds only.
    /// </summary>
    int[] giftIDItem2 = new int[12]
    {
        0,74,0,88,0,55,0,25,0,20,0,0
    };

    /// <summary>
    /// The gift can be claimed when MaxLevel has reached the stage's last level, the five levels
    /// hold 15 or more stars in total, and gift[stageIndex - 1] is still 0. For stage 2, MaxLevel
    /// must be at least 10 and levels 6 to 10 must add up to 15 stars.
    /// </summary>
    void ShowGift()
    {
        giftImage.sprite = SpriteControl.Instance.itemSprites[giftIDItem[stageIndex - 1] - 1];
        int number = giftNumber[stageIndex - 1];
        if (number != 0)
        {
            giftNumberText.text = number.ToString();
        }
        else
        {
            giftNumberText.text = "";
        }
        SaveGiftMap saveGiftMap = DataControl.Instance.GetGiftMap();
        StarGamePlay starGamePlay = DataControl.Instance.GetStarGamePlay();
        int min = (stageIndex - 1) * 5 + 1;
        int max = (stageIndex - 1) * 5 + 5;
        int tempStar = 0;
        for (int i = min; i <= max; i++)
        {
            tempStar = tempStar + starGamePlay.starNumber[i-1];
        }

        if (MaxLevel >= stageIndex * 5 && tempStar >= 15)
        {
            if (saveGiftMap.gift[stageIndex - 1] == 0)
            {
                giftButton.enabled = true;
                effectGiftObject.SetActive(true);
            }
            else
            {
                giftButton.enabled = false;
                effectGiftObject.SetActive(false);
            }
            
        }
        else
        {
            giftButton.enabled = false;
            effectGiftObject.SetActive(false);
        }
        

    }

    /// <summary>
    /// Marks the gift claimed, pays giftNumber diamonds and, when giftIDItem2 is nonzero, one of
    /// that item. The button is disabled first, so a second tap can't claim again before the page
    /// redraws. The dialog shows item 97 for the diamond line whatever giftIDItem holds.
    /// </summary>
    public void ButtonReceiveGift()
    {
        int diamonds = giftNumber[stageIndex - 1];
        int idItem = 97;
        int idItem2 = giftIDItem2[stageIndex - 1];
        giftButton.enabled = false;
        effectGiftObject.SetActive(false);
        DataControl.Instance.SetGiftMap(stageIndex);
        DataControl.Instance.AddDiamond(diamonds,diamondText);
        if (giftIDItem2[stageIndex - 1] == 0)
        {
            OpenPanelDialogGift(idItem, 0, diamonds);  
        }
        else
        {
            OpenPanelDialogGift(idItem, idItem2, diamonds);
            DataControl.Instance.SetItem(idItem2, 1, 0, 0);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// With no second item, only slot 0 is shown, with the plain amount. Otherwise every slot is
    /// turned on, with slot 0 showing "x" plus the amount and slot 1 showing "x1". Paging stays off
    /// until ButtonClosePanelGiftDialog.
    /// </summary>
    void OpenPanelDialogGift(int idItem, int idItem2, int number)
    {
        panelGiftDialog.SetActive(true);
        isScroll = false;
        for (int i = 0; i < itemGiftDialogImage.Length; i++)
        {
            itemGiftDialogImage[i].gameObject.SetActive(false);
        }
        if (idItem2 == 0)
        {
            itemGiftDialogImage[0].gameObject.SetActive(true);
            itemGiftDialogImage[0].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
            itemGiftDialogNumberText[0].text = number.ToString();
            itemGiftDialogNameText[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        }
        else
        {
            for (int i = 0; i < itemGiftDialogImage.Length; i++)
            {
                itemGiftDialogImage[i].gameObject.SetActive(true);
            }
            itemGiftDialogImage[0].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
            itemGiftDialogNumberText[0].text = "x" + number.ToString();
            itemGiftDialogNameText[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);

            itemGiftDialogImage[1].sprite = SpriteControl.Instance.itemSprites[idItem2 - 1];
            itemGiftDialogNumberText[1].text = "x1";
            itemGiftDialogNameText[1].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem2);
        }
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelGiftDialog()
    {
        panelGiftDialog.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        isScroll = true;
    }

    /// <summary>
    /// Locked hero the buy flow works on: 1 to 4 for heroes 2 to 5 (hero id minus 1). It picks the
    /// panel contents, the unlock and ResetExp target, and heroAsset[idRole - 1]. It must still
    /// hold the same value when a BuySuccessHero method runs after a payment.
    /// </summary>
    int idRole = 1;
    private void ButtonOpenPanelHero2()
    {
        idRole = 1;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();        
    }


    private void ButtonOpenPanelHero3()
    {
        idRole = 2;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();

    }


    private void ButtonOpenPanelHero4()
    {
        idRole = 3;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }

    private void ButtonOpenPanelHero5()
    {
        idRole = 4;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Fills the buy panel for idRole: three skill icons from skillSprite starting at 3 * (idRole -
    /// 1), localized texts, price sprite, big image and Spine preview. Initialize(true) rebuilds
    /// the skeleton from the new asset before SetAnimation, so the animation plays on the new hero.
    /// Values outside 1 to 4 show the panel unchanged.
    /// </summary>
    private void ButtonOpenPanelBuyHero()
    {
        panelBuyHero.SetActive(true);
        switch (idRole)
        {
            case 1:
                for (int i = 0; i < skillImage.Length; i++)
                {
                    skillImage[i].sprite = skillSprite[i];

                }
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
                desText.text = LocalizationManager.GetTranslation("des_Tsunami");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameTsunami");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleTsunami");
                priceImage.sprite = sprPrice[0];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[0];
                bigImageEffect.sprite = bigSprite[0];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = heroAsset[0];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendaiji", true);
                break;
            case 2:
                for (int i = 0; i < skillImage.Length; i++)
                {
                    skillImage[i].sprite = skillSprite[i + 3];
                }
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
                desText.text = LocalizationManager.GetTranslation("des_Tornado");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameTornado");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleTornado");
                priceImage.sprite = sprPrice[1];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[1];
                bigImageEffect.sprite = bigSprite[1];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = heroAsset[1];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
            case 3:
                for (int i = 0; i < skillImage.Length; i++)
                {
                    skillImage[i].sprite = skillSprite[i + 6];
                }
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
                desText.text = LocalizationManager.GetTranslation("des_Cliff");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameCliff");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleCliff");
                priceImage.sprite = sprPrice[2];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[2];
                bigImageEffect.sprite = bigSprite[2];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = heroAsset[2];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
            case 4:
                for (int i = 0; i < skillImage.Length; i++)
                {
                    skillImage[i].sprite = skillSprite[i + 9];
                }
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
                desText.text = LocalizationManager.GetTranslation("des_Atlas");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameAtlas");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleAtlas");
                priceImage.sprite = sprPrice[3];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[3];
                bigImageEffect.sprite = bigSprite[3];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = heroAsset[3];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;

        }
        AudioManager.Instance.PlayAudioButton();

    }

    /// <summary>
    /// Redraws lock and power for every hero, so a purchase shows on the select panel at once.
    /// </summary>
    public void ButtonClosePanelBuyHero()
    {
        panelBuyHero.SetActive(false);
        for (int i = 0; i < Constants.HERO_NUMBER; i++)
        {
            ShowUnlock(i);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Reached from the panel's buy button, and directly from the select buttons when the balance
    /// covers the price; dispatches on idRole.
    /// </summary>
    public void ButtonBuyHero()
    {
        switch (idRole)
        {
            case 1:
                UnlockHero2();
                break;
            case 2:
                UnlockHero3();
                break;
            case 3:
                UnlockHero4();
                break;
            case 4:
                UnlockHero5();
                break;
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// With 150000 gold or more, the gold is taken, the hero unlocked, the dialog shown and the
    /// panel closed. Otherwise a store purchase starts, and the unlock waits for BuySuccessHero2.
    /// </summary>
    private void UnlockHero2()
    {
        int number = 150000;
        if (DataControl.Instance.GetGold() >= number)
        {
            DataControl.Instance.SubGold(number, goldText);
            DataControl.Instance.SetUnlockHero(idRole);
            OpenPanelDialogUnlogHero();
            ButtonClosePanelBuyHero();
        }
        else
        {
            PayManager.Buy("com.starlight.superhero.fight.pay.hero2package");
        }
    }

    /// <summary>
    /// Unlocks the hero in idRole after a completed payment, running the same steps as a currency
    /// purchase without taking gold.
    /// </summary>
    public void BuySuccessHero2()
    {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlogHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Same as UnlockHero2 but with a price of 400 diamonds; after a payment the unlock comes
    /// through BuySuccessHero3.
    /// </summary>
    private void UnlockHero3()
    {
        int number = 400;
        if (DataControl.Instance.GetDiamond() >= number)
        {
            DataControl.Instance.SubDiamond(number, diamondText);
            DataControl.Instance.SetUnlockHero(idRole);
            OpenPanelDialogUnlogHero();
            ButtonClosePanelBuyHero();
        }
        else
        {
            PayManager.Buy("com.starlight.superhero.fight.pay.hero3package");
        }
    }

    public void BuySuccessHero3()
    {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlogHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Hero 4 has no currency price here; the unlock comes through BuySuccessHero4.
    /// </summary>
    private void UnlockHero4()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.hero4package");
    }
    public void BuySuccessHero4()
    {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlogHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Same pattern with a price of 1000 diamonds; a payment completes through BuySuccessHero5.
    /// </summary>
    private void UnlockHero5()
    {
        int number = 1000;
        if (DataControl.Instance.GetDiamond() >= number)
        {
            DataControl.Instance.SubDiamond(number, diamondText);
            DataControl.Instance.SetUnlockHero(idRole);
            OpenPanelDialogUnlogHero();
            ButtonClosePanelBuyHero();
        }
        else
        {
            PayManager.Buy("com.starlight.superhero.fight.pay.hero5package");
        }
    }

    public void BuySuccessHero5()
    {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlogHero();
        ButtonClosePanelBuyHero();
    }


    /// <summary>
    /// Shows the unlocked hero's animation and name for idRole and calls ResetExp for it; every
    /// unlock path runs this after SetUnlockHero.
    /// </summary>
    private void OpenPanelDialogUnlogHero()
    {
        panelDialogUnlockHero.SetActive(true);

        switch (idRole)
        {
            case 1:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[0];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendaiji", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                DataControl.Instance.ResetExp(idRole);
                break;
            case 2:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[1];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                DataControl.Instance.ResetExp(idRole);
                break;
            case 3:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[2];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                DataControl.Instance.ResetExp(idRole);
                break;
            case 4:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[3];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                DataControl.Instance.ResetExp(idRole);
                break;

        }
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelDialogUnlockHero()
    {
        panelDialogUnlockHero.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Resets the special-level counts once per calendar day. The saved stamp is DateTime.ToBinary
    /// stored as a string. A different year or month, or a later day in the same month, resets the
    /// counts and saves now. Saved day 5 and current day 6 of the same month give 6 - 5 &gt; 0, so
    /// a reset; the same day changes nothing.
    /// </summary>
    private void SaveCounterPartDay()
    {
        if (ObscuredPrefs.GetString("CounterPartDay") == "")
        {
            // On first run the stamp is seeded one day back and the counts are reset, so the check
            // below also resets and saves the current stamp.
            DateTime time = System.DateTime.Now;
            DateTime newTime = time.AddDays(-1);
            ObscuredPrefs.SetString("CounterPartDay", newTime.ToBinary().ToString());
            DataControl.Instance.ResetCounterPart();
        }

        DateTime saveTime =
            DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("CounterPartDay")));
        DateTime currentTime = System.DateTime.Now;

        if (currentTime.Year == saveTime.Year)
        {
            if (currentTime.Month == saveTime.Month)
            {
                if ((currentTime.Day - saveTime.Day) > 0)
                {
                    DataControl.Instance.ResetCounterPart();
                    ObscuredPrefs.SetString("CounterPartDay",
                        System.DateTime.Now.ToBinary().ToString());
                }

            }
            else
            {
                DataControl.Instance.ResetCounterPart();
                ObscuredPrefs.SetString("CounterPartDay",
                    System.DateTime.Now.ToBinary().ToString());
            }
        }
        else
        {
            DataControl.Instance.ResetCounterPart();
            ObscuredPrefs.SetString("CounterPartDay",
                System.DateTime.Now.ToBinary().ToString());
        }

    }

    /// <summary>
    /// Leaves special-level mode through the Loading scene with typeLoading 0.
    /// </summary>
    public void ButtonClosePanelCounterPart()
    {
        LoadingController.typeLoading = 0;
        SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// A special level stays locked while MaxLevel is at most its threshold (7, 8 or 10), so map 1
    /// opens at MaxLevel 8. The thresholds match the labels ButtonCounterPart1 to 3 show: 7 is "2 -
    /// 2", 8 is "2 - 3" and 10 is "2 - 5".
    /// </summary>
    private void ShowButtonCounterPart()
    {
        if (MaxLevel <= 7)
        {
            lockObject[0].SetActive(true);
        }
        else
        {
            lockObject[0].SetActive(false);
        }

        if (MaxLevel <= 8)
        {
            lockObject[1].SetActive(true);
        }
        else
        {
            lockObject[1].SetActive(false);
        }

        if (MaxLevel <= 10)
        {
            lockObject[2].SetActive(true);
        }
        else
        {
            lockObject[2].SetActive(false);
        }
    }

    /// <summary>
    /// Each map's remaining count is shown against 2.
    /// </summary>
    private void ShowNumberCounterPart()
    {
        CounterPart counterPart = DataControl.Instance.GetCounterPart();

        numberCounterPartText[0].text = counterPart.map1 + " / 2";
        numberCounterPartText[1].text = counterPart.map2 + " / 2";
        numberCounterPartText[2].text = counterPart.map3 + " / 2";
    }

    /// <summary>
    /// While locked, the needed level is shown. A count of 1 or more opens level 61, and 0 shows
    /// the come-back message.
    /// </summary>
    public void ButtonCounterPart1()
    {
        int tempMap1 = DataControl.Instance.GetCounterPart().map1;

        if (MaxLevel <= 7)
        {
            OpenDialogNeedLevel("2 - 2");
        }
        else if (tempMap1 >= 1)
        {
            ButtonOpenpanelSelectHero(61);
        }
        else
        {
            OpenDialogNotTurn();
        }
        
        AudioManager.Instance.PlayAudioButton();

    }

    /// <summary>
    /// Which level opens depends on the count left: 2 or more opens 66, exactly 1 opens 67, and 0
    /// shows the come-back message.
    /// </summary>
    public void ButtonCounterPart2()
    {
        int tempMap2 = DataControl.Instance.GetCounterPart().map2;
        if (MaxLevel <= 8)
        {
            OpenDialogNeedLevel("2 - 3");
        }
        else if (tempMap2 >= 2)
        {
            ButtonOpenpanelSelectHero(66);
        }
        else if (tempMap2 == 1)
        {
            ButtonOpenpanelSelectHero(67);
        }
        else
        {
            OpenDialogNotTurn();
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// A count of 1 or more opens level 68.
    /// </summary>
    public void ButtonCounterPart3()
    {
        int tempMap3 = DataControl.Instance.GetCounterPart().map3;

        if (MaxLevel <= 10)
        {
            OpenDialogNeedLevel("2 - 5");
        }
        else if (tempMap3 >= 1)
        {
            ButtonOpenpanelSelectHero(68);
        }
        else
        {
            OpenDialogNotTurn();
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the needed level and restarts the 0.5 s hide timer, so repeated taps keep the dialog
    /// up until 0.5 s after the last one; both branches start a fresh coroutine.
    /// </summary>
    void OpenDialogNeedLevel(string needLevel)
    {
        dialogNeedLevel.SetActive(true);
        levelDialogNeedLevelText.text = LocalizationManager.GetTranslation("Notifi/map_dialog_counterPart") + " " + needLevel;
        if (checkDialogNeedLevel != null)
        {
            StopCoroutine(checkDialogNeedLevel);
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        }
        else
        {
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        }
    }

    /// <summary>
    /// Uses the same dialog and timer field as OpenDialogNeedLevel, so one message replaces the
    /// other and resets the timer.
    /// </summary>
    void OpenDialogNotTurn()
    {
        dialogNeedLevel.SetActive(true);
        levelDialogNeedLevelText.text = "Comeback on Tomorrow !";
        if (checkDialogNeedLevel != null)
        {
            StopCoroutine(checkDialogNeedLevel);
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        }
        else
        {
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        }
    }


    IEnumerator DelayHideDialogNeedLevel()
    {
        yield return new WaitForSeconds(0.5f);
        dialogNeedLevel.SetActive(false);
    }

    public void ButtonClosePanelSweep()
    {
        panelSweep.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// A sweep needs 3 or more stars on levelNow; fewer shows the not-sweep notice. With all 5
    /// sweeps used, the tap only plays the sound.
    /// </summary>
    public void ButtonSweepX1()
    {
        StarGamePlay starGamePlay = DataControl.Instance.GetStarGamePlay();
        SaveSweep saveSweep = DataControl.Instance.GetSweep();
        if (starGamePlay.starNumber[levelNow - 1] < 3)
        {
            OpenDialogNotSweep();
        }
        else
        {
            if (saveSweep.sweep[levelNow - 1] < 5)
            {
                SweepX1();
            }
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Same checks as ButtonSweepX1, then runs every sweep left for the level.
    /// </summary>
    public void ButtonSweepX5()
    {
        StarGamePlay starGamePlay = DataControl.Instance.GetStarGamePlay();
        SaveSweep saveSweep = DataControl.Instance.GetSweep();
        if (starGamePlay.starNumber[levelNow - 1] < 3)
        {
            OpenDialogNotSweep();
        }
        else
        {
            if (saveSweep.sweep[levelNow - 1] < 5)
            {
                SweepX5();
            }
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// One sweep of levelNow. It counts one unit toward SetMission(4, 1), shows the first result
    /// row, and pays the items already rolled in ListItem, then the gold, diamonds and exp of the
    /// loaded stage. Finally it records the sweep and rolls new drops for next time.
    /// </summary>
    private void SweepX1()
    {
        DataControl.Instance.SetMission(4, 1);
        panelSweep.SetActive(true);
        sweepObject[0].SetActive(true);
        sweepObject[1].SetActive(false);
        sweepObject[2].SetActive(false);
        sweepObject[3].SetActive(false);
        sweepObject[4].SetActive(false);
        sweepContent.GetComponent<RectTransform>().sizeDelta = new Vector2(sweepContent.GetComponent<RectTransform>().sizeDelta.x, 300);

        for (int i = 0; i < lstImageSweep1.Length; i++)
        {
            lstImageSweep1[i].gameObject.SetActive(false);
        }
        itemSweepContent[0].GetComponent<RectTransform>().sizeDelta = new Vector2(650, itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.y);
        // Each item is credited once and shown in order. The row starts 650 wide and, when more
        // than 8 items came, grows by 90 per item and shifts left by its width; with 10 items it
        // ends 1550 wide at x -1550.
        if (ListItem.Instance.lstItem.Count > 0)
        {
            for (int i = 0; i < ListItem.Instance.lstItem.Count; i++)
            {
                int itemID = ListItem.Instance.lstItem[i];
                DataControl.Instance.SetItem(itemID, 1, 0, 0);
                int lenghtItem = ListItem.Instance.lstItem.Count;

                lstImageSweep1[i].gameObject.SetActive(true);
                lstImageSweep1[i].sprite = SpriteControl.Instance.itemSprites[itemID - 1];

                if (lenghtItem > 8)
                {
                    itemSweepContent[0].GetComponent<RectTransform>().sizeDelta = new Vector2(itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.x + 90, itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.y);
                    itemSweepContent[0].GetComponent<RectTransform>().localPosition = new Vector2(-(itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.x), itemSweepContent[0].GetComponent<RectTransform>().localPosition.y);
                }
            }
        }
        int tempGold = 0;
        int tempDiamond = 0;
        int tempExp = 0;
        // Rewards add up over every enemy of every Stage entry in _dataStage at its EnemyLevel:
        // per enemy, gold is count times amount, plus its diamonds and exp.
        int stageNumber = DataControl.Instance._dataStage.EnemyLevel;
        for (int i = 0; i < DataControl.Instance._dataStage.Stage.Length; i++)
        {
            for (int j = 0; j < DataControl.Instance._dataStage.Stage[i].EnemyCollection.Length; j++)
            {
                int idEnemy = DataControl.Instance._dataStage.Stage[i].EnemyCollection[j] - 1;
                tempGold += EnemyRecipe.Instance.getNpcDropGoldNum(idEnemy, stageNumber) *
                            EnemyRecipe.Instance.getNpcDropGold(idEnemy, stageNumber);
                tempDiamond += EnemyRecipe.Instance.getNpcDropDiamond(idEnemy, stageNumber);
                tempExp += (int)EnemyRecipe.Instance.getNpcDropExp(idEnemy, stageNumber);
            }
        }

        expSweepText[0].text = tempExp.ToString();
        goldSweepText[0].text = tempGold.ToString();
        diamondSweepText[0].text = tempDiamond.ToString();
        DataControl.Instance.AddGold(tempGold,goldText);
        DataControl.Instance.AddDiamond(tempDiamond,diamondText);
        SetExpSweep(tempExp);


        // The counter is redrawn from the saved sweep data after SetSweep records this run.
        DataControl.Instance.SetSweep(levelNow);
        SaveSweep saveSweep = DataControl.Instance.GetSweep();
        numberTimesText.text = LocalizationManager.GetTranslation("map_numberSweep") + ": " + (5 - saveSweep.sweep[levelNow - 1]) + " / 5";
        RandomDropItem(levelNow);
    }

    /// <summary>
    /// Runs the sweeps left when it starts, filling result row i and lstImageSweep1 to
    /// lstImageSweep5 for runs 0 to 4. The content gets 300 height per run, so 900 for three runs.
    /// Gold, diamonds and exp repeat for each run because the stage data doesn't change; items come
    /// from each run's own roll.
    /// </summary>
    private void SweepX5()
    {
        SaveSweep saveSweep = DataControl.Instance.GetSweep();
        
        panelSweep.SetActive(true);
        for (int i = 0; i < sweepObject.Length; i++)
        {
            sweepObject[i].SetActive(false);
        }

        sweepContent.GetComponent<RectTransform>().sizeDelta = new Vector2(sweepContent.GetComponent<RectTransform>().sizeDelta.x, (5 - saveSweep.sweep[levelNow-1]) * 300);
        // All five image lists are indexed with lstImageSweep1's length, so each needs at least
        // that many entries.
        for (int i = 0; i < lstImageSweep1.Length; i++)
        {
            lstImageSweep1[i].gameObject.SetActive(false);
            lstImageSweep2[i].gameObject.SetActive(false);
            lstImageSweep3[i].gameObject.SetActive(false);
            lstImageSweep4[i].gameObject.SetActive(false);
            lstImageSweep5[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 5 - saveSweep.sweep[levelNow - 1]; i++)
        {
            // Each run counts one unit toward SetMission(4, 1) and credits its rolled items one by
            // one.
            DataControl.Instance.SetMission(4, 1);
            sweepObject[i].gameObject.SetActive(true);
            itemSweepContent[i].GetComponent<RectTransform>().sizeDelta = new Vector2(650, itemSweepContent[i].GetComponent<RectTransform>().sizeDelta.y);
            if (ListItem.Instance.lstItem.Count > 0)
            {
                for (int j = 0; j < ListItem.Instance.lstItem.Count; j++)
                {
                    
                    int itemID = ListItem.Instance.lstItem[j];
                    DataControl.Instance.SetItem(itemID, 1, 0, 0);
                    int lenghtItem = ListItem.Instance.lstItem.Count;
                    switch (i)
                    {
                        case 0:
                            lstImageSweep1[j].gameObject.SetActive(true);
                            lstImageSweep1[j].sprite = SpriteControl.Instance.itemSprites[itemID - 1];
                            break;
                        case 1:
                            lstImageSweep2[j].gameObject.SetActive(true);
                            lstImageSweep2[j].sprite = SpriteControl.Instance.itemSprites[itemID - 1];
                            break;
                        case 2:
                            lstImageSweep3[j].gameObject.SetActive(true);
                            lstImageSweep3[j].sprite = SpriteControl.Instance.itemSprites[itemID - 1];
                            break;
                        case 3:
                            lstImageSweep4[j].gameObject.SetActive(true);
                            lstImageSweep4[j].sprite = SpriteControl.Instance.itemSprites[itemID - 1];
                            break;
                        case 4:
                            lstImageSweep5[j].gameObject.SetActive(true);
                            lstImageSweep5[j].sprite = SpriteControl.Instance.itemSprites[itemID - 1];
                            break;

                    }

                    if (lenghtItem > 8)
                    {
                        itemSweepContent[i].GetComponent<RectTransform>().sizeDelta = new Vector2(itemSweepContent[i].GetComponent<RectTransform>().sizeDelta.x + 90, itemSweepContent[i].GetComponent<RectTransform>().sizeDelta.y);
                        itemSweepContent[i].GetComponent<RectTransform>().localPosition = new Vector2(-(itemSweepContent[i].GetComponent<RectTransform>().sizeDelta.x), itemSweepContent[0].GetComponent<RectTransform>().localPosition.y);

                    }
                }


            }


            int tempGold = 0;
            int tempDiamond = 0;
            int tempExp = 0;

            int stageNumber = DataControl.Instance._dataStage.EnemyLevel;
            for (int x = 0; x < DataControl.Instance._dataStage.Stage.Length; x++)
            {
                for (int y = 0; y < DataControl.Instance._dataStage.Stage[x].EnemyCollection.Length; y++)
                {
                    int idEnemy = DataControl.Instance._dataStage.Stage[x].EnemyCollection[y] - 1;
                    tempGold += EnemyRecipe.Instance.getNpcDropGoldNum(idEnemy, stageNumber) *
                                EnemyRecipe.Instance.getNpcDropGold(idEnemy, stageNumber);
                    tempDiamond += EnemyRecipe.Instance.getNpcDropDiamond(idEnemy, stageNumber);
                    tempExp += (int)EnemyRecipe.Instance.getNpcDropExp(idEnemy, stageNumber);
                }
            }

            expSweepText[i].text = tempExp.ToString();
            goldSweepText[i].text = tempGold.ToString();
            diamondSweepText[i].text = tempDiamond.ToString();
            DataControl.Instance.AddGold(tempGold,goldText);
            DataControl.Instance.AddDiamond(tempDiamond,diamondText);
            SetExpSweep(tempExp);

            DataControl.Instance.SetSweep(levelNow);
            SaveSweep saveSweep2 = DataControl.Instance.GetSweep();
            numberTimesText.text = LocalizationManager.GetTranslation("map_numberSweep") + ": " + (5 - saveSweep2.sweep[levelNow - 1]) + " / 5";
            // Each run clears and rerolls the drop list, so every run pays out its own random
            // drops. The first run uses the list rolled when the panel opened or by the last sweep.
            ListItem.Instance.lstItem.Clear();
            RandomDropItem(levelNow);
            AudioManager.Instance.PlayAudioWow();
        }
        
    }

    /// <summary>
    /// Credits exp to the picks: one hero takes all of it, while two heroes each take half, with
    /// integer division dropping an odd remainder (101 gives 50 each). With no picks, nothing is
    /// stored. Each hero's current exp is added first, then levels are taken while the total
    /// exceeds the level's maxExp.
    /// </summary>
    private void SetExpSweep(int numberExp)
    {
        if (_SelectHero.lstSelectHero.Count == 1)
        {
            int heroIndex = _SelectHero.lstSelectHero[0] - 1;
            int heroLevel = DataControl.Instance.GetLevel(heroIndex);
            int heroExp = DataControl.Instance.GetExp(heroIndex);
            numberExp = numberExp + heroExp;
            var maxExp = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, heroLevel);
            // Level-up example: with maxExp 100 and 250 total exp, levelUps is 2 and the loop
            // runs 3 times. 250 becomes 150 (level up), then 50 (level up, if the next maxExp is
            // also 100), and the third pass stores 50 as the remaining exp.
            var levelUps = numberExp / maxExp;

            // A total exactly equal to maxExp is stored as exp without a level-up, since the check
            // below is strict. With levelUps at 0, the sum is simply saved.
            if (levelUps > 0)
            {
                // The pass count comes from the starting maxExp; if later levels need more, the
                // extra passes save the same remainder again.
                for (int i = 0; i < levelUps + 1; i++)
                {
                    if (numberExp > maxExp)
                    {
                        numberExp = numberExp - maxExp;
                        DataControl.Instance.SetLevel(heroIndex);
                        heroLevel++;
                        maxExp = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, heroLevel);
                    }
                    else
                    {
                        DataControl.Instance.SetExp(heroIndex, numberExp);

                    }
                }
            }
            else
            {

                DataControl.Instance.SetExp(heroIndex, numberExp);
            }
        }
        else if (_SelectHero.lstSelectHero.Count == 2)
        {
            // Halved once before the loop, so both heroes get the same share.
            numberExp = numberExp / 2;
            for (int i = 0; i < 2; i++)
            {
                int numberExp2 = numberExp;
                int heroIndex = _SelectHero.lstSelectHero[i] - 1;
                int heroLevel = DataControl.Instance.GetLevel(heroIndex);
                int heroExp = DataControl.Instance.GetExp(heroIndex);
                numberExp2 = numberExp2 + heroExp;
                var maxExp = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, heroLevel);
                var levelUps = numberExp2 / maxExp;

                if (levelUps > 0)
                {
                    for (int j = 0; j < levelUps + 1; j++)
                    {
                        if (numberExp2 > maxExp)
                        {
                            numberExp2 = numberExp2 - maxExp;
                            DataControl.Instance.SetLevel(heroIndex);
                            heroLevel++;
                            maxExp = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, heroLevel);
                        }
                        else
                        {
                            DataControl.Instance.SetExp(heroIndex, numberExp2);

                        }
                    }
                }
                else
                {

                    DataControl.Instance.SetExp(heroIndex, numberExp2);
                }
            }
        }
    }

    /// <summary>
    /// Shows the not-sweep notice and restarts its 0.5 s hide timer.
    /// </summary>
    private void OpenDialogNotSweep()
    {
        panelDialogNotSweep.SetActive(true);
        if (checkDialogNotSweep != null)
        {
            StopCoroutine(checkDialogNotSweep);
        }
        checkDialogNotSweep = HidePanelNotSweep();
        StartCoroutine( checkDialogNotSweep );
    }

    IEnumerator HidePanelNotSweep()
    {
        yield return new WaitForSeconds(0.5f);
        panelDialogNotSweep.SetActive(false);
    }

    /// <summary>
    /// Runs the tutorial highlight over two calls. With countTut 0, it moves showObjectTut3[0]
    /// under panelTut3 and remembers it. With countTut 1, it shows the arrow at posGoTut, returns
    /// that object to parentTut and lifts showObjectTut3[1]. Each call also stops paging.
    /// </summary>
    private void ShowTut3()
    {
        isScroll = false;
        panelTut3.SetActive(true);
        switch (countTut)
        {
            case 0:
                showObjectTut3[0].SetParent(panelTut3.transform);
                tempObject = showObjectTut3[0];
                countTut = 1;
                break;
            case 1:
                arrowTut.gameObject.SetActive(true);
                arrowTut.localPosition = posGoTut.localPosition;
                tempObject.SetParent(parentTut);
                showObjectTut3[1].SetParent(panelTut3.transform);
                countTut = 2;
                break;
        }
    }

    /// <summary>
    /// Same two steps as ShowTut3 but with showObjectTut6; it shares countTut and tempObject with
    /// ShowTut3.
    /// </summary>
    private void ShowTut6()
    {
        isScroll = false;
        panelTut3.SetActive(true);
        switch (countTut)
        {
            case 0:
                showObjectTut6[0].SetParent(panelTut3.transform);
                tempObject = showObjectTut6[0];
                countTut = 1;
                break;
            case 1:
                arrowTut.gameObject.SetActive(true);
                arrowTut.localPosition = posGoTut.localPosition;
                tempObject.SetParent(parentTut);
                showObjectTut6[1].SetParent(panelTut3.transform);
                countTut = 2;
                break;
        }
    }

    public void ButtonOpenShopGold()
    {
        panelShopGold.SetActive(true);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelShopGold()
    {
        panelShopGold.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Credits 150000 gold, the amount hero 2 costs, and closes the shop panel.
    /// </summary>
    public void ButtonBuyGold()
    {
        DataControl.Instance.AddGold(150000, goldText);
        panelShopGold.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonOpenShopDiamond()
    {
        panelShopDiamond.SetActive(true);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonCloseShopDiamond()
    {
        panelShopDiamond.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Credits 800 diamonds and closes the shop panel.
    /// </summary>
    public void ButtonBuyDiamond()
    {
        DataControl.Instance.AddDiamond(800, diamondText);
        panelShopDiamond.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        AudioManager.Instance.PlayAudioWow();

    }

    /// <summary>
    /// Sets up the free-diamond button in special-level mode. The first run seeds the stamp 59
    /// minutes back. Otherwise it loads the wait for the next claim and either readies the button
    /// or disables it and starts the per-frame countdown.
    /// </summary>
    private void ShowFreeDiamond()
    {
        if (ObscuredPrefs.GetString("FreeDiamond2") == "")
        {
            ObscuredPrefs.SetString("FreeDiamond2", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        DateTime saveTime =
            DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond2")));
        TimeSpan duration = (DateTime.Now - saveTime);
        SaveFreeGift freeGift = DataControl.Instance.GetFreeGift();
        // With five claims taken, Awake has already hidden the button, so nothing is set up.
        if (freeGift.freeData[5] >= 5) return;
        minutesFreeDiamond = timeData[freeGift.freeData[5], 0];
        secondsFreeDiamond = timeData[freeGift.freeData[5], 1];

        // The whole elapsed time is compared, in minutes. With row 1 (7, 59), the button is ready
        // once 8 minutes have passed.
        if (duration.TotalMinutes >= minutesFreeDiamond + 1)
        {
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeDiamond.enabled = true;
            btnFreeDiamond.GetComponent<Image>().color = Color.white;
            isCoolDown = false;
            redPointFreeDiamond.SetActive(true);
            effectFree.SetActive(true);
        }
        else
        {
            btnFreeDiamond.enabled = false;
            isCoolDown = true;
            redPointFreeDiamond.SetActive(false);
        }

    }

    /// <summary>
    /// Remaining minutes are the stored minutes less the whole elapsed minutes, and remaining
    /// seconds are the stored seconds less the seconds part of the elapsed time (0 to 59). With (7,
    /// 59) and 2 min 10 s elapsed, it shows "5 : 49"; at 7 min 59 s both reach 0 and the button is
    /// readied. Values are not zero-padded, so 9 seconds shows as "9".
    /// </summary>
    private void CoolDownFreeDiamond()
    {
        DateTime saveTime =
            DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond2")));

        TimeSpan duration = (DateTime.Now - saveTime);
        double tempMinutes = minutesFreeDiamond - (int)duration.TotalMinutes;
        double tempSeconds = secondsFreeDiamond - duration.Seconds;
        // Minutes below zero mean the wait is over, so the seconds are cleared with them.
        if (tempMinutes < 0)
        {
            tempMinutes = 0;
            tempSeconds = 0;
        }
        else if (tempSeconds < 0)
        {
            tempSeconds = 0;
        }
        timeText.text = tempMinutes + " : " + tempSeconds;

        if (tempMinutes <= 0 && tempSeconds <= 0)
        {
            btnFreeDiamond.enabled = true;
            btnFreeDiamond.GetComponent<Image>().color = Color.white;
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDown = false;
            redPointFreeDiamond.SetActive(true);
            effectFree.SetActive(true);
        }
    }

    /// <summary>
    /// Restarts the wait from now and pays diamondData at the claim count read before SetFreeGift
    /// raises it. The third claim reads index 2 and pays 3 diamonds, and the next wait then comes
    /// from row 3, (9, 59). After the fifth claim the button is hidden.
    /// </summary>
    public void ButtonReceiveFreeDiamond()
    {
        // The countdown resumes on the next frame, after the new minutes and seconds below are
        // loaded.
        isCoolDown = true;
        ObscuredPrefs.SetString("FreeDiamond2", System.DateTime.Now.ToBinary().ToString());
        btnFreeDiamond.enabled = false;
        int index = DataControl.Instance.GetFreeGift().freeData[5];
        int diamonds = diamondData[index];
        int idItem = 101;
        DataControl.Instance.AddDiamond(diamonds, diamondText);
        OpenPanelDialogFreeDiamond(diamonds, idItem);
        DataControl.Instance.SetFreeGift(5);
        SaveFreeGift freeGift = DataControl.Instance.GetFreeGift();
        if (freeGift.freeData[5] >= 5)
        {
            btnFreeDiamond.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeDiamond = timeData[freeGift.freeData[5], 0];
            secondsFreeDiamond = timeData[freeGift.freeData[5], 1];
        }
        redPointFreeDiamond.SetActive(false);
        effectFree.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the free reward under the name of item 101, with "+ " and the amount.
    /// </summary>
    void OpenPanelDialogFreeDiamond(int number, int idItem)
    {
        panelDialogFreeDiamond.SetActive(true);
        nameDialogFreeDiamondText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        numberDialogFreeDiamondText.text = "+ " + number;
        AudioManager.Instance.PlayAudioWow();
    }

    /// <summary>
    /// Closes without a sound and leaves isScroll as it was.
    /// </summary>
    public void ButtonClosePanelDialogFreeDiamond()
    {
        panelDialogFreeDiamond.SetActive(false);
    }
}
