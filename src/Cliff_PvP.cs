/*
 * Gives one PvP hero a four-stage basic combo on top of PvPPlayerControl, which owns countAttack,
 * the attack flags and the cooldown timers. ComboAttack plays the clip for the current stage, and
 * AnimComplete ends the combo when countAttack reaches maxAttack.
 */
using UnityEngine;
using Spine;

public class Cliff_PvP : PvPPlayerControl
{
    /// <summary>
    /// Matches the four clips ComboAttack can play. AnimComplete resets the combo once countAttack
    /// is 4 or more.
    /// </summary>
    private int maxAttack = 4;

    public override void Start()
    {
        move = "yidong2";
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }
    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);
        // Only attack clips can end the combo. Other clips finishing leave countAttack untouched.
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2
            || entry.Animation.Name == attack3 || entry.Animation.Name == attack4)
        {
            if (countAttack >= maxAttack)
            {
                countAttack = 0;
                isAttack = false;
                isAttacking = false;
                coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
            }
        }
    }

    public override void OnEvent(TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);
    }

    public override void PlayerAttack()
    {
        base.PlayerAttack();
    }

    public override void ComboAttack()
    {
        if (isAttack)
        {
            if (CountDownTimeDelayAttack())
            {
                // countAttack 0–3 maps to attack1–attack4. Other values play nothing, but the
                // 1-second delay is still set.
                switch (countAttack)
                {

                    case 0:
                        SetAnim(attack1, false);
                        break;

                    case 1:
                        SetAnim(attack2, false);
                        break;

                    case 2:
                        SetAnim(attack3, false);
                        break;

                    case 3:
                        SetAnim(attack4, false);
                        break;

                    default: break;
                }
                coolDownTimeIsPlayerAttack = 1f;
            }
        }
    }

    public override void PlayerSkill1()
    {
        base.PlayerSkill1();
    }

    public override void PlayerSkill2()
    {
        base.PlayerSkill2();
    }

    public override void PlayerSkill3()
    {
        base.PlayerSkill3();
    }
}
