/*
 * Runs a multi-stage tutorial. Awake fills the dialogue arrays from the localization manager, and
 * Start reads the saved stage from ObscuredPrefs key "Tut" and dispatches on it. Some stages only
 * switch scenes. Stages 2, 5 and 8 run inside this scene as step machines: each public Show call
 * performs one step and sets its counter to the next step. A step usually moves the arrow, sets
 * the chat text, puts the previously lifted object back under its original parent and lifts a new
 * one onto panelTut2 so it shows above the dimming bgTut. ButtonClickOnScreen ends stage 8 by
 * saving stage 9's index and reloading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;

/// <summary>
/// A single instance is kept through the static Instance, so other components can read isTut,
/// TutIndex and the step counters through it.
/// </summary>
public class TutorialIndex : MonoBehaviour
{
    public SpawnItemControl _SpawnItem;
    public ShopControl _Shop;
    public MainControl _Main;
    public bool isTut;
    public int TutIndex;
    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static TutorialIndex Instance { get; set; }
    public RectTransform arrowTut;
    /// <summary>
    /// World positions the arrow is moved to. Each array is indexed by the order of the steps
    /// within its stage.
    /// </summary>
    public RectTransform[] posTut2, posTut5, posTut8;//Điểm đến của tay
    public Sprite[] heroSprite;
    public string[] strNameHero;

    [Header("Tutorial 1")]
    [HideInInspector]
    public string[] strTut1_1;
    [HideInInspector]
    public string[] strTut1_2;
    [Header("Tutorial 2")]
    public int countTut2;
    [HideInInspector]
    public string[] strTut2;
    public GameObject panelTut2;//Hộp chat/log
    public Transform[] parentObject;
    /// <summary>
    /// Objects lifted onto panelTut2 in turn, with parentObject holding where each goes back at the
    /// same index. Index 1 is not used here, because step 1 lifts a spawned bag item instead.
    /// </summary>
    public Transform[] showObject;//0:Hộp chat
    /// <summary>
    /// Holds whichever object is currently lifted, so the next step can return it to its parent.
    /// ShowTut8 reuses it as well.
    /// </summary>
    public Transform tempObject;//Cái cần hiện
    public GameObject bgTut;
    public Text tutText;//Text hiện ở hộp
    //Tut3: Cho đánh thử
    [Header("Tutorial 4")]
    [HideInInspector]
    public string[] strTut4;
    [Header("Tutorial 5")]
    [HideInInspector]
    string[] strTut5;
    /// <summary>
    /// The steps do not run in numeric order. They go 0, 1, 2, 10, 3, 4, 5, 6, 7, 8 and stop at 9,
    /// which has no case.
    /// </summary>
    public int countTut5;
    public Transform[] showObjectTut5;//0:Hộp chat
    public Transform[] parentObjectTut5;
    public Transform tempObjectTut5;
    [Header("Tut7")]
    [HideInInspector]
    public string[] strTut7;
    [Header("Tut8")]
    [HideInInspector]
    public string[] strTut8;
    /// <summary>
    /// Step counter for ShowTut8, from 0 to 7. The value 7 is what ButtonClickOnScreen waits for.
    /// </summary>
    public int countTut8;
    public Transform[] showObjectTut8;//0:Hộp chat
    public Transform[] parentObjectTut8;
    /// <summary>
    /// Opened by ShowTut8 step 0 and closed by ButtonCloseReceiveRuneTut, which then advances the
    /// stage.
    /// </summary>
    public GameObject diamlogReceiveRune;
    public Transform runeTutObject;

    private void Awake()
    {
        // There is no return after Destroy, so GetData still runs on a duplicate before it is
        // removed.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        // Runs in Awake so the text arrays are filled before Start's dispatch shows any of them.
        GetData();
    }
    void Start()
    {
        // The stored value picks the stage. Cases 0 to 7 map to LoadTut1 to LoadTut8.
        TutIndex = ObscuredPrefs.GetInt("Tut");
        CheckLoadTut();
    }
    /// <summary>
    /// Array order is the order in which the steps show the texts. strTut1_2 mixes log and chat
    /// keys.
    /// </summary>
    private void GetData()
    {
        //Name Hero
        strNameHero = new string[] { LocalizationManager.GetTranslation("main_ui_nameLava"), LocalizationManager.GetTranslation("main_ui_nameTsunami"), LocalizationManager.GetTranslation("main_ui_nameTornado"),
                                            LocalizationManager.GetTranslation("main_ui_nameCliff"), LocalizationManager.GetTranslation("main_ui_nameAtlas")};
        //Tut1
        strTut1_1 = new string[] { LocalizationManager.GetTranslation("tutorial_chat_1"), LocalizationManager.GetTranslation("tutorial_chat_2"), LocalizationManager.GetTranslation("tutorial_chat_3"),
                                            LocalizationManager.GetTranslation("tutorial_chat_4")};
        strTut1_2 = new string[] { LocalizationManager.GetTranslation("tutorial_log_1"), LocalizationManager.GetTranslation("tutorial_log_2"),
                                                LocalizationManager.GetTranslation("tutorial_log_3"), LocalizationManager.GetTranslation("tutorial_log_4"), LocalizationManager.GetTranslation("tutorial_log_5"),
                                                 LocalizationManager.GetTranslation("tutorial_chat_5"), LocalizationManager.GetTranslation("tutorial_chat_6"), LocalizationManager.GetTranslation("tutorial_chat_7")};
        //Tut2
        strTut2 = new string[] { LocalizationManager.GetTranslation("tutorial_log_6"), LocalizationManager.GetTranslation("tutorial_log_7"), LocalizationManager.GetTranslation("tutorial_log_8")};
        //Tut4
        strTut4 = new string[] { LocalizationManager.GetTranslation("tutorial_chat_8"), LocalizationManager.GetTranslation("tutorial_chat_9"), LocalizationManager.GetTranslation("tutorial_chat_10"),
                                LocalizationManager.GetTranslation("tutorial_chat_11"), LocalizationManager.GetTranslation("tutorial_chat_12"), LocalizationManager.GetTranslation("tutorial_chat_13")};
        //Tut5
        strTut5 = new string[] { LocalizationManager.GetTranslation("tutorial_log_9"), LocalizationManager.GetTranslation("tutorial_log_10"), LocalizationManager.GetTranslation("tutorial_log_11") };
        //Tut7
        strTut7 = new string[] { LocalizationManager.GetTranslation("tutorial_chat_14"), LocalizationManager.GetTranslation("tutorial_chat_15"), LocalizationManager.GetTranslation("tutorial_chat_16"),
                                            LocalizationManager.GetTranslation("tutorial_chat_17"), LocalizationManager.GetTranslation("tutorial_chat_18"), LocalizationManager.GetTranslation("tutorial_chat_19")};
        //Tut8
        strTut8 = new string[] { LocalizationManager.GetTranslation("tutorial_log_12"), LocalizationManager.GetTranslation("tutorial_log_13"), LocalizationManager.GetTranslation("tutorial_log_14"),
                                                LocalizationManager.GetTranslation("tutorial_log_15"), LocalizationManager.GetTranslation("tutorial_log_16")};
    }
    void CheckLoadTut()
    {
        // Any value outside 0 to 7 leaves isTut at its inspector value and shows nothing. This
        // includes 8, which is written after the last stage.
        switch (TutIndex)
        {
            case 0:
                //Tut1
                isTut = true;
                LoadTut1();
                break;
            case 1:
                //Tut2
                isTut = true;
                LoadTut2();
                break;
            case 2:
                //Tut3
                isTut = true;
                LoadTut3();
                break;
            case 3:
                //Tut4
                isTut = true;
                LoadTut4();
                break;
            case 4:
                //Tut5
                isTut = true;
                LoadTut5();
                break;
            case 5:
                //Tut6
                isTut = true;
                LoadTut6();
                break;
            case 6:
                //Tut7
                isTut = true;
                LoadTut7();
                break;
            case 7:
                //Tut8
                isTut = true;
                LoadTut8();
                break;
            default:
                break;
        }
    }
    #region//Tut1
    //Tut1: Lời thoại
    private void LoadTut1()
    {
        // LoadingController reads typeLoading after the scene change, so it must be set before
        // LoadScene. Stages 1, 4 and 7 use 1, and the end of stage 8 uses 0.
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading", LoadSceneMode.Single);
    }
    #endregion
    #region//Tut2
    //Tut2: Học và cách thao tác item
    private void LoadTut2()
    {
        // The panel and the dim background must be active before the first step lifts objects onto
        // the panel.
        panelTut2.SetActive(true);
        bgTut.SetActive(true);
        ShowTut2();
    }
    public void ShowTut2()
    {
        // In each case, the previously lifted object goes back before the next one is lifted,
        // which keeps only one showObject on the panel at a time.
        switch (countTut2)
        {
            case 0:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut2[0].position;
                tutText.text = strTut2[0];
                showObject[0].SetParent(panelTut2.transform);
                tempObject = showObject[0];
                countTut2 = 1;
                break;
            case 1:
                // Clears the bag and slots, grants one item with SetItem and refreshes the bag
                // view. Only then is the first entry of _SpawnItem.lstItem taken and lifted.
                DataControl.Instance.ResetItemBags();
                DataControl.Instance.ResetSlotItem();
                DataControl.Instance.SetItem(92, 1, 0, 0);
                _Main.GetItemsShowToBag();
                arrowTut.position = posTut2[1].position;
                tutText.text = strTut2[1];
                tempObject.SetParent(parentObject[0]);
                Transform tempTr = _SpawnItem.lstItem[0].transform;
                // Instead of reparenting it, the item gets a GraphicRaycaster and an overriding
                // canvas with order 102, so it draws and takes clicks above bgTut. Step 2 lowers
                // the order to 1 again.
                tempTr.gameObject.AddComponent<GraphicRaycaster>();
                tempTr.GetComponent<Canvas>().overrideSorting = true;
                tempTr.GetComponent<Canvas>().sortingOrder = 102;
                tempObject = tempTr;
                countTut2 = 2;
                break;
            case 2:
                arrowTut.gameObject.SetActive(false);
                bgTut.SetActive(false);
                // At this point tempObject is the bag item raised in step 1, not a showObject, so
                // only its sorting order is reset.
                tempObject.GetComponent<Canvas>().sortingOrder = 1;
                showObject[2].SetParent(panelTut2.transform);
                tempObject = showObject[2];
                countTut2 = 3;
                break;
            case 3:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut2[2].position;
                tempObject.SetParent(parentObject[2]);
                showObject[3].SetParent(panelTut2.transform);
                tempObject = showObject[3];
                countTut2 = 4;
                break;
            case 4:
                arrowTut.position = posTut2[3].position;
                bgTut.SetActive(true);
                tutText.text = strTut2[2];
                tempObject.SetParent(parentObject[3]);
                showObject[4].SetParent(panelTut2.transform);
                tempObject = showObject[4];
                countTut2 = 5;
                break;
        }
    }
    #endregion
    #region//Tut3
    //Tut3: Vào stage trưng bày
    private void LoadTut3()
    {
        // Stages 3 and 6 go straight to the Map scene without the Loading scene or typeLoading.
        SceneManager.LoadScene("Map");
    }
    #endregion
    #region//Tut4
    //Tut4: Showroom + thao tác
    private void LoadTut4()
    {
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading", LoadSceneMode.Single);
    }
    #endregion
    #region//Tut5
    //Tut5: Mua gói quà giới thiệu
    private void LoadTut5()
    {
        // Unlike LoadTut2, bgTut is not switched on here; the individual steps turn it on and off.
        panelTut2.SetActive(true);
        ShowTut5();
    }
    public void ShowTut5()
    {
        switch (countTut5)
        {
            case 0:
                // Before opening the shop panel, step 0 resets the free gift and clears the saved
                // "SaveSign" and "TimeShop" strings.
                DataControl.Instance.ResetFreeGift();
                ObscuredPrefs.SetString("SaveSign", "");
                ObscuredPrefs.SetString("TimeShop", "");
                _Shop.ButtonOpenPanelHero3();
                showObjectTut5[0].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[0];
                bgTut.SetActive(false);
                Debug.Log("aa");
                countTut5 = 1;
                break;
            case 1:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut5[0].position;
                tempObjectTut5.SetParent(parentObjectTut5[0]);
                showObjectTut5[1].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[1];
                bgTut.SetActive(false);
                countTut5 = 2;
                break;
            case 2:
                arrowTut.position = posTut5[1].position;
                tempObjectTut5.SetParent(parentObjectTut5[1]);
                showObjectTut5[2].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[2];
                bgTut.SetActive(true);
                tutText.text = strTut5[0];
                // Jumps to case 10, which returns showObjectTut5[2] to parentObjectTut5[2], lifts
                // showObjectTut5[8] and then sets the counter to 3.
                countTut5 = 10;
                break;
            case 3:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut5[2].position;
                // At this point tempObjectTut5 is showObjectTut5[8], lifted in case 10, and it is
                // parented under parentObjectTut5[5].
                tempObjectTut5.SetParent(parentObjectTut5[5]);
                showObjectTut5[3].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[3];
                bgTut.SetActive(false);
                countTut5 = 4;
                break;
            case 4:
                arrowTut.position = posTut5[3].position;
                tempObjectTut5.SetParent(parentObjectTut5[3]);
                showObjectTut5[4].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[4];
                bgTut.SetActive(false);
                countTut5 = 5;
                break;
            case 5:
                arrowTut.position = posTut5[4].position;
                tempObjectTut5.SetParent(parentObjectTut5[4]);
                showObjectTut5[5].SetParent(panelTut2.transform);
                // After reparenting, the scale is forced to 1 and the local position is copied
                // from parentObjectTut5[5], so the object sits on the panel where that parent
                // sits. Step 6 then moves it under that parent.
                showObjectTut5[5].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                showObjectTut5[5].GetComponent<RectTransform>().localPosition = parentObjectTut5[5].GetComponent<RectTransform>().localPosition;
                tempObjectTut5 = showObjectTut5[5];
                bgTut.SetActive(true);
                tutText.text = strTut5[1];
                countTut5 = 6;
                break;
            case 6:
                arrowTut.gameObject.SetActive(false);
                tempObjectTut5.SetParent(parentObjectTut5[5]);
                bgTut.SetActive(false);
                countTut5 = 7;
                break;
            case 7:
                showObjectTut5[6].SetParent(panelTut2.transform);
                // Order 102 draws it above the dimming layer while it is lifted. Step 8 puts it
                // back with order 26.
                showObjectTut5[6].GetComponent<Canvas>().sortingOrder = 102;
                tempObjectTut5 = showObjectTut5[6];
                countTut5 = 8;
                break;
            case 8:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut5[5].position;
                tempObjectTut5.SetParent(parentObjectTut5[6]);
                tempObjectTut5.GetComponent<Canvas>().sortingOrder = 26;
                showObjectTut5[7].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[7];
                bgTut.SetActive(true);
                tutText.text = strTut5[2];
                // The counter becomes 9, which has no case, so later calls leave showObjectTut5[7]
                // on the panel.
                countTut5 = 9;
                break;
            case 10:
                arrowTut.gameObject.SetActive(false);
                tempObjectTut5.SetParent(parentObjectTut5[2]);
                showObjectTut5[8].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[8];
                bgTut.SetActive(false);
                countTut5 = 3;
                break;
        }
    }
    #endregion
    #region//Tut6
    //Tut6: Vào stage 8 xác nhận mua
    private void LoadTut6()
    {
        SceneManager.LoadScene("Map");
    }
    #endregion
    #region//Tut7
    //Tut7: Showroom hero
    private void LoadTut7()
    {
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading", LoadSceneMode.Single);
    }
    #endregion
    #region//Tut8
    //Tut8: Receive hero in shop + Steam hero
    private void LoadTut8()
    {
        panelTut2.SetActive(true);
        ShowTut8();
    }
    public void ShowTut8()
    {
        switch (countTut8)
        {
            case 0:
                // Step 0 resets runes and only opens the dialog. Step 1 runs when
                // ButtonCloseReceiveRuneTut calls back into ShowTut8.
                DataControl.Instance.ResetRune();
                diamlogReceiveRune.SetActive(true);
                countTut8 = 1;
                break;
            case 1:
                _Shop.ButtonOpenPanelHero5();
                showObjectTut8[0].SetParent(panelTut2.transform);
                tempObject = showObjectTut8[0];
                countTut8 = 2;
                break;
            case 2:
                _Main.isScrollHero = true;
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut8[0].position;
                bgTut.SetActive(true);
                tutText.text = strTut8[0];
                tempObject.SetParent(parentObjectTut8[0]);
                showObjectTut8[1].SetParent(panelTut2.transform);
                tempObject = showObjectTut8[1];
                countTut8 = 3;
                break;
            case 3:
                arrowTut.position = posTut8[1].position;
                tutText.text = strTut8[1];
                tempObject.SetParent(parentObjectTut8[1]);
                // showObjectTut8[2] is never reparented. It is raised by a canvas override with
                // order 102 and lowered to 20 in the next step, while tempObject keeps pointing at
                // showObjectTut8[1], which is already returned.
                showObjectTut8[2].gameObject.AddComponent<GraphicRaycaster>();
                showObjectTut8[2].GetComponent<Canvas>().overrideSorting = true;
                showObjectTut8[2].GetComponent<Canvas>().sortingOrder = 102;
                countTut8 = 4;
                break;
            case 4:
                arrowTut.position = posTut8[2].position;
                showObjectTut8[2].GetComponent<Canvas>().sortingOrder = 20;
                tutText.text = strTut8[2];
                showObjectTut8[3].SetParent(panelTut2.transform);
                tempObject = showObjectTut8[3];
                countTut8 = 5;
                break;
            case 5:
                arrowTut.position = posTut8[3].position;
                tutText.text = strTut8[3];
                tempObject.SetParent(parentObjectTut8[3]);
                showObjectTut8[4].SetParent(panelTut2.transform);
                // This object is both lifted and given order 102. Step 6 returns it to
                // parentObjectTut8[4] but does not lower its order.
                showObjectTut8[4].GetComponent<Canvas>().sortingOrder = 102;
                tempObject = showObjectTut8[4];
                countTut8 = 6;
                break;
            case 6:
                arrowTut.gameObject.SetActive(false);
                tempObject.SetParent(parentObjectTut8[4]);
                tutText.text = strTut8[4];
                countTut8 = 7;
                // The final step writes "SaveSelectHero" as "0" and resets hero experience.
                // Setting the counter to 7 is what lets ButtonClickOnScreen finish the stage.
                ObscuredPrefs.SetString("SaveSelectHero", "0");
                DataControl.Instance.ResetExpHero();
                break;
        }
    }
    public void ButtonCloseReceiveRuneTut()
    {
        // Closing the dialog clears the bag, grants one item with SetItem, hides the dialog, and
        // then runs ShowTut8 with the counter at 1.
        DataControl.Instance.ResetItemBags();
        DataControl.Instance.SetItem(6, 20, 0, 0);
        diamlogReceiveRune.SetActive(false);
        ShowTut8();
    }
    #endregion
    public void ButtonClickOnScreen()
    {
        // Does nothing unless the saved stage is 7 and ShowTut8 has reached step 7. In every other
        // case, screen clicks are ignored here.
        if (TutIndex == 7)
        {
            if (countTut8 == 7)
            {
                if (Instance.TutIndex == 7)
                {
                    // Saving 8 means the next CheckLoadTut matches no case, so no tutorial stage
                    // starts again.
                    ObscuredPrefs.SetInt("Tut", 8);
                }
                // typeLoading 0 is set before the scene change, just as the earlier stages set 1.
                LoadingController.typeLoading = 0;
                SceneManager.LoadScene("Loading", LoadSceneMode.Single);
            }
        }
    }
}
