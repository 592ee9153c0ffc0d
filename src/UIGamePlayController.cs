/*
 * Drives the in-battle HUD of a hero-fighting level. It passes joystick and skill-button input to
 * the controlled PlayerControl, runs per-hero skill cooldowns and a hero-swap cooldown every frame
 * from Time.time, and swaps control between the two heroes in lstTrooper by retagging them and
 * handing over their health, exp and level widgets. Awake picks the mode once from saved progress:
 * one of three scripted tutorials driven by step counters and screen taps, a PvP match, or a
 * normal level. When the match ends, PlayerDie and DelayShowWin lead to the lose and win panels,
 * which show rewards and items, write gold, diamonds, stars and map progress to ObscuredPrefs,
 * post PvP results, and decide between an ad and a rate prompt.
 */
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Advertisements = UnityEngine.Advertisements;

public class UIGamePlayController : MonoBehaviour
{
    /// <summary>
    /// Shown on the win panel outside PvP only when one of the two rewarded-video sources reports
    /// an ad ready. WatchVideoDoubleSuccess hides it again after the payout.
    /// </summary>
    public GameObject btnWatchVideo;
    public Font critFont;
    public GameObject flyHealth;
    public GameObject flyHealthCrit;
    public GameObject[] spawnEnemyEffect;
    public GameObject dieEnemyEffect;
    public GameObject missPrefab;
    public GameObject healingPrefab;
    public List<GameObject> lstEnemy;
    /// <summary>
    /// The player's heroes in this match. The hero tagged "Player" is the controlled one, whatever
    /// its position in the list. ChangeHero and the slot display read only positions 0 and 1.
    /// </summary>
    public List<GameObject> lstTrooper;
    public List<GameObject> lstEnemySetDamageScale;
    public List<GameObject> lstEnemySetEnemyBeHitType;
    public List<GameObject> lstPlayerSetEnemyBeHitType;
    public List<GameObject> lstEnemySetDamageScale_PvP;
    public List<GameObject> lstEnemySetEnemyBeHitType_PvP;
    /// <summary>
    /// Item ids collected in this match. Id n is drawn with SpriteControl.itemSprites[n - 1], so
    /// ids start at 1. The win and lose panels clear the list after showing it.
    /// </summary>
    public List<int> lstItemRecived;
    /// <summary>
    /// The controlled hero. ChangeHero and PlayerDie replace it, and they repoint the camera and
    /// the attack button at the same time so all three stay in step.
    /// </summary>
    public PlayerControl _Player;
    public CameraControl _Camera;
    public GameManager _Game;
    public PvPGameManager _PvPGame;
    /// <summary>
    /// 0 outside PvP. LoadPvP copies 1 or 2 here, and the end panels report these as rank mode 0
    /// and 1 through SendResultPvP.
    /// </summary>
    public int isPvP;

    /// <summary>
    /// btnAttackObject's ButtonAttack is given the new hero whenever ChangeHero or PlayerDie
    /// changes _Player; skill buttons instead call the methods below, which always act on the
    /// current _Player.
    /// </summary>
    [Header("ButtonSkill")]
    public GameObject btnAttackObject;
    /// <summary>
    /// Slots 0 to 2 are shared by every hero. Only the cooldown method of the hero whose Index
    /// matches _Player writes to them, so after a swap they show the new hero's timers.
    /// </summary>
    public GameObject[] btnSkillObject;
    public Image[] coolDownImage;
    public Text[] timeText;
    /// <summary>
    /// Per hero and skill slot, the Time.time of the last 5-point tick of the countdown. A new tick
    /// fires once at least one second of scaled time has passed since this stamp.
    /// </summary>
    float[] timeNowHero1 = new float[3];
    /// <summary>
    /// Time.time when the skill was last used. The radial fill measures real seconds from this
    /// stamp, not the stepped counter.
    /// </summary>
    float[] timeNowEffectHero1 = new float[3];
    float[] timeNowHero2 = new float[3];
    float[] timeNowEffectHero2 = new float[3];
    float[] timeNowHero3 = new float[3];
    float[] timeNowEffectHero3 = new float[3];
    float[] timeNowHero4 = new float[3];
    float[] timeNowEffectHero4 = new float[3];
    float[] timeNowHero5 = new float[3];
    float[] timeNowEffectHero5 = new float[3];
    /// <summary>
    /// Remaining cooldown counter per skill slot. It starts at the max value and loses 5 per tick,
    /// and the skill button reopens once it is 0 or below.
    /// </summary>
    float[] coolDownTimeHero1 = new float[3];
    float[] coolDownTimeHero2 = new float[3];
    float[] coolDownTimeHero3 = new float[3];
    float[] coolDownTimeHero4 = new float[3];
    float[] coolDownTimeHero5 = new float[3];
    /// <summary>
    /// Full cooldown per skill slot, loaded by GetCoolDownData in Start. It is both the counter's
    /// start value and the fill's denominator. A max of 0 leaves the counter at 0, so that skill
    /// never shows a cooldown.
    /// </summary>
    [HideInInspector]
    public float[] maxCoolDownTimeHero1 = new float[3];
    [HideInInspector]
    public float[] maxCoolDownTimeHero2 = new float[3];
    [HideInInspector]
    public float[] maxCoolDownTimeHero3 = new float[3];
    [HideInInspector]
    public float[] maxCoolDownTimeHero4 = new float[3];
    [HideInInspector]
    public float[] maxCoolDownTimeHero5 = new float[3];
    //cooldown Change
    public Image coolDownChangeImage;
    public Text timeChangeText;
    /// <summary>
    /// Swap cooldown state. timeNowChange paces the 5-point ticks, timeNowChange2 marks the swap
    /// moment for the fill, and coolDownTimeChange is the counter started at maxCoolDownTimeChange.
    /// </summary>
    float timeNowChange;
    float timeNowChange2;
    /// <summary>
    /// With 30 and 5 taken per one-second tick, the swap button reopens after six ticks. The fill,
    /// by contrast, is elapsed seconds measured against 30.
    /// </summary>
    float maxCoolDownTimeChange = 30;
    float coolDownTimeChange;

    [Header("ButtonMove")]
    public GameObject[] btnMove;

    [Header("ChangeHero")]
    bool isChange;
    /// <summary>
    /// The swap button. Its Button component is disabled during the swap cooldown, and the
    /// GameObject is shown only when DelayShowAI finds two heroes.
    /// </summary>
    public GameObject btnChange;
    /// <summary>
    /// Entry 0 is the controlled hero's panel and entry 1 the benched hero's. PlayerDie and
    /// TrooperDie hide them as heroes fall.
    /// </summary>
    public GameObject[] healthHeroObject;
    public GameObject[] headImage;
    public GameObject[] skillImage;
    public Sprite[] headSprite;
    public Sprite[] skillSprite;

    /// <summary>
    /// The player bar, exp bar and level text always belong to the controlled hero, and the trooper
    /// ones to the other hero. ChangeHero hands them across when control swaps.
    /// </summary>
    [Header("HealthBar")]
    public Image healBarPlayer;
    public Image healthBarTrooper;
    public Text[] nameHeroText;

    [Header("Pause")]
    public GameObject panelPause;

    [Header("GameOver")]
    public GameObject panelGameOver;
    public GameObject panelWin;
    /// <summary>
    /// Set by DelayShowWin on its first run, so the win sequence plays only once per scene.
    /// </summary>
    public bool isGame;
    public Text expGameOverText;
    public Text goldGameOverText;
    public Text diamondGameOverText;
    public GameObject[] loseX2VipObject;
    public RectTransform itemContentLose;
    public Image[] itemReceivedImageLose;

    [Header("Level")]
    public Text lvPlayerText;
    public Text lvTrooperText;
    public Image expBarPlayerImage;
    public Image expBarTrooperImage;

    [Header("Win")]
    public GameObject itemContent;
    public GameObject[] starWin;
    public GameObject recivedParent;
    public Image[] itemRecivedImage;
    public GameObject[] btnOkAndNextLevelObject;
    public GameObject btnRestartWinObject;
    public GameObject[] btnOkAndRestartLoseObject;
    public Text expText;
    public Text goldText;
    public Text diamondText;
    public GameObject[] x2VipObject;

    [Header("Effect")]
    public Transform[] effectWin;
    public Transform[] effectLose;
    public Image panelRedLose;

    [Header("Tutorrial")]
    public GameObject pauseObject;
    public RectTransform[] posTut;
    public RectTransform arrowTut;
    public RectTransform[] posArrow;

    public TutorialGameManager _TutGame;
    public GameObject panelTut1;
    public GameObject bgChat;
    public Image[] heroImageTut1;
    public Image[] bgNameImageTut1;
    public Text[] nameTextTut1;
    public Text chatText;
    public GameObject bgTut;
    public Text tutText;
    public Canvas joystickCanvas;
    public Canvas[] shieldButtonCanvas;
    bool isButtonTutLeft;
    public Canvas btnCloseImage;
    [Header("Tut 4 + 6")]
    public int countTut4;
    /// <summary>
    /// Reparented under panelTut1 and raised to sorting order 4 at the end of tutorials 4 and 7, so
    /// it can be used above the tutorial panel.
    /// </summary>
    public Transform closeWinTut;

    // Tut 7
    public int countTut7;

