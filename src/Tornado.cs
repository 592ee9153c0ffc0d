/*
 * Sets up one hero's damage, attack ranges and skill cooldowns from saved levels and recipe
 * tables, and runs its four-stage basic combo over PlayerControl. GetDamageData reads this hero's
 * skill levels, HeroRecipe damages and distances, and DataControl cooldowns. ComboAttack and
 * AnimComplete step and close the combo using countAttack from the base.
 */
using UnityEngine;
using Spine;

public class Tornado : PlayerControl
{
    private int maxAttack = 4;

    public override void Start()
    {
        move = "yidong02";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();
        // Index is one-based here: Index 1 reads lstInfo[0], and Index 0 would read index -1 and
        // throw.
        int LevelSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int LevelSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int LevelSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        // The basic attack always uses level 1, while the three skills use their saved levels.
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, LevelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, LevelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, LevelSkill3);

        // Distance ids 8–11 belong to this hero: 8 for the basic attack and 9–11 for skills 1–3.
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(8);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(9);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(10);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(11);
        for (int i = 0; i < 3; i++)
        {
            // Cooldowns come from Skill[9], Skill[10] and Skill[11] for i = 0, 1 and 2.
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 9].CD;
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override void PlayerMove(Vector2 dir)
    {
        base.PlayerMove(dir);
    }

    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2
            || entry.Animation.Name == attack3 || entry.Animation.Name == attack4)
        {
            // countAttack returns to 0 for any unit at 4 or more, but only a non-player unit also
            // drops its attack flags and restarts coolDownTimeIsComAttack.
            if (countAttack >= maxAttack)
            {
                countAttack = 0;
                if (!isPlayer)
                {
                    isAttack = false;
                    isAttacking = false;
                    coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
                }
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
                // Stages 0–3 play attack1–attack4. Other values play nothing, yet the 1-second
                // delay is still set.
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
