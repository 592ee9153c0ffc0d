/*
 * Runs a screen of three timed contests, chosen by idContest from 1 to 3, to which up to two
 * unlocked heroes can be assigned. Each contest's state lives in ContestData from DataControl, and
 * the buttons here move it through idle, cooldown, reward-ready and out-of-turn stages. Pressing
 * go with heroes assigned stores a start time and starts a cooldown, which CoolDownTime ticks once
 * a second until the duration has passed and SetReceive marks the reward ready. The next press
 * rolls success from the heroes' summed power and, on success, grants gold, diamonds and hero exp;
 * diamonds can instead be spent during the cooldown to take the reward at once with no roll. Each
 * claim, won or lost, uses one of two turns, and ShowInfoContest then ShowTimeLine redraw the
 * panel after changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ContestControl : MonoBehaviour
{
    /// <summary>
    /// Set by GetObject; Start and the reward paths read its sprites, hero assets, gold and diamond
    /// texts and reward dialog, so it must be set before Start runs.
    /// </summary>
    private MainControl _Main;
    public SkeletonAnimation[] heroAnim;
    public Image[] buttonHeroImage;
    public Text timeText;
    public Image timeBarImage;
    public Text[] powerHeroText;
    public Text[] levelHeroText;
    public Image[] expBarHeroImage;
    public GameObject[] borderChooseContest;
    public GameObject[] unlockContest;
    public Text []unlockContestText;
    public Text ratePercent;
    public Text nameButtonGoText;
    /// <summary>
    /// Player's game level read from ObscuredPrefs at Start; compared against 0, 15 and 35 to
    /// unlock contests 1, 2 and 3.
    /// </summary>
    int level;
    /// <summary>
    /// Selected contest, 1-based, so every lookup uses idContest - 1. At 0, ButtonGo skips all
    /// contest logic and only refreshes the turn labels.
    /// </summary>
    public int idContest = 0;
    /// <summary>
    /// One flag per hero button, set to 1 by GetImageUnlockHero for unlocked heroes; the ButtonHero
    /// handlers ignore presses while a flag is 0.
    /// </summary>
    private int[] checkUnlockHero = new int[5];

    public GameObject dialogFail;

    /// <summary>
    /// Per-contest waiting indicator, shown while that contest's cooldown is counting down.
    /// </summary>
    public GameObject[] waiting;

    public Text priceText;
    /// <summary>
    /// Per-contest remaining-turn labels, written as 2 minus countNumber, so this array must be no
    /// longer than ContestData.lstContest.
    /// </summary>
    public Text[] turnNumberText;

    /// <summary>
    /// Diamond price for skipping a whole cooldown, per contest; getHangSpeedCoin scales it by the
    /// fraction of time still left.
    /// </summary>
    [Header("Data")]
    private int[] coinNumber = new int[] {
    100,
    200,
    300
    };

    /// <summary>
    /// Power needed for a 100% success rate, per contest; getHangSuccessRate divides the team's
    /// power by this.
    /// </summary>
    private int[] fighter = new int[] {
    20000,
    80000,
    150000
    };

    /// <summary>
    /// Exp granted on a won or bought reward, per contest; SetExpHero gives it all to one hero or
    /// splits it evenly between two.
    /// </summary>
    private int[] expReward = new int[] {
    8000,
    20000,
    60000
    };

    /// <summary>
    /// Gold range per contest as {min, max}; the integer UnityEngine.Random.Range excludes max, so
    /// contest 1 pays 500 to 999.
    /// </summary>
    private int[,] goldReward = new int[,] {
        {
        500,
        1000
        }
        ,
        {
        1500,
        2000
        }
        ,
        {
        3000,
        5000
        }
    };

    /// <summary>
    /// Diamond range per contest as {min, max}, max exclusive, so contest 1 pays 2 to 4.
    /// </summary>
    private int[,] diamondReward = new int[,] {
        {
        2,
        5
        }
        ,
        {
        5,
        10
        }
        ,
        {
        15,
        25
        }
    };

    /// <summary>
    /// Cooldown length per contest as {hours, minutes, seconds}, that is 7199, 14399 and 21599
    /// seconds. CoolDownTime subtracts elapsed components from these, which stays non-negative only
    /// because minutes and seconds are 59.
    /// </summary>
    private int[,] timeContest = new int[,] {
        {
        1,
        59,
        59
        }
        ,
        {
        3,
        59,
        59
        }
        ,
        {
        5,
        59,
        59
        }
    };

    /// <summary>
    /// Duration of the selected contest, copied from timeContest in ShowTime; CheckCoolDownSuccess,
    /// CoolDownTime and getHangSpeedCoin all read these, so ShowTime must load them first.
    /// </summary>
    public int hours = 0;
    public int minutes = 0;
    public int seconds = 0;

    /// <summary>
    /// Current diamond price to skip the running cooldown; refreshed by ShowTime and each
    /// CoolDownTime tick, charged by ButtonGo, and reset to 0 when a contest is chosen.
    /// </summary>
    public int coin = 0;

    /// <summary>
    /// Stores the owning MainControl; call it right after creating this object, before Start.
    /// </summary>
    public void GetObject(MainControl _Main)
    {
        this._Main = _Main;
    }

    /// <summary>
    /// The level must be read before GetImageUnlockContest compares it with the unlock thresholds.
    /// </summary>
    private void Start()
    {
        level = ObscuredPrefs.GetInt("LevelGamePlay");
        GetImageUnlockHero();
        GetImageUnlockContest();
    }

    /// <summary>
    /// Advances the selected contest one stage from its stored state: claims a ready reward, starts
    /// a cooldown when idle with heroes, or buys an early reward during cooldown. Out-of-turn
    /// contests and idle contests with no heroes only get the fail dialog.
    /// </summary>
    public void ButtonGo()
    {
        ContestData contest = DataControl.Instance.GetContest();

        if (idContest > 0)
        {
            // Each contest allows two claims; countNumber counts the ones used.
            if (contest.lstContest[idContest - 1].countNumber < 2)
            {
                if (contest.lstContest[idContest - 1].isReceiveReward)//Nhận thưởng
                {
                    // Team power is the sum of every assigned hero's fight value, computed with
                    // the same formula ShowInfoContest shows per hero.
                    int sumPower = 0;
                    for (int i = 0; i < contest.lstContest[idContest - 1].lstContestMap.Count; i++)
                    {
                        // Contest maps store 1-based hero ids, while the data and recipe calls
                        // take 0-based ones.
                        int idHero = contest.lstContest[idContest - 1].lstContestMap[i] - 1;

                        int[] card = new int[4];
                        card = HeroRecipe.Instance.SumValueIndexHero(idHero);
                        int skillLevel = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);
                        // Card values go to getFightValue in the order 1, 2, 0, 3, the same as in
                        // ShowInfoContest.
                        int power = (int)HeroRecipe.Instance.getFightValue(card[1], card[2], card[0], card[3], skillLevel);

                        sumPower += power;
                    }
                    int[] number = new int[2];
                    int[] id = new int[2];

                    // Chance is the capped power-to-fighter percentage; e.g. 10000 power in
                    // contest 1 (fighter 20000) gives 50, so 50 of the 99 possible rolls succeed.
                    if (getHangIsSuccess(fighter[idContest - 1], sumPower) == true)
                    {
                        number[0] = UnityEngine.Random.Range(goldReward[idContest - 1, 0], goldReward[idContest - 1, 1]);
                        number[1] = UnityEngine.Random.Range(diamondReward[idContest - 1, 0], diamondReward[idContest - 1, 1]);

                        // Ids handed to OpenDialogFree alongside the amounts, index for index.
                        id[0] = 98;
                        id[1] = 101;

                        DataControl.Instance.AddGold(number[0], _Main.goldText);
                        DataControl.Instance.AddDiamond(number[1], _Main.diamondText);
                        _Main.OpenDialogFree(number, id);

                        // ShowInfoContest runs after SetExpHero so the redrawn bars show the new
                        // levels and exp.
                        SetExpHero(expReward[idContest - 1]);
                        
                        ShowInfoContest();
                    }
                    else
                    {
                        ShowDialog();
                        AudioManager.Instance.PlayAudioFail();
                    }
                    // A turn is used and the ready flag cleared whether the roll won or lost;
                    // ShowTimeLine then shows the out-of-turn or idle state.
                    DataControl.Instance.SetCountNumberContest(idContest);
                    DataControl.Instance.SetReceiveRewardContest(idContest, false);
                    ShowTimeLine();
                }
                else
                {
                    if (contest.lstContest[idContest - 1].isCoolDown == false && idContest != 0 && contest.lstContest[idContest - 1].lstContestMap.Count > 0)
                    {
                        // The start time is stored with DateTime.ToBinary so ShowTime and
                        // CoolDownTime can rebuild it with FromBinary.
                        DataControl.Instance.SetTimeContest(idContest,System.DateTime.Now.ToBinary());
                        DataControl.Instance.SetIsCoolDownContest(idContest, true);
                        ShowTime();
                    }
                    else
                    {
                        // Buying during cooldown pays the current coin price and grants the reward
                        // directly, with no success roll.
                        if (contest.lstContest[idContest-1].isCoolDown == true)
                        {
                            if (DataControl.Instance.GetDiamond() >= coin)
                            {
                                DataControl.Instance.SubDiamond(coin, _Main.diamondText);

                                int[] number = new int[2];
                                number[0] = UnityEngine.Random.Range(goldReward[idContest - 1, 0], goldReward[idContest - 1, 1]);
                                number[1] = UnityEngine.Random.Range(diamondReward[idContest - 1, 0], diamondReward[idContest - 1, 1]);

                                int[] id = new int[2];
                                id[0] = 98;
                                id[1] = 101;

                                DataControl.Instance.AddGold(number[0], _Main.goldText);
                                DataControl.Instance.AddDiamond(number[1], _Main.diamondText);
                                _Main.OpenDialogFree(number, id);
                                SetExpHero(expReward[idContest - 1]);

                                ShowInfoContest();
                                // Stops the CoolDownTime ticks so the timer, bar and price stop
                                // updating once the cooldown is bought out.
                                CancelInvoke();

                                coin = 0;
                                priceText.text = coin.ToString();
                                DataControl.Instance.SetIsCoolDownContest(idContest, false);
                                DataControl.Instance.SetCountNumberContest(idContest);
                                ShowTimeLine();
                            }
                            else
                            {
                                ShowDialog();
                                AudioManager.Instance.PlayAudioFail();
                            }
                        }
                        else
                        {
                            ShowDialog();
                            AudioManager.Instance.PlayAudioFail();
                        }
                    }
                }
            }
            else
            {
                ShowDialog();
                AudioManager.Instance.PlayAudioFail();
            }
        }

        // Contest data is read again after the updates above, because the ShowInfoContest calls
        // ran before SetCountNumberContest and drew the old turn counts.
        ContestData updatedContest = DataControl.Instance.GetContest();
        for (int i = 0; i < turnNumberText.Length; i++)
        {
            int turnsLeft = 2 - updatedContest.lstContest[i].countNumber;
            turnNumberText[i].text = turnsLeft + " / 2";
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Adds numberExp to the selected contest's heroes: all of it for one hero, half each (integer
    /// division) for two, and nothing for an empty list. Each hero's total is turned into levels by
    /// subtracting the threshold of its current level, re-read after each level-up.
    /// </summary>
    void SetExpHero(int numberExp)
    {
        ContestData contest = DataControl.Instance.GetContest();

        if (contest.lstContest[idContest - 1].lstContestMap.Count == 1 )
        {
            int idHero = contest.lstContest[idContest - 1].lstContestMap[0] - 1;

            int levelHero = DataControl.Instance.GetLevel(idHero);
            int expHero = DataControl.Instance.GetExp(idHero);

            numberExp += expHero;

            int maxExpValue = (int)HeroRecipe.Instance.getMaxExpValue(idHero, levelHero);

            // Number of level-ups at the current threshold; the loop runs one extra pass so that
            // the leftover exp gets stored.
            int levelUpAmount = numberExp / maxExpValue;

            if (levelUpAmount > 0)
            {
                for (int i = 0; i < levelUpAmount + 1; i++)
                {
                    // Strictly greater, so exp that lands exactly on the threshold is stored
                    // rather than turned into a level. Example with a fixed threshold of 1000: 500
                    // + 8000 = 8500 gives levelUpAmount 8; passes one to eight subtract down to
                    // 500 with eight level-ups, and pass nine stores 500.
                    if (numberExp > maxExpValue)
                    {
                        numberExp -= maxExpValue;
                        DataControl.Instance.SetLevel(idHero);
                        levelHero++;
                        maxExpValue = (int)HeroRecipe.Instance.getMaxExpValue(idHero, levelHero);
                    }
                    else
                    {
                        // Once the remainder no longer exceeds the threshold, any later passes
                        // write the same value again.
                        DataControl.Instance.SetExp(idHero, numberExp);
                    }
                }
            }
            else
            {
                DataControl.Instance.SetExp(idHero, numberExp);
            }
        }
        else if (contest.lstContest[idContest - 1].lstContestMap.Count == 2)
        {
            // All expReward values are even, so halving loses nothing; contest 1 gives each hero
            // 4000.
            numberExp = numberExp / 2;

            for (int i = 0; i < 2; i++)
            {
                int numberExpHero = numberExp;
                int idHero = contest.lstContest[idContest - 1].lstContestMap[i] - 1;

                int levelHero = DataControl.Instance.GetLevel(idHero);
                int expHero = DataControl.Instance.GetExp(idHero);

                numberExpHero += expHero;

                int maxExpValue = (int)HeroRecipe.Instance.getMaxExpValue(idHero, levelHero);

                int levelUpAmount = numberExpHero / maxExpValue;

                if (levelUpAmount > 0)
                {
                    for (int j = 0; j < levelUpAmount + 1; j++)
                    {
                        if (numberExpHero > maxExpValue)
                        {
                            numberExpHero -= maxExpValue;
                            DataControl.Instance.SetLevel(idHero);
                            levelHero++;
                            maxExpValue = (int)HeroRecipe.Instance.getMaxExpValue(idHero, levelHero);
                        }
                        else
                        {
                            DataControl.Instance.SetExp(idHero, numberExpHero);
                        }
                    }
                }
                else
                {
                    DataControl.Instance.SetExp(idHero, numberExpHero);
                }
            }
        }
    }

    /// <summary>
    /// Sets up the cooldown display for the selected contest. It loads the contest's duration into
    /// hours, minutes and seconds, then marks the reward ready at once if the stored start is
    /// already far enough back, or else starts CoolDownTime and shows the current skip price.
    /// </summary>
    void ShowTime()
    {
        ContestData contest = DataControl.Instance.GetContest();
        if (!contest.lstContest[idContest-1].isReceiveReward)
        {
            nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_get");
            DateTime now = DateTime.Now;
            DateTime storedTime = DateTime.FromBinary(contest.lstContest[idContest - 1].time);
            TimeSpan timer = (now - storedTime);

            hours = timeContest[idContest - 1, 0];
            minutes = timeContest[idContest - 1, 1];
            seconds = timeContest[idContest - 1, 2];

            //Check cooldown success
            if (CheckCoolDownSuccess(timer))
            {
                SetReceive();
            }
            else
            {
                // A zero delay runs the first tick at once; CancelInvoke in ShowTimeLine and
                // ButtonGo stops every invoke on this component.
                InvokeRepeating("CoolDownTime", 0f, 1f);
                waiting[idContest - 1].SetActive(true);

                coin = getHangSpeedCoin(timer);
                priceText.text = coin.ToString();
            }
        }
        else
        {
            SetReceive();
        }
    }

    /// <summary>
    /// Once-a-second tick: rebuilds elapsed time from the stored start, redraws the remaining time,
    /// progress bar and skip price, and stops itself after marking the reward ready.
    /// </summary>
    void CoolDownTime()
    {
        ContestData contest = DataControl.Instance.GetContest();
        DateTime storedTime = DateTime.FromBinary(contest.lstContest[idContest - 1].time);
        TimeSpan timer = (DateTime.Now - storedTime);

        // Remaining time is subtracted part by part and printed without zero padding; e.g. 1:59:59
        // with 0:10:30 elapsed shows 1:49:29, and with 0:54:56 elapsed shows 1:5:3.
        int h = hours - timer.Hours;
        int m = minutes - timer.Minutes;
        int s = seconds - timer.Seconds;
        timeText.text = h + ":" + m + ":" + s;

        // The bar fills from 0 to 1 as the elapsed seconds approach the contest duration.
        timeBarImage.fillAmount = (float)(timer.Hours * 3600 + timer.Minutes * 60 + timer.Seconds) / (float)(hours * 3600 + minutes * 60 + seconds);
        coin = getHangSpeedCoin(timer);
        priceText.text = coin.ToString();

        if (CheckCoolDownSuccess(timer))
        {
            SetReceive();
            CancelInvoke();
        }
    }

    /// <summary>
    /// True once whole elapsed seconds reach the duration held in hours, minutes and seconds; a
    /// start time later than now gives a negative span and keeps this false.
    /// </summary>
    bool CheckCoolDownSuccess(TimeSpan timeSpan)
    {
        int elapsedSeconds = (int)timeSpan.TotalSeconds;
        int waitSeconds = (hours * 3600) + (minutes * 60) + (seconds);

        if (elapsedSeconds >= waitSeconds)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Draws each hero button as locked or with its head sprite from the UnlockHero data, and
    /// records unlocked ones in checkUnlockHero, so buttonHeroImage must have no more than five
    /// entries.
    /// </summary>
    void GetImageUnlockHero()
    {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < buttonHeroImage.Length; i++)
        {
            if (unlockHero.hero[i] == 0)
            {
                buttonHeroImage[i].sprite = _Main.unlockSprite;
            }
            else
            {
                buttonHeroImage[i].sprite = _Main.headHeroButtonSprite[i];              
                checkUnlockHero[i] = 1;
            }
        }
    }

    /// <summary>
    /// Hides the lock overlay of each contest the level reaches, then selects contests 3, 2 and 1
    /// in turn with the same steps as the ButtonChooseContest handlers but no sound. Each pass lets
    /// ShowTimeLine update that contest's stored state, such as marking a finished cooldown ready,
    /// and contest 1 stays selected. Because ShowTimeLine cancels invokes first, only the last
    /// countdown keeps ticking.
    /// </summary>
    void GetImageUnlockContest()
    {
        if (level >= 0)
        {
            unlockContest[0].SetActive(false);
        }
        if (level >= 15)
        {
            unlockContest[1].SetActive(false);
        }
        if (level >= 35)
        {
            unlockContest[2].SetActive(false);
        }

        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[2].SetActive(true);
        idContest = 3;
        ShowInfoContest();
        ShowTimeLine();

        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[1].SetActive(true);
        idContest = 2;
        ShowInfoContest();
        ShowTimeLine();

        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[0].SetActive(true);
        idContest = 1;
        ShowInfoContest();
        ShowTimeLine();

    }

    /// <summary>
    /// Clears every hero slot, then fills one slot per assigned hero with its animation, level, exp
    /// bar and power, and shows the summed success rate capped at 100%. It also zeroes
    /// timeBarImage, so ShowTimeLine must run after it to redraw the time bar.
    /// </summary>
    void ShowInfoContest()
    {
        ratePercent.text = "0";
        for (int i = 0; i < heroAnim.Length; i++)
        {
            heroAnim[i].gameObject.SetActive(false);
            expBarHeroImage[i].fillAmount = 0;
            levelHeroText[i].text = LocalizationManager.GetTranslation("Challenge/challenge_level") + " 0";

            timeBarImage.fillAmount = 0;

            powerHeroText[i].text = "0";
        }

        ContestData contest = DataControl.Instance.GetContest();
        HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

        int rate = 0;
        for (int i = 0; i < contest.lstContest[idContest - 1].lstContestMap.Count; i++)
        {
            int idHero = contest.lstContest[idContest - 1].lstContestMap[i] - 1;
            heroAnim[i].gameObject.SetActive(true);
            heroAnim[i].skeletonDataAsset = _Main.HeroAsset[idHero];
            // Initialize(true) rebuilds the skeleton after its data asset has been swapped.
            heroAnim[i].Initialize(true);

            int levelHero = heroInfo.lstInfo[idHero].level;
            int expHero = heroInfo.lstInfo[idHero].exp;
            int maxExpValue = (int)HeroRecipe.Instance.getMaxExpValue(idHero, levelHero);

            levelHeroText[i].text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_level") + levelHero;
            expBarHeroImage[i].fillAmount = (float)expHero / (float)maxExpValue;

            int[] card = new int[4];
            card = HeroRecipe.Instance.SumValueIndexHero(idHero);
            int skillLevel = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);
            int power = (int)HeroRecipe.Instance.getFightValue(card[1], card[2], card[0], card[3], skillLevel);

            powerHeroText[i].text = power.ToString();

            // Each hero's rate is capped at 100 before summing; e.g. 12000 and 10000 power in
            // contest 1 give 60 + 50, shown as 100.
            rate += getHangSuccessRate(fighter[idContest - 1], power);
        }

        if (rate > 100)
        {
            rate = 100;
        }
        ratePercent.text = rate.ToString() + " %";

        for (int i = 0; i < turnNumberText.Length; i++)
        {
            int turnsLeft = 2 - contest.lstContest[i].countNumber;
            turnNumberText[i].text = turnsLeft + " / 2";
        }
    }

    /// <summary>
    /// Toggles a 1-based hero in the selected contest once the level unlocks it: adds it while
    /// there are fewer than two and no cooldown, and removes it when present and the contest is
    /// neither cooling down nor holding a reward. Any other case leaves the list unchanged; only a
    /// locked contest or a blocked removal shows the fail dialog.
    /// </summary>
    void SetHero(int idHero)
    {
        ContestData contest = DataControl.Instance.GetContest();
        switch (idContest)
        {
            // The three cases differ only in level threshold and contest id, and the thresholds
            // match GetImageUnlockContest.
            case 1:
                if (level >= 0)
                {
                    if (contest.lstContest[idContest - 1].lstContestMap.Count < 2 && !contest.lstContest[idContest - 1].lstContestMap.Contains(idHero) && contest.lstContest[idContest - 1].isCoolDown == false)
                    {
                        DataControl.Instance.SetHeroContest(1, idHero);
                        ShowInfoContest();
                    }
                    else if (contest.lstContest[idContest - 1].lstContestMap.Contains(idHero))
                    {
                        if (contest.lstContest[idContest - 1].isReceiveReward == false && contest.lstContest[idContest - 1].isCoolDown == false)
                        {
                            DataControl.Instance.RemoveHeroContest(1, idHero);
                            ShowInfoContest();
                        }
                        else
                        {
                            ShowDialog();
                            AudioManager.Instance.PlayAudioFail();
                        }
                    }
                }
                else
                {
                    ShowDialog();
                    AudioManager.Instance.PlayAudioFail();
                }
                break;

            case 2:
                if (level >= 15)
                {
                    if (contest.lstContest[idContest - 1].lstContestMap.Count < 2 && !contest.lstContest[idContest - 1].lstContestMap.Contains(idHero) && contest.lstContest[idContest - 1].isCoolDown == false)
                    {
                        DataControl.Instance.SetHeroContest(2, idHero);
                        ShowInfoContest();
                    }
                    else if (contest.lstContest[idContest - 1].lstContestMap.Contains(idHero))
                    {
                        if (contest.lstContest[idContest - 1].isReceiveReward == false && contest.lstContest[idContest - 1].isCoolDown == false)
                        {
                            DataControl.Instance.RemoveHeroContest(2, idHero);
                            ShowInfoContest();
                        }
                        else
                        {
                            ShowDialog();
                            AudioManager.Instance.PlayAudioFail();
                        }
                    }
                }
                else
                {
                    ShowDialog();
                    AudioManager.Instance.PlayAudioFail();
                }
                break;

            case 3:
                if (level >= 35)
                {
                    if (contest.lstContest[idContest - 1].lstContestMap.Count < 2 && !contest.lstContest[idContest - 1].lstContestMap.Contains(idHero) && contest.lstContest[idContest - 1].isCoolDown == false)
                    {
                        DataControl.Instance.SetHeroContest(3, idHero);
                        ShowInfoContest();
                    }
                    else if (contest.lstContest[idContest - 1].lstContestMap.Contains(idHero))
                    {
                        if (contest.lstContest[idContest - 1].isReceiveReward == false && contest.lstContest[idContest - 1].isCoolDown == false)
                        {
                            DataControl.Instance.RemoveHeroContest(3, idHero);
                            ShowInfoContest();
                        }
                        else
                        {
                            ShowDialog();
                            AudioManager.Instance.PlayAudioFail();
                        }
                    }
                }
                else
                {
                    ShowDialog();
                    AudioManager.Instance.PlayAudioFail();
                }
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the sound call after it still runs;
    /// destroying the object also ends any running CoolDownTime invoke.
    /// </summary>
    public void ButtonBack()
    {
        Destroy(gameObject);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero buttons pass 1-based ids; a locked hero does nothing and plays no sound.
    /// </summary>
    public void ButtonHero1()
    {

        if (checkUnlockHero[0] == 1)
        {
            SetHero(1);
            AudioManager.Instance.PlayAudioButton();
        }
    }

    public void ButtonHero2()
    {

        if (checkUnlockHero[1] == 1)
        {
            SetHero(2);
            AudioManager.Instance.PlayAudioButton();
        }
    }

    public void ButtonHero3()
    {
        if (checkUnlockHero[2] == 1)
        {
            SetHero(3);
            AudioManager.Instance.PlayAudioButton();
        }
    }

    public void ButtonHero4()
    {
        if (checkUnlockHero[3] == 1)
        {
            SetHero(4);
            AudioManager.Instance.PlayAudioButton();
        }
    }

    public void ButtonHero5()
    {
        if (checkUnlockHero[4] == 1)
        {
            SetHero(5);
            AudioManager.Instance.PlayAudioButton();
        }
    }

    /// <summary>
    /// Cancels any running countdown, since CoolDownTime works on whatever idContest currently is,
    /// then shows the selected contest's stage in priority order: out of turns, reward ready,
    /// cooling down, idle.
    /// </summary>
    void ShowTimeLine()
    {
        CancelInvoke();
        ContestData contest = DataControl.Instance.GetContest();
        if (contest.lstContest[idContest-1].countNumber >= 2)
        {
            SetOutTurn();
        }
        else if (contest.lstContest[idContest -1].isReceiveReward == true)
        {
            SetReceive();
        }
        else if (contest.lstContest[idContest - 1].isCoolDown == true)
        {
            ShowTime();
        }
        else 
        {
            SetGo();
        }
    }

    /// <summary>
    /// Shows the full duration, the out-of-turn label and this contest's lock overlay with the
    /// closed text.
    /// </summary>
    void SetOutTurn()
    {
        timeText.text = timeContest[idContest-1,0]+ ":" + timeContest[idContest - 1, 1] + ":" + timeContest[idContest - 1, 2];
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_out_turn");
        timeBarImage.fillAmount = 0;
        waiting[idContest - 1].SetActive(false);
        unlockContestText[idContest - 1].text = LocalizationManager.GetTranslation("Challenge/challenge_close");
        unlockContest[idContest - 1].SetActive(true);
    }

    /// <summary>
    /// Saves the contest as ready to claim and no longer cooling, which ButtonGo reads to roll for
    /// the reward on the next press.
    /// </summary>
    void SetReceive()
    {
        DataControl.Instance.SetReceiveRewardContest(idContest, true);
        DataControl.Instance.SetIsCoolDownContest(idContest, false);

        timeBarImage.fillAmount = 1;
        timeText.text = "0:00:00";
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_receive");
        waiting[idContest - 1].SetActive(false);
    }

    void SetGo()
    {
        timeText.text = timeContest[idContest - 1, 0] + ":" + timeContest[idContest - 1, 1] + ":" + timeContest[idContest - 1, 2];
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_go");
        timeBarImage.fillAmount = 0;
        waiting[idContest - 1].SetActive(false);
    }

    /// <summary>
    /// Clears the skip price first; ShowTimeLine sets it again if this contest is cooling down.
    /// </summary>
    public void ButtonChooseContest1()
    {
        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[0].SetActive(true);
        idContest = 1;
        ShowInfoContest();
        ShowTimeLine();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonChooseContest2()
    {
        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[1].SetActive(true);
        idContest = 2;
        ShowInfoContest();
        ShowTimeLine();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonChooseContest3()
    {
        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[2].SetActive(true);
        idContest = 3;
        ShowInfoContest();
        ShowTimeLine();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the fail dialog and hides it after one second of scaled game time.
    /// </summary>
    void ShowDialog()
    {
        dialogFail.SetActive(true);
        StartCoroutine(HideDialogFail());
    }

    IEnumerator HideDialogFail()
    {
        yield return new WaitForSeconds(1);
        dialogFail.SetActive(false);
    }

    /// <summary>
    /// Random.Range(1, 100) returns 1 to 99, so a rate of 100 always succeeds and a rate of 0 never
    /// does.
    /// </summary>
    bool getHangIsSuccess(int fighter, int power)
    {
        if (UnityEngine.Random.Range(1, 100) <= getHangSuccessRate(fighter, power))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Percentage of the fighter value reached, capped at 100 and truncated; 15000 against 20000
    /// gives 75.
    /// </summary>
    int getHangSuccessRate(int fighter, int power)
    {
        float ratio = (float)power / (float)fighter;

        if (ratio > 1.0f)
        {
            ratio = 1.0f;
        }
        return (int)(ratio * 100);
    }

    /// <summary>
    /// Price scales with the remaining share of the duration; e.g. contest 1 after 3600 s gives
    /// (7199 - 3600) / 7199 × 100 ≈ 49.99, truncated to 49.
    /// </summary>
    int getHangSpeedCoin(TimeSpan timeSpan)
    {
        float waitSeconds = (float)(hours * 3600) + (float)(minutes * 60) +(float) (seconds);
        float elapsedSeconds = (float)(timeSpan.Hours * 3600) + (float)(timeSpan.Minutes * 60) + (float)( timeSpan.Seconds);

        float price = (waitSeconds - elapsedSeconds) / waitSeconds * coinNumber[idContest - 1];

        return (int)price;
    }
}

/// <summary>
/// Saved state for all contests, indexed by contest id minus 1.
/// </summary>
[Serializable]
public class ContestData
{
    public ContestMap [] lstContest;
    public ContestData(ContestMap[] lstContest)
    {
        this.lstContest = lstContest;
    }
}

/// <summary>
/// One contest's saved state: assigned 1-based hero ids, turns used out of two, the cooldown start
/// as DateTime.ToBinary, and the cooldown and reward-ready flags that ShowTimeLine turns into the
/// shown stage.
/// </summary>
[Serializable]
public class ContestMap
{
    public List<int> lstContestMap;
    public int countNumber;
    public long time;
    public bool isCoolDown;
    public bool isReceiveReward;

    public ContestMap(List<int> lstContestMap, int countNumber, long time, bool isCoolDown, bool isReceiveReward)
    {
        this.lstContestMap = lstContestMap;
        this.countNumber = countNumber;
        this.time = time;
        this.isCoolDown = isCoolDown;
        this.isReceiveReward = isReceiveReward;
    }
}

[Serializable]
public class CounterPart
{
    public int map1, map2, map3;

    public CounterPart(int _map1, int _map2, int _map3)
    {
        map1 = _map1;
        map2 = _map2;
        map3 = _map3;
    }
}
