/*
 * Sets up one hero's damage, attack ranges and skill cooldowns from saved levels and recipe
 * tables, and runs its four-stage basic combo over PlayerControl. GetDamageData runs its base
 * first, then fills DamageBasic, DamageSkill, the minDistance values and maxCoolDownTimeComSkill.
 * ComboAttack and AnimComplete drive the combo through countAttack from the base.
 */
using UnityEngine;
using Spine;

public class Tsunami : PlayerControl
{
    private int maxAttack = 4;

    public override void Start()
    {
        move = "yidong2";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();
        // Levels are read from lstInfo[Index - 1], so Index counts from 1, and Index 0 would
        // throw.
        int LevelSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int LevelSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int LevelSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        // Basic attack damage is fixed at level 1, while skills 1–3 scale with their saved levels.
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, LevelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, LevelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, LevelSkill3);

        // This hero uses distance ids 4–7: 4 for the basic attack and 5–7 for skills 1–3.
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(4);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(5);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(6);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(7);
        for (int i = 0; i < 3; i++)
        {
            // i = 0, 1 and 2 reads Skill[5], Skill[6] and Skill[7].
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 5].CD;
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
            // The combo counter resets for every unit, but only a non-player unit clears isAttack
            // and isAttacking and restarts coolDownTimeIsComAttack.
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
                // countAttack 0–3 picks attack1–attack4. Any other value plays nothing, while the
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
