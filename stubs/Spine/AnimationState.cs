// Stand-in for the Spine runtime (plain, for running the game without Unity): AnimationState and TrackEntry; an animation set on a track completes on the next frame tick unless it loops.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        internal string Name;
        internal long SetAtTick;
        internal bool Started;
        internal bool Ended;

        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }

        public event AnimationState.TrackEntryDelegate Start, End, Complete;

        internal void RaiseStart() => Start?.Invoke(this);
        internal void RaiseEnd() => End?.Invoke(this);
        internal void RaiseComplete() => Complete?.Invoke(this);

        public override string ToString() => Name;
    }

    /// <summary>
    /// The animations of a skeleton by track. A track plays one entry; queued entries follow it. On the frame tick after
    /// an entry is set it starts (Start), and unless it loops it completes (Complete, then End) and the next queued entry
    /// takes the track.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private static readonly List<AnimationState> Busy = new List<AnimationState>();
        private static long ticks;

        private readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        private readonly Dictionary<int, Queue<TrackEntry>> queued = new Dictionary<int, Queue<TrackEntry>>();

        public event TrackEntryDelegate Start, End, Complete;

        static AnimationState()
        {
            EngineHost.FrameTick += Tick;
            EngineHost.Resetting += Busy.Clear;
        }

        /// <summary>Plays the animation on the track at once, ending the entry there and dropping the queued ones.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Queue(trackIndex).Clear();
            var entry = NewEntry(trackIndex, animationName, loop);
            if (current.TryGetValue(trackIndex, out var old))
            {
                Finish(old);
            }
            current[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues the animation to follow the track's current one when that ends (the delay is not waited), or plays it on an empty track.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (!current.ContainsKey(trackIndex))
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            var entry = NewEntry(trackIndex, animationName, loop);
            Queue(trackIndex).Enqueue(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => current.TryGetValue(trackIndex, out var e) ? e : null;

        private TrackEntry NewEntry(int trackIndex, string name, bool loop)
        {
            if (!Busy.Contains(this))
            {
                Busy.Add(this);
            }
            return new TrackEntry { TrackIndex = trackIndex, Name = name, Loop = loop, SetAtTick = ticks };
        }

        private Queue<TrackEntry> Queue(int trackIndex)
        {
            if (!queued.TryGetValue(trackIndex, out var q))
            {
                queued[trackIndex] = q = new Queue<TrackEntry>();
            }
            return q;
        }

        private void Finish(TrackEntry entry)
        {
            if (!entry.Ended)
            {
                entry.Ended = true;
                entry.RaiseEnd();
                End?.Invoke(entry);
            }
        }

        private static void Tick(float deltaTime)
        {
            ticks++;
            foreach (var state in Busy.ToArray())
            {
                if (!state.Step())
                {
                    Busy.Remove(state);
                }
            }
        }

        /// <summary>Starts, and unless they loop completes, the entries set before this tick; false when nothing is left to do.</summary>
        private bool Step()
        {
            bool pending = false;
            foreach (var index in new List<int>(current.Keys))
            {
                var entry = GetCurrent(index);
                if (entry == null)
                {
                    continue;
                }
                if (entry.SetAtTick >= ticks)
                {
                    pending = true;
                    continue;
                }
                if (!entry.Started)
                {
                    entry.Started = true;
                    entry.RaiseStart();
                    Start?.Invoke(entry);
                }
                if (entry.Loop && Queue(index).Count == 0 || GetCurrent(index) != entry)
                {
                    pending |= GetCurrent(index) != entry;
                    continue;
                }
                if (!entry.Loop)
                {
                    entry.RaiseComplete();
                    Complete?.Invoke(entry);
                    if (GetCurrent(index) != entry)
                    {
                        pending = true;
                        continue;
                    }
                }
                current.Remove(index);
                Finish(entry);
                if (!current.ContainsKey(index) && Queue(index).Count > 0)
                {
                    var next = Queue(index).Dequeue();
                    next.SetAtTick = ticks;
                    current[index] = next;
                }
                pending |= current.ContainsKey(index);
            }
            return pending;
        }

        public override string ToString() => string.Join(", ", current.Values);
    }
}
