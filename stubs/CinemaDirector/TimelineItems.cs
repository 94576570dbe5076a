// Stand-in for Cinema Director (Unity cutscene plug-in): timeline items. An item is a component on a child
// of a track; an event fires once at its Firetime, an action runs from Firetime for Duration seconds.
using UnityEngine;

namespace CinemaDirector
{
    public class TimelineItem : MonoBehaviour
    {
        /// <summary>Seconds from the start of the cutscene.</summary>
        public float Firetime;

        /// <summary>The track this item is a child of.</summary>
        public TimelineTrack TimelineTrack
        {
            get { return transform.parent != null ? transform.parent.GetComponent<TimelineTrack>() : null; }
        }

        public Cutscene Cutscene
        {
            get { TimelineTrack track = TimelineTrack; return track != null ? track.Cutscene : null; }
        }

        /// <summary>Called when the cutscene starts playing.</summary>
        public virtual void Initialize()
        {
        }
    }

    /// <summary>An item that lasts: Trigger at Firetime, UpdateTime while running, End at Firetime + Duration.</summary>
    public class TimelineAction : TimelineItem
    {
        public float Duration;

        public float EndTime
        {
            get { return Firetime + Duration; }
        }
    }

    /// <summary>Fires once, on no actor.</summary>
    public abstract class CinemaGlobalEvent : TimelineItem
    {
        public abstract void Trigger();

        /// <summary>Called when the time is set back before Firetime.</summary>
        public virtual void Reverse()
        {
        }
    }

    /// <summary>Runs over its Duration, on no actor. time is the time since its Firetime.</summary>
    public abstract class CinemaGlobalAction : TimelineAction
    {
        public abstract void Trigger();

        public virtual void UpdateTime(float time, float deltaTime)
        {
        }

        /// <summary>Called when the time is set (scrubbed) to a time inside the action.</summary>
        public virtual void SetTime(float time, float deltaTime)
        {
        }

        public abstract void End();
    }

    /// <summary>Fires once on the actor of its track group.</summary>
    public abstract class CinemaActorEvent : TimelineItem
    {
        public abstract void Trigger(GameObject actor);

        /// <summary>Called when the time is set back before Firetime.</summary>
        public virtual void Reverse(GameObject actor)
        {
        }
    }

    /// <summary>Runs over its Duration on the actor of its track group. time is the time since its Firetime.</summary>
    public abstract class CinemaActorAction : TimelineAction
    {
        public abstract void Trigger(GameObject actor);

        public virtual void UpdateTime(GameObject actor, float time, float deltaTime)
        {
        }

        /// <summary>Called when the time is set (scrubbed) to a time inside the action.</summary>
        public virtual void SetTime(GameObject actor, float time, float deltaTime)
        {
        }

        public abstract void End(GameObject actor);
    }
}
