namespace CinemaDirector
{
    /// <summary>
    /// Used to track game specific tasks for the game.
    /// </summary>
    [TrackGroup("Director Group", TimelineTrackGenre.GlobalTrack)]
    public sealed class DirectorGroup : TrackGroup
    {
    }
}
