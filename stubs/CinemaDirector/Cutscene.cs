// Stand-in for Cinema Director (Unity cutscene plug-in): the Cutscene component. Its children carry the
// track groups; Play runs the cutscene time forward each frame (Time.deltaTime) until Duration, then it
// raises CutsceneFinished.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CinemaDirector
{
    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public enum CutsceneState
    {
        Inactive,
        Playing,
        Paused
    }

    public class Cutscene : MonoBehaviour
    {
        /// <summary>Length of the cutscene in seconds.</summary>
        public float Duration = 30f;

        private float runningTime;
        private CutsceneState state = CutsceneState.Inactive;
        private TrackGroup[] optimizedGroups;

        public event CutsceneHandler CutsceneFinished;

        public float RunningTime
        {
            get { return runningTime; }
        }

        public CutsceneState State
        {
            get { return state; }
        }

        /// <summary>The track groups on the active children, in child order. After Optimize the list is kept.</summary>
        public TrackGroup[] GetTrackGroups()
        {
            if (optimizedGroups != null) return optimizedGroups;
            List<TrackGroup> groups = new List<TrackGroup>();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) groups.AddRange(child.GetComponents<TrackGroup>());
            return groups.ToArray();
        }

        /// <summary>Collects the track groups, tracks and items once, so playing does not look them up again.</summary>
        public void Optimize()
        {
            optimizedGroups = null;
            TrackGroup[] groups = GetTrackGroups();
            foreach (TrackGroup group in groups) group.Optimize();
            optimizedGroups = groups;
        }

        /// <summary>Starts from the beginning, or resumes when paused.</summary>
        public void Play()
        {
            if (state == CutsceneState.Playing) return;
            if (state == CutsceneState.Inactive)
            {
                runningTime = 0;
                foreach (TrackGroup group in GetTrackGroups())
                    if (group != null) group.Initialize();
            }
            state = CutsceneState.Playing;
        }

        public void Pause()
        {
            if (state == CutsceneState.Playing) state = CutsceneState.Paused;
        }

        /// <summary>Stops without finishing: running actions end, the time goes back to 0, no CutsceneFinished.</summary>
        public void Stop()
        {
            if (state == CutsceneState.Inactive) return;
            state = CutsceneState.Inactive;
            foreach (TrackGroup group in GetTrackGroups())
                if (group != null) group.Stop();
            runningTime = 0;
        }

        /// <summary>Jumps to the end: what is left fires in time order across all tracks (the time is set to
        /// each item's start and end in turn), then the cutscene finishes.</summary>
        public void Skip()
        {
            if (state == CutsceneState.Inactive) return;
            List<float> marks = new List<float>();
            foreach (TrackGroup group in GetTrackGroups())
            {
                if (group == null) continue;
                foreach (TimelineTrack track in group.GetTracks())
                {
                    if (track == null) continue;
                    foreach (TimelineItem item in track.GetTimelineItems())
                    {
                        if (item == null) continue;
                        marks.Add(item.Firetime);
                        TimelineAction action = item as TimelineAction;
                        if (action != null) marks.Add(action.EndTime);
                    }
                }
            }
            marks.Add(Duration);
            foreach (float mark in marks.Where(m => m > runningTime && m <= Duration).Distinct().OrderBy(m => m).ToList())
                SetRunningTime(mark);
            Finish();
        }

        /// <summary>Jumps the tracks to time (0..Duration), forward or back.</summary>
        public void SetRunningTime(float time)
        {
            runningTime = Mathf.Clamp(time, 0f, Duration);
            foreach (TrackGroup group in GetTrackGroups())
                if (group != null) group.SetRunningTime(runningTime);
        }

        void Update()
        {
            if (state != CutsceneState.Playing) return;
            UpdateCutscene(Mathf.Min(runningTime + Time.deltaTime, Duration));
            if (runningTime >= Duration) Finish();
        }

        private void UpdateCutscene(float time)
        {
            float deltaTime = time - runningTime;
            runningTime = time;
            foreach (TrackGroup group in GetTrackGroups())
                if (group != null) group.UpdateTrackGroup(time, deltaTime);
        }

        /// <summary>Ends what still runs and raises CutsceneFinished; RunningTime stays at the end.</summary>
        private void Finish()
        {
            state = CutsceneState.Inactive;
            foreach (TrackGroup group in GetTrackGroups())
                if (group != null) group.Stop();
            if (CutsceneFinished != null)
                CutsceneFinished(this, new CutsceneEventArgs());
        }
    }
}
