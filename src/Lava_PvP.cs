/*
 * Gives one PvP hero a five-stage basic combo over PvPPlayerControl, which holds countAttack,
 * isAttack, isAttacking and the cooldown timers. ComboAttack chooses the clip for the current
 * stage, and AnimComplete closes the combo at maxAttack, so the two must agree on the stage count.
 */
using UnityEngine;
using Spine;

public class Lava_PvP : PvPPlayerControl
{
    /// <summary>
    /// Five stages, one per clip attack1–attack5 in ComboAttack.
    /// </summary>
    private int maxAttack = 5;

    public override void Start()
    {
        // This hero's move clip, set before base.Start runs.
        move = "yidong01";
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }
    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2
            || entry.Animation.Name == attack3 || entry.Animation.Name == attack4 ||
            entry.Animation.Name == attack5)
        {
            // Runs after base.AnimComplete. With countAttack at 5 or more, the flags clear, the
            // stage returns to 0 and coolDownTimeIsComAttack restarts from its maximum.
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
                // Stages 0–4 play attack1–attack5. Other values play nothing but still set the
                // 1-second delay below.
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

                    case 4:
                        SetAnim(attack5, false);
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
