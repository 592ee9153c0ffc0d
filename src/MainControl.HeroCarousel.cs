/*
 * Drives a five-hero selection carousel. The five slots of lst and animHeroObject hold the
 * per-hero images and animation objects of lstImageScroll and animHeroScroll, rotated so that slot
 * 0 is the hero at heroIndex, slots 1 and 2 are the next two heroes, and slots 4 and 3 are the
 * previous two. Tapping a top hero rebuilds that rotation from scratch and snaps every slot into
 * place. The arrow buttons instead tween each slot one step, rotate the arrays by one, and leave
 * DelaySetAnim to finish the step later. isScrollHero and isUpgratingStar gate the arrows, and the
 * same class also runs a looping skill preview and routes the unlock button to the shop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using I2.Loc;

public partial class MainControl : MonoBehaviour
{
    #region change top hero
    /// <summary>
    /// Walks the unlock flags from the data singleton. A flag of 1 hides that hero's lock icon and
    /// shows its top portrait at full color. Any other value shows the lock and tints the portrait
    /// dark gray (50, 50, 50). lockObject and heroTopImage must be at least as long as the flag
    /// array, or the indexing throws.
    /// </summary>
    public void ChangeLockTop()
    {
        UnlockHero _unlockHero = DataControl.Instance.GetUnlockHero();

        for (int i = 0; i < _unlockHero.hero.Length; i++)
        {
            if (_unlockHero.hero[i]==1)
            {
                lockObject[i].SetActive(false);
                heroTopImage[i].color = Color.white;
            }
            else
            {
                lockObject[i].SetActive(true);
                heroTopImage[i].color = new Color32(50, 50, 50, 255);
            }
        }
    }

    /// <summary>
    /// Selects hero 0 directly. Once ShowPositionHero has run, animHeroObject holds all five
    /// animHeroScroll objects in some rotation, so this loop hides every hero animation before
    /// ChangeImageWhenClickTopHero turns on only the new center's.
    /// </summary>
    public void ButtonClickTopHero1()
    {
        heroIndex = 0;

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            animHeroObject[i].SetActive(false);
        }

        ChangeImageWhenClickTopHero();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Same as ButtonClickTopHero1 but selects hero 1; the five handlers differ only in the index
    /// they store.
    /// </summary>
    public void ButtonClickTopHero2()
    {
        heroIndex = 1;

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            animHeroObject[i].SetActive(false);
        }

        ChangeImageWhenClickTopHero();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClickTopHero3()
    {
        heroIndex = 2;

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            animHeroObject[i].SetActive(false);
        }

        ChangeImageWhenClickTopHero();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClickTopHero4()
    {
        heroIndex = 3;

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            animHeroObject[i].SetActive(false);
        }

        ChangeImageWhenClickTopHero();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClickTopHero5()
    {
        heroIndex = 4;

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            animHeroObject[i].SetActive(false);
        }

        ChangeImageWhenClickTopHero();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Rebuilds the carousel for heroIndex without animation. ShowPositionHero must run first,
    /// because every later step addresses slots of lst and animHeroObject, which it reorders so
    /// that slot 0 is the chosen hero.
    /// </summary>
    void ChangeImageWhenClickTopHero()
    {
        ShowPositionHero();

        //Update scale and position
        lst[0].transform.DOLocalMoveX(0, 0, false);
        lst[0].transform.DOScale(1, 0);
        // The center slot hides its static image and shows animHeroObject[0] instead, so the
        // chosen hero appears as its animation. Sorting order 23 keeps it above the side slots
        // (22) and the outer slots (21).
        lst[0].gameObject.SetActive(false);
         lst[0].GetComponent<Canvas>().sortingOrder = 23;
        lst[0].color = new Color(255, 255, 255, 255);
        animHeroObject[0].SetActive(true);
        lst[0].GetComponent<Animator>().SetBool("IsShow", true);
        lst[0].GetComponent<Animator>().SetBool("IsHide", false);

        // Resting layout shared with Right and Left: slot 0 sits at x 0 with scale 1, slots 1 and
        // 4 at x 200 and -200 with scale 0.75, and slots 2 and 3 at x 300 and -300 with scale 0.5.
        // A duration of 0 puts each slot there instead of animating it.
        lst[1].transform.DOLocalMoveX(200, 0, false);
        lst[1].transform.DOScale(0.75f, 0);
        lst[1].gameObject.SetActive(true);
        lst[1].GetComponent<Canvas>().sortingOrder = 22;
        lst[1].color = new Color(255, 255, 255, 255);
        lst[1].GetComponent<Animator>().SetBool("IsShow", true);
        lst[1].GetComponent<Animator>().SetBool("IsHide", false);

        lst[2].transform.DOLocalMoveX(300, 0, false);
        lst[2].transform.DOScale(0.5f, 0);
        // The outer slots 2 and 3 are deactivated so only the center and its two neighbours show;
        // their animator flags are not touched here.
        lst[2].gameObject.SetActive(false);
        lst[2].GetComponent<Canvas>().sortingOrder = 21;
        lst[2].color = new Color(255, 255, 255, 255);

        lst[3].transform.DOLocalMoveX(-300, 0, false);
        lst[3].transform.DOScale(0.5f, 0);
        lst[3].gameObject.SetActive(false);
        lst[3].GetComponent<Canvas>().sortingOrder = 21;
        lst[3].color = new Color(255, 255, 255, 255);

        lst[4].transform.DOLocalMoveX(-200, 0, false);
        lst[4].transform.DOScale(0.75f, 0);
        lst[4].gameObject.SetActive(true);
        lst[4].GetComponent<Canvas>().sortingOrder = 22;
        lst[4].color = new Color(255, 255, 255, 255);
        lst[4].GetComponent<Animator>().SetBool("IsShow", true);
        lst[4].GetComponent<Animator>().SetBool("IsHide", false);


        //Change all color
        for (int i = 0; i < 5; i++)
        {
            // Runs on the already reordered lst, so each of the five images is passed exactly once
            // whichever hero is centered.
            ChangeColorUnlock(lst[i]);
        }

        // Refreshes the rest of the hero panel for the new heroIndex, with the lock icons
        // refreshed last and the new hero's sound played after that.
        ShowItemInUpgrade();
        ChangeHeroSkillImage(heroIndex);
        ChangeTopHeroImage();
        ShowStar();
        ShowUnlock();
        ChangeLockTop();

        AudioManager.Instance.PlayAudioPlayer(heroIndex);
    }


    /// <summary>
    /// Routes the unlock button by heroIndex. Hero 1 needs 150000 gold, and heroes 2 and 4 need 400
    /// and 1000 diamonds. With enough currency, idRole is set to that hero before ButtonBuyHero;
    /// otherwise that hero's shop panel opens. Hero 3 always opens its panel, and hero 0 matches no
    /// case, so only isScrollHero changes.
    /// </summary>
    public void ButtonUnlockHero()
    {
        // Blocks both arrow buttons until something clears the flag, such as
        // ButtonCloseCheckHeroSkill or DelaySetAnim.
        isScrollHero = true;

        switch (heroIndex)
        {
            case 1:
                // For example, with 149999 gold and heroIndex 1 this check fails and
                // ButtonOpenPanelHero2 runs instead of the purchase.
                if (_Data.GetGold() >= 150000)
                {
                    _Shop.idRole = 1;
                    _Shop.ButtonBuyHero(1);
                    break;
                }
                else
                {
                    _Shop.ButtonOpenPanelHero2();
                    break;
                }
            case 2:
                if (_Data.GetDiamond() >= 400)
                {
                    _Shop.idRole = 2;
                    _Shop.ButtonBuyHero(2);
                    break;
                }
                else
                {
                    _Shop.ButtonOpenPanelHero3();
                    break;
                }
            case 3:
                _Shop.ButtonOpenPanelHero4();
                break;
            case 4:
                if (_Data.GetDiamond() >= 1000)
                {
                    _Shop.idRole = 4;
                    _Shop.ButtonBuyHero(4);
                    break;
                }
                else
                {
                    _Shop.ButtonOpenPanelHero5();
                    break;
                }
        }
    }

    #endregion


    /// <summary>
    /// Copies lstImageScroll and animHeroScroll into lst and animHeroObject so that slot k holds
    /// hero (heroIndex + k) mod 5. For heroIndex 3, slots 0 to 4 get heroes 3, 4, 0, 1 and 2. Also
    /// writes the chosen hero's three localized skill names. A heroIndex outside 0 to 4 changes
    /// nothing.
    /// </summary>
    void ShowPositionHero()
    {
        switch (heroIndex)
        {
            case 0:
                lst[0] = lstImageScroll[0];
                lst[1] = lstImageScroll[1];
                lst[2] = lstImageScroll[2];
                lst[3] = lstImageScroll[3];
                lst[4] = lstImageScroll[4];

                animHeroObject[0] = animHeroScroll[0];
                animHeroObject[1] = animHeroScroll[1];
                animHeroObject[2] = animHeroScroll[2];
                animHeroObject[3] = animHeroScroll[3];
                animHeroObject[4] = animHeroScroll[4];
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Nava_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Nava_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Nava_3");
                break;
            case 1:
                lst[0] = lstImageScroll[1];
                lst[1] = lstImageScroll[2];
                lst[2] = lstImageScroll[3];
                lst[3] = lstImageScroll[4];
                lst[4] = lstImageScroll[0];

                animHeroObject[0] = animHeroScroll[1];
                animHeroObject[1] = animHeroScroll[2];
                animHeroObject[2] = animHeroScroll[3];
                animHeroObject[3] = animHeroScroll[4];
                animHeroObject[4] = animHeroScroll[0];
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
                break;
            case 2:
                lst[0] = lstImageScroll[2];
                lst[1] = lstImageScroll[3];
                lst[2] = lstImageScroll[4];
                lst[3] = lstImageScroll[0];
                lst[4] = lstImageScroll[1];

                animHeroObject[0] = animHeroScroll[2];
                animHeroObject[1] = animHeroScroll[3];
                animHeroObject[2] = animHeroScroll[4];
                animHeroObject[3] = animHeroScroll[0];
                animHeroObject[4] = animHeroScroll[1];
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
                break;
            case 3:
                lst[0] = lstImageScroll[3];
                lst[1] = lstImageScroll[4];
                lst[2] = lstImageScroll[0];
                lst[3] = lstImageScroll[1];
                lst[4] = lstImageScroll[2];

                animHeroObject[0] = animHeroScroll[3];
                animHeroObject[1] = animHeroScroll[4];
                animHeroObject[2] = animHeroScroll[0];
                animHeroObject[3] = animHeroScroll[1];
                animHeroObject[4] = animHeroScroll[2];
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
                break;
            case 4:
                lst[0] = lstImageScroll[4];
                lst[1] = lstImageScroll[0];
                lst[2] = lstImageScroll[1];
                lst[3] = lstImageScroll[2];
                lst[4] = lstImageScroll[3];

                animHeroObject[0] = animHeroScroll[4];
                animHeroObject[1] = animHeroScroll[0];
                animHeroObject[2] = animHeroScroll[1];
                animHeroObject[3] = animHeroScroll[2];
                animHeroObject[4] = animHeroScroll[3];
                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
                break;
        }
    }

    #region check hero skill
    /// <summary>
    /// Closes the skill preview, clears isScrollHero so the arrows work again, and stops any
    /// pending replay so the skill is not restarted afterwards.
    /// </summary>
    public void ButtonCloseCheckHeroSkill()
    {
        isScrollHero = false;

        panelCheckHeroSkill.SetActive(false);

        if (checkSkill != null)
            StopCoroutine(checkSkill);
    }

    /// <summary>
    /// Opens the preview with skill animation jineng1 of the current hero. A pending replay of an
    /// earlier skill is stopped first, since it would otherwise override this one after its 3 s
    /// wait.
    /// </summary>
    public void ButtonCheckHeroSkill1()
    {
        isScrollHero = true;
        if (checkSkill != null)
            StopCoroutine(checkSkill);

        panelCheckHeroSkill.SetActive(true);

        checkHeroSkillAnim.skeletonDataAsset = HeroAsset[heroIndex];
        // Initialize(true) rebuilds the skeleton from the asset just assigned, so the preview
        // matches the hero at heroIndex.
        checkHeroSkillAnim.Initialize(true);

        // Removing the handler before adding it keeps one subscription, so repeated presses do not
        // make one completion schedule several replays.
        checkHeroSkillAnim.state.Complete -= OnCompleteAnimCheckSkillHero;
        checkHeroSkillAnim.state.Complete += OnCompleteAnimCheckSkillHero;

        checkHeroSkillAnim.state.SetAnimation(0, "jineng1", false);
    }
    /// <summary>
    /// Same as ButtonCheckHeroSkill1 with jineng2; the three skill buttons differ only in the
    /// animation name.
    /// </summary>
    public void ButtonCheckHeroSkill2()
    {
        isScrollHero = true;
        if (checkSkill != null)
            StopCoroutine(checkSkill);

        panelCheckHeroSkill.SetActive(true);

        checkHeroSkillAnim.skeletonDataAsset = HeroAsset[heroIndex];
        checkHeroSkillAnim.Initialize(true);

        checkHeroSkillAnim.state.Complete -= OnCompleteAnimCheckSkillHero;
        checkHeroSkillAnim.state.Complete += OnCompleteAnimCheckSkillHero;

        checkHeroSkillAnim.state.SetAnimation(0, "jineng2", false);
    }

    /// <summary>
    /// Same as ButtonCheckHeroSkill1 with jineng3.
    /// </summary>
    public void ButtonCheckHeroSkill3()
    {
        isScrollHero = true;
        if (checkSkill != null)
            StopCoroutine(checkSkill);

        panelCheckHeroSkill.SetActive(true);

        checkHeroSkillAnim.skeletonDataAsset = HeroAsset[heroIndex];
        checkHeroSkillAnim.Initialize(true);

        checkHeroSkillAnim.state.Complete -= OnCompleteAnimCheckSkillHero;
        checkHeroSkillAnim.state.Complete += OnCompleteAnimCheckSkillHero;

        checkHeroSkillAnim.state.SetAnimation(0, "jineng3", false);
    }

    /// <summary>
    /// When a skill finishes, the idle animation plays. The same skill is then replayed after 3 s.
    /// Since that replay completes too, the preview keeps cycling until ButtonCloseCheckHeroSkill
    /// or another skill's button stops the coroutine.
    /// </summary>
    void OnCompleteAnimCheckSkillHero(Spine.TrackEntry entry)
    {
        checkHeroSkillAnim.state.SetAnimation(0, "daiji", false);

        // Only a skill's end schedules a replay (the idle one only plays idle again), so the one
        // replay waiting is the one kept in checkSkill.
        if (entry.Animation.Name != "daiji")
            checkSkill = StartCoroutine(LoopAnimCheckSkill(entry.Animation.Name));
    }

    /// <summary>
    /// Waits in scaled time, so a timeScale of 0 also holds back the replay.
    /// </summary>
    IEnumerator LoopAnimCheckSkill(string name)
    {
        yield return new WaitForSeconds(3);
        checkHeroSkillAnim.state.SetAnimation(0, name, false);
    }

    #endregion

    /// <summary>
    /// Steps to the next hero. ChangeLockTop runs before the guard, so the lock icons refresh even
    /// when the press is refused. Left() slides slot 1, which holds hero heroIndex + 1, into the
    /// center. heroIndex then follows with wrap-around, so 4 becomes 0.
    /// </summary>
    public void ButtonHeroRightArrow()
    {
        ChangeLockTop();

        if (isUpgratingStar==false&&isScrollHero==false)
        {
            AudioManager.Instance.PlayAudioButton();
            // Left() starts DelaySetAnim, which pauses at its first wait and resumes only after
            // this method returns. Its sound after 0.1 s therefore uses the already updated
            // heroIndex.
            Left();

            // Set here and cleared by DelaySetAnim once the tween time has passed, so a second
            // press during the slide is refused.
            isScrollHero = true;
            // isRight remembers the last scroll direction. On a change of direction all five
            // highlight backgrounds are switched off, and ChangeTopHeroImage below turns on the
            // one for the new hero.
            if (isRight == false)
            {
                chooseHeroBgObj[0].SetActive(false);
                chooseHeroBgObj[1].SetActive(false);
                chooseHeroBgObj[2].SetActive(false);
                chooseHeroBgObj[3].SetActive(false);
                chooseHeroBgObj[4].SetActive(false);
            }
            
            isRight = true;

            heroIndex = heroIndex + 1;
            if (heroIndex > 4)
            {
                heroIndex = 0;
            }

            ChangeHeroSkillImage(heroIndex);

            ChangeTopHeroImage();

            ShowStar();

            UnlockHero _unlockHero = _Data.GetUnlockHero();

            // Only an unlocked hero (flag 1) gets its bag and skill-info handlers called; for a
            // locked hero neither is called.
            switch (heroIndex)
            {
                case 0:
                    if (_unlockHero.hero[0] == 1)
                    {
                        ButtonBagHero1();
                        ButtonInfoSkillHero1();
                    }
                    break;
                case 1:
                    if (_unlockHero.hero[1] == 1)
                    {
                        ButtonBagHero2();
                        ButtonInfoSkillHero2();
                    }
                    break;
                case 2:
                    if (_unlockHero.hero[2] == 1)
                    {
                        ButtonBagHero3();
                        ButtonInfoSkillHero3();
                    }
                    break;
                case 3:
                    if (_unlockHero.hero[3] == 1)
                    {
                        ButtonBagHero4();
                        ButtonInfoSkillHero4();
                    }
                    break;
                case 4:
                    if (_unlockHero.hero[4] == 1)
                    {
                        ButtonBagHero5();
                        ButtonInfoSkillHero5();
                    }
                    break;
            }

            ShowUnlock();
        }
    }

    /// <summary>
    /// Mirror of ButtonHeroRightArrow. Right() slides slot 4, which holds hero heroIndex - 1, into
    /// the center, and heroIndex steps back, wrapping 0 to 4.
    /// </summary>
    public void ButtonHeroLeftArrow()
    {
        ChangeLockTop();

        if (isUpgratingStar==false && isScrollHero == false)
        {
            AudioManager.Instance.PlayAudioButton();
            Right();

            isScrollHero = true;

            // Clears the highlights only when the previous scroll went right.
            if (isRight == true)
            {
                chooseHeroBgObj[0].SetActive(false);
                chooseHeroBgObj[1].SetActive(false);
                chooseHeroBgObj[2].SetActive(false);
                chooseHeroBgObj[3].SetActive(false);
                chooseHeroBgObj[4].SetActive(false);
            }

            isRight = false;

            heroIndex = heroIndex - 1;
            if (heroIndex < 0)
            {
                heroIndex = 4;
            }

            ChangeHeroSkillImage(heroIndex);

            ChangeTopHeroImage();

            ShowStar();

            UnlockHero _unlockHero = _Data.GetUnlockHero();

            switch (heroIndex)
            {
                case 0:
                    if (_unlockHero.hero[0] == 1)
                    {
                        ButtonBagHero1();
                        ButtonInfoSkillHero1();
                    }
                    break;
                case 1:
                    if (_unlockHero.hero[1] == 1)
                    {
                        ButtonBagHero2();
                        ButtonInfoSkillHero2();
                    }
                    break;
                case 2:
                    if (_unlockHero.hero[2] == 1)
                    {
                        ButtonBagHero3();
                        ButtonInfoSkillHero3();
                    }
                    break;
                case 3:
                    if (_unlockHero.hero[3] == 1)
                    {
                        ButtonBagHero4();
                        ButtonInfoSkillHero4();
                    }
                    break;
                case 4:
                    if (_unlockHero.hero[4] == 1)
                    {
                        ButtonBagHero5();
                        ButtonInfoSkillHero5();
                    }
                    break;
            }

            ShowUnlock();
        }
    }

    /// <summary>
    /// Activates the highlight background at heroIndex and deactivates the other four. A heroIndex
    /// outside 0 to 4 leaves all five as they were.
    /// </summary>
    void ChangeTopHeroImage()
    {
        switch (heroIndex)
        {
            case 0:
                chooseHeroBgObj[0].SetActive(true);
                chooseHeroBgObj[1].SetActive(false);
                chooseHeroBgObj[2].SetActive(false);
                chooseHeroBgObj[3].SetActive(false);
                chooseHeroBgObj[4].SetActive(false);
                break;
            case 1:
                chooseHeroBgObj[1].SetActive(true);
                chooseHeroBgObj[0].SetActive(false);
                chooseHeroBgObj[2].SetActive(false);
                chooseHeroBgObj[3].SetActive(false);
                chooseHeroBgObj[4].SetActive(false);
                break;
            case 2:
                chooseHeroBgObj[2].SetActive(true);
                chooseHeroBgObj[1].SetActive(false);
                chooseHeroBgObj[0].SetActive(false);
                chooseHeroBgObj[3].SetActive(false);
                chooseHeroBgObj[4].SetActive(false);
                break;
            case 3:
                chooseHeroBgObj[3].SetActive(true);
                chooseHeroBgObj[1].SetActive(false);
                chooseHeroBgObj[2].SetActive(false);
                chooseHeroBgObj[0].SetActive(false);
                chooseHeroBgObj[4].SetActive(false);
                break;
            case 4:
                chooseHeroBgObj[4].SetActive(true);
                chooseHeroBgObj[1].SetActive(false);
                chooseHeroBgObj[2].SetActive(false);
                chooseHeroBgObj[3].SetActive(false);
                chooseHeroBgObj[0].SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Tweens the X scale of one frame set back to 1 over 0.25 s. It picks the not-unlocked frames
    /// when the current hero's flag is 0 and the unlocked frames otherwise, so any nonzero flag
    /// counts as unlocked here.
    /// </summary>
    void RightFrameComplete()
    {
        if (_Data.GetUnlockHero().hero[heroIndex] == 0)
        {
            for (int i = 0; i < frameHeroNotUnlock.Length; i++)
            {
                frameHeroNotUnlock[i].transform.DOScaleX(1, 0.25f);
            }
        }
        else
        {
            for (int i = 0; i < frameHeroUnlocked.Length; i++)
            {
                frameHeroUnlocked[i].transform.DOScaleX(1, 0.25f);
            }
        }
    }

    /// <summary>
    /// Slides every slot one position rightward over durationScrollHero, then rotates both arrays
    /// to match. Center moves to right, right to far right (IsHide), far right across to far left,
    /// far left to left (activated, IsShow), and left to center. Afterwards new slot k is old slot
    /// k - 1, so the old left image becomes lst[0].
    /// </summary>
    void Right()
    {
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(lst[i]);
        }

        // All hero animations stay hidden during the slide; DelaySetAnim shows the center's once
        // the step ends.
        for (int i = 0; i < animHeroObject.Length; i++)
        {
            if (animHeroObject[i] != null)
            {
                animHeroObject[i].SetActive(false);
            }
        }
        
        // With an empty first slot nothing is tweened, DelaySetAnim is not started and neither
        // array is rotated.
        if (lst[0] == null)
            return;

        lst[0].transform.DOLocalMoveX(200, durationScrollHero, false);
        lst[0].transform.DOScale(0.75f, durationScrollHero);
        lst[0].GetComponent<Canvas>().sortingOrder = 22;
        lst[0].gameObject.SetActive(true);

        lst[1].transform.DOLocalMoveX(300, durationScrollHero, false);
        lst[1].transform.DOScale(0.5f, durationScrollHero);
        lst[1].GetComponent<Canvas>().sortingOrder = 21;

        lst[1].GetComponent<Animator>().SetBool("IsHide", true);
        lst[1].GetComponent<Animator>().SetBool("IsShow", false);

        // The far-right slot tweens straight across to the far-left position. Sorting order 21
        // keeps it behind the three front slots while it passes.
        lst[2].transform.DOLocalMoveX(-300, durationScrollHero, false);
        lst[2].transform.DOScale(0.5f, durationScrollHero);
        lst[2].GetComponent<Canvas>().sortingOrder = 21;

        lst[3].gameObject.SetActive(true);

        lst[3].transform.DOLocalMoveX(-200, durationScrollHero, false);
        lst[3].transform.DOScale(0.75f, durationScrollHero);
        lst[3].GetComponent<Canvas>().sortingOrder = 22;
        lst[3].GetComponent<Animator>().SetBool("IsShow", true);
        lst[3].GetComponent<Animator>().SetBool("IsHide", false);

        lst[4].transform.DOLocalMoveX(0, durationScrollHero, false);
        lst[4].transform.DOScale(1, durationScrollHero);
        lst[4].GetComponent<Canvas>().sortingOrder = 23;

        // Passes the revealed and hidden images before the rotation below, because by the time the
        // coroutine resets their animators, lst will already be reordered.
        StartCoroutine(DelaySetAnim(lst[3], lst[1]));

        // Copies are needed because every slot is overwritten from a neighbour, and shifting in
        // place would lose one entry. lst must have at most five entries or the copy loop throws.
        Image[] tempImage = new Image[5];
        GameObject[] tempObj = new GameObject[5];
        for (int i = 0; i < lst.Length; i++)
        {
            tempImage[i] = lst[i];
        }
        lst[0] = tempImage[4];
        lst[1] = tempImage[0];
        lst[2] = tempImage[1];
        lst[3] = tempImage[2];
        lst[4] = tempImage[3];

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            tempObj[i] = animHeroObject[i];
        }
        animHeroObject[0] = tempObj[4];
        animHeroObject[1] = tempObj[0];
        animHeroObject[2] = tempObj[1];
        animHeroObject[3] = tempObj[2];
        animHeroObject[4] = tempObj[3];
    }

    /// <summary>
    /// Mirror of Right(). Center moves to left, right to center, far right to right (activated,
    /// IsShow), far left across to far right, and left to far left (IsHide). Afterwards new slot k
    /// is old slot k + 1, wrapping so that old slot 0 lands in lst[4].
    /// </summary>
    void Left()
    {
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(lst[i]);
        }

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            if (animHeroObject[i] != null)
            {
                animHeroObject[i].SetActive(false);
            }
        }

        if (lst[0] == null)
            return;

        lst[0].transform.DOLocalMoveX(-200, durationScrollHero, false);
        lst[0].transform.DOScale(0.75f, durationScrollHero);
        lst[0].GetComponent<Canvas>().sortingOrder = 22;
        lst[0].gameObject.SetActive(true);

        lst[1].transform.DOLocalMoveX(0, durationScrollHero, false);
        lst[1].transform.DOScale(1, durationScrollHero);
        lst[1].GetComponent<Canvas>().sortingOrder = 23;

        lst[2].gameObject.SetActive(true);
        lst[2].transform.DOLocalMoveX(200, durationScrollHero, false);
        lst[2].transform.DOScale(0.75f, durationScrollHero);
        lst[2].GetComponent<Canvas>().sortingOrder = 22;
        lst[2].GetComponent<Animator>().SetBool("IsShow", true);
        lst[2].GetComponent<Animator>().SetBool("IsHide", false);

        lst[3].transform.DOLocalMoveX(300, durationScrollHero, false);
        lst[3].transform.DOScale(0.5f, durationScrollHero);
        lst[3].GetComponent<Canvas>().sortingOrder = 21;

        lst[4].transform.DOLocalMoveX(-300, durationScrollHero, false);
        lst[4].transform.DOScale(0.5f, durationScrollHero);
        lst[4].GetComponent<Canvas>().sortingOrder = 21;

        lst[4].GetComponent<Animator>().SetBool("IsShow", false);
        lst[4].GetComponent<Animator>().SetBool("IsHide", true);

        // Hands over the newly shown right image and the newly hidden far-left image so their
        // flags are reset when the step ends.
        StartCoroutine(DelaySetAnim(lst[2], lst[4]));

        Image[] tempImage = new Image[5];
        GameObject[] tempObj = new GameObject[5];
        for (int i = 0; i < lst.Length; i++)
        {
            tempImage[i] = lst[i];
        }
        lst[0] = tempImage[1];
        lst[1] = tempImage[2];
        lst[2] = tempImage[3];
        lst[3] = tempImage[4];
        lst[4] = tempImage[0];

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            tempObj[i] = animHeroObject[i];
        }
        animHeroObject[0] = tempObj[1];
        animHeroObject[1] = tempObj[2];
        animHeroObject[2] = tempObj[3];
        animHeroObject[3] = tempObj[4];
        animHeroObject[4] = tempObj[0];
    }

    /// <summary>
    /// Finishes a scroll step in three timed stages, all in scaled time. After 0.1 s the current
    /// hero's sound plays; after another durationScrollHero the tweens have had their time; one
    /// second later every slot is recolored. With durationScrollHero at 0.3, the last stage comes
    /// 1.4 s after the press.
    /// </summary>
    IEnumerator DelaySetAnim(Image show, Image hide)
    {
        yield return new WaitForSeconds(0.1f);
        AudioManager.Instance.PlayAudioPlayer(heroIndex);

        yield return new WaitForSeconds(durationScrollHero);

        // Only while isInPanelHero is set are the show and hide flags reset, scrolling unblocked,
        // and the center swapped from its image to its animation. Otherwise isScrollHero stays
        // true.
        if (isInPanelHero)
        {
            show.GetComponent<Animator>().SetBool("IsShow", false);
            hide.GetComponent<Animator>().SetBool("IsHide", false);

            isScrollHero = false;

            // lst and animHeroObject are read here after Right or Left has rotated them, so index
            // 0 is the hero now in the center.
            lst[0].gameObject.SetActive(false);
            animHeroObject[0].SetActive(true);
        }

        yield return new WaitForSeconds(1);
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(lst[i]);
        }
    }
}
