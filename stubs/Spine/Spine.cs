// Stand-in for the Spine runtime (namespace Spine): animation tracks without skeleton data. Every
// animation lasts StandIn.SpineClock.AnimationSeconds, then Complete fires (again at each loop). No
// animation event fires by itself; StandIn.SpineClock.RaiseEvent raises one, as a timeline would.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class Animation
    {
        public string Name { get; internal set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        internal bool loop, ended;
        internal float time;
    }

    public class EventData
    {
        public string Name { get; internal set; }
    }

    public class Event
    {
        public EventData Data { get; internal set; }
        public int Int { get; internal set; }
        public string String { get; internal set; }
    }

    public class Skeleton
    {
        public bool FlipX { get; set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = new Animation { Name = animationName }, loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        internal TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        internal void Update(float delta)
        {
            float duration = StandIn.SpineClock.AnimationSeconds;
            if (duration <= 0) return;
            foreach (var index in tracks.Keys.ToList())
            {
                var entry = tracks[index];
                if (entry.ended) continue;
                entry.time += delta;
                while (entry.time >= duration && !entry.ended && GetCurrent(index) == entry)
                {
                    if (entry.loop) entry.time -= duration; else entry.ended = true;
                    Complete?.Invoke(entry);
                }
            }
        }

        internal void Raise(string name, int intValue, string stringValue) =>
            Event?.Invoke(GetCurrent(0), new Spine.Event { Data = new EventData { Name = name }, Int = intValue, String = stringValue });
    }
}

namespace StandIn
{
    public static class SpineClock
    {
        // How long every animation lasts in the stand-in (no skeleton data to say otherwise).
        public static float AnimationSeconds = 1f;

        // Raises a Spine animation event on a state, as the skeleton's timeline would.
        public static void RaiseEvent(Spine.AnimationState state, string name, int intValue = 0, string stringValue = null)
            => state.Raise(name, intValue, stringValue);
    }
}
