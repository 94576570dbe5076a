// Stand-in for Cinema Director (Unity cutscene plug-in): the attributes that label track groups, tracks and
// items for the editor, and the genre and revert-mode enums the game names.
using System;

namespace CinemaDirector
{
    /// <summary>Kinds of track: what a track group accepts and what a track is.</summary>
    public enum TimelineTrackGenre
    {
        GlobalTrack,
        CharacterTrack
    }

    /// <summary>Kinds of item: what a track accepts and what an item is.</summary>
    public enum CutsceneItemGenre
    {
        GlobalItem,
        ActorItem,
        CameraShot,
        TransformItem
    }

    /// <summary>What an item does to the scene when the cutscene is left: undo its change or keep it.</summary>
    public enum RevertMode
    {
        Revert,
        Finalize
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class CutsceneItemAttribute : Attribute
    {
        public string Category { get; private set; }
        public string Label { get; private set; }
        public CutsceneItemGenre[] Genres { get; private set; }

        public CutsceneItemAttribute(string category, string label, params CutsceneItemGenre[] genres)
        {
            Category = category;
            Label = label;
            Genres = genres;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TrackGroupAttribute : Attribute
    {
        public string Label { get; private set; }
        public TimelineTrackGenre[] AllowedTrackGenres { get; private set; }

        public TrackGroupAttribute(string label, params TimelineTrackGenre[] allowedTrackGenres)
        {
            Label = label;
            AllowedTrackGenres = allowedTrackGenres;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TimelineTrackAttribute : Attribute
    {
        public string Label { get; private set; }
        public TimelineTrackGenre TrackGenre { get; private set; }
        public CutsceneItemGenre[] AllowedItemGenres { get; private set; }

        public TimelineTrackAttribute(string label, TimelineTrackGenre trackGenre, params CutsceneItemGenre[] allowedItemGenres)
        {
            Label = label;
            TrackGenre = trackGenre;
            AllowedItemGenres = allowedItemGenres;
        }
    }
}
