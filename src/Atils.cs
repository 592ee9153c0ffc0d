/*
 * Sets up a player hero with a five-hit basic combo. GetDamageData fills damage, range and
 * cooldown values after the base setup has run. ComboAttack plays the combo step given by
 * countAttack, and AnimComplete resets the combo once countAttack reaches maxAttack. The remaining
 * overrides only forward to the base class.
 */
using UnityEngine;

public class Atils : PlayerControl
{
   /// <summary>
   /// Combo length; AnimComplete resets countAttack when it is at or above this value.
   /// </summary>
   private int maxAttack = 5;
    public override void Start()
    {
        // Set before base.Start so that call already sees this animation name.
        move = "yidong";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();

        // Hero entries are read at Index - 1, so Index 1 reads entry 0 and an Index of 0 throws.
        var skill1Level = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        var skill2Level = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        var skill3Level = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;

        // Runs after base.GetDamageData, so damagePlayer is read after the base has run and these
        // are the values that remain. Basic damage always uses level 1.
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, skill1Level);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, skill2Level);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, skill3Level);


        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(16);

        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(17);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(18);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(19);


        // The loop over i = 0..2 reads skill entries 17, 18 and 19 for the three skill cooldowns.
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 17].CD;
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


    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
       
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3 || entry.Animation.Name == attack4 || entry.Animation.Name == attack5)
        {
            // When any of the five attack animations ends with countAttack at 5, the counter goes
            // back to 0. If isPlayer is false, the combo also stops and its cooldown restarts from
            // the maximum.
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

    public override void OnEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);
        
    }

   
    public override void PlayerAttack()
    {
        base.PlayerAttack();
    }

    public override void ComboAttack()
    {
        // CountDownTimeDelayAttack is only called when isAttack is true. A countAttack of 2 plays
        // attack3. Values outside 0..4 play nothing, yet the player attack cooldown below is still
        // set to 1 second.
        if (isAttack && CountDownTimeDelayAttack())
        {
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
    
            }
            
            coolDownTimeIsPlayerAttack = 1f;
    
               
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
