/*
 * Drives the main screen's rune upgrade, the daily reset, the timed free gifts and the red dots
 * that flag something to do. Each free gift (video diamonds, rune debris, hero fragment) keeps its
 * last claim time under its own ObscuredPrefs key. It reads its claim count from the saved
 * free-gift record to pick a row of a wait table, and it switches between a countdown and a
 * claimable state through the isCoolDown flags and the minutes and seconds fields it shares with
 * its countdown method. A claim stamps the time, grants items, shows the reward dialog and loads
 * the next row, hiding the button when the table runs out. The red point checks read saved bag,
 * hero, rune, mission and timer data and switch entries of redPointMain on or off; several only
 * ever switch theirs on.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public partial class MainControl : MonoBehaviour
{
    /// <summary>
    /// Upgrades the rune selected in runeIndexObject by one level when the bag holds enough debris
    /// and the level is below 50, and shows the fight power gained for unlocked heroes; otherwise
    /// it plays the fail sound. Whatever the outcome, it advances the tutorial from step 7 when
    /// rune 0 is chosen and refreshes the rune red dot.
    /// </summary>
    public void ButtonUpgrateRune()
    {
        RuneData data = _Data.GetRune();
        int runeID = runeIndexObject.GetComponent<RuneControl>().runeID;
        int currentItem = runeIndexObject.GetComponent<RuneControl>().itemID;
        // Read before SetRune runs, so currentLevel is the level before the upgrade and the switch
        // below measures the step from it to the next.
        int currentLevel = data.level[runeID];
        // id is the bag position of the debris item and number its count; both are looked up from
        // the item id held by the rune control.
        int id = _Data.IDPosition(currentItem);
        int number = _Data.NumberItem(currentItem);
        int needDebris = HeroRecipe.Instance.RuneNeedDebris(runeID, currentLevel);
        int oldValue = 0;
        int newValue = 0;
        // Level 50 is the cap: a rune already at 50 gets only the fail sound, without the
        // promotional panel.
        if (currentLevel < 50)
        {
            if (number >= needDebris)
            {
                // Records the upgrade and passes the debris cost and bag position to SetItem
                // before the index and bag views are redrawn, so the redraws see the new values.
                _Data.SetRune(runeID);
                _Data.SetItem(0, needDebris, 0, id);
                ShowIndexRune();
                ShowBagHeroIndex();

                panelRunePower.SetActive(true);



                UnlockHero hero = _Data.GetUnlockHero();

                // One power object per hero slot; hero.hero[i] == 1 marks an unlocked hero, and
                // only those show the gain. runeHeroPowerGameObject needs at least as many entries
                // as hero.hero.
                for (int i = 0; i < hero.hero.Length; i++)
                {
                    if (hero.hero[i] == 1)
                    {
                        runeHeroPowerGameObject[i].SetActive(true);
                    }
                    else
                    {
                        runeHeroPowerGameObject[i].SetActive(false);
                    }
                }

                int powerGain = 0;
                // Each rune feeds its stat gain into a different argument of getFightValue: rune 0
                // (HP) the third, 1 (attack) the first, 2 (defence) the second and 3 (crit) the
                // fourth. For example, if RuneHPValue gives 100 at the current level and 120 at
                // the next, 20 goes in as the third argument. Any other runeID leaves powerGain at
                // 0.
                switch (runeID)
                {
                    case 0:
                        {
                            oldValue = HeroRecipe.Instance.RuneHPValue(currentLevel);
                            currentLevel = currentLevel + 1;
                            newValue = HeroRecipe.Instance.RuneHPValue(currentLevel);
                            powerGain = (int)HeroRecipe.Instance.getFightValue(0, 0, newValue - oldValue, 0, 0);
                            break;
                        }
                    case 1:
                        {
                            oldValue = HeroRecipe.Instance.RuneAttValue(currentLevel);
                            currentLevel = currentLevel + 1;
                            newValue = HeroRecipe.Instance.RuneAttValue(currentLevel);
                            powerGain = (int)HeroRecipe.Instance.getFightValue(newValue - oldValue, 0, 0, 0, 0);
                            break;
                        }
                    case 2:
                        {
                            oldValue = HeroRecipe.Instance.RuneDefValue(currentLevel);
                            currentLevel = currentLevel + 1;
                            newValue = HeroRecipe.Instance.RuneDefValue(currentLevel);
                            powerGain = (int)HeroRecipe.Instance.getFightValue(0, newValue - oldValue, 0, 0, 0);
                            break;
                        }
                    case 3:
                        {
                            oldValue = HeroRecipe.Instance.RuneCritValue(currentLevel);
                            currentLevel = currentLevel + 1;
                            newValue = HeroRecipe.Instance.RuneCritValue(currentLevel);
                            powerGain = (int)HeroRecipe.Instance.getFightValue(0, 0, 0, newValue - oldValue, 0);
                            break;
                        }
                    default: break;
                }

                // The button stays disabled while the effect plays, and
                // DelayEnableButtonUpgrateRune turns both back after 0.6 seconds, so a second tap
                // cannot spend debris during the animation.
                runeUpgrateEffect.SetActive(true);
                btnUpgrateRune.enabled = false;
                StartCoroutine(DelayEnableButtonUpgrateRune());

                // The power panel shows "+ " and the gain, for example "+ 35", and
                // WaitHideRunePower hides it again one second later.
                runePowerText.text = "+ " + powerGain;
                StartCoroutine(WaitHideRunePower());

                AudioManager.Instance.PlayAudioRuneBreak();
            }
            else
            {
                AudioManager.Instance.PlayAudioFail();
                // Not enough debris opens the promotional rune panel in addition to the fail
                // sound.
                _Top.ButtonOpenPanelPromotionalRune();
            }
        }
        else
        {
            AudioManager.Instance.PlayAudioFail();
        }

        // Checked after the upgrade branch, so tutorial step 7 moves on to step 8 even when the
        // upgrade failed, as long as rune 0 is selected.
        if (runeID == 0 && TutorialIndex.Instance.TutIndex == 7)
        {
            TutorialIndex.Instance.ShowTut8();
        }

        ShowRedPointRune();
    }

    /// <summary>
    /// Runs 0.6 seconds after an upgrade to end the effect and re-enable the upgrade button.
    /// </summary>
    IEnumerator DelayEnableButtonUpgrateRune()
    {
        yield return new WaitForSeconds(0.6f);
        runeUpgrateEffect.SetActive(false);
        btnUpgrateRune.enabled = true;
    }

    IEnumerator WaitHideRunePower()
    {
        yield return new WaitForSeconds(1f);
        panelRunePower.SetActive(false);
    }

    /// <summary>
    /// Resets free gifts, contest and missions once the calendar date has moved on from the stored
    /// ResetTime. The first call seeds ResetTime with the current time, so nothing resets then.
    /// </summary>
    private void CheckResetFree()
    {
        if (ObscuredPrefs.GetString("ResetTime") == "")
        {
            ObscuredPrefs.SetString("ResetTime", System.DateTime.Now.ToBinary().ToString());
        }

        // The time is kept as its ToBinary long written as text, and FromBinary turns it back into
        // a DateTime together with its kind.
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("ResetTime")));
        System.DateTime tNow = System.DateTime.Now;
        // Year, then month, then day are each compared with a plain greater-than, and the first
        // one that is greater triggers the reset. Example: stored 31 January, now 1 February in
        // the same year: the year is equal and month 2 > 1, so the reset runs. Each branch
        // restamps ResetTime with now, so later calls on the same day do nothing.
        if (tNow.Year > time.Year)
        {
            _Data.ResetFreeGift();
            _Data.ResetContest();
            _Data.ResetMission();
            ObscuredPrefs.SetString("ResetTime", System.DateTime.Now.ToBinary().ToString());
        }
        else if (tNow.Month > time.Month)
        {
            _Data.ResetFreeGift();
            _Data.ResetContest();
            _Data.ResetMission();
            ObscuredPrefs.SetString("ResetTime", System.DateTime.Now.ToBinary().ToString());
        }
        else if (tNow.Day > time.Day)
        {
            _Data.ResetFreeGift();
            _Data.ResetContest();
            _Data.ResetMission();
            ObscuredPrefs.SetString("ResetTime", System.DateTime.Now.ToBinary().ToString());
        }
    }

    public void ButtonAddGold()
    {
        _Shop.OpenPanelGold();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonAddDiamond()
    {
        _Shop.OpenPanelDiamond();
        AudioManager.Instance.PlayAudioButton();
    }

    private void BagEffect()
    {
        // Both halves are snapped 700 units off screen on x, keeping their y and z, then slide in
        // over 0.5 seconds to -240 and 275; setting the start position first makes every call
        // slide from off screen.
        leftBagObject.localPosition = new Vector3(-700, leftBagObject.localPosition.y, leftBagObject.localPosition.z);
        rightBagObject.localPosition = new Vector3(700, rightBagObject.localPosition.y, rightBagObject.localPosition.z);
        leftBagObject.DOLocalMoveX(-240, 0.5f);
        rightBagObject.DOLocalMoveX(275, 0.5f);
    }

    private void InfoSkillEffect()
    {
        // Same slide-in as BagEffect, applied to the two skill info halves.
        leftInfoSkillObject.localPosition = new Vector3(-700, leftInfoSkillObject.localPosition.y, leftInfoSkillObject.localPosition.z);
        rightInfoSkillObject.localPosition = new Vector3(700, rightInfoSkillObject.localPosition.y, rightInfoSkillObject.localPosition.z);
        leftInfoSkillObject.DOLocalMoveX(-240, 0.5f);
        rightInfoSkillObject.DOLocalMoveX(275, 0.5f);
    }

    private void HeroEffect()
    {
        // Scale is set to zero before the tween so the hero view grows from nothing to full size
        // over 0.5 seconds on every call.
        heroObject.localScale = new Vector3(0, 0, 0);

        heroObject.DOScale(1, 0.5f);
    }

    private void RuneEffect()
    {
        runeEffectObject.localScale = new Vector3(0, 0, 0);

        runeEffectObject.DOScale(1, 0.5f);
    }

    public void ShopEffect()
    {
    }

    public void ItemShopEffect()
    {
        // Same grow-from-zero effect as HeroEffect, applied to the item shop view.
        itemShopEffectObject.localScale = new Vector3(0, 0, 0);

        itemShopEffectObject.DOScale(1, 0.5f);
    }

    /// <summary>
    /// Sets up the free diamond button from the stored last claim time and the claim count. It
    /// either makes the button claimable or leaves it in cooldown for CoolDownTimeFreeDiamond.
    /// </summary>
    private void ShowTimeFreeDimamond()
    {
        if (ObscuredPrefs.GetString("FreeDiamond") == "")
        {
            // With no stored claim time, the time is seeded 59 minutes in the past, so the first
            // check finds at least 59 minutes elapsed.
            ObscuredPrefs.SetString("FreeDiamond", System.DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        SaveFreeGift customFreeGift = _Data.GetFreeGift();
        // Once freeData[0] reaches 10 the method stops; timeData has ten rows, so this also keeps
        // the row index in range.
        if (customFreeGift.freeData[0] >= 10) return;
        // Row freeData[0] of timeData gives the wait for the next claim; for example row 2 holds 4
        // and 59, so the claim opens once 5 minutes have passed.
        minutesFreeDiamond = timeData[customFreeGift.freeData[0], 0];
        secondsFreeDiamond = timeData[customFreeGift.freeData[0], 1];
        // The wait counts as minutes plus one because each row pairs its minutes with 59 seconds.
        // Row 0 holds -1, so the first claim is open as soon as the elapsed time is not negative.
        if (timeInterval.TotalMinutes >= minutesFreeDiamond + 1)
        {
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeDiamond.enabled = true;
            btnFreeDiamond.GetComponent<Image>().color = Color.white;
            isCoolDown = false;
            // redPointMain[8] and effectFree[0] mark the free diamond as ready, and
            // WatchVideoSuccess turns both off.
            redPointMain[8].SetActive(true);
            effectFree[0].SetActive(true);
        }
        else
        {
            // In cooldown the button is disabled and isCoolDown is set, while the red dot and
            // effect are left as they are.
            btnFreeDiamond.enabled = false;
            isCoolDown = true;
        }
    }

    /// <summary>
    /// Recomputes the remaining wait from the stored claim time and the minutes and seconds set by
    /// ShowTimeFreeDiamond or WatchVideoSuccess, writes it to timeText, and switches to the
    /// claimable state when both reach zero.
    /// </summary>
    private void CoolDownTimeFreeDiamond()
    {
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        // The whole minutes elapsed and the seconds part are subtracted; with a 4:59 wait and 2:10
        // elapsed the display shows "2 : 49".
        double minutes = minutesFreeDiamond - (int)timeInterval.TotalMinutes;
        // The Seconds component of the elapsed time runs from 0 to 59 and is not the total number
        // of seconds.
        double seconds = secondsFreeDiamond - timeInterval.Seconds;

        // Minutes below zero mean the wait is over, so the seconds are cleared with them.
        if (minutes < 0)
        {
            minutes = 0;
            seconds = 0;
        }
        else if (seconds < 0)
        {
            // A negative seconds part with minutes still left is shown as 0.
            seconds = 0;
        }

        // The doubles are printed without padding, so 3 minutes 5 seconds shows as "3 : 5".
        timeText.text = minutes + " : " + seconds;

        // Example with a 4:59 wait: at 4 minutes 59 seconds elapsed, minutes is 4 - 4 = 0 and
        // seconds 59 - 59 = 0, so the claim opens. At 5:00 or later minutes is negative, and the
        // clamp above gives the same result.
        if (minutes <= 0 && seconds <= 0)
        {
            btnFreeDiamond.enabled = true;
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDown = false;
            redPointMain[8].SetActive(true);
            effectFree[0].SetActive(true);
        }
    }

    /// <summary>
    /// Only opens the watch-video dialog and gives it a reference back to this controller;
    /// WatchVideoSuccess grants the reward itself.
    /// </summary>
    public void ButtonReceiveFreeDiamond()
    {
        AudioManager.Instance.PlayAudioButton();
        _dialogGoldFree.SetActive(true);
        _dialogGoldFree.GetComponent<WatchVideoDialog>()._main = this;
    }

    /// <summary>
    /// Grants the free diamond reward: it stamps the claim time, adds a fixed 5000 gold and 10
    /// diamonds, shows them in the reward dialog, records the claim and loads the wait for the next
    /// one.
    /// </summary>
    public void WatchVideoSuccess()
    {
        isCoolDown = true;
        // Stamping now restarts the wait that ShowTimeFreeDiamond and CoolDownTimeFreeDiamond
        // measure from.
        ObscuredPrefs.SetString("FreeDiamond", System.DateTime.Now.ToBinary().ToString());
        btnFreeDiamond.enabled = false;
        SaveFreeGift customFreeGift = _Data.GetFreeGift();
        int freeGold = 5000;
        int freeDiamond = 10;

        int[] num = { freeGold, freeDiamond };
        // Item ids used only for the dialog's icons and names, paired by index with num.
        int[] id = { 98, 101 };

        _Data.AddGold(freeGold, goldText);
        _Data.AddDiamond(freeDiamond, diamondText);

        panelDialogFree.SetActive(true);

        // Fills the dialog like OpenDialogFree but without its sound. Every slot is hidden first
        // so slots left over from an earlier, longer reward do not stay visible.
        for (int i = 0; i < itemFreeImage.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < id.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(true);
            // itemSprites is indexed by item id minus one, so id 98 reads entry 97.
            itemFreeImage[i].sprite = SpriteControl.Instance.itemSprites[(id[i]-1)];
            nameFreeText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + id[i]);
            numberFreeText[i].text = "x " + num[i];
        }

        // SetFreeGift(0) records the claim in slot 0, and the record is read again so the check
        // below uses the count after this claim.
        _Data.SetFreeGift(0);

        SaveFreeGift customFreeGiftModified = _Data.GetFreeGift();
        // At a count of 10 the button is hidden. Otherwise the matching row of timeData becomes
        // the new wait; for example, a count of 1 selects row 1, a wait of 1 minute 59 seconds.
        if (customFreeGiftModified.freeData[0] >= 10)
        {
            btnFreeDiamond.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeDiamond = timeData[customFreeGiftModified.freeData[0], 0];
            secondsFreeDiamond = timeData[customFreeGiftModified.freeData[0], 1];
        }
        redPointMain[8].SetActive(false);
        effectFree[0].SetActive(false);
    }

    /// <summary>
    /// Same setup as ShowTimeFreeDiamond for the free rune button, keyed on FreeRune and limited to
    /// five claims by timeRune's five rows; it also clears the red dot while cooling down.
    /// </summary>
    private void ShowTimeFreeRune()
    {
        if (ObscuredPrefs.GetString("FreeRune") == "")
        {
            ObscuredPrefs.SetString("FreeRune", System.DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("FreeRune")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        SaveFreeGift customFreeGift = _Data.GetFreeGift();
        if (customFreeGift.freeData[2] >= 5) return;
        minutesFreeRune = timeRune[customFreeGift.freeData[2], 0];
        secondsFreeRune = timeRune[customFreeGift.freeData[2], 1];
        // Row 0 of timeRune holds -1, so the first rune is claimable immediately; row 1 holds 7
        // and 59, so the next claim opens after 8 minutes.
        if (timeInterval.TotalMinutes >= minutesFreeRune + 1)
        {
            timeRuneText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeRune.enabled = true;
            btnFreeRune.GetComponent<Image>().color = Color.white;
            isCoolDownRune = false;
            effectFree[2].SetActive(true);
            redPointMain[10].SetActive(true);
        }
        else
        {
            btnFreeRune.enabled = false;
            isCoolDownRune = true;
            redPointMain[10].SetActive(false);
        }
    }

    /// <summary>
    /// Counts down the free rune with the same arithmetic and clamping as CoolDownTimeFreeDiamond,
    /// and also restores the button colour when the wait ends.
    /// </summary>
    private void CoolDownTimeFreeRune()
    {
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("FreeRune")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        double minutes = minutesFreeRune - (int)timeInterval.TotalMinutes;
        double seconds = secondsFreeRune - timeInterval.Seconds;

        if (minutes < 0)
        {
            minutes = 0;
            seconds = 0;
        }
        else if (seconds < 0)
        {
            seconds = 0;
        }

        timeRuneText.text = minutes + " : " + seconds;

        if (minutes <= 0 && seconds <= 0)
        {
            btnFreeRune.enabled = true;
            btnFreeRune.GetComponent<Image>().color = Color.white;
            timeRuneText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDownRune = false;
            effectFree[2].SetActive(true);
            redPointMain[10].SetActive(true);
        }
    }

    /// <summary>
    /// Grants one random rune debris item, stamps FreeRune and records the claim in slot 2. It then
    /// loads the next wait, or hides the button once the count reaches five.
    /// </summary>
    public void ButtonReceiveFreeRune()
    {
        ObscuredPrefs.SetString("FreeRune", System.DateTime.Now.ToBinary().ToString());
        btnFreeRune.enabled = false;
        int numberItem = 1;
        // Integer Random.Range excludes the upper bound, so the item is 4, 5, 6 or 7, the four
        // debris ids that CheckRedPointRune maps to runes.
        int randomItem = Random.Range(4, 8);
        int[] num = { numberItem };
        int[] id = { randomItem };
        OpenDialogFree(num, id);
        _Data.SetItem(randomItem, numberItem, 0, 0);

        _Data.SetFreeGift(2);
        SaveFreeGift customFreeGiftModified = _Data.GetFreeGift();
        if (customFreeGiftModified.freeData[2] >= 5)
        {
            btnFreeRune.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeRune = timeRune[customFreeGiftModified.freeData[2], 0];
            secondsFreeRune = timeRune[customFreeGiftModified.freeData[2], 1];
        }
        isCoolDownRune = true;

        // The rune red dot is refreshed after the claim because it depends both on debris counts
        // and on this timer.
        ShowRedPointRune();
        effectFree[2].SetActive(false);
        redPointMain[10].SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Same setup as ShowTimeFreeRune for the free hero fragment, keyed on HeroFragment and using
    /// slot 4 of the free gift record, timeHeroFragment, effectFree[1] and redPointMain[9].
    /// </summary>
    private void ShowFreeHeroFragment()
    {
        if (ObscuredPrefs.GetString("HeroFragment") == "")
        {
            ObscuredPrefs.SetString("HeroFragment", System.DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("HeroFragment")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        SaveFreeGift customFreeGift = _Data.GetFreeGift();
        if (customFreeGift.freeData[4] >= 5) return;
        minutesFreeHeroFragment = timeHeroFragment[customFreeGift.freeData[4], 0];
        secondsFreeHeroFragment = timeHeroFragment[customFreeGift.freeData[4], 1];
        if (timeInterval.TotalMinutes >= minutesFreeHeroFragment + 1)
        {
            timeHeroFragmentText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeHeroFragment.enabled = true;
            btnFreeHeroFragment.GetComponent<Image>().color = Color.white;
            isCoolDownHeroFragment = false;
            effectFree[1].SetActive(true);
            redPointMain[9].SetActive(true);
        }
        else
        {
            btnFreeHeroFragment.enabled = false;
            isCoolDownHeroFragment = true;
            redPointMain[9].SetActive(false);
        }
    }

    /// <summary>
    /// Counts down the free hero fragment with the same arithmetic and clamping as
    /// CoolDownTimeFreeRune, on the hero fragment fields and text.
    /// </summary>
    private void CoolDownTimeFreeHeroFragment()
    {
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("HeroFragment")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        double minutes = minutesFreeHeroFragment - (int)timeInterval.TotalMinutes;
        double seconds = secondsFreeHeroFragment - timeInterval.Seconds;

        if (minutes < 0)
        {
            minutes = 0;
            seconds = 0;
        }
        else if (seconds < 0)
        {
            seconds = 0;
        }

        timeHeroFragmentText.text = minutes + " : " + seconds;

        if (minutes <= 0 && seconds <= 0)
        {
            btnFreeHeroFragment.enabled = true;
            btnFreeHeroFragment.GetComponent<Image>().color = Color.white;
            timeHeroFragmentText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDownHeroFragment = false;
            effectFree[1].SetActive(true);
            redPointMain[9].SetActive(true);
        }
    }

    /// <summary>
    /// The five item ids that a free hero fragment claim picks from, each with equal chance.
    /// </summary>
    [Header("Free Hero Fragment")]
    int[] idHeroFragment = { 109, 110, 111, 112, 113 };

    /// <summary>
    /// Wait before each hero fragment claim as minutes and seconds, one row per claim already made.
    /// The -1 in row 0 makes the first claim open at once, and the five rows match the limit of
    /// five.
    /// </summary>
    int[,] timeHeroFragment= new int[,] 
    { 
        {-1,0 }, // 0/5
        {9,59 }, // 1/5
        {11,59 }, // 2/5
        {14,59 }, // 3/5
        {19,59 }, // 4/5
    };

    /// <summary>
    /// Grants one hero fragment chosen at random, stamps HeroFragment, records the claim in slot 4,
    /// and loads the next wait or hides the button after five claims. It also clears
    /// redPointMain[2], which ShowRedPointHeroFragment turns on.
    /// </summary>
    public void ButtonReceiveFreeHeroFragment()
    {
        redPointMain[2].SetActive(false);
        ObscuredPrefs.SetString("HeroFragment", System.DateTime.Now.ToBinary().ToString());
        btnFreeHeroFragment.enabled = false;
        int numberItem = 1;
        // Random.Range(0, 5) returns 0 to 4, so every id in idHeroFragment can be picked.
        int item = idHeroFragment[Random.Range(0,idHeroFragment.Length)];
        int[] num = { numberItem };
        int[] id = { item };
        OpenDialogFree(num, id);
        _Data.SetItem(item, numberItem, 0, 0);

        _Data.SetFreeGift(4);
        SaveFreeGift customFreeGiftModified = _Data.GetFreeGift();
        if (customFreeGiftModified.freeData[4] >= 5)
        {
            btnFreeHeroFragment.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeHeroFragment = timeHeroFragment[customFreeGiftModified.freeData[4], 0];
            secondsFreeHeroFragment = timeHeroFragment[customFreeGiftModified.freeData[4], 1];
        }
        isCoolDownHeroFragment = true;
        effectFree[1].SetActive(false);
        redPointMain[9].SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the reward dialog with one slot per entry of idItem, in order, and plays the reward
    /// sound. number must hold at least as many entries as idItem, and idItem must have no more
    /// entries than the dialog has image, name and count slots.
    /// </summary>
    public void OpenDialogFree(int[] number, int[] idItem)
    {
        panelDialogFree.SetActive(true);

        for (int i = 0; i < itemFreeImage.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < idItem.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(true);
            itemFreeImage[i].sprite = SpriteControl.Instance.itemSprites[(idItem[i] - 1)];
            nameFreeText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem[i]);
            numberFreeText[i].text = "x " + number[i];
        }

        AudioManager.Instance.PlayAudioWow();
    }

    /// <summary>
    /// Closing the dialog during tutorial step 4 moves the tutorial to step 5.
    /// </summary>
    public void ButtonCloseDialogFree()
    {
        panelDialogFree.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
    }


    public bool isScrollHero = true;

    private Image[] lst = new Image[5];
    private GameObject[] animHeroObject = new GameObject[5];
    int[] HeroFragment = { 109, 110, 111, 112, 113 };
    int[] starStone = { 114, 115};

    int[] idFragment = { 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31 };
    int[] idNewItem = { 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 60, 61, 62, 63 };

    int[] numberFragment = { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 };



    int[,] goldData = new int[,]
    {
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
        {5000,5000 },
    };

    int[,] diamondData = new int[,]
    {
        {15,20 },
        {15,20 },
        {15,20 },
        {15,20 },
        {15,20 },
        {15,20 },
        {15,20 },
        {15,20 },
        {15,20 },
        {15,20 },
    };

    /// <summary>
    /// Wait before each free diamond claim as minutes and seconds, with the row chosen by claims
    /// already made. The ten rows match the limit of ten, and the -1 in row 0 makes the first claim
    /// open at once.
    /// </summary>
    int[,] timeData = new int[,]
    {
        {-1,0 },
        {1,59 },
        {4,59 },
        {9,59 },
        {14,59 },
        {19,59 },
        {19,59 },
        {19,59 },
        {19,59 },
        {19,59 },
    };

    /// <summary>
    /// Wait before each free rune claim in the same layout, with five rows for the limit of five.
    /// </summary>
    int[,] timeRune = new int[,]
    {
        {-1,0 }, // 0/5
        {7,59 }, // 1/5
        {19,59 }, // 2/5
        {19,59 }, // 3/5
        {19,59 }, // 4/5
    };

    /// <summary>
    /// Turns redPointMain[0] on when any of the first ten missions has saved progress at or above
    /// its task value, and off otherwise. Both the saved missions and TaskData need at least ten
    /// entries.
    /// </summary>
    public void ShowRedPointMission()
    {
        redPointMain[0].SetActive(false);

        SaveMission saveMission = _Data.GetSaveMission();

        for (int i = 0; i < 10; i++)
        {
            int save = saveMission.saveMission[i];
            int current = _Data._taskData.TaskData[i].TaskValue;

            if (save >= current)
            {
                redPointMain[0].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs the same timer check as ShowFreeHeroFragment but only turns redPointMain[2] on, never
    /// off, so the dot stays until ButtonReceiveFreeHeroFragment clears it. It also overwrites the
    /// shared hero fragment minutes and seconds.
    /// </summary>
    public void ShowRedPointHeroFragment()
    {
        if (ObscuredPrefs.GetString("HeroFragment") == "")
        {
            ObscuredPrefs.SetString("HeroFragment", System.DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("HeroFragment")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        SaveFreeGift customFreeGift = _Data.GetFreeGift();
        if (customFreeGift.freeData[4] >= 5) return;
        minutesFreeHeroFragment = timeHeroFragment[customFreeGift.freeData[4], 0];
        secondsFreeHeroFragment = timeHeroFragment[customFreeGift.freeData[4], 1];
        if (timeInterval.TotalMinutes >= minutesFreeHeroFragment + 1)
        {
            redPointMain[2].SetActive(true);
        }
    }


    /// <summary>
    /// redPointMain[3] follows the result of CheckRedPointBag.
    /// </summary>
    public void ShowRedPointBag()
    {
        if (CheckRedPointBag())
        {
            redPointMain[3].SetActive(true);
        }
        else
        {
            redPointMain[3].SetActive(false);
        }
    }

    /// <summary>
    /// Returns true as soon as the bag holds an item whose type some unlocked hero has no item
    /// equipped for. The type name picks the slot (Life 0, Attack 1, Armor 2, Crit 3), and idItem 0
    /// means the slot is empty. Example: an Armor item in the bag and an unlocked hero whose slot 2
    /// holds 0 gives true. Other types are ignored, an empty bag gives false, and lstItemSlots
    /// needs an entry for every index of unlockHero.hero.
    /// </summary>
    private bool CheckRedPointBag()
    {
        ItemBags bag = _Data.GetItemBag();
        HeroSlots heroSlot = _Data.GetHeroSlotObject();
        UnlockHero unlockHero = _Data.GetUnlockHero();
        for (int i = 0; i < bag.lstItems.Count; i++)
        {
            string nameType = bag.lstItems[i].namePropertyItem;
            switch (nameType)
            {
                case "Life":
                    {
                        for (int j = 0; j < unlockHero.hero.Length; j++)
                        {
                            if (unlockHero.hero[j] == 1)
                            {
                                if (heroSlot.lstItemSlots[j].lstSlot[0].idItem == 0)
                                {
                                    return true;
                                }
                            }
                        }

                        break;
                    }
                case "Attack":
                    {
                        for (int j = 0; j < unlockHero.hero.Length; j++)
                        {
                            if (unlockHero.hero[j] == 1)
                            {
                                if (heroSlot.lstItemSlots[j].lstSlot[1].idItem == 0)
                                {
                                    return true;
                                }
                            }
                        }

                        break;
                    }
                case "Armor":
                    {
                        for (int j = 0; j < unlockHero.hero.Length; j++)
                        {
                            if (unlockHero.hero[j] == 1)
                            {
                                if (heroSlot.lstItemSlots[j].lstSlot[2].idItem == 0)
                                {
                                    return true;
                                }
                            }
                        }

                        break;
                    }
                case "Crit":
                    {
                        for (int j = 0; j < unlockHero.hero.Length; j++)
                        {
                            if (unlockHero.hero[j] == 1)
                            {
                                if (heroSlot.lstItemSlots[j].lstSlot[3].idItem == 0)
                                {
                                    return true;
                                }
                            }
                        }

                        break;
                    }
            }
        }
        return false;
    }

    /// <summary>
    /// redPointMain[4] follows the result of CheckRedPointInfoSkill.
    /// </summary>
    public void ShowRedPointInfoSkill()
    {
        if (CheckRedPointInfoSkill())
        {
            redPointMain[4].SetActive(true);
        }
        else
        {
            redPointMain[4].SetActive(false);
        }
    }

    /// <summary>
    /// redPointMain[5] follows the result of CheckRedPointRune, which also looks at the free rune
    /// timer.
    /// </summary>
    public void ShowRedPointRune()
    {
        if (CheckRedPointRune())
        {
            redPointMain[5].SetActive(true);
        }
        else
        {
            redPointMain[5].SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when any of the four runes has enough debris for its next level, or when the
    /// free rune can be claimed.
    /// </summary>
    private bool CheckRedPointRune()
    {
        RuneData data = _Data.GetRune();

        // Maps each rune to its debris item id: rune 0 uses 6, 1 uses 4, 2 uses 5 and 3 uses 7, so
        // the starting value of 4 is always overwritten. Example: rune 2 needing 10 debris while
        // the bag holds 12 of item 5 returns true.
        for (int i = 0; i < 4; i++)
        {
            int item = 4;
            switch (i)
            {
                case 0:
                    {
                        item = 6;
                        break;
                    }
                case 1:
                    {
                        item = 4;
                        break;
                    }
                case 2:
                    {
                        item = 5;
                        break;
                    }
                case 3:
                    {
                        item = 7;
                        break;
                    }
            }
            int currentLevel = data.level[i];
            int number = _Data.NumberItem(item);
            int needDebris = HeroRecipe.Instance.RuneNeedDebris(i, currentLevel);
            if (number >= needDebris)
            {
                return true;
            }
        }

        // Runs the same timer check as ShowTimeFreeRune and returns false once five claims are
        // used; it also writes minutesFreeRune.
        if (ObscuredPrefs.GetString("FreeRune") == "")
        {
            ObscuredPrefs.SetString("FreeRune", System.DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("FreeRune")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        SaveFreeGift customFreeGift = _Data.GetFreeGift();
        if (customFreeGift.freeData[2] >= 5) return false;
        minutesFreeRune = timeRune[customFreeGift.freeData[2], 0];

        if (timeInterval.TotalMinutes >= minutesFreeRune + 1)
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Returns true when any unlocked hero has one of its three skills at a level below the hero's
    /// own level, for example a level 5 hero with skill 2 at level 4.
    /// </summary>
    private bool CheckRedPointInfoSkill()
    {
        UnlockHero unlockHero = _Data.GetUnlockHero();

        HeroInfo info = _Data.GetObjectHeroInfo();
        for (int i = 0; i < unlockHero.hero.Length; i++)
        {
            if (unlockHero.hero[i] == 1)
            {
                int myLevel = info.lstInfo[i].level;
                if (info.lstInfo[i].levelSkill1 < myLevel)
                {
                    return true;
                }

                if (info.lstInfo[i].levelSkill2 < myLevel)
                {
                    return true;
                }

                if (info.lstInfo[i].levelSkill3 < myLevel)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Turns redPointMain[6] on when the shop's free gold timer has run out. That timer is kept
    /// under TimeShop, with the wait table _Shop.timeData and slot 1 of the free gift record. The
    /// method never turns the dot off and stops after five claims.
    /// </summary>
    public void ShowRedPointFreeGold()
    {
        if (ObscuredPrefs.GetString("TimeShop") == "")
        {
            ObscuredPrefs.SetString("TimeShop", System.DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("TimeShop")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        SaveFreeGift customFreeGift = _Data.GetFreeGift();
        if (customFreeGift.freeData[1] >= 5) return;
        // Only the minutes column is read, and the claim counts as open at minutes plus one.
        double minutesFreeGold = _Shop.timeData[customFreeGift.freeData[1], 0];

        if (timeInterval.TotalMinutes >= minutesFreeGold + 1)
        {
            redPointMain[6].SetActive(true);
        }
    }

    /// <summary>
    /// Runs the same check for the free fragment, using the FreeFragment key, slot 3 of the record
    /// read through DataControl.Instance and _ItemShop.timeFragment, and turns on redPointMain[7].
    /// </summary>
    public void ShowRedPointFreeFragment()
    {
        if (ObscuredPrefs.GetString("FreeFragment") == "")
        {
            ObscuredPrefs.SetString("FreeFragment", System.DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        System.DateTime time = System.DateTime.FromBinary(System.Convert.ToInt64(ObscuredPrefs.GetString("FreeFragment")));
        System.TimeSpan timeInterval = System.DateTime.Now - time;
        SaveFreeGift customFreeGift = DataControl.Instance.GetFreeGift();
        if (customFreeGift.freeData[3] >= 5) return;
        double minutesFreeFragment = _ItemShop.timeFragment[customFreeGift.freeData[3], 0];

        if (timeInterval.TotalMinutes >= minutesFreeFragment + 1)
        {
            redPointMain[7].SetActive(true);
        }
    }
}
