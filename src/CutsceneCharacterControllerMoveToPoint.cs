/*
 * Timeline actor event that, when fired, sends the actor's CutsceneCharacterController toward the
 * position of the assigned target transform; Reverse leaves that order in place.
 */
using UnityEngine;
using CinemaDirector;


[CutsceneItem("Character", "SetDestination", CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerMoveToPoint : CinemaActorEvent
{
    private CutsceneCharacterController character;
    public Transform target;
    [SerializeField] private RevertMode editorRevertMode;
    [SerializeField] private RevertMode runtimeRevertMode;

    public RevertMode EditorRevertMode
    {
        get { return editorRevertMode; }
        set { editorRevertMode = value; }
    }

    public RevertMode RuntimeRevertMode
    {
        get { return runtimeRevertMode; }
        set { runtimeRevertMode = value; }
    }

    public override void Trigger(GameObject actor)
    {
        // The controller is looked up on each trigger, and an actor without one is skipped. The
        // target's position is read once, at trigger time.
        character = actor.GetComponent<CutsceneCharacterController>();
        if (character)
            character.SetDestination(target.position);
    }

    public override void Reverse(GameObject actor)
    {

    }
}
