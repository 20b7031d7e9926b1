// Stands in for the Spine animation runtime: animation tracks that run on the timing in Resources/Spine/<skeleton>.json and raise its events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        readonly Func<string, Animation> find;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryEventDelegate Event;
        public event TrackEntryDelegate Complete;

        internal AnimationState(Func<string, Animation> find)
        {
            this.find = find;
        }

        /// <summary>
        /// Only stores the new entry in the track; the Spine runtime also mixes from the previous
        /// entry and raises start and interrupt events, which this stub never does.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(find(animationName), loop);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        internal void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        // Moves every track on: an event fires when the time passes it, once per loop; Complete at each end.
        public void Update(float delta)
        {
            // Here Update both moves time on and fires Event and Complete; in the Spine runtime
            // those two fire when the state is applied to a skeleton, not during Update.
            if (delta <= 0f) return;
            for (int i = 0; i < tracks.Count; i++)
            {
                if (tracks[i] != null) Advance(i, tracks[i], delta);
            }
        }

        void Advance(int index, TrackEntry entry, float delta)
        {
            float from = entry.trackTime, to = from + delta, d = entry.animation.duration;
            entry.trackTime = to;
            int first = 0, last = 0;
            if (entry.loop && d > 0f)
            {
                first = Math.Max(0, (int)(from / d) - 1);
                last = (int)(to / d);
            }
            for (int k = first; k <= last; k++)
            {
                float start = k * d;
                foreach (var e in entry.animation.events)
                {
                    float at = start + e.Time;
                    if (at < from || at >= to) continue;
                    Event?.Invoke(entry, e);
                    if (tracks[index] != entry) return;
                }
                float end = start + d;
                if (end > from && end <= to)
                {
                    Complete?.Invoke(entry);
                    if (tracks[index] != entry) return;
                }
            }
        }
    }

    public class TrackEntry
    {
        public readonly Animation animation;
        internal readonly bool loop;
        internal float trackTime;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }

        public Animation Animation => animation;
        public bool Loop => loop;
        public float TrackTime => trackTime;

        // Where the pose is: a looping animation wraps, any other holds its last frame.
        public float AnimationTime
        {
            get
            {
                float d = animation.duration;
                if (d <= 0f) return 0f;
                return loop ? trackTime % d : Math.Min(trackTime, d);
            }
        }
    }

    public class Animation
    {
        public readonly float duration;
        internal readonly List<Event> events;

        internal Animation(string name, float duration, List<Event> events)
        {
            Name = name;
            this.duration = duration;
            this.events = events;
            events.Sort((a, b) => a.Time.CompareTo(b.Time));
        }

        public string Name { get; }
        public float Duration => duration;
    }

    public class EventData
    {
        public readonly string name;

        internal EventData(string name)
        {
            this.name = name;
        }

        public string Name => name;
    }

    public class Event
    {
        internal Event(EventData data, float time)
        {
            Data = data;
            Time = time;
        }

        public EventData Data { get; }
        public float Time { get; }
    }
}
