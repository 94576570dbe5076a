/*
 * Registers a character track for transform items; all behaviour is inherited from ActorItemTrack.
 */
namespace CinemaDirector
{
    using UnityEngine;

    [TimelineTrackAttribute("Transform Track", TimelineTrackGenre.CharacterTrack, new CutsceneItemGenre[] { CutsceneItemGenre.TransformItem })]
    public class TransformTrack : ActorItemTrack
    {	
    }
}
