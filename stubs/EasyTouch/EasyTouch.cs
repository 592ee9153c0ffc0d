// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): no touch screen; StandIn.Touch.Down raises a touch
// as the player's finger would.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public bool isOverGui;
        public GameObject pickedUIElement;
    }

    public class EasyTouch
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public static event TouchDownHandler On_TouchDown;
        internal static void RaiseTouchDown(Gesture gesture) => On_TouchDown?.Invoke(gesture);
        internal static void Reset() => On_TouchDown = null;
    }
}

namespace StandIn
{
    public static class Touch
    {
        /// <summary>
        /// Raises On_TouchDown once; EasyTouch itself raises it each frame a finger stays down.
        /// </summary>
        public static void Down(GameObject pickedUIElement, bool isOverGui = true) =>
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchDown(new HedgehogTeam.EasyTouch.Gesture { isOverGui = isOverGui, pickedUIElement = pickedUIElement });
    }
}
