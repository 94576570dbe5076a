/*
 * Two cutscene actor events that snap the actor's world position or rotation to a target transform
 * when they fire. The target is read at trigger time, so moving it beforehand changes the result.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Transform", "Set Position To Transform", CinemaDirector.CutsceneItemGenre.ActorItem)]
public class SetPositionToTransform : CinemaActorEvent
{
	public Transform target;

	public override void Trigger(GameObject Actor)
	{
		Actor.transform.position = target.position;
	}
}

[CutsceneItem("Transform", "Set Rotation To Transform", CutsceneItemGenre.ActorItem)]
public class SetRotationToTransform : CinemaActorEvent
{
	public Transform target;

	public override void Trigger(GameObject Actor)
	{
		Actor.transform.rotation = target.rotation;
	}
}
