/*
 * Global cutscene events that pass a target transform's position or rotation to the shared
 * cutscene controller rather than moving an actor themselves. The target is read at the moment the
 * event fires.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Player", "Set Position To Transform", CinemaDirector.CutsceneItemGenre.GlobalItem)]
public class SetPlayerPositionToTransform : CinemaGlobalEvent
{
	public Transform target;
	
	public override void Trigger()
	{
		CutsceneController.Instance.SetPlayerPosition(target.position);
	}
}

[CutsceneItem("Player", "Set Rotation To Transform", CutsceneItemGenre.GlobalItem)]
public class SetPlayerRotationToTransform : CinemaGlobalEvent
{
	public Transform target;
	
	public override void Trigger()
	{
		CutsceneController.Instance.SetPlayerRotation(target.rotation);
	}
}