    void Awake()
    {
        // Tutorial progress is read from ObscuredPrefs "Tut" on every load. The value picks the
        // setup branch below, and ButtonHome moves it past a tutorial that was left.
        TutorialIndex.Instance.TutIndex = ObscuredPrefs.GetInt("Tut");
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            // TutIndex 0 is the first tutorial. Besides loading it, this branch makes sure entry 3
            // of the saved UnlockHero array is set, and passes 200 and 10000 to GameManager's
            // SaveDiamond and SaveGold.
            LoadTut1();

            // The saved "UnlockHero" string is parsed as JSON into UnlockHero. Only hero[3] is
            // checked, so the stored array needs at least four entries.
            if (JsonUtility.FromJson<UnlockHero>(ObscuredPrefs.GetString("UnlockHero")).hero[3] == 0)
            {
                DataControl.Instance.SetUnlockHero(3);
            }
            GameManager.Instance.SaveDiamond(200);
            GameManager.Instance.SaveGold(10000);
        }
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            LoadTut4();
        }
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            LoadTut7();
        }
        else
        {
            // A pending PvP request is honoured only outside tutorials 0, 3 and 6. Any other
            // TutIndex with DataControl.isPvP at 0 leaves the scene in normal-level mode.
            if (DataControl.Instance.isPvP != 0)
            {
                LoadPvP();
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        // Start order: the hero-slot display is scheduled half a second out, and the cooldown
        // maxima are loaded here, before the first Update can tick them. Music starts last.
        StartCoroutine(DelayShowAI());
        GetCoolDownData();
        AudioManager.Instance.PlayMusicGamePlay();
    }

    void OnEnable()
    {
        // Both ad types are requested each time this component is enabled. The win panel checks
        // later whether a video has loaded.
        AdsVideoController.RequestRewardBasedVideo();
        AdsVideoController.RequestInterstitial();
        // Subscribed here and removed in OnDisable. The singleton therefore holds no handler while
        // this controller is disabled, and re-enabling does not add it twice.
        UniRate.Instance.OnUserAttemptToRate += UserRate;
    }

    void UserRate()
    {
        // Records the rating both in memory and in ObscuredPrefs "Rate". ShowADS reads isRate and
        // stops offering the rate prompt once it is non-zero.
        PayManager.Instance.isRate = 1;
        ObscuredPrefs.SetInt("Rate", 1);
    }

    void OnDisable()
    {
        UniRate.Instance.OnUserAttemptToRate -= UserRate;
    }

    void Update()
    {
        // Every hero's timers run each frame, not just the controlled hero's, so a benched hero's
        // skills keep cooling down. Each method touches the shared buttons only when its hero is
        // the one controlled.
        CoolDownSkillHero1();
        CoolDownSkillHero2();
        CoolDownSkillHero3();
        CoolDownSkillHero4();
        CoolDownSkillHero5();
        CountDownChange();
    }

    public void OpenFacebook()
    {
        Application.OpenURL("fb://page/100000000000000");
    }

    void GetCoolDownData()
    {
        // Skill-table rows are read in strides of four per hero: hero h reads rows 4(h - 1) + 1 to
        // 4(h - 1) + 3. Hero 1 uses rows 1 to 3, hero 2 rows 5 to 7 and hero 5 rows 17 to 19. Rows
        // 0, 4, 8, 12 and 16 are not read here.
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero1[i] = DataControl.Instance._dataSkill.Skill[i + 1].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero2[i] = DataControl.Instance._dataSkill.Skill[i + 5].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero3[i] = DataControl.Instance._dataSkill.Skill[i + 9].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero4[i] = DataControl.Instance._dataSkill.Skill[i + 13].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero5[i] = DataControl.Instance._dataSkill.Skill[i + 17].CD;
        }
    }

    /// <summary>
    /// Starts the cooldown of skill 1 to 3 of hero Index 1 to 5 as if it had just been used:
    /// counter set to max and both stamps set to now. Any other Index or skill number does nothing.
    /// It writes no text, so the counter text is first updated at the tick one second later.
    /// </summary>
    public void GetCoolDoownTime(int Index, int skill)
    {
        switch (Index)
        {
            default:
                break;
            case 1:
                if (skill == 1)
                {
                    coolDownTimeHero1[0] = maxCoolDownTimeHero1[0];
                    timeNowEffectHero1[0] = Time.time;
                    timeNowHero1[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero1[1] = maxCoolDownTimeHero1[1];
                    timeNowEffectHero1[1] = Time.time;
                    timeNowHero1[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero1[2] = maxCoolDownTimeHero1[2];
                    timeNowEffectHero1[2] = Time.time;
                    timeNowHero1[2] = Time.time;
                }
                break;
            case 2:
                if (skill == 1)
                {
                    coolDownTimeHero2[0] = maxCoolDownTimeHero2[0];
                    timeNowEffectHero2[0] = Time.time;
                    timeNowHero2[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero2[1] = maxCoolDownTimeHero2[1];
                    timeNowEffectHero2[1] = Time.time;
                    timeNowHero2[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero2[2] = maxCoolDownTimeHero2[2];
                    timeNowEffectHero2[2] = Time.time;
                    timeNowHero2[2] = Time.time;
                }
                break;
            case 3:
                if (skill == 1)
                {
                    coolDownTimeHero3[0] = maxCoolDownTimeHero3[0];
                    timeNowEffectHero3[0] = Time.time;
                    timeNowHero3[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero3[1] = maxCoolDownTimeHero3[1];
                    timeNowEffectHero3[1] = Time.time;
                    timeNowHero3[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero3[2] = maxCoolDownTimeHero3[2];
                    timeNowEffectHero3[2] = Time.time;
                    timeNowHero3[2] = Time.time;
                }
                break;
            case 4:
                if (skill == 1)
                {
                    coolDownTimeHero4[0] = maxCoolDownTimeHero4[0];
                    timeNowEffectHero4[0] = Time.time;
                    timeNowHero4[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero4[1] = maxCoolDownTimeHero4[1];
                    timeNowEffectHero4[1] = Time.time;
                    timeNowHero4[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero4[2] = maxCoolDownTimeHero4[2];
                    timeNowEffectHero4[2] = Time.time;
                    timeNowHero4[2] = Time.time;
                }
                break;
            case 5:
                if (skill == 1)
                {
                    coolDownTimeHero5[0] = maxCoolDownTimeHero5[0];
                    timeNowEffectHero5[0] = Time.time;
                    timeNowHero5[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero5[1] = maxCoolDownTimeHero5[1];
                    timeNowEffectHero5[1] = Time.time;
                    timeNowHero5[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero5[2] = maxCoolDownTimeHero5[2];
                    timeNowEffectHero5[2] = Time.time;
                    timeNowHero5[2] = Time.time;
                }
                break;
        }
    }

    /// <summary>
    /// Forwards the joystick direction and shows the press on the two arrow buttons. The pressed
    /// one shrinks to 0.9, and btnMove[1] keeps a negative x scale as the mirrored copy.
    /// </summary>
    public void OnMove(Vector2 dir)
    {
        _Player.PlayerMove(dir);
        if (dir.x > 0)
        {
            btnMove[0].transform.localScale = new Vector2(0.9f, 0.9f);
            btnMove[1].transform.localScale = new Vector2(-1, 1f);

            // Tutorial 1 expects left first, then right. A left move at step 4 goes to step 5, and
            // a right move at step 5 goes to step 6, each showing the next hint through Tut1_2. A
            // right move at step 4 does not advance the tutorial.
            if (TutorialIndex.Instance.TutIndex == 0)
            {
                if (countTut1 == 5)
                {
                    countTut1 = 6;
                    Tut1_2();
                }
            }
        }
        else if (dir.x < 0)
        {
            btnMove[1].transform.localScale = new Vector2(-0.9f, 0.9f);
            btnMove[0].transform.localScale = new Vector2(1, 1f);

            if (TutorialIndex.Instance.TutIndex == 0)
            {
                if (countTut1 == 4)
                {
                    countTut1 = 5;
                    Tut1_2();
                }
            }
        }
        else
        {
            btnMove[0].transform.localScale = new Vector2(1, 1);
            btnMove[1].transform.localScale = new Vector2(-1, 1);
        }
    }
    /// <summary>
    /// Joystick release: passes a zero direction to the hero and restores both arrow scales to
    /// rest.
    /// </summary>
    public void End()
    {
        _Player.PlayerMove(Vector2.zero);

        btnMove[0].transform.localScale = new Vector2(1, 1);
        btnMove[1].transform.localScale = new Vector2(-1, 1);
    }
    /// <summary>
    /// For each skill slot while its counter is positive: every tick of at least one second takes
    /// away 5 and, if hero 1 is controlled, prints the truncated counter. Every frame the button
    /// stays disabled and the fill shows real seconds left over the max. Example with max 20, used
    /// at t = 0: the text reads 15 at about t = 1, then 10, 5, and 0 at about t = 4. The next frame
    /// reopens the button and hides the text and fill; the fill then stands at 16 / 20 = 0.8.
    /// </summary>
    void CoolDownSkillHero1()
    {
        //skill1
        if (coolDownTimeHero1[0] > 0)
        {
            // Comparing with a stamp, not counting frames, makes the tick rate independent of
            // frame rate. After a stall of several seconds, only one tick of 5 is applied, because
            // the stamp is reset to now.
            if (Time.time - timeNowHero1[0] >= 1)
            {
                timeNowHero1[0] = Time.time;
                coolDownTimeHero1[0] -= 5;
                // If _Player is null or destroyed, Unity's null check skips the UI writes, but the
                // counter still ticks.
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
                {
                    timeText[0].text = ((int)coolDownTimeHero1[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero1[0] - (Time.time - timeNowEffectHero1[0]);
                coolDownImage[0].fillAmount = timeLeft / maxCoolDownTimeHero1[0];

            }
        }
        else
        {
            // Runs every frame while the counter is 0 or below and hero 1 is controlled, keeping
            // the shared slot open and its overlay hidden. After a swap, this is what reopens a
            // slot the previous hero left disabled.
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        //skill2
        if (coolDownTimeHero1[1] > 0)
        {
            if (Time.time - timeNowHero1[1] >= 1)
            {
                timeNowHero1[1] = Time.time;
                coolDownTimeHero1[1] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
                {
                    timeText[1].text = ((int)coolDownTimeHero1[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;

                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero1[1] - (Time.time - timeNowEffectHero1[1]);
                coolDownImage[1].fillAmount = timeLeft / maxCoolDownTimeHero1[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;

                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        //skill3
        if (coolDownTimeHero1[2] > 0)
        {
            if (Time.time - timeNowHero1[2] >= 1)
            {
                timeNowHero1[2] = Time.time;
                coolDownTimeHero1[2] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
                {
                    timeText[2].text = ((int)coolDownTimeHero1[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;

                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero1[2] - (Time.time - timeNowEffectHero1[2]);
                coolDownImage[2].fillAmount = timeLeft / maxCoolDownTimeHero1[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;

                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same stepping as CoolDownSkillHero1 for the hero with Index 2, driving the shared slots 0 to
    /// 2 only while that hero is controlled.
    /// </summary>
    void CoolDownSkillHero2()
    {
        //skill1
        if (coolDownTimeHero2[0] > 0)
        {
            if (Time.time - timeNowHero2[0] >= 1)
            {
                timeNowHero2[0] = Time.time;
                coolDownTimeHero2[0] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
                {
                    timeText[0].text = ((int)coolDownTimeHero2[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero2[0] - (Time.time - timeNowEffectHero2[0]);
                coolDownImage[0].fillAmount = timeLeft / maxCoolDownTimeHero2[0];

            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        //skill2
        if (coolDownTimeHero2[1] > 0)
        {
            if (Time.time - timeNowHero2[1] >= 1)
            {
                timeNowHero2[1] = Time.time;
                coolDownTimeHero2[1] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
                {
                    timeText[1].text = ((int)coolDownTimeHero2[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;

                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero2[1] - (Time.time - timeNowEffectHero2[1]);
                coolDownImage[1].fillAmount = timeLeft / maxCoolDownTimeHero2[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;

                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        //skill3
        if (coolDownTimeHero2[2] > 0)
        {
            if (Time.time - timeNowHero2[2] >= 1)
            {
                timeNowHero2[2] = Time.time;
                coolDownTimeHero2[2] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
                {
                    timeText[2].text = ((int)coolDownTimeHero2[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;

                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero2[2] - (Time.time - timeNowEffectHero2[2]);
                coolDownImage[2].fillAmount = timeLeft / maxCoolDownTimeHero2[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;

                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same stepping as CoolDownSkillHero1 for the hero with Index 3. Its counters keep running
    /// while it is benched.
    /// </summary>
    void CoolDownSkillHero3()
    {
        //skill1
        if (coolDownTimeHero3[0] > 0)
        {
            if (Time.time - timeNowHero3[0] >= 1)
            {
                timeNowHero3[0] = Time.time;
                coolDownTimeHero3[0] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
                {
                    timeText[0].text = ((int)coolDownTimeHero3[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero3[0] - (Time.time - timeNowEffectHero3[0]);
                coolDownImage[0].fillAmount = timeLeft / maxCoolDownTimeHero3[0];

            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        //skill2
        if (coolDownTimeHero3[1] > 0)
        {
            if (Time.time - timeNowHero3[1] >= 1)
            {
                timeNowHero3[1] = Time.time;
                coolDownTimeHero3[1] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
                {
                    timeText[1].text = ((int)coolDownTimeHero3[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;

                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero3[1] - (Time.time - timeNowEffectHero3[1]);
                coolDownImage[1].fillAmount = timeLeft / maxCoolDownTimeHero3[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;

                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        //skill3
        if (coolDownTimeHero3[2] > 0)
        {
            if (Time.time - timeNowHero3[2] >= 1)
            {
                timeNowHero3[2] = Time.time;
                coolDownTimeHero3[2] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
                {
                    timeText[2].text = ((int)coolDownTimeHero3[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;

                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero3[2] - (Time.time - timeNowEffectHero3[2]);
                coolDownImage[2].fillAmount = timeLeft / maxCoolDownTimeHero3[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;

                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same stepping as CoolDownSkillHero1 for the hero with Index 4, using maxCoolDownTimeHero4
    /// for the fill.
    /// </summary>
    void CoolDownSkillHero4()
    {
        //skill1
        if (coolDownTimeHero4[0] > 0)
        {
            if (Time.time - timeNowHero4[0] >= 1)
            {
                timeNowHero4[0] = Time.time;
                coolDownTimeHero4[0] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
                {
                    timeText[0].text = ((int)coolDownTimeHero4[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero4[0] - (Time.time - timeNowEffectHero4[0]);
                coolDownImage[0].fillAmount = timeLeft / maxCoolDownTimeHero4[0];

            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        //skill2
        if (coolDownTimeHero4[1] > 0)
        {
            if (Time.time - timeNowHero4[1] >= 1)
            {
                timeNowHero4[1] = Time.time;
                coolDownTimeHero4[1] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
                {
                    timeText[1].text = ((int)coolDownTimeHero4[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;

                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero4[1] - (Time.time - timeNowEffectHero4[1]);
                coolDownImage[1].fillAmount = timeLeft / maxCoolDownTimeHero4[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;

                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        //skill3
        if (coolDownTimeHero4[2] > 0)
        {
            if (Time.time - timeNowHero4[2] >= 1)
            {
                timeNowHero4[2] = Time.time;
                coolDownTimeHero4[2] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
                {
                    timeText[2].text = ((int)coolDownTimeHero4[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;

                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero4[2] - (Time.time - timeNowEffectHero4[2]);
                coolDownImage[2].fillAmount = timeLeft / maxCoolDownTimeHero4[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;

                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same stepping as CoolDownSkillHero1 for the hero with Index 5, using maxCoolDownTimeHero5
    /// for the fill.
    /// </summary>
    void CoolDownSkillHero5()
    {
        //skill1
        if (coolDownTimeHero5[0] > 0)
        {
            if (Time.time - timeNowHero5[0] >= 1)
            {
                timeNowHero5[0] = Time.time;
                coolDownTimeHero5[0] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
                {
                    timeText[0].text = ((int)coolDownTimeHero5[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero5[0] - (Time.time - timeNowEffectHero5[0]);
                coolDownImage[0].fillAmount = timeLeft / maxCoolDownTimeHero5[0];

            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        //skill2
        if (coolDownTimeHero5[1] > 0)
        {
            if (Time.time - timeNowHero5[1] >= 1)
            {
                timeNowHero5[1] = Time.time;
                coolDownTimeHero5[1] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
                {
                    timeText[1].text = ((int)coolDownTimeHero5[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;

                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero5[1] - (Time.time - timeNowEffectHero5[1]);
                coolDownImage[1].fillAmount = timeLeft / maxCoolDownTimeHero5[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;

                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        //skill3
        if (coolDownTimeHero5[2] > 0)
        {
            if (Time.time - timeNowHero5[2] >= 1)
            {
                timeNowHero5[2] = Time.time;
                coolDownTimeHero5[2] -= 5;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
                {
                    timeText[2].text = ((int)coolDownTimeHero5[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;

                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float timeLeft = maxCoolDownTimeHero5[2] - (Time.time - timeNowEffectHero5[2]);
                coolDownImage[2].fillAmount = timeLeft / maxCoolDownTimeHero5[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;

                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fires skill 1 only when the hero is controlled and not mid-skill, hurt or falling; otherwise
    /// the press does nothing and no cooldown starts. The button is disabled and the overlay shown
    /// at once, before the first Update tick. CheckHeroCoolDownSkill1 then charges the cooldown to
    /// whichever hero is controlled.
    /// </summary>
    public void ButtonSkill1()
    {
        if (_Player.isPlayer && !_Player.isSkill && !_Player.isHurt && !_Player.isFall)
        {
            _Player.PlayerSkill1();
            btnSkillObject[0].GetComponent<Button>().enabled = false;

            timeText[0].gameObject.SetActive(true);
            coolDownImage[0].gameObject.SetActive(true);
            CheckHeroCoolDownSkill1();

            // In tutorial 1, the first use of skill 1 at any step below 8 jumps to step 8. There
            // Tut1_2 ends the hint sequence and sets step 9, so later presses do not come back
            // here.
            if (TutorialIndex.Instance.TutIndex == 0)
            {
                if (countTut1 < 8)
                {
                    countTut1 = 8;
                    Tut1_2();
                }
            }
        }
    }
    /// <summary>
    /// Charges slot 0 of the controlled hero: both stamps go to now and the counter to the max. The
    /// text is written at once as the truncated max (12.5 shows 12), since the first tick comes
    /// only a second later. An Index outside 1 to 5 charges nothing.
    /// </summary>
    void CheckHeroCoolDownSkill1()
    {
        if (_Player != null)
        {
            int IndexPlayer = _Player.GetComponent<PlayerControl>().Index;
            switch (IndexPlayer)
            {
                default:
                    break;
                case 1:
                    timeNowHero1[0] = Time.time;
                    timeNowEffectHero1[0] = Time.time;
                    coolDownTimeHero1[0] = maxCoolDownTimeHero1[0];
                    timeText[0].text = ((int)coolDownTimeHero1[0]).ToString();
                    coolDownTimeHero1[0] = maxCoolDownTimeHero1[0];
                    break;
                case 2:
                    timeNowHero2[0] = Time.time;
                    timeNowEffectHero2[0] = Time.time;
                    coolDownTimeHero2[0] = maxCoolDownTimeHero2[0];
                    timeText[0].text = ((int)coolDownTimeHero2[0]).ToString();
                    coolDownTimeHero2[0] = maxCoolDownTimeHero2[0];
                    break;
                case 3:
                    timeNowHero3[0] = Time.time;
                    timeNowEffectHero3[0] = Time.time;
                    coolDownTimeHero3[0] = maxCoolDownTimeHero3[0];
                    timeText[0].text = ((int)coolDownTimeHero3[0]).ToString();
                    coolDownTimeHero3[0] = maxCoolDownTimeHero3[0];
                    break;
                case 4:
                    timeNowHero4[0] = Time.time;
                    timeNowEffectHero4[0] = Time.time;
                    coolDownTimeHero4[0] = maxCoolDownTimeHero4[0];
                    timeText[0].text = ((int)coolDownTimeHero4[0]).ToString();
                    coolDownTimeHero4[0] = maxCoolDownTimeHero4[0];
                    break;
                case 5:
                    timeNowHero5[0] = Time.time;
                    timeNowEffectHero5[0] = Time.time;
                    coolDownTimeHero5[0] = maxCoolDownTimeHero5[0];
                    timeText[0].text = ((int)coolDownTimeHero5[0]).ToString();
                    coolDownTimeHero5[0] = maxCoolDownTimeHero5[0];
                    break;
            }
        }
    }
    /// <summary>
    /// Skill 2 counterpart of ButtonSkill1, with the same state checks and shared slot 1. It does
    /// not advance the tutorial.
    /// </summary>
    public void ButtonSkill2()
    {
        if (_Player.isPlayer && !_Player.isSkill && !_Player.isHurt && !_Player.isFall)
        {
            _Player.PlayerSkill2();
            btnSkillObject[1].GetComponent<Button>().enabled = false;

            timeText[1].gameObject.SetActive(true);
            coolDownImage[1].gameObject.SetActive(true);
            CheckHeroCoolDownSkill2();
        }
    }
    /// <summary>
    /// Charges slot 1 of the controlled hero, the same way CheckHeroCoolDownSkill1 charges slot 0.
    /// </summary>
    void CheckHeroCoolDownSkill2()
    {
        if (_Player != null)
        {
            int IndexPlayer = _Player.GetComponent<PlayerControl>().Index;
            switch (IndexPlayer)
            {
                default:
                    break;
                case 1:
                    timeNowHero1[1] = Time.time;
                    timeNowEffectHero1[1] = Time.time;
                    coolDownTimeHero1[1] = maxCoolDownTimeHero1[1];
                    timeText[1].text = ((int)coolDownTimeHero1[1]).ToString();
                    coolDownTimeHero1[1] = maxCoolDownTimeHero1[1];
                    break;
                case 2:
                    timeNowHero2[1] = Time.time;
                    timeNowEffectHero2[1] = Time.time;
                    coolDownTimeHero2[1] = maxCoolDownTimeHero2[1];
                    timeText[1].text = ((int)coolDownTimeHero2[1]).ToString();
                    coolDownTimeHero2[1] = maxCoolDownTimeHero2[1];
                    break;
                case 3:
                    timeNowHero3[1] = Time.time;
                    timeNowEffectHero3[1] = Time.time;
                    coolDownTimeHero3[1] = maxCoolDownTimeHero3[1];
                    timeText[1].text = ((int)coolDownTimeHero3[1]).ToString();
                    coolDownTimeHero3[1] = maxCoolDownTimeHero3[1];
                    break;
                case 4:
                    timeNowHero4[1] = Time.time;
                    timeNowEffectHero4[1] = Time.time;
                    coolDownTimeHero4[1] = maxCoolDownTimeHero4[1];
                    timeText[1].text = ((int)coolDownTimeHero4[1]).ToString();
                    coolDownTimeHero4[1] = maxCoolDownTimeHero4[1];
                    break;
                case 5:
                    timeNowHero5[1] = Time.time;
                    timeNowEffectHero5[1] = Time.time;
                    coolDownTimeHero5[1] = maxCoolDownTimeHero5[1];
                    timeText[1].text = ((int)coolDownTimeHero5[1]).ToString();
                    coolDownTimeHero5[1] = maxCoolDownTimeHero5[1];
                    break;
            }
        }
    }
    /// <summary>
    /// Skill 3 counterpart of ButtonSkill1, using shared slot 2.
    /// </summary>
    public void ButtonSkill3()
    {
        if (_Player.isPlayer && !_Player.isSkill && !_Player.isHurt && !_Player.isFall)
        {
            _Player.PlayerSkill3();
            btnSkillObject[2].GetComponent<Button>().enabled = false;

            timeText[2].gameObject.SetActive(true);
            coolDownImage[2].gameObject.SetActive(true);
            CheckHeroCoolDownSkill3();
        }
    }
    /// <summary>
    /// Charges slot 2 of the controlled hero, with the counter text written as the truncated max.
    /// </summary>
    void CheckHeroCoolDownSkill3()
    {
        if (_Player != null)
        {
            int IndexPlayer = _Player.GetComponent<PlayerControl>().Index;
            switch (IndexPlayer)
            {
                default:
                    break;
                case 1:
                    timeNowHero1[2] = Time.time;
                    timeNowEffectHero1[2] = Time.time;
                    coolDownTimeHero1[2] = maxCoolDownTimeHero1[2];
                    timeText[2].text = ((int)coolDownTimeHero1[2]).ToString();
                    coolDownTimeHero1[2] = maxCoolDownTimeHero1[2];
                    break;
                case 2:
                    timeNowHero2[2] = Time.time;
                    timeNowEffectHero2[2] = Time.time;
                    coolDownTimeHero2[2] = maxCoolDownTimeHero2[2];
                    timeText[2].text = ((int)coolDownTimeHero2[2]).ToString();
                    coolDownTimeHero2[2] = maxCoolDownTimeHero2[2];
                    break;
                case 3:
                    timeNowHero3[2] = Time.time;
                    timeNowEffectHero3[2] = Time.time;
                    coolDownTimeHero3[2] = maxCoolDownTimeHero3[2];
                    timeText[2].text = ((int)coolDownTimeHero3[2]).ToString();
                    coolDownTimeHero3[2] = maxCoolDownTimeHero3[2];
                    break;
                case 4:
                    timeNowHero4[2] = Time.time;
                    timeNowEffectHero4[2] = Time.time;
                    coolDownTimeHero4[2] = maxCoolDownTimeHero4[2];
                    timeText[2].text = ((int)coolDownTimeHero4[2]).ToString();
                    coolDownTimeHero4[2] = maxCoolDownTimeHero4[2];
                    break;
                case 5:
                    timeNowHero5[2] = Time.time;
                    timeNowEffectHero5[2] = Time.time;
                    coolDownTimeHero5[2] = maxCoolDownTimeHero5[2];
                    timeText[2].text = ((int)coolDownTimeHero5[2]).ToString();
                    coolDownTimeHero5[2] = maxCoolDownTimeHero5[2];
                    break;
            }
        }
    }
    /// <summary>
    /// Swap cooldown, stepped like the skill counters, but the fill is updated before the tick and
    /// the float counter is printed without truncation. With the default 30, the text runs 25, 20
    /// and so on down to 0, and the button reopens on the frame after the counter reaches 0.
    /// </summary>
    void CountDownChange()
    {
        if (coolDownTimeChange > 0)
        {
            float timeLeft = maxCoolDownTimeChange - (Time.time - timeNowChange2);
            coolDownChangeImage.fillAmount = timeLeft / maxCoolDownTimeChange;
            if (Time.time - timeNowChange >= 1)
            {
                timeNowChange = Time.time;
                coolDownTimeChange -= 5;
                timeChangeText.text = coolDownTimeChange.ToString();
            }
        }
        else
        {
            // The enabled check makes the reopening writes happen once per cooldown, not on every
            // frame at zero.
            if (btnChange.GetComponent<Button>().enabled == false)
            {
                btnChange.GetComponent<Button>().enabled = true;
                timeChangeText.gameObject.SetActive(false);
                coolDownChangeImage.gameObject.SetActive(false);
            }
        }
    }
    //CHANGE HERO
    public IEnumerator DelayShowAI()
    {
        // Waits half a second of scaled time before reading lstTrooper, so heroes added in that
        // window are included. With an empty list, nothing is shown.
        yield return new WaitForSeconds(0.5f);
        if (lstTrooper.Count > 0)
        {
            // Two heroes bring up the second health slot and the swap button. Head sprites are
            // indexed Index - 1, so Index 1 to 5 maps to headSprite 0 to 4, and each Index needs a
            // sprite at that position.
            if (lstTrooper.Count >= 2)
            {
                healthHeroObject[1].SetActive(true);
                btnChange.SetActive(true);
                // Head and name slot 0 always show the hero tagged "Player", whichever list
                // position that hero holds.
                if (lstTrooper[0].tag == "Player")
                {
                    headImage[0].GetComponent<Image>().sprite = headSprite[lstTrooper[0].GetComponent<PlayerControl>().Index - 1];
                    headImage[1].GetComponent<Image>().sprite = headSprite[lstTrooper[1].GetComponent<PlayerControl>().Index - 1];
                    ShowName1(lstTrooper[0].GetComponent<PlayerControl>().Index);
                    ShowName2(lstTrooper[1].GetComponent<PlayerControl>().Index);
                }
                else
                {
                    headImage[1].GetComponent<Image>().sprite = headSprite[lstTrooper[0].GetComponent<PlayerControl>().Index - 1];
                    headImage[0].GetComponent<Image>().sprite = headSprite[lstTrooper[1].GetComponent<PlayerControl>().Index - 1];
                    ShowName2(lstTrooper[0].GetComponent<PlayerControl>().Index);
                    ShowName1(lstTrooper[1].GetComponent<PlayerControl>().Index);
                }
            }
            else
            {
                // A single hero gets only its name in slot 0. Its head image is not changed here.
                ShowName1(lstTrooper[0].GetComponent<PlayerControl>().Index);
            }
        }
    }

    /// <summary>
    /// Writes the localized name of hero Index 1 to 5 into name slot 0, the controlled hero's.
    /// Other values leave the text as it was.
    /// </summary>
    void ShowName1(int index)
    {
        switch (index)
        {
            default:
                break;
            case 1:
                nameHeroText[0].text = LocalizationManager.GetTranslation("main_ui_nameLava");
                break;
            case 2:
                nameHeroText[0].text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                break;
            case 3:
                nameHeroText[0].text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                break;
            case 4:
                nameHeroText[0].text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                break;
            case 5:
                nameHeroText[0].text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                break;
        }
    }

    /// <summary>
    /// Counterpart of ShowName1 for name slot 1, the hero not under control.
    /// </summary>
    void ShowName2(int index)
    {
        switch (index)
        {
            default:
                break;
            case 1:
                nameHeroText[1].text = LocalizationManager.GetTranslation("main_ui_nameLava");
                break;
            case 2:
                nameHeroText[1].text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                break;
            case 3:
                nameHeroText[1].text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                break;
            case 4:
                nameHeroText[1].text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                break;
            case 5:
                nameHeroText[1].text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                break;
        }
    }

    /// <summary>
    /// Swaps control between the two heroes in lstTrooper and starts the swap cooldown. hero1 is
    /// the one now tagged "Player" and becomes the trooper; hero2 takes over. Each hero gets the
    /// other's bar, exp and level widgets, and the fills are recomputed from that hero's own
    /// values. This needs two entries in lstTrooper; in this class the button is activated only by
    /// DelayShowAI when two are present.
    /// </summary>
    public void ChangeHero()
    {
        // Both stamps are set now. timeNowChange paces the 5-point ticks and timeNowChange2 drives
        // the fill, so the first tick lands a second later.
        timeNowChange = Time.time;
        timeNowChange2 = Time.time;
        btnChange.GetComponent<Button>().enabled = false;
        coolDownChangeImage.gameObject.SetActive(true);
        timeChangeText.gameObject.SetActive(true);
        timeChangeText.text = maxCoolDownTimeChange.ToString();
        coolDownTimeChange = maxCoolDownTimeChange;

        GameObject hero1 = null;
        GameObject hero2 = null;
        // The roles depend on which list position holds the "Player" tag, so the order of
        // lstTrooper does not matter.
        if (lstTrooper[0].tag == "Player")
        {
            hero1 = lstTrooper[0];
            hero2 = lstTrooper[1];
            hero1.tag = "Trooper";
            hero1.GetComponent<PlayerControl>().isPlayer = false;
        }
        else
        {
            hero1 = lstTrooper[1];
            hero2 = lstTrooper[0];
            hero1.tag = "Trooper";
            hero1.GetComponent<PlayerControl>().isPlayer = false;
        }

        // Both running health tweens are killed first, as in PlayerDie, so neither keeps moving
        // the bar that now belongs to the other hero.
        hero1.GetComponent<PlayerControl>().healthBarTween.Kill();
        hero2.GetComponent<PlayerControl>().healthBarTween.Kill();
        hero1.GetComponent<PlayerControl>().healthBarImage = healthBarTrooper;
        healthBarTrooper.fillAmount = hero1.GetComponent<PlayerControl>().healthNow / hero1.GetComponent<PlayerControl>().maxHealthPlayer;
        hero1.GetComponent<PlayerControl>().expBarImage = expBarTrooperImage;
        expBarTrooperImage.fillAmount = hero1.GetComponent<PlayerControl>().expNow / hero1.GetComponent<PlayerControl>().maxExpLevelUp;
        hero1.GetComponent<PlayerControl>().levelText = lvTrooperText;
        lvTrooperText.text = hero1.GetComponent<PlayerControl>().lv.ToString();
        // GameManager's _trooper and _player fields are updated as well, so they match the new
        // roles.
        _Game._trooper = hero1;
        ShowName2(hero1.GetComponent<PlayerControl>().Index);

        hero2.tag = "Player";
        hero2.GetComponent<PlayerControl>().isPlayer = true;
        hero2.GetComponent<PlayerControl>().healthBarImage = healBarPlayer;
        healBarPlayer.fillAmount = hero2.GetComponent<PlayerControl>().healthNow / hero2.GetComponent<PlayerControl>().maxHealthPlayer;
        hero2.GetComponent<PlayerControl>().expBarImage = expBarPlayerImage;
        expBarPlayerImage.fillAmount = hero2.GetComponent<PlayerControl>().expNow / hero2.GetComponent<PlayerControl>().maxExpLevelUp;
        hero2.GetComponent<PlayerControl>().levelText = lvPlayerText;
        lvPlayerText.text = hero2.GetComponent<PlayerControl>().lv.ToString();
        _Game._player = hero2;
        ShowName1(hero2.GetComponent<PlayerControl>().Index);
        // The skill icons and slot-0 head follow the new hero. ChangeImageHero1IntoHero2 then sets
        // both heads again, putting the benched hero's head in slot 1.
        ChangeImageSkillAndHeadImagePlayer(hero2);
        // _Player changes only here, after both heroes are rebound. From the next Update, the
        // cooldown method for hero2's Index owns the shared skill slots.
        _Player = hero2.GetComponent<PlayerControl>();
        _Camera.ChangeCameraMoveTarget(_Player.gameObject);
        btnAttackObject.GetComponent<ButtonAttack>()._Player = _Player;
        ChangeImageHero1IntoHero2(hero1, hero2);
        // Passes a zero direction to the new hero, the same call End makes on joystick release.
        hero2.GetComponent<PlayerControl>().PlayerMove(Vector2.zero);

        // The shared counter texts are filled from the new hero's own counters, which may still be
        // running from before it was benched. The next Update then decides for each slot whether
        // it stays disabled.
        switch (_Player.GetComponent<PlayerControl>().Index)
        {
            default:
                break;
            case 1:
                timeText[0].text = ((int)coolDownTimeHero1[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero1[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero1[2]).ToString();
                break;
            case 2:
                timeText[0].text = ((int)coolDownTimeHero2[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero2[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero2[2]).ToString();
                break;
            case 3:
                timeText[0].text = ((int)coolDownTimeHero3[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero3[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero3[2]).ToString();
                break;
            case 4:
                timeText[0].text = ((int)coolDownTimeHero4[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero4[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero4[2]).ToString();
                break;
            case 5:
                timeText[0].text = ((int)coolDownTimeHero5[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero5[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero5[2]).ToString();
                break;
        }
    }

    /// <summary>
    /// Slot 1 gets the head of hero1, the one just benched, and slot 0 the head of hero2. An Index
    /// outside 1 to 5 leaves that slot unchanged.
    /// </summary>
    void ChangeImageHero1IntoHero2(GameObject hero1, GameObject hero2)
    {
        //hero1
        switch (hero1.GetComponent<PlayerControl>().Index)
        {
            case 1:
                headImage[1].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                headImage[1].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                headImage[1].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                headImage[1].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                headImage[1].GetComponent<Image>().sprite = headSprite[4];
                break;
        }
        //hero2
        switch (hero2.GetComponent<PlayerControl>().Index)
        {
            default:
                break;
            case 1:
                headImage[0].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                headImage[0].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                headImage[0].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                headImage[0].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                headImage[0].GetComponent<Image>().sprite = headSprite[4];
                break;
        }
    }
    /// <summary>
    /// Skill icons come in blocks of three per hero: skillSprite[3(Index - 1)] to
    /// skillSprite[3(Index - 1) + 2], with head headSprite[Index - 1]. For Index 4, that is skill
    /// sprites 9, 10 and 11 and head 3.
    /// </summary>
    public void ChangeImageSkillAndHeadImagePlayer(GameObject hero2)
    {
        //hero2
        switch (hero2.GetComponent<PlayerControl>().Index)
        {
            default:
                break;
            case 1:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[0];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[1];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[2];
                headImage[0].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[3];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[4];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[5];
                headImage[0].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[6];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[7];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[8];
                headImage[0].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[9];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[10];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[11];
                headImage[0].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[12];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[13];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[14];
                headImage[0].GetComponent<Image>().sprite = headSprite[4];
                break;
        }
    }
    /// <summary>
    /// Sets head slot 0 from the given hero's Index, with the same Index - 1 mapping as the other
    /// head setters.
    /// </summary>
    public void ChangeHeadImageTrooper(GameObject hero2)
    {
        switch (hero2.GetComponent<PlayerControl>().Index)
        {
            default:
                break;
            case 1:
                headImage[0].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                headImage[0].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                headImage[0].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                headImage[0].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                headImage[0].GetComponent<Image>().sprite = headSprite[4];
                break;
        }
    }
    //Button
    public void PlayerDie()
    {
        // Called when the controlled hero dies. If lstTrooper still has an entry, the hero at
        // position 0 takes control: the second slot and swap button are hidden, and the camera,
        // attack button, tag and player bar move to it. Nothing here checks that hero's tag or
        // health.
        if (lstTrooper.Count > 0)
        {
            healthHeroObject[1].SetActive(false);
            btnChange.SetActive(false);
            GameObject hero2 = lstTrooper[0];
            _Player = hero2.GetComponent<PlayerControl>();
            _Camera.ChangeCameraMoveTarget(_Player.gameObject);
            btnAttackObject.GetComponent<ButtonAttack>()._Player = _Player;
            hero2.GetComponent<PlayerControl>().PlayerMove(Vector2.zero);
            hero2.tag = "Player";
            hero2.GetComponent<PlayerControl>().isPlayer = true;
            hero2.GetComponent<PlayerControl>().healthBarImage = healBarPlayer;
            // The running health tween is killed before the fill is set, so it cannot overwrite
            // the new value on the player bar.
            hero2.GetComponent<PlayerControl>().healthBarTween.Kill();
            hero2.GetComponent<PlayerControl>().healthBarImage.fillAmount = hero2.GetComponent<PlayerControl>().healthNow / hero2.GetComponent<PlayerControl>().maxHealthPlayer;
            ChangeImageSkillAndHeadImagePlayer(hero2);
            // Level and exp come from the saved per-hero data at index Index - 1, not from the
            // hero's live fields as in ChangeHero. The exp fill is saved exp divided by the max
            // exp of that saved level.
            int savelv = DataControl.Instance.GetLevel(hero2.GetComponent<PlayerControl>().Index - 1);
            float saveExp = DataControl.Instance.GetExp(hero2.GetComponent<PlayerControl>().Index - 1);
            float maxExp = HeroRecipe.Instance.getMaxExpValue(hero2.GetComponent<PlayerControl>().Index - 1, savelv);
            lvPlayerText.text = savelv.ToString();
            expBarPlayerImage.fillAmount = saveExp / maxExp;
            hero2.GetComponent<PlayerControl>().expBarImage = expBarPlayerImage;


            _Game._player = hero2;
            ShowName1(hero2.GetComponent<PlayerControl>().Index);
            switch (hero2.GetComponent<PlayerControl>().Index)
            {
                default:
                    break;
                case 1:
                    headImage[0].GetComponent<Image>().sprite = headSprite[0];
                    break;
                case 2:
                    headImage[0].GetComponent<Image>().sprite = headSprite[1];
                    break;
                case 3:
                    headImage[0].GetComponent<Image>().sprite = headSprite[2];
                    break;
                case 4:
                    headImage[0].GetComponent<Image>().sprite = headSprite[3];
                    break;
                case 5:
                    headImage[0].GetComponent<Image>().sprite = headSprite[4];
                    break;
            }
        }
        else
        {
            // No hero left: the player slot is hidden, and the lose panel follows after the
            // 2-second red fade. In PvP, ShowLose on the PvP manager is called at once, before
            // that panel appears.
            healthHeroObject[0].SetActive(false);
            StartCoroutine(DelayShowGameOver());
            if (isPvP != 0)
            {
                _PvPGame.ShowLose();
            }
        }
    }
    /// <summary>
    /// The benched hero died: its slot and the swap button go away, and the controlled hero fights
    /// alone.
    /// </summary>
    public void TrooperDie()
    {
        healthHeroObject[1].SetActive(false);
        btnChange.SetActive(false);
    }
    public void ButtonPause()
    {
        // timeScale 0 also freezes Time.time and WaitForSeconds, so skill and swap cooldowns and
        // pending delays stand still while paused. ButtonClose sets it back to 1.
        Time.timeScale = 0;
        panelPause.SetActive(true);
        SetSpriteSound();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonClose()
    {
        Time.timeScale = 1;
        panelPause.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonHome()
    {
        // Leaving a tutorial from here counts it as passed. Saved Tut moves from 0 to 1, 3 to 4
        // and 6 to 7, so the next Awake does not load that tutorial again.
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            ObscuredPrefs.SetInt("Tut", 1);
        }
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            ObscuredPrefs.SetInt("Tut", 4);
        }
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            ObscuredPrefs.SetInt("Tut", 7);
        }
        ObscuredPrefs.SetInt("NextLevel", 0);
        // timeScale is global and survives a scene load, so it is reset here in case the pause
        // panel set it to 0.
        Time.timeScale = 1;
        LoadingController.typeLoading = 0;
        SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonRestart()
    {
        ObscuredPrefs.SetInt("NextLevel", 0);
        // typeLoading is 1 here and 0 in ButtonHome. It is a static field, so it keeps its value
        // across the scene load.
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonNextLevel()
    {
        // Saves the finished level's index as "NextLevel" before opening the map. ButtonHome and
        // ButtonRestart store 0 instead.
        ObscuredPrefs.SetInt("NextLevel", _Game.LevelIndex);

        SceneManager.LoadScene("Map");
        AudioManager.Instance.PlayAudioButton();
    }

    //GameOver
    IEnumerator DelayShowGameOver()
    {
        // The red panel is tweened by DOTween to colour (255, 255, 255, 200) over 2 seconds. The
        // wait has the same length, so the lose panel opens as the tween ends.
        panelRedLose.gameObject.SetActive(true);
        panelRedLose.DOColor(new Color32(255, 255, 255, 200), 2);
        yield return new WaitForSeconds(2);
        ShowPanelGameOver();
    }
    public void ShowPanelGameOver()
    {
        // isPvP 1 and 2 report as rank mode 0 and 1, and victory 0 marks the loss. The request
        // runs as a coroutine while the panel opens.
        if (isPvP == 1)
        {
            SendResultPvP(0, 0);
        }
        else if (isPvP == 2)
        {
            SendResultPvP(1, 0);
        }
        panelGameOver.SetActive(true);

        expGameOverText.text = _Game.countExp.ToString();
        // Levels 66 and 67 pay by damage dealt. Gold and diamonds come from HeroRecipe using
        // sumLevelPlayer and the enemy's max and current HP, and are added straight to the saved
        // Gold and Diamond. Other levels only display the match counters here.
        if (_Game.LevelIndex != 66 && _Game.LevelIndex != 67)
        {

            goldGameOverText.text = _Game.countGold.ToString();
            diamondGameOverText.text = _Game.countDiamond.ToString();
        }
        else
        {
            int gold = HeroRecipe.Instance.getGoldDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            int diamond = HeroRecipe.Instance.getDiamondDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            goldGameOverText.text = gold.ToString();
            diamondGameOverText.text = diamond.ToString();

            int savedGold = ObscuredPrefs.GetInt("Gold");
            savedGold += gold;
            ObscuredPrefs.SetInt("Gold", savedGold);

            int savedDiamond = ObscuredPrefs.GetInt("Diamond");
            savedDiamond += diamond;
            ObscuredPrefs.SetInt("Diamond", savedDiamond);
        }

        // The item strip starts at width 0 and widens by 105 per received item, so three items
        // give width 315. Each item needs its own image slot, so the list may not be longer than
        // itemReceivedImageLose.
        itemContentLose.sizeDelta = new Vector2(0, 100);
        int countReceviceLose = 0;
        for (int i = 0; i < itemReceivedImageLose.Length; i++)
        {
            itemReceivedImageLose[i].gameObject.SetActive(false);
        }
        // Levels up to 60 show both buttons of btnOkAndRestartLoseObject. Later levels show only
        // the first.
        if (_Game.LevelIndex <= 60)
        {
            btnOkAndRestartLoseObject[0].SetActive(true);
            btnOkAndRestartLoseObject[1].SetActive(true);
        }
        else
        {
            btnOkAndRestartLoseObject[0].SetActive(true);
            btnOkAndRestartLoseObject[1].SetActive(false);
        }

        if (lstItemRecived.Count > 0)
        {
            for (int i = 0; i < lstItemRecived.Count; i++)
            {
                countReceviceLose++;
                itemContentLose.sizeDelta = new Vector2(countReceviceLose * 105, 100);
                itemReceivedImageLose[i].gameObject.SetActive(true);
                itemReceivedImageLose[i].sprite = SpriteControl.Instance.itemSprites[lstItemRecived[i] - 1];
            }
            lstItemRecived.Clear();
        }
        // VIP players see the x2 markers; no value is multiplied here.
        if (DataControl.Instance.vip == 1)
        {
            for (int j = 0; j < loseX2VipObject.Length; j++)
            {
                loseX2VipObject[j].SetActive(true);
            }
        }
        AudioManager.Instance.PlayAudioLose();

        // Outside PvP, levels up to 60 go through ShowADS, which counts shows and may offer the
        // rate prompt; true is passed here on a loss too. Later levels and all PvP results show an
        // interstitial to every non-VIP player.
        if (isPvP == 0)
        {
            if (_Game.LevelIndex <= 60)
            {
                ShowADS(true);
            }
            else
            {
                if (DataControl.Instance.vip == 0)
                {
                    AdsVideoController.ShowAdFull();
                }
            }
        }
        else
        {
            if (DataControl.Instance.vip == 0)
            {
                AdsVideoController.ShowAdFull();
            }
        }
    }

    //Win 
    public IEnumerator DelayShowWin()
    {
        // isGame makes the sequence run once even if this coroutine is started again. The camera
        // zooms, and after 3 seconds of scaled time the win panel opens.
        if (!isGame)
        {
            isGame = true;

            _Camera.ZoomInWin();
            yield return new WaitForSeconds(3);
            ShowPanelWin();
        }
    }
    public void ShowPanelWin()
    {
        if (isPvP == 1)
        {
            SendResultPvP(0, 1);
        }
        else if (isPvP == 2)
        {
            SendResultPvP(1, 1);
        }
        panelWin.SetActive(true);
        if (isPvP == 0)
        {
            // The video button appears if either the reward-based video is loaded or the Unity Ads
            // placement "rewardedVideo" is ready. In PvP, the button is left as it is.
            if ((AdsVideoController.rewardBasedVideo != null && AdsVideoController.rewardBasedVideo.IsLoaded()) || UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
            {
                btnWatchVideo.SetActive(true);
            }
            else
            {
                btnWatchVideo.SetActive(false);
            }
        }
        // Map progress moves forward by one only when the level just won is the saved furthest
        // level and below 60. Saved 12 and won 12 gives 13; replaying level 5, or winning at 60,
        // leaves it unchanged.
        int savelvmap = ObscuredPrefs.GetInt("LevelGamePlay");
        if (savelvmap == _Game.LevelIndex && savelvmap < 60)
        {
            savelvmap++;
            ObscuredPrefs.SetInt("LevelGamePlay", savelvmap);
        }
        // Surviving HP feeds the star rating. With one hero, curHpPlayer is set to its health.
        // With two, both healths are added onto whatever curHpPlayer already holds, so 300 and 200
        // add 500.
        if (lstTrooper.Count == 1)
        {
            _Game.curHpPlayer = lstTrooper[0].GetComponent<PlayerControl>().healthNow;
        }
        else if (lstTrooper.Count == 2)
        {
            for (int i = 0; i < 2; i++)
            {
                _Game.curHpPlayer += (lstTrooper[i].GetComponent<PlayerControl>().healthNow);
            }
        }
        expText.text = _Game.countExp.ToString();

        if (_Game.LevelIndex != 66 && _Game.LevelIndex != 67)
        {
            goldText.text = _Game.countGold.ToString();
            diamondText.text = _Game.countDiamond.ToString();
        }
        else
        {
            // For levels 66 and 67, a win sets the enemy's remaining HP to zero before the drop
            // formula, so it pays as if all enemy HP was removed.
            _Game.curHpEnemy = 0;
            int gold = HeroRecipe.Instance.getGoldDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            int diamond = HeroRecipe.Instance.getDiamondDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            goldText.text = gold.ToString();
            diamondText.text = diamond.ToString();

            int savedGold = ObscuredPrefs.GetInt("Gold");
            savedGold += gold;
            ObscuredPrefs.SetInt("Gold", savedGold);

            int savedDiamond = ObscuredPrefs.GetInt("Diamond");
            savedDiamond += diamond;
            ObscuredPrefs.SetInt("Diamond", savedDiamond);
        }

        // Same item strip as on the lose panel, 105 wide per item. recivedParent is shown only
        // when there are items.
        itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 100);
        int countReceived = 0;
        for (int i = 0; i < itemRecivedImage.Length; i++)
        {
            itemRecivedImage[i].gameObject.SetActive(false);
        }
        if (lstItemRecived.Count > 0)
        {
            recivedParent.SetActive(true);
            {
                for (int i = 0; i < lstItemRecived.Count; i++)
                {
                    countReceived++;
                    itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(countReceived * 105, 100);
                    itemRecivedImage[i].gameObject.SetActive(true);
                    itemRecivedImage[i].sprite = SpriteControl.Instance.itemSprites[lstItemRecived[i] - 1];
                }
                lstItemRecived.Clear();
            }
        }

        // Map 0 rates the win with stars: outside PvP from the level and the players' max and
        // current HP, in PvP from fixed level 1 and 10000 of 10000 HP. Stars are saved only
        // outside PvP. Stars 1 to n light up, with their sounds at 0.35, 0.55 and 0.7 seconds.
        if (RightFrameControl.Instance.mapIndex == 0)
        {
            int lvTemp = 1;
            float maxHp = 10000;
            float curHp = 10000;

            if (isPvP == 0)
            {
                lvTemp = _Game.LevelIndex;
                maxHp = _Game.maxHpPlayer;
                curHp = _Game.curHpPlayer;
            }
            int starWinInt = HeroRecipe.Instance.getStarLevel(lvTemp, maxHp, curHp);
            if (isPvP == 0)
            {
                DataControl.Instance.SetStarGamePlay(_Game.LevelIndex, starWinInt);
            }
            if (starWinInt > 0)
            {
                for (int i = 0; i < starWinInt; i++)
                {
                    starWin[i].SetActive(true);
                }
            }
            switch (starWinInt)
            {
                case 1:
                    StartCoroutine(DelayAudioStar1());
                    break;
                case 2:
                    StartCoroutine(DelayAudioStar1());
                    StartCoroutine(DelayAudioStar2());
                    break;
                case 3:
                    StartCoroutine(DelayAudioStar1());
                    StartCoroutine(DelayAudioStar2());
                    StartCoroutine(DelayAudioStar3());
                    break;
            }
            // SetMission(2, 1) runs for every map-0 win, PvP included, but not for map 1.
            DataControl.Instance.SetMission(2, 1);
            if (isPvP == 0)
            {
                btnOkAndNextLevelObject[1].SetActive(true);
                btnOkAndNextLevelObject[0].SetActive(false);
            }
        }
        else if (RightFrameControl.Instance.mapIndex == 1)
        {
            // Map 1 always shows three stars and saves none. Levels 65, 66, 67 and 72 show button
            // 0 of btnOkAndNextLevelObject instead of button 1.
            if (_Game.LevelIndex != 65 && _Game.LevelIndex != 66 && _Game.LevelIndex != 67 && _Game.LevelIndex != 72)
            {
                btnOkAndNextLevelObject[1].SetActive(true);
                btnOkAndNextLevelObject[0].SetActive(false);
            }
            else
            {
                btnOkAndNextLevelObject[0].SetActive(true);
                btnOkAndNextLevelObject[1].SetActive(false);
            }
            int starWinInt = 3;
            if (starWinInt > 0)
            {
                for (int i = 0; i < starWinInt; i++)
                {
                    starWin[i].SetActive(true);
                }
            }
            switch (starWinInt)
            {
                case 1:
                    StartCoroutine(DelayAudioStar1());
                    break;
                case 2:
                    StartCoroutine(DelayAudioStar1());
                    StartCoroutine(DelayAudioStar2());
                    break;
                case 3:
                    StartCoroutine(DelayAudioStar1());
                    StartCoroutine(DelayAudioStar2());
                    StartCoroutine(DelayAudioStar3());
                    break;
            }
        }
        if (DataControl.Instance.vip == 1)
        {
            for (int j = 0; j < x2VipObject.Length; j++)
            {
                x2VipObject[j].SetActive(true);
            }
        }

        StartCoroutine(DelayAudioWin());
        // Same ad rules as on the lose panel. In addition, levels up to 60 outside PvP get the
        // restart button.
        if (isPvP == 0)
        {
            if (_Game.LevelIndex <= 60)
            {
                btnRestartWinObject.SetActive(true);
                ShowADS(true);
            }
            else
            {
                if (DataControl.Instance.vip == 0)
                {
                    AdsVideoController.ShowAdFull();
                }
            }
        }
        else
        {
            if (DataControl.Instance.vip == 0)
            {
                AdsVideoController.ShowAdFull();
            }
        }
    }

    /// <summary>
    /// Takes the opponent at position lstPvP[0] of the fetched competitor list and sends its rank
    /// for the chosen mode: typeMode 0 sends rankMode1 and typeMode 1 sends rankMode2. loadingTemp
    /// stays visible until the request ends.
    /// </summary>
    void SendResultPvP(int typeMode, int victory)
    {
        loadingTemp.SetActive(true);
        string userId = SaveGameController.userId;
        Competitor comperit = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[DataControl.Instance.lstPvP[0]];
        int comperitRankTemp = typeMode == 0 ? comperit.rankMode1 : comperit.rankMode2;
        StartCoroutine(SendResult(typeMode, userId, comperitRankTemp, victory));
    }

    /// <summary>
    /// Posts ChangeRank, userID, comperitRank and victory as form fields and waits for the reply.
    /// The only difference between error and success is the log line. In both cases loadingTemp is
    /// destroyed, not hidden.
    /// </summary>
    IEnumerator SendResult(int typeMode, string userID, int comperitRank, int victory)
    {
        WWWForm form = new WWWForm();
        form.AddField("ChangeRank", typeMode);
        form.AddField("userID", userID);
        form.AddField("comperitRank", comperitRank);
        form.AddField("victory", victory);
        string url = "http://pvp.example/PVPMode.php";
        WWW w = new WWW(url, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            Destroy(loadingTemp);
        }
        else
        {
            Debug.Log(w.text);
            Destroy(loadingTemp);
        }
    }
    /// <summary>
    /// The three star sounds are staggered at 0.35, 0.55 and 0.7 seconds after the panel opens,
    /// each in its own coroutine, and DelayAudioWin adds the win sound at 0.5.
    /// </summary>
    IEnumerator DelayAudioStar1()
    {
        yield return new WaitForSeconds(0.35f);
        AudioManager.Instance.PlayAudioStar1();
    }
    IEnumerator DelayAudioStar2()
    {
        yield return new WaitForSeconds(0.55f);
        AudioManager.Instance.PlayAudioStar2();
    }
    IEnumerator DelayAudioStar3()
    {
        yield return new WaitForSeconds(0.7f);
        AudioManager.Instance.PlayAudioStar3();
    }
    IEnumerator DelayAudioWin()
    {
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlayAudioWin();
    }

    /// <summary>
    /// Starts a rewarded video after setting the static AdsVideoController.typeAds to 1. The payout
    /// is in WatchVideoDoubleSuccess, not here.
    /// </summary>
    public void WatchVideoDouble()
    {
        AdsVideoController.typeAds = 1;
        AdsVideoController.ShowRewardedVideo();
    }
    /// <summary>
    /// Adds the match's gold and diamond counts to the saved totals once more, and counts the panel
    /// text up to twice those counts over one second. With countGold 150, saved Gold grows by 150
    /// and the text runs from 150 to 300.
    /// </summary>
    public void WatchVideoDoubleSuccess()
    {
        btnWatchVideo.SetActive(false);

        int savedGold = ObscuredPrefs.GetInt("Gold");
        savedGold += _Game.countGold;
        ObscuredPrefs.SetInt("Gold", savedGold);

        int savedDiamond = ObscuredPrefs.GetInt("Diamond");
        savedDiamond += _Game.countDiamond;
        ObscuredPrefs.SetInt("Diamond", savedDiamond);

        DOTween.To(() => SetValueTextGold, x => SetValueTextGold = x, _Game.countGold * 2, 1f);
        DOTween.To(() => SetValueTextDiamond, x => SetValueTextDiamond = x, _Game.countDiamond * 2, 1f);

    }
    /// <summary>
    /// Tween target for the gold text. The getter supplies the start value, the match count, and
    /// the setter only writes the text, so countGold itself never changes. SetValueTextDiamond does
    /// the same for diamonds.
    /// </summary>
    int SetValueTextGold
    {
        get { return _Game.countGold; }
        set
        {
            goldText.text = value + "";
        }
    }
    int SetValueTextDiamond
    {
        get { return _Game.countDiamond; }
        set
        {
            diamondText.text = value + "";
        }
    }

    /// <summary>
    /// Step of tutorial 1, starting at 1. Taps move steps 1 to 4 and 10 to 13, a left and then a
    /// right joystick move take steps 4 to 5 to 6, skill 1 jumps to 8, and Tut1_2 sets 9.
    /// </summary>
    public int countTut1 = 1;

    /// <summary>
    /// Counts interstitial chances through PayManager.countADS. Until the user has rated, a win on
    /// a positive multiple of 5 opens the rate prompt instead of an ad. Otherwise, every multiple
    /// of 3 shows an interstitial to non-VIP players past level 4. SetCountADS is called on every
    /// path. Example: 10 on a win gives the prompt, 6 gives an ad, and 0 also counts as a multiple
    /// of 3.
    /// </summary>
    void ShowADS(bool isWin)
    {
        if (PayManager.Instance.isRate == 0)
        {
            if (PayManager.Instance.countADS > 0 && PayManager.Instance.countADS % 5 == 0 && isWin)
            {
                PayManager.Instance.ShowRate();
                PayManager.Instance.SetCountADS();
            }
            else
            {
                if (PayManager.Instance.countADS % 3 == 0)
                {
                    if (DataControl.Instance.vip == 0)
                    {
                        if (_Game.LevelIndex > 4)
                        {
                            AdsVideoController.ShowAdFull();
                        }
                    }
                }
                PayManager.Instance.SetCountADS();
            }
        }
        else
        {
            if (PayManager.Instance.countADS % 3 == 0)
            {
                if (DataControl.Instance.vip == 0)
                {
                    if (_Game.LevelIndex > 4)
                    {
                        AdsVideoController.ShowAdFull();
                    }
                }
            }
            PayManager.Instance.SetCountADS();
        }
    }



    //=========================================================================================================================//
    //TUT
    public void ButtonTutClickOnScreen()
    {
        // Screen taps move the tutorials on only at steps that wait for a tap: tutorial 1 at steps
        // 1 to 4 and 10 to 12, and tutorials 4 and 7 at any step except 4, where play takes over.
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            if (countTut1 < 4)
            {
                Tut1_1();
                countTut1++;
            }
            else if (countTut1 == 4)
            {
                Tut1_2();
            }
            else if (countTut1 > 9 && countTut1 < 13)
            {
                // The step is raised before Tut1_4 runs, so taps at 10, 11 and 12 show steps 11,
                // 12 and 13. Step 13 opens the win panel.
                countTut1++;
                Tut1_4();
            }
        }
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            if (countTut4 <= 3 || countTut4 >= 5)
            {
                ShowChatTut4();
            }
        }
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            if (countTut7 <= 3 || countTut7 >= 5)
            {
                ShowChatTut7();
            }
        }
    }
    /// <summary>
    /// Win panel for a tutorial level. It unlocks map level LevelIndex + 1 directly, shows the
    /// tutorial manager's counters, and rates stars as if 10000 of 10000 HP were left.
    /// </summary>
    void ShowWinTut()
    {
        panelWin.SetActive(true);
        int lvTemp = _TutGame.LevelIndex + 1;
        ObscuredPrefs.SetInt("LevelGamePlay", lvTemp);
        expText.text = _TutGame.countExp.ToString();
        goldText.text = _TutGame.countGold.ToString();
        diamondText.text = _TutGame.countDiamond.ToString();

        itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 100);
        int countReceived = 0;
        // Tutorial level 1 always shows at least one item: the fixed id 92 is added when nothing
        // was collected.
        if (_TutGame.LevelIndex == 1)
        {
            if (lstItemRecived.Count == 0)
            {
                lstItemRecived.Add(92);
            }
        }
        for (int i = 0; i < itemRecivedImage.Length; i++)
        {
            itemRecivedImage[i].gameObject.SetActive(false);
        }
        if (lstItemRecived.Count > 0)
        {
            recivedParent.SetActive(true);
            for (int i = 0; i < lstItemRecived.Count; i++)
            {
                countReceived++;
                // This strip widens by 100 per item, not 105 as on the normal panels.
                itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(countReceived * 100, 100);
                itemRecivedImage[i].gameObject.SetActive(true);
                itemRecivedImage[i].sprite = SpriteControl.Instance.itemSprites[lstItemRecived[i] - 1];
            }
            lstItemRecived.Clear();
        }
        int starWinInt = HeroRecipe.Instance.getStarLevel(_TutGame.LevelIndex, 10000, 10000);
        DataControl.Instance.SetStarGamePlay(_TutGame.LevelIndex, starWinInt);
        // Any star count above 0 queues all three star sounds, whatever the count.
        if (starWinInt > 0)
        {
            for (int i = 0; i < starWinInt; i++)
            {
                starWin[i].SetActive(true);
            }

            StartCoroutine(DelayAudioStar1());
            StartCoroutine(DelayAudioStar2());
            StartCoroutine(DelayAudioStar3());

        }
        StartCoroutine(DelayAudioWin());
        DataControl.Instance.SetMission(2, 1);
        btnOkAndNextLevelObject[1].SetActive(true);
        btnOkAndNextLevelObject[0].SetActive(false);
    }

    /// <summary>
    /// After 2 seconds, the tutorial arrow is shown at posArrow[4]. Tut1_5 and the last steps of
    /// tutorials 4 and 7 start this.
    /// </summary>
    IEnumerator DelayArrow()
    {
        yield return new WaitForSeconds(2);
        arrowTut.gameObject.SetActive(true);
        arrowTut.transform.position = posArrow[4].position;
    }

    #region TUT_01_02_03_05
    //===========Tut01-02============================
    void LoadTut1()
    {
        // Hands the level to the tutorial manager. GameManager is disabled and TutorialGameManager
        // enabled before it spawns the map and hero. The pause button and player slot stay hidden
        // until the hint phase ends.
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            pauseObject.SetActive(false);
            _Game.enabled = false;
            _TutGame.enabled = true;
            _TutGame.TutorialSpawnMap();
            _TutGame.SpawnHero();

            ShowChatTut1();
            _TutGame.LevelIndex = 1;
            healthHeroObject[0].SetActive(false);
        }
        else
        {
            _Game.enabled = true;
            _TutGame.enabled = false;
        }
    }

    /// <summary>
    /// Sets up the two-speaker dialogue with speakers 0 and 1, shows speaker 0's name plate, then
    /// shows the first line.
    /// </summary>
    void ShowChatTut1()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        heroImageTut1[0].sprite = TutorialIndex.Instance.heroSprite[0];
        heroImageTut1[0].SetNativeSize();
        nameTextTut1[0].text = TutorialIndex.Instance.strNameHero[0];
        bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
        heroImageTut1[1].sprite = TutorialIndex.Instance.heroSprite[1];
        heroImageTut1[1].SetNativeSize();
        nameTextTut1[1].text = TutorialIndex.Instance.strNameHero[1];
        bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
        Tut1_1();
    }

    /// <summary>
    /// Name plates alternate by step parity: odd steps show plate 0 and even steps plate 1. Alpha
    /// 255 shows a plate and alpha 0 hides it.
    /// </summary>
    void Tut1_1()
    {
        chatText.text = TutorialIndex.Instance.strTut1_1[countTut1];
        if (countTut1 % 2 == 0)
        {
            bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
            bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
        }
        else
        {
            bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
            bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
        }
    }
    /// <summary>
    /// Control hints of tutorial 1, chosen by countTut1. Each step resets every shield canvas to
    /// sorting order 0, lifts only the control being taught to 4, and moves the arrow and hint box
    /// to match. Step 4 teaches the joystick and shield 0, step 5 shield 1, step 6 shield 2 with
    /// the joystick lowered, and step 7 shield 3. Step 8 hides the arrow, makes the panel
    /// transparent and starts the enemy phase.
    /// </summary>
    public void Tut1_2()
    {
        bgChat.SetActive(false);
        bgTut.SetActive(true);
        switch (countTut1)
        {
            default:
                break;
            case 4:
                bgTut.GetComponent<RectTransform>().localPosition = posTut[1].localPosition;
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[0].sortingOrder = 4;
                joystickCanvas.sortingOrder = 4;
                tutText.text = TutorialIndex.Instance.strTut1_2[0];
                arrowTut.gameObject.SetActive(true);
                arrowTut.transform.position = posArrow[0].position;
                break;
            case 5:
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[1].sortingOrder = 4;
                tutText.text = TutorialIndex.Instance.strTut1_2[1];
                arrowTut.transform.position = posArrow[1].position;
                break;
            case 6:

                bgTut.GetComponent<RectTransform>().localPosition = posTut[0].localPosition;
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[2].sortingOrder = 4;
                joystickCanvas.sortingOrder = 0;
                tutText.text = TutorialIndex.Instance.strTut1_2[2];
                arrowTut.transform.position = posArrow[2].position;
                break;
            case 7:
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[3].sortingOrder = 4;
                joystickCanvas.sortingOrder = 0;
                tutText.text = TutorialIndex.Instance.strTut1_2[3];
                arrowTut.transform.position = posArrow[3].position;
                break;
            case 8:
                arrowTut.gameObject.SetActive(false);
                StartCoroutine(Tut1_3());
                panelTut1.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

                // Set to 9 at once, so no later skill press or tap re-enters these hints while
                // Tut1_3 waits.
                countTut1 = 9;
                break;
        }
    }
    /// <summary>
    /// Two seconds after step 8, the shields go back to order 0 and the first tutorial enemy
    /// spawns. A second coroutine removes the panel one second later.
    /// </summary>
    IEnumerator Tut1_3()
    {
        yield return new WaitForSeconds(2);
        for (int i = 0; i < shieldButtonCanvas.Length; i++)
        {
            shieldButtonCanvas[i].sortingOrder = 0;
        }
        StartCoroutine(HideBGTutText());

        _TutGame.TutorialSpawnEnemy1();
    }

    /// <summary>
    /// Ends the hint phase: the panel goes off, the player slot comes on, and the slot name is set
    /// to a fixed string, not a localized one.
    /// </summary>
    IEnumerator HideBGTutText()
    {
        yield return new WaitForSeconds(1);
        panelTut1.SetActive(false);
        healthHeroObject[0].SetActive(true);
        nameHeroText[0].text = "Lava";
    }
    /// <summary>
    /// Closing dialogue of tutorial 1 for steps 10 to 12, with alternating speakers. Step 13 moves
    /// on to Tut1_5. Step 10 also dims the panel to black at alpha 150.
    /// </summary>
    public void Tut1_4()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        bgTut.SetActive(false);
        switch (countTut1)
        {
            default:
                break;
            case 10:
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                chatText.text = TutorialIndex.Instance.strTut1_2[5];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                break;
            case 11:
                chatText.text = TutorialIndex.Instance.strTut1_2[6];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut1 = 11;
                break;
            case 12:
                chatText.text = TutorialIndex.Instance.strTut1_2[7];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                break;
            case 13:
                Tut1_5();
                break;

        }
    }

    /// <summary>
    /// Raises the close button's canvas to order 4, opens the tutorial win panel, hides the
    /// dialogue, and brings in the arrow 2 seconds later.
    /// </summary>
    void Tut1_5()
    {
        btnCloseImage.sortingOrder = 4;
        ShowWinTut();
        bgChat.SetActive(false);
        StartCoroutine(DelayArrow());
    }
    #endregion
    #region TUT_04
    /// <summary>
    /// Tutorial 4 on level index 2, with the same hand-over to TutorialGameManager as tutorial 1.
    /// Here LevelIndex is set before the map spawns.
    /// </summary>
    void LoadTut4()
    {
        if (TutorialIndex.Instance.TutIndex == 3)
        {
            pauseObject.SetActive(false);
            _Game.enabled = false;
            _TutGame.enabled = true;
            _TutGame.LevelIndex = 2;
            _TutGame.TutorialSpawnMap();
            ShowBGChatTut4();
        }
        else
        {
            _Game.enabled = true;
            _TutGame.enabled = false;
        }
    }

    /// <summary>
    /// Dialogue speakers are heroSprite and strNameHero entries 0 and 2.
    /// </summary>
    void ShowBGChatTut4()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        heroImageTut1[0].sprite = TutorialIndex.Instance.heroSprite[0];
        heroImageTut1[0].SetNativeSize();
        heroImageTut1[1].sprite = TutorialIndex.Instance.heroSprite[2];
        heroImageTut1[1].SetNativeSize();
        nameTextTut1[0].text = TutorialIndex.Instance.strNameHero[0];
        nameTextTut1[1].text = TutorialIndex.Instance.strNameHero[2];
        ShowChatTut4();


    }
    public void ShowChatTut4()
    {
        switch (countTut4)
        {
            default:
                break;
            case 0:
                healthHeroObject[0].SetActive(false);
                chatText.text = TutorialIndex.Instance.strTut4[0];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut4 = 1;
                break;
            case 1:
                chatText.text = TutorialIndex.Instance.strTut4[1];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 2;
                break;
            case 2:
                chatText.text = TutorialIndex.Instance.strTut4[2];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 3;
                break;
            case 3:
                bgChat.SetActive(false);
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                bgTut.SetActive(false);
                _TutGame.SpawnHero3Tut4();
                countTut4 = 4;
                break;
            case 4:
                panelTut1.SetActive(false);
                bgChat.SetActive(false);
                _TutGame.SpawnEnemyTut4Wave1();
                nameHeroText[0].text = "Tornado";
                lvPlayerText.gameObject.SetActive(false);
                // Re-runs the half-second slot setup, so the hero slots are rebuilt after this
                // step's spawns.
                StartCoroutine(DelayShowAI());
                healthHeroObject[0].SetActive(true);
                break;
            case 5:
                bgTut.SetActive(false);
                shieldButtonCanvas[3].GetComponent<Canvas>().sortingOrder = 0;
                panelTut1.SetActive(true);
                bgChat.SetActive(true);
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                chatText.text = TutorialIndex.Instance.strTut4[3];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 6;
                break;

            case 6:
                chatText.text = TutorialIndex.Instance.strTut4[4];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);

                countTut4 = 7;
                break;
            case 7:
                chatText.text = TutorialIndex.Instance.strTut4[5];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 8;
                break;
            case 8:
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                bgChat.SetActive(false);
                ShowWinTut();
                closeWinTut.SetParent(panelTut1.transform);
                closeWinTut.GetComponent<Canvas>().sortingOrder = 4;
                StartCoroutine(DelayArrow());

                countTut4 = 9;
                break;
        }
    }
    #endregion
    #region TUT_06
    #endregion
    #region TUT_07
    /// <summary>
    /// Tutorial 7 on level index 3, set up the same way as tutorial 4.
    /// </summary>
    void LoadTut7()
    {
        if (TutorialIndex.Instance.TutIndex == 6)
        {
            pauseObject.SetActive(false);
            _Game.enabled = false;
            _TutGame.enabled = true;
            _TutGame.LevelIndex = 3;
            _TutGame.TutorialSpawnMap();
            ShowBGChatTut7();
        }
        else
        {
            _Game.enabled = true;
            _TutGame.enabled = false;
        }
    }

    /// <summary>
    /// Dialogue speakers are heroSprite and strNameHero entries 0 and 4.
    /// </summary>
    void ShowBGChatTut7()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        heroImageTut1[0].sprite = TutorialIndex.Instance.heroSprite[0];
        heroImageTut1[0].SetNativeSize();
        heroImageTut1[1].sprite = TutorialIndex.Instance.heroSprite[4];
        heroImageTut1[1].SetNativeSize();
        nameTextTut1[0].text = TutorialIndex.Instance.strNameHero[0];
        nameTextTut1[1].text = TutorialIndex.Instance.strNameHero[4];
        ShowChatTut7();
    }
    public void ShowChatTut7()
    {
        switch (countTut7)
        {
            default:
                break;
            case 0:
                healthHeroObject[0].SetActive(false);
                chatText.text = TutorialIndex.Instance.strTut7[0];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut7 = 1;
                break;
            case 1:
                chatText.text = TutorialIndex.Instance.strTut7[1];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 2;
                break;
            case 2:
                chatText.text = TutorialIndex.Instance.strTut7[2];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 3;
                break;
            case 3:
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                bgChat.SetActive(false);
                lvPlayerText.gameObject.SetActive(false);
                nameHeroText[0].text = "Atlas";
                _TutGame.SpawnHero5Tut7();
                countTut7 = 4;
                break;
            case 4:
                break;
            case 5:
                _TutGame.SpawnEnemyTut7Wave1();
                break;
            case 6:
                panelTut1.SetActive(true);
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                bgChat.SetActive(true);
                chatText.text = TutorialIndex.Instance.strTut7[3];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 7;
                break;
            case 7:
                chatText.text = TutorialIndex.Instance.strTut7[4];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut7 = 8;
                break;
            case 8:
                chatText.text = TutorialIndex.Instance.strTut7[5];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 9;
                break;
            case 9:
                // Disabling the panel's Button stops it from taking clicks from this point on.
                panelTut1.GetComponent<Button>().enabled = false;

                bgChat.SetActive(false);
                ShowWinTut();
                closeWinTut.SetParent(panelTut1.transform);
                closeWinTut.SetParent(panelTut1.transform);
                closeWinTut.GetComponent<Canvas>().sortingOrder = 4;
                StartCoroutine(DelayArrow());
                countTut7 = 10;
                break;
        }
    }
    #endregion
    /// <summary>
    /// Switches the scene to the PvP manager and takes over the pending mode. DataControl.isPvP is
    /// copied and reset to 0, so a later load of this scene starts a normal level unless PvP is
    /// chosen again.
    /// </summary>
    void LoadPvP()
    {
        _PvPGame.enabled = true;
        _Game.enabled = false;
        isPvP = DataControl.Instance.isPvP;
        DataControl.Instance.isPvP = 0;
    }
    #region Audio
    /// <summary>
    /// Overlay shown while a PvP result is posted. SendResult destroys it when the request ends.
    /// </summary>
    public GameObject loadingTemp;

    [Header("Sound")]
    public UnityEngine.UI.Image btnAudioImage;
    public UnityEngine.UI.Image btnMusicImage;
    public Sprite[] audioSprite;
    public Sprite[] musicSprite;
    /// <summary>
    /// Sprite 0 means on and sprite 1 off, for both buttons. Called when the pause panel opens, so
    /// the icons match AudioManager's state.
    /// </summary>
    void SetSpriteSound()
    {
        if (AudioManager.Instance.isAudio)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }
        if (AudioManager.Instance.isMusic)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
    }
    /// <summary>
    /// Toggles sound effects first, then sets the icon from the new state, then plays the button
    /// sound.
    /// </summary>
    public void ButtonAudio()
    {
        AudioManager.Instance.SetAudio();
        if (AudioManager.Instance.isAudio)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Music counterpart of ButtonAudio; SetMusic receives 2.
    /// </summary>
    public void ButtonMusic()
    {
        AudioManager.Instance.SetMusic(2);
        if (AudioManager.Instance.isMusic)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
        AudioManager.Instance.PlayAudioButton();
    }
    #endregion

    public Text checkListEnemy;
}

/// <summary>
/// JSON shape of the saved "UnlockHero" string read in Awake: one int per hero. Awake treats 0 at
/// position 3 as not yet unlocked.
/// </summary>
[Serializable]
public class UnlockHero
{
    public int[] hero;
}
