using Spine;

/// <summary>
/// Story-mode hero 1 with a five-hit combo, as Lava_PvP plays it; its skill data uses table slots 0
/// to 3 for range and 1 to 3 for cooldown.
/// </summary>
public class Lava : PlayerControl
{
    /// <summary>
    /// Must equal the number of attack cases in ComboAttack, here attack1 to attack5.
    /// </summary>
    private int maxAttack = 5;

    public override void Start()
    {
        // Set before base.Start() so the base setup uses this move animation.
        move = "yidong01";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();
        // Index is one-based: hero 1 reads lstInfo[0], and an Index of 0 would throw.
        int LevelSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int LevelSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int LevelSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, LevelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, LevelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, LevelSkill3);

        // Slot 0 is the basic attack's range and 1 to 3 the three skills' ranges.
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(0);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(1);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(2);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(3);
        for (int i = 0; i < 3; i++)
        {
            // The cooldown for skill i is read from slot i + 1: i = 0 reads slot 1 and i = 2 reads
            // slot 3, the same slots as the skill ranges.
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 1].CD;
        }
    }

    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);
        // Only the combo's own animations count toward wrapping; other animations finishing leave
        // countAttack alone.
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3
            || entry.Animation.Name == attack4 || entry.Animation.Name == attack5)
        {
            // After the fifth hit the combo wraps; the computer-driven hero then waits the full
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
                // A countAttack above 4 plays nothing here, until AnimComplete wraps it.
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
                // Set after every passed delay check, even when no case matched.
                coolDownTimeIsPlayerAttack = 1f;
            }
        }
    }
}
