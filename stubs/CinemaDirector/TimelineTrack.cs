// Stand-in for Cinema Director (Unity cutscene plug-in): tracks. A track is a component on a child of a track
// group; its items are the TimelineItem components on its own children, played in Firetime order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CinemaDirector
{
    public class TimelineTrack : MonoBehaviour
    {
        /// <summary>The cutscene time this track was last brought to.</summary>
        protected float elapsedTime;

        private TimelineItem[] optimizedItems;
        private readonly HashSet<TimelineItem> triggered = new HashSet<TimelineItem>();
        private readonly HashSet<TimelineItem> ended = new HashSet<TimelineItem>();

        public TrackGroup TrackGroup
        {
            get { return transform.parent != null ? transform.parent.GetComponent<TrackGroup>() : null; }
        }

        public Cutscene Cutscene
        {
            get { TrackGroup group = TrackGroup; return group != null ? group.Cutscene : null; }
        }

        /// <summary>The items on the active children, by Firetime (child order for equal times).
        /// After Optimize the collected list is kept.</summary>
        public TimelineItem[] GetTimelineItems()
        {
            if (optimizedItems != null) return optimizedItems;
            List<TimelineItem> items = new List<TimelineItem>();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) items.AddRange(child.GetComponents<TimelineItem>());
            return items.OrderBy(item => item.Firetime).ToArray();
        }

        public void Optimize()
        {
            optimizedItems = null;
            optimizedItems = GetTimelineItems();
        }

        /// <summary>The actor the actor items of this track act on; a plain track has none.</summary>
        public virtual GameObject GetActor()
        {
            return null;
        }

        public virtual void Initialize()
        {
            elapsedTime = 0;
            triggered.Clear();
            ended.Clear();
            foreach (TimelineItem item in GetTimelineItems())
                if (item != null) item.Initialize();
        }

        /// <summary>Plays forward to time: items whose Firetime is reached are triggered, running actions get
        /// UpdateTime (time since their Firetime) or End once Firetime + Duration is reached.
        /// Actor items are left waiting while the track has no actor.</summary>
        public virtual void UpdateTrack(float time, float deltaTime)
        {
            elapsedTime = time;
            GameObject actor = GetActor();
            foreach (TimelineItem item in GetTimelineItems())
            {
                if (item == null || (actor == null && IsActorItem(item))) continue;
                if (!triggered.Contains(item))
                {
                    if (item.Firetime > time) continue;
                    triggered.Add(item);
                    TriggerItem(item, actor);
                }
                TimelineAction action = item as TimelineAction;
                if (action == null || ended.Contains(item)) continue;
                if (time < action.EndTime)
                    UpdateAction(action, actor, time - action.Firetime, deltaTime);
                else
                {
                    ended.Add(item);
                    EndAction(action, actor);
                }
            }
        }

        /// <summary>Jumps to time. Forward it plays like UpdateTrack; backward, events after time are reversed,
        /// actions running past time are ended, and actions covering time get SetTime.</summary>
        public virtual void SetTime(float time)
        {
            if (time >= elapsedTime)
            {
                UpdateTrack(time, time - elapsedTime);
                return;
            }
            GameObject actor = GetActor();
            TimelineItem[] items = GetTimelineItems();
            for (int i = items.Length - 1; i >= 0; i--)
            {
                TimelineItem item = items[i];
                if (item == null || !triggered.Contains(item)) continue;
                TimelineAction action = item as TimelineAction;
                if (item.Firetime > time)
                {
                    triggered.Remove(item);
                    if (action == null) ReverseEvent(item, actor);
                    else if (!ended.Remove(item)) EndAction(action, actor);
                    continue;
                }
                if (action == null || time >= action.EndTime) continue;
                if (ended.Remove(item)) TriggerItem(item, actor);
                SetActionTime(action, actor, time - action.Firetime, 0f);
            }
            elapsedTime = time;
        }

        /// <summary>Ends the actions still running and forgets what has fired.</summary>
        public virtual void Stop()
        {
            GameObject actor = GetActor();
            foreach (TimelineItem item in GetTimelineItems())
            {
                TimelineAction action = item as TimelineAction;
                if (action != null && triggered.Contains(item) && !ended.Contains(item))
                {
                    ended.Add(item);
                    EndAction(action, actor);
                }
            }
            triggered.Clear();
            ended.Clear();
            elapsedTime = 0;
        }

        private static bool IsActorItem(TimelineItem item)
        {
            return item is CinemaActorEvent || item is CinemaActorAction;
        }

        private static void TriggerItem(TimelineItem item, GameObject actor)
        {
            if (item is CinemaGlobalEvent) ((CinemaGlobalEvent)item).Trigger();
            else if (item is CinemaActorEvent) ((CinemaActorEvent)item).Trigger(actor);
            else if (item is CinemaGlobalAction) ((CinemaGlobalAction)item).Trigger();
            else if (item is CinemaActorAction) ((CinemaActorAction)item).Trigger(actor);
        }

        private static void ReverseEvent(TimelineItem item, GameObject actor)
        {
            if (item is CinemaGlobalEvent) ((CinemaGlobalEvent)item).Reverse();
            else if (item is CinemaActorEvent) ((CinemaActorEvent)item).Reverse(actor);
        }

        private static void UpdateAction(TimelineAction action, GameObject actor, float time, float deltaTime)
        {
            if (action is CinemaGlobalAction) ((CinemaGlobalAction)action).UpdateTime(time, deltaTime);
            else if (action is CinemaActorAction) ((CinemaActorAction)action).UpdateTime(actor, time, deltaTime);
        }

        private static void SetActionTime(TimelineAction action, GameObject actor, float time, float deltaTime)
        {
            if (action is CinemaGlobalAction) ((CinemaGlobalAction)action).SetTime(time, deltaTime);
            else if (action is CinemaActorAction) ((CinemaActorAction)action).SetTime(actor, time, deltaTime);
        }

        private static void EndAction(TimelineAction action, GameObject actor)
        {
            if (action is CinemaGlobalAction) ((CinemaGlobalAction)action).End();
            else if (action is CinemaActorAction) ((CinemaActorAction)action).End(actor);
        }
    }

    /// <summary>A track of actor items: they act on the Actor of the ActorTrackGroup the track is in.</summary>
    public class ActorItemTrack : TimelineTrack
    {
        public override GameObject GetActor()
        {
            ActorTrackGroup group = TrackGroup as ActorTrackGroup;
            return group != null && group.Actor != null ? group.Actor.gameObject : null;
        }
    }
}
