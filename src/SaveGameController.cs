/*
 * Keeps one persistent object that loads and saves a user id, a user name and a mode flag through
 * ObscuredPrefs, and uploads the player's saved progress to a remote service. Awake reads each of
 * the three values or creates the key from the current default, and Start recomputes the mode flag
 * from how the app was installed. Pause and quit write all three back. Whenever the "Loading"
 * scene loads, UpdateUserData gathers stored progress through the private getters and posts it as
 * one form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Advertisements;

public class SaveGameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy their GameObject.
    /// </summary>
    public static SaveGameController Instance { get; private set; } 
    public static string userId = "";
    public static string userName = "";
    /// <summary>
    /// Sent as the isBlock form field; nothing shown here changes it.
    /// </summary>
    public static int block = 0;
    /// <summary>
    /// Mode flag, set in Start: 0 for a store install with the expected installer name, 1
    /// otherwise.
    /// </summary>
    public static int _mod = 0;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Kept across scene loads so OnLevelWasLoaded sees each later load.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if(this != Instance)
            {
                Destroy(this.gameObject);
            }
        }

 
        // Each value is read if its key exists; otherwise the key is created from the static's
        // current value so later reads find it.
        if (ObscuredPrefs.HasKey("userId"))
        {
            userId = ObscuredPrefs.GetString("userId");
        }
        else
        {
            ObscuredPrefs.SetString("userId", userId);
        }

        if (ObscuredPrefs.HasKey("userName"))
        {
            userName = ObscuredPrefs.GetString("userName");
        }
        else
        {
            ObscuredPrefs.SetString("userName", userName);
        }

        if (ObscuredPrefs.HasKey("mod"))
        {
            _mod = ObscuredPrefs.GetInt("mod");
        }
        else
        {
            ObscuredPrefs.SetInt("mod", _mod);
        }

        Debug.Log(userId);
    }

    void Start()
    {
        // Overrides the value loaded in Awake on every launch, so the stored mode is only in
        // effect between Awake and Start.
        if (Application.installMode == ApplicationInstallMode.Store && Application.installerName == "com.android.vending")
        {
            _mod = 0;
        }
        else
        {
            _mod = 1;
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // A pause while the LoadingFirst scene is active saves nothing, while quitting saves
            // whatever scene is active.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "LoadingFirst")
            {
                ObscuredPrefs.SetString("userId", userId);
                ObscuredPrefs.SetString("userName", userName);
                ObscuredPrefs.SetInt("mod", _mod);
            }
        }
    }

    private void OnApplicationQuit()
    {
        ObscuredPrefs.SetString("userId", userId);
        ObscuredPrefs.SetString("userName", userName);
        ObscuredPrefs.SetInt("mod", _mod);
    }

    void OnLevelWasLoaded(int level)
    {
        // The upload runs whenever the active scene after a load is Loading.
        if(SceneManager.GetActiveScene().name == "Loading")
        {
            UpdateUserData();
        }
    }

    public void UpdateUserData()
    {
        // The upload is skipped until a user id is known. Every argument is read from
        // ObscuredPrefs at this call, so the upload carries the values stored at that moment.
        if (userId != "")
        {
            Debug.Log(GetTutIndex());
            StartCoroutine(UpdateUser(userId, userName, Application.platform.ToString(), Application.version, GetHeroInfo(), GetItemBag(),
                GetMission(), GetRune(), GetStarGamePlay(), GetSignInReward(), GetGiftMap()
                , GetUnlockHero(), GetCounterPart(), GetSweep(), GetGift(), GetGold(), GetDiamond(), GetTurnOffPack(),
                GetTutIndex(), GetLevelGamePlay(), GetVip(), GetItemSlot(), GetNextLevel(), GetCounterPartDay(), GetSaveSign(),
                GetSaveSelectHero(), block));
        }
    }

    /// <summary>
    /// Posts every value as a named form field, after an empty SetUserData field, and waits for the
    /// request. It logs a transport error, a body of exactly "1" as success, or any other body as
    /// an error. Nothing is retried, and no result reaches the caller.
    /// </summary>
    public IEnumerator UpdateUser(string userID, string userName, string platform, string version, string HeroInfo, string ItemBags,
        string SaveMission, string RuneData, string StarGamePlay, string SaveSignReward, string SaveGiftMap, string UnlockHero,
        string CounterPart, string SaveSweep, string SaveFreeGift, int gold, int diamond, string TurnOffPackage, int tutIndex,
        int LevelGamePlay, int Vip, string itemSlots, int NextLevel, string CounterPartDay, string SaveSign, string SaveSelectHero, int isBlock)
    {
        WWWForm form = new WWWForm();
        form.AddField("SetUserData", "");
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("HeroInfo", HeroInfo);
        form.AddField("ItemBags", ItemBags);
        form.AddField("SaveMission", SaveMission);
        form.AddField("RuneData", RuneData);
        form.AddField("StarGamePlay", StarGamePlay);
        form.AddField("SaveSignReward", SaveSignReward);
        form.AddField("SaveGiftMap", SaveGiftMap);
        form.AddField("UnlockHero", UnlockHero);
        form.AddField("CounterPart", CounterPart);
        form.AddField("SaveSweep", SaveSweep);
        form.AddField("SaveFreeGift", SaveFreeGift);
        form.AddField("gold", gold);
        form.AddField("diamond", diamond);
        form.AddField("TurnOffPackage", TurnOffPackage);
        form.AddField("tutIndex", tutIndex);
        form.AddField("LevelGamePlay", LevelGamePlay);
        form.AddField("Vip", Vip);
        form.AddField("ItemSlots", itemSlots);
        form.AddField("NextLevel", NextLevel);
        form.AddField("CounterPartDay", CounterPartDay);
        form.AddField("SaveSign", SaveSign);
        form.AddField("SaveSelectHero", SaveSelectHero);
        form.AddField("isBlock", isBlock);

        string URL = "https://save-service.example/SaveDataUser.php";

        WWW w = new WWW(URL, form);
        // Yielding the WWW object suspends the coroutine until the request finishes.
        yield return w;

        if (w.error != null)
        {
            Debug.Log("Error" + w.error.ToString());
        }
        else
        {
            if(w.text == "1")
            {
                Debug.Log("Cap nhat thanh cong");
            }
            else
            {
                Debug.Log("Error" + w.text.ToString());
            }

            Debug.Log(w.text.ToString());
        }
    }

    /// <summary>
    /// Each getter returns the stored value for its key. The keys do not always match the form
    /// field names; for example, HeroInfos feeds HeroInfo and Tut feeds tutIndex.
    /// </summary>
    private string GetHeroInfo()
    {
        return ObscuredPrefs.GetString("HeroInfos");
    }
    private string GetItemBag()
    {
        return ObscuredPrefs.GetString("ItemBags");
    }
    private string GetMission()
    {
        return ObscuredPrefs.GetString("Mission");
    }

    private string GetRune()
    {
        return ObscuredPrefs.GetString("Runes");
    }

    private string GetStarGamePlay()
    {
        return ObscuredPrefs.GetString("StarGamePlay");
    }
    private string GetSignInReward()
    {
        return ObscuredPrefs.GetString("SaveSignReward");
    }
    private string GetGiftMap()
    {
        return ObscuredPrefs.GetString("GiftMap");
    }

    private string GetUnlockHero()
    {
        return ObscuredPrefs.GetString("UnlockHero");
    }

    private string GetCounterPart()
    {
        return ObscuredPrefs.GetString("CounterPart");
    }

    private string GetSweep()
    {
        return ObscuredPrefs.GetString("Sweep");
    }

    private string GetGift()
    {
        return ObscuredPrefs.GetString("FreeGift");
    }

    /// <summary>
    /// The integer getters feed the int form fields gold, diamond, tutIndex, LevelGamePlay, Vip and
    /// NextLevel.
    /// </summary>
    private int GetGold()
    {
        return ObscuredPrefs.GetInt("Gold");
    }
    
    private int GetDiamond()
    {
        return ObscuredPrefs.GetInt("Diamond");
    }
    private int GetTutIndex()
    {
        return ObscuredPrefs.GetInt("Tut");
    }
    private string GetTurnOffPack()
    {
        return ObscuredPrefs.GetString("TurnOff");
    }
    private int GetLevelGamePlay()
    {
        return ObscuredPrefs.GetInt("LevelGamePlay");
    }
    private int GetVip()
    {
        return ObscuredPrefs.GetInt("Vip");
    }
    private string GetItemSlot()
    {
        return ObscuredPrefs.GetString("ItemSlots");
    }
    private int GetNextLevel()
    {
        return ObscuredPrefs.GetInt("NextLevel");
    }

    private string GetCounterPartDay()
    {
        return ObscuredPrefs.GetString("CounterPartDay");
    }
    private string GetSaveSign()
    {
        return ObscuredPrefs.GetString("SaveSign");
    }
    private string GetSaveSelectHero()
    {
        return ObscuredPrefs.GetString("SaveSelectHero");
    }

}
