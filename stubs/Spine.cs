// Stand-in for the Spine runtime (spine-unity SkeletonAnimation, Spine.AnimationState): plays
// named animations on tracks without drawing them. Each frame a track's time advances by
// Time.deltaTime * timeScale; Complete fires when an animation reaches its duration (a looping one
// at each loop end, a non-looping one once). Durations are the skeleton data the host gives:
// SkeletonAnimation.animationDurations (name -> seconds), copied with the component by Instantiate.
// Prints one line per SetAnimation, ClearTracks and non-looping completion (loop ends are silent).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public Dictionary<string, float> animationDurations = new Dictionary<string, float>();
    public float timeScale = 1;

    Spine.AnimationState ownState;

    // Made on first use; a copy made by Instantiate gets its own, not the original's.
    public Spine.AnimationState state
    {
        get
        {
            if (ownState == null || ownState.Owner != this)
                ownState = new Spine.AnimationState(this);
            return ownState;
        }
    }

    public Spine.Skeleton Skeleton { get { return new Spine.Skeleton(new Spine.SkeletonData(animationDurations)); } }

    void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}

namespace Spine
{
    public class Skeleton
    {
        public readonly SkeletonData Data;
        public Skeleton(SkeletonData data) { Data = data; }
    }

    public class SkeletonData
    {
        readonly Dictionary<string, float> durations;
        public SkeletonData(Dictionary<string, float> durations) { this.durations = durations; }

        // Null when the skeleton has no animation of that name.
        public Animation FindAnimation(string name)
        {
            float duration;
            return name != null && durations != null && durations.TryGetValue(name, out duration) ? new Animation(name, duration) : null;
        }
    }

    public class Animation
    {
        public readonly string Name;
        public readonly float Duration;
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    // A timeline event. The stand-in's skeleton data holds no timeline events, so the Event
    // callback never fires and no Event is made.
    public class Event
    {
        public string String;
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        class TrackEntry
        {
            public Animation Animation;
            public bool Loop;
            public float Time;
            public int Loops;
        }

        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();
        internal readonly SkeletonAnimation Owner;

        internal AnimationState(SkeletonAnimation owner) { Owner = owner; }

        // Readable state: the animation on a track (null when empty).
        public string GetCurrentName(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry.Animation.Name : null;
        }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Owner.Skeleton.Data.FindAnimation(animationName);
            if (animation == null)
                throw new ArgumentException("Animation not found: " + animationName);
            tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
            Debug.Log("Spine: " + Owner.name + " track " + trackIndex + " " + animationName + (loop ? " (loop)" : ""));
        }

        public void ClearTracks()
        {
            tracks.Clear();
            Debug.Log("Spine: " + Owner.name + " clear tracks");
        }

        internal void Update(float delta)
        {
            // Handlers may clear tracks or set new animations (on this state or another), so go
            // over a copy and skip a track whose entry was replaced meanwhile.
            foreach (KeyValuePair<int, TrackEntry> pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry entry;
                if (!tracks.TryGetValue(pair.Key, out entry) || entry != pair.Value)
                    continue;
                entry.Time += delta;
                float duration = entry.Animation.Duration;
                int loops;
                if (entry.Loop)
                    loops = duration > 0 ? (int)(entry.Time / duration) : entry.Loops + 1;
                else
                    loops = entry.Time >= duration ? 1 : 0;
                if (loops <= entry.Loops)
                    continue;
                entry.Loops = loops;
                if (!entry.Loop)
                    Debug.Log("Spine: " + Owner.name + " track " + pair.Key + " " + entry.Animation.Name + " complete");
                CompleteDelegate handlers = Complete;
                if (handlers != null)
                    foreach (CompleteDelegate handler in handlers.GetInvocationList())
                        handler(this, pair.Key, loops);
            }
        }
    }
}
