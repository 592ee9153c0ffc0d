// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): plain holders that log what they are
// asked; no camera moves.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance => Engine.Find<ProCamera2D>() ?? Engine.NewObject("ProCamera2D").AddComponent<ProCamera2D>();
        internal readonly List<Transform> targets = new List<Transform>();

        public void RemoveAllCameraTargets(float duration = 0) => targets.Clear();

        /// <summary>
        /// The influence, duration and offset arguments are ignored here, while ProCamera2D uses
        /// them to weight, ease in and shift the target.
        /// </summary>
        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            float duration = 0f, Vector2 targetOffset = default)
        {
            targets.Add(targetTransform);
            Debug.Log("ProCamera2D: follow " + targetTransform?.gameObject?.name);
        }
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        public static ProCamera2DShake Instance => Engine.Find<ProCamera2DShake>() ?? Engine.NewObject("ProCamera2DShake").AddComponent<ProCamera2DShake>();
        public void Shake(int presetIndex) => Debug.Log("ProCamera2D: shake " + presetIndex);
    }

    public class Room
    {
        public Rect Dimensions;
    }

    public class ProCamera2DRooms : MonoBehaviour
    {
        public List<Room> Rooms = new List<Room>();
        int current = -1;
        // Entering the room the camera is in already changes nothing.
        public void EnterRoom(int roomIndex, bool useTransition = true)
        {
            if (roomIndex != current) Debug.Log("ProCamera2D: enter room " + (current = roomIndex));
        }
    }
}
