/*
 * Hero controller with a four-hit basic combo built on PvPPlayerControl. Start sets this hero's
 * movement clip name and then runs the base setup. ComboAttack plays attack1 to attack4 according
 * to countAttack whenever the base delay check passes. AnimComplete runs the base handling first,
 * and once countAttack has reached maxAttack it resets the combo and starts the combo cooldown.
 * The other overrides only call the base class.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Tornado_PvP : PvPPlayerControl
{
	/// <summary>
	/// Combo length. Nothing in this class raises countAttack, so the reset depends on the base
	/// class advancing it.
	/// </summary>
	int maxAttack = 4;

	public override void Start ()
	{
		// Set before base.Start, so any use of move during base setup already sees this name.
		move = "yidong02";
        base.Start();
    }

    // Update is called once per frame
    public override void Update ()
	{
        base.Update();

    }


    public override void AnimComplete (TrackEntry entry)
	{
		base.AnimComplete (entry);
		// Only the four attack clips can end the combo. Other clips pass through base handling
		// alone.
		if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3 || entry.Animation.Name == attack4) {
			if (countAttack >= maxAttack) {
				countAttack = 0;
				isAttack = false;
				isAttacking = false;
				// Clearing both attack flags with the counter stops further hits until the
				// cooldown and a new attack start.
				coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
			}
		}
	}

	public override void OnEvent (TrackEntry entry, Spine.Event e)
	{
		base.OnEvent (entry, e);
	}

    public override void PlayerAttack ()
    {
        base.PlayerAttack();
    }

    public override void ComboAttack ()
	{
        if (isAttack && CountDownTimeDelayAttack())
        {
            // A countAttack outside 0 to 3 plays no clip, but still resets the 1-second delay
            // below.
            switch (countAttack)
            {
                case 0:
                    SetAnim(this.attack1, false);
                    break;
                case 1:
                    SetAnim(this.attack2, false);
                    break;
                case 2:
                    SetAnim(this.attack3, false);
                    break;
                case 3:
                    SetAnim(this.attack4, false);
                    break;
            }
            // Restarts the delay that CountDownTimeDelayAttack checks before the next hit.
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
