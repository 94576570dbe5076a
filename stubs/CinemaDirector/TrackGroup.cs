// Stand-in for Cinema Director (Unity cutscene plug-in): track groups. A track group is a component on a
// child of the Cutscene; its tracks are the TimelineTrack components on its own children.
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public class TrackGroup : MonoBehaviour
    {
        private TimelineTrack[] optimizedTracks;

        public Cutscene Cutscene
        {
            get { return transform.parent != null ? transform.parent.GetComponent<Cutscene>() : null; }
        }

        /// <summary>The tracks on the active children, in child order. After Optimize the list is kept.</summary>
        public TimelineTrack[] GetTracks()
        {
            if (optimizedTracks != null) return optimizedTracks;
            List<TimelineTrack> tracks = new List<TimelineTrack>();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) tracks.AddRange(child.GetComponents<TimelineTrack>());
            return tracks.ToArray();
        }

        public void Optimize()
        {
            optimizedTracks = null;
            TimelineTrack[] tracks = GetTracks();
            foreach (TimelineTrack track in tracks) track.Optimize();
            optimizedTracks = tracks;
        }

        public void Initialize()
        {
            foreach (TimelineTrack track in GetTracks())
                if (track != null) track.Initialize();
        }

        public void UpdateTrackGroup(float time, float deltaTime)
        {
            foreach (TimelineTrack track in GetTracks())
                if (track != null) track.UpdateTrack(time, deltaTime);
        }

        public void SetRunningTime(float time)
        {
            foreach (TimelineTrack track in GetTracks())
                if (track != null) track.SetTime(time);
        }

        public void Stop()
        {
            foreach (TimelineTrack track in GetTracks())
                if (track != null) track.Stop();
        }
    }

    /// <summary>A track group for one actor: its actor tracks act on Actor.</summary>
    [TrackGroup("Actor Track Group", TimelineTrackGenre.CharacterTrack)]
    public class ActorTrackGroup : TrackGroup
    {
        public Transform Actor;
    }
}
