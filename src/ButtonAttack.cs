using Com.LuisPedroFonseca.ProCamera2D;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class ButtonAttack : MonoBehaviour
{
    public UIGamePlayController _Input;
    public PlayerControl _Player;

    private void Start()
    {
        _Player = _Input._Player;
    }

    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so re-enabling keeps a single handler.
        EasyTouch.On_TouchDown +=
            On_TouchDown; // Subscribe to the event when the touch begins on a GUI or a GameObject.
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
    }

    void On_TouchDown(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            // Accepts touches on this button or any of its children.
            if (gesture.pickedUIElement == gameObject || gesture.pickedUIElement.transform.IsChildOf(transform))
            {
                if (_Player.isPlayer)
                {
                    _Player.PlayerAttack();
                    _Player.isButtonDown = true;
                }
            }
        }
    }

    public void ButtonUp()
    {
        _Player.isButtonDown = false;
        // First tutorial step advances once the player lets go of attack.
        if (TutorialIndex.Instance.TutIndex == 0 && _Input.countTut1 < 7)
        {
            _Input.countTut1 = 7;
            _Input.Tut1_2();
        }
    }
}
