// Stand-in for the Spine runtime's AnimationState, TrackEntry, Event and EventData: which animation plays on each track, and what is queued.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        class Track
        {
            public TrackEntry current;
            public float time;
            public readonly List<TrackEntry> queue = new List<TrackEntry>();
        }

        readonly List<Track> tracks = new List<Track>();
        public float TimeScale = 1f;

        // Raised by animation timelines; no skeleton data ships here, so nothing raises it.
#pragma warning disable 0067
        public event TrackEntryEventDelegate Event;
#pragma warning restore 0067

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Track track = GetTrack(trackIndex);
            track.queue.Clear();
            track.current = new TrackEntry(animationName, 0f);
            track.time = 0f;
            return track.current;
        }

        // Queues an animation that becomes current once the track has run for its delay.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Track track = GetTrack(trackIndex);
            TrackEntry entry = new TrackEntry(animationName, delay);
            if (track.current == null && track.queue.Count == 0)
            {
                track.time = 0f;
            }
            track.queue.Add(entry);
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            Track track = GetTrack(trackIndex);
            track.queue.Clear();
            track.current = null;
            track.time = 0f;
        }

        public void Update(float delta)
        {
            float step = delta * TimeScale;
            foreach (Track track in tracks)
            {
                track.time += step;
                while (track.queue.Count > 0 && track.time >= track.queue[0].Delay)
                {
                    TrackEntry next = track.queue[0];
                    track.queue.RemoveAt(0);
                    track.time -= next.Delay;
                    track.current = next;
                }
            }
        }

        Track GetTrack(int trackIndex)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(new Track());
            }
            return tracks[trackIndex];
        }
    }

    public class TrackEntry
    {
        public readonly string AnimationName;
        public readonly float Delay;

        public TrackEntry(string animationName, float delay)
        {
            AnimationName = animationName;
            Delay = delay;
        }
    }

    public class EventData
    {
        public readonly string Name;

        public EventData(string name)
        {
            Name = name;
        }
    }

    public class Event
    {
        public readonly EventData Data;

        public Event(EventData data)
        {
            Data = data;
        }
    }
}
