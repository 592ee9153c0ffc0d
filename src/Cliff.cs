using Spine;

/// <summary>
/// Story-mode hero 4 with a four-hit combo, as Cliff_PvP plays it; its skill data uses table slots
/// 12 to 15 for range and 13 to 15 for cooldown.
/// </summary>
public class Cliff : PlayerControl
{
    /// <summary>
    /// Must equal the number of attack cases in ComboAttack, here attack1 to attack4.
    /// </summary>
    private int maxAttack = 4;

    public override void Start()
    {
        // Set before base.Start() so the base setup uses this move animation.
        move = "yidong2";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();
        // Index is one-based: hero 4 reads lstInfo[3], and an Index of 0 would throw.
        int LevelSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int LevelSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int LevelSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, LevelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, LevelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, LevelSkill3);

        // Slot 12 is the basic attack's range and 13 to 15 the three skills' ranges.
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(12);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(13);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(14);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(15);
        for (int i = 0; i < 3; i++)
        {
            // The cooldown for skill i is read from slot i + 13: i = 0 reads slot 13 and i = 2
            // reads slot 15, the same slots as the skill ranges.
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 13].CD;
        }
    }

    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);
        // Only the combo's own animations count toward wrapping; other animations finishing leave
        // countAttack alone.
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3
            || entry.Animation.Name == attack4)
        {
            // After the fourth hit the combo wraps; the computer-driven hero then waits the full
            // combo cooldown.
            if (countAttack >= maxAttack)
            {
                // This resets on every hero, but only the computer-driven one also stops attacking
                // and waits.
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

    public override void ComboAttack()
    {
        if (isAttack)
        {
            if (CountDownTimeDelayAttack())
            {
                // A countAttack above 3 plays nothing here, until AnimComplete wraps it.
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
                // Set after every passed delay check, even when no case matched.
                coolDownTimeIsPlayerAttack = 1f;
            }
        }
    }
}
