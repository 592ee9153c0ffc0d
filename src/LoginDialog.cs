/*
 * Signs a player in through Facebook or Unity's Social API, then uses the returned user id to
 * fetch saved progress from a game server. UserLogin asks the server for that id. A reply of "0"
 * means there is no record, so CreateUserData uploads the current local progress as a new user; a
 * JSON reply is parsed into UserGetData and copied key by key into ObscuredPrefs. Both paths store
 * the login type in "isLogin" and load the Loading scene on success. Network errors and error
 * replies show a popup in Vietnamese or English, depending on the system language.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using static MNPopup;

public class LoginDialog : MonoBehaviour
{
    /// <summary>
    /// Loading overlay, shown while a login or server request is in progress and hidden by the
    /// callback or coroutine that handles its result.
    /// </summary>
    public GameObject _dialogLoading;

    public GameObject _loginGG;
    public GameObject _loginAppStore;
    /// <summary>
    /// No platform check is made here, so the Google button is always shown and the App Store
    /// button hidden.
    /// </summary>
    private void Awake()
    {
        _loginGG.SetActive(true);
        _loginAppStore.SetActive(false);
       
    }

    #region Facebook
    /// <summary>
    /// The SDK calls AuthCallback with the result, and AuthCallback hides the overlay shown here.
    /// </summary>
    public void LoginWithFacebook()
    {
        Debug.Log("Signin FB");
        this._dialogLoading.SetActive(true);
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, AuthCallback);
    }
    #endregion
    #region Login Google
    public void LoginWithGoogle()
    {
        this._dialogLoading.SetActive(true);
        // The callback hides the overlay before anything else, so it is gone on both success and
        // failure, and UserLogin shows it again for the server request.
        Social.localUser.Authenticate((bool success) =>
        {
            this._dialogLoading.SetActive(false);
            
            // On success the social id becomes the user id and is saved under "userId", and
            // UserLogin runs with type 3; the Facebook path passes 2, and the guest path in
            // OnclickLogin stores 1.
            if (success)
            {
                SaveGameController.userId = Social.localUser.id;
                Debug.Log("Login with Google");
                ObscuredPrefs.SetString("userId", SaveGameController.userId);
                StartCoroutine(UserLogin(SaveGameController.userId, 3));
            }
            else
            {
                // The OK action and the dismiss listener both do nothing, so the player stays on
                // this dialog and can try again.
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    MNPopup popup = new MNPopup("Lỗi", "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                    popup.AddAction("Ok", () =>
                    {
                        return;
                    });
                    popup.AddDismissListener(() =>
                    {
                        return;
                    });
                    popup.Show();
                }
                else
                {
                    MNPopup popup = new MNPopup("Error", "Login failed! Please check your network connection or contact us!");
                    popup.AddAction("Ok", () =>
                    {
                        return;
                    });
                    popup.AddDismissListener(() =>
                    {
                        return;
                    });
                    popup.Show();
                }
            }
        });
    }
    #endregion

    /// <summary>
    /// Marks a play without an account by storing 1 in "isLogin"; no user id is set and no server
    /// request is made.
    /// </summary>
    public void OnclickLogin()
    {
        ObscuredPrefs.SetInt("isLogin", 1);
        OnClickStart();
    }
    /// <summary>
    /// Loads the Loading scene without touching "isLogin", so whatever value was stored earlier
    /// still applies.
    /// </summary>
    public void OnClickStart()
    {
        SceneManager.LoadScene("Loading");
    }


    #region Login Facebook
    /// <summary>
    /// The overlay is hidden first, so both branches leave it off until UserLogin shows it again.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        this._dialogLoading.SetActive(false);
        // Success is taken from FB.IsLoggedIn rather than from result, and the user id comes from
        // the current access token.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            SaveGameController.userId = AccessToken.CurrentAccessToken.UserId;
            Debug.Log("Login with Facebook" + SaveGameController.userId);
            ObscuredPrefs.SetString("userId", SaveGameController.userId);
            StartCoroutine(UserLogin(SaveGameController.userId, 2));
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                MNPopup popup = new MNPopup("Lỗi", "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                popup.AddAction("Ok", () =>
                {
                    return;
                });
                popup.AddDismissListener(() =>
                {
                    return;
                });
                popup.Show();
            }
            else
            {
                MNPopup popup = new MNPopup("Error", "Login failed! Please check your network connection or contact us!");
                popup.AddAction("Ok", () =>
                {
                    return;
                });
                popup.AddDismissListener(() =>
                {
                    return;
                });
                popup.Show();
            }
        }
    }
    #endregion

    // Lấy dữ liệu của user từ Server
    IEnumerator UserLogin(string userID, int type)
    {
        // type is only carried through: it is stored in "isLogin" on success or handed to
        // CreateUserData when no record exists.
        this._dialogLoading.SetActive(true);
        // The id is URL-escaped, so characters such as '&' or spaces in it cannot break the query
        // string; the GetUserData flag is sent with no value.
        string url = "http://game-server.example/SaveDataUser.php?GetUserData&userID=" + WWW.EscapeURL(userID);

        // WWW starts the request when constructed, and yielding it suspends the coroutine until
        // the request completes or fails.
        WWW w = new WWW(url);
        yield return w;

        // A transport failure shows the popup and leaves every stored pref as it was.
        if (w.error != null)
        {
            Debug.Log("Error" + w.error.ToString());

            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                MNPopup popup = new MNPopup("Lỗi", "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                popup.AddAction("Ok", () =>
                {
                    return;
                });
                popup.AddDismissListener(() =>
                {
                    return;
                });
                popup.Show();
            }
            else
            {
                MNPopup popup = new MNPopup("Error", "Login failed! Please check your network connection or contact us!");
                popup.AddAction("Ok", () =>
                {
                    return;
                });
                popup.AddDismissListener(() =>
                {
                    return;
                });
                popup.Show();
            }
        }
        else
        {
            // "0" means the server has no record for this id, so the progress already on the
            // device is registered as this user's save and no local key is overwritten.
            if (w.text == "0")
            {
                CreateUserData(userID, "", type);
            }
            else if (w.text.Contains("error at"))
            {
                Debug.Log("Error" + w.text.ToString());

                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    MNPopup popup = new MNPopup("Lỗi", "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                    popup.AddAction("Ok", () =>
                    {
                        return;
                    });
                    popup.AddDismissListener(() =>
                    {
                        return;
                    });
                    popup.Show();
                }
                else
                {
                    MNPopup popup = new MNPopup("Error", "Login failed! Please check your network connection or contact us!");
                    popup.AddAction("Ok", () =>
                    {
                        return;
                    });
                    popup.AddDismissListener(() =>
                    {
                        return;
                    });
                    popup.Show();
                }
            }
            else
            {
                // Any other reply is taken as the user's JSON record. JsonUtility fills the fields
                // by exact name, and a reply that is not valid JSON throws here, which ends the
                // coroutine.
                UserGetData data = JsonUtility.FromJson<UserGetData>(w.text);
                // Each value overwrites the local key that the getters below read, replacing the
                // progress on the device; the key names must stay matched with the getters so that
                // an upload and a later download use the same keys.
                ObscuredPrefs.SetString("HeroInfos", data.HeroInfo);
                ObscuredPrefs.SetString("ItemBags", data.ItemBags);
                ObscuredPrefs.SetString("Mission", data.SaveMission);
                ObscuredPrefs.SetString("Runes", data.RuneData);
                ObscuredPrefs.SetString("StarGamePlay", data.StarGamePlay);
                ObscuredPrefs.SetString("SaveSignReward", data.SaveSignReward);
                ObscuredPrefs.SetString("GiftMap", data.SaveGiftMap);
                ObscuredPrefs.SetString("UnlockHero", data.UnlockHero);
                ObscuredPrefs.SetString("CounterPart", data.CounterPart);
                ObscuredPrefs.SetString("Sweep", data.SaveSweep);
                ObscuredPrefs.SetString("FreeGift", data.SaveFreeGift);
                ObscuredPrefs.SetInt("Gold", data.Gold);
                ObscuredPrefs.SetInt("Diamond", data.Diamond);
                ObscuredPrefs.SetString("TurnOff", data.TurnOffPackage);
                ObscuredPrefs.SetInt("Tut", data.tutIndex);
                ObscuredPrefs.SetInt("LevelGamePlay", data.LevelGamePlay);
                ObscuredPrefs.SetInt("Vip", data.Vip);
                ObscuredPrefs.SetString("ItemSlots", data.itemSlots);
                ObscuredPrefs.SetInt("NextLevel", data.NextLevel);
                ObscuredPrefs.SetString("CounterPartDay", data.CounterPartDay);
                ObscuredPrefs.SetString("SaveSign", data.SaveSign);
                ObscuredPrefs.SetString("SaveSelectHero", data.SaveSelectHero);
                // The block flag is kept in memory on SaveGameController, not in prefs.
                SaveGameController.block = data.isBlock;

                // The login type is stored only after every value is written, and then the scene
                // changes.
                ObscuredPrefs.SetInt("isLogin", type);
                SceneManager.LoadScene("Loading");

                

            }
        }
        // Reached on each branch that does not throw, so the request is released and the overlay
        // hidden.
        w.Dispose();
        this._dialogLoading.SetActive(false);
    }

    /// <summary>
    /// Reads every locally saved value through the getters and starts the upload coroutine.
    /// userName is passed as empty by UserLogin, platform and version come from the running app,
    /// and the block flag comes from SaveGameController.
    /// </summary>
    public void CreateUserData(string userId, string userName, int type)
    {
        StartCoroutine(CreateUserData(userId, userName, Application.platform.ToString(), Application.version, GetHeroInfo(), GetItemBag(), GetMission(), GetRune(), GetStarGamePlay(), GetSignInReward(),
             GetGiftMap(), GetUnlockHero(), GetCounterPart(), GetSweep(), GetGift(), GetGold(), GetDiamond(), GetTurnOffPack(),
             GetTutIndex(), GetLevelGamePlay(), GetVip(), GetItemSlot(), GetNextLevel(), GetCounterPartDay(), GetSaveSign(), GetSaveSelectHero(), SaveGameController.block, type));
    }
    public IEnumerator CreateUserData(string userID, string userName, string platform, string version, string HeroInfo, string ItemBags, string SaveMission,
       string RuneData, string StarGamePlay, string SaveSignReward, string SaveGiftMap, string UnlockHero, string CounterPart, string SaveSweep,
       string SaveFreeGift, int gold, int diamond, string TurnOffPackage, int tutIndex, int LevelGamePlay, int Vip, string itemSlots, int NextLevel, string CounterPartDay,
       string SaveSign, string SaveSelectHero, int isBlock, int type)
    {
        this._dialogLoading.SetActive(true);
        WWWForm form = new WWWForm();
        // Like the GetUserData flag in UserLogin's query, RegisterNewUser carries an empty value;
        // only its name is sent.
        form.AddField("RegisterNewUser", "");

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
        // Some form names differ from UserGetData's field names (gold and Gold, diamond and
        // Diamond, ItemSlots and itemSlots), so renaming on either side must keep the names the
        // server expects.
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
        string url = "http://game-server.example/SaveDataUser.php";

        // Passing a form makes WWW send a POST; yielding waits for the reply as in UserLogin.
        WWW w = new WWW(url, form);
        yield return w;

        if (w.error != null)
        {
            Debug.Log("Error" + w.error.ToString());
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                MNPopup popup = new MNPopup("Lỗi", "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                popup.AddAction("Ok", () =>
                {
                    return;
                });
                popup.AddDismissListener(() =>
                {
                    return;
                });
                popup.Show();
            }
            else
            {
                MNPopup popup = new MNPopup("Error", "Login failed! Please check your network connection or contact us!");
                popup.AddAction("Ok", () =>
                {
                    return;
                });
                popup.AddDismissListener(() =>
                {
                    return;
                });
                popup.Show();
            }
        }
        else
        {
            // Only the exact reply "1" counts as success; anything else, including an empty reply,
            // shows the popup and logs the text.
            if (w.text == "1")
            {
                ObscuredPrefs.SetInt("isLogin", type);
                SceneManager.LoadScene("Loading");
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    MNPopup popup = new MNPopup("Lỗi", "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                    popup.AddAction("Ok", () =>
                    {
                        return;
                    });
                    popup.AddDismissListener(() =>
                    {
                        return;
                    });
                    popup.Show();
                }
                else
                {
                    MNPopup popup = new MNPopup("Error", "Login failed! Please check your network connection or contact us!");
                    popup.AddAction("Ok", () =>
                    {
                        return;
                    });
                    popup.AddDismissListener(() =>
                    {
                        return;
                    });
                    popup.Show();
                }
                Debug.Log("Error" + w.text.ToString());
            }

            // The reply is logged on both the success and the failure branch.
            Debug.Log(w.text.ToString());
        }

        w.Dispose();
        this._dialogLoading.SetActive(false);
    }
    #region get data
    /// <summary>
    /// Each getter reads the same key that UserLogin writes. A key that was never set returns the
    /// library's default value, which is then uploaded as is.
    /// </summary>
    string GetHeroInfo()
    {
        return ObscuredPrefs.GetString("HeroInfos");
    }
    string GetItemBag()
    {
        return ObscuredPrefs.GetString("ItemBags");
    }
    string GetMission()
    {
        return ObscuredPrefs.GetString("Mission");
    }
    string GetRune()
    {
        return ObscuredPrefs.GetString("Runes");
    }
    string GetStarGamePlay()
    {
        return ObscuredPrefs.GetString("StarGamePlay");
    }
    string GetSignInReward()
    {
        return ObscuredPrefs.GetString("SaveSignReward");
    }
    string GetGiftMap()
    {
        return ObscuredPrefs.GetString("GiftMap");
    }
    string GetUnlockHero()
    {
        return ObscuredPrefs.GetString("UnlockHero");
    }
    string GetCounterPart()
    {
        return ObscuredPrefs.GetString("CounterPart");
    }
    string GetSweep()
    {
        return ObscuredPrefs.GetString("Sweep");
    }
    string GetGift()
    {
        return ObscuredPrefs.GetString("FreeGift");
    }
    int GetGold()
    {
        return ObscuredPrefs.GetInt("Gold");
    }
    int GetDiamond()
    {
        return ObscuredPrefs.GetInt("Diamond");
    }
    string GetTurnOffPack()
    {
        return ObscuredPrefs.GetString("TurnOff");
    }
    int GetTutIndex()
    {
        return ObscuredPrefs.GetInt("Tut");
    }
    int GetLevelGamePlay()
    {
        return ObscuredPrefs.GetInt("LevelGamePlay");
    }
    int GetVip()
    {
        return ObscuredPrefs.GetInt("Vip");
    }
    string GetItemSlot()
    {
        return ObscuredPrefs.GetString("ItemSlots");
    }
    int GetNextLevel()
    {
        return ObscuredPrefs.GetInt("NextLevel");
    }
    string GetCounterPartDay()
    {
        return ObscuredPrefs.GetString("CounterPartDay");
    }
    // use for signIN
    string GetSaveSign()
    {
        return ObscuredPrefs.GetString("SaveSign");
    }
    string GetSaveSelectHero()
    {
        return ObscuredPrefs.GetString("SaveSelectHero");
    }
    #endregion

}
/// <summary>
/// The shape of the server's JSON record; JsonUtility matches these names case-sensitively, so
/// renaming a field drops its value. id, userID, userName, platform and version are parsed but not
/// read by UserLogin.
/// </summary>
[System.Serializable]
class UserGetData
{
    public string id;
    public string userID;
    public string userName;
    public string platform;
    public string version;
    public int Diamond;
    public int Gold;
    public string HeroInfo;
    public string ItemBags;
    public string SaveMission;
    public string RuneData;
    public string StarGamePlay;
    public string SaveSignReward;
    public string SaveGiftMap;
    public string UnlockHero;
    public string CounterPart;
    public string SaveSweep;
    public string SaveFreeGift;
    public string TurnOffPackage;
    public int tutIndex;
    public int LevelGamePlay;
    public int Vip;
    public string itemSlots;
    public int NextLevel;
    public string CounterPartDay;
    public string SaveSign;
    public string SaveSelectHero;
    /// <summary>
    /// Copied to SaveGameController.block and not stored in prefs.
    /// </summary>
    public int isBlock;
}
