/*
 * Timeline actor action that moves the actor along a waypoint circuit. Trigger adds a progress
 * tracker to the actor and gives it a new "target" object, each update turns the actor toward that
 * object and moves it forward at speed, and End destroys both.
 */
using UnityEngine;
using CinemaDirector;

[CutsceneItem("Movement", "Circuit Movement", CutsceneItemGenre.ActorItem)]
public class CutsceneTweenPosition : CinemaActorAction
{
    public CustomWaypointCircuit circuit;
    private CustomWaypointProgressTracker tracker;
    private Transform target;

    public float speed;

    private Vector3 startPosition;
    private Quaternion startRotation;

    public override void Trigger(GameObject Actor)
    {
        // Each trigger creates a new tracker and target, and only End removes them.
        tracker = Actor.AddComponent<CustomWaypointProgressTracker>();
        target = new GameObject("target").transform;

        tracker.circuit = circuit;
        tracker.target = target;
    }

    public override void UpdateTime(GameObject Actor, float time, float deltaTime)
    {
        Actor.transform.LookAt(tracker.target);
        Actor.transform.Translate(transform.forward*speed*Time.deltaTime);
    }

    public override void End(GameObject Actor)
    {
        Destroy(target.gameObject);
        Destroy(tracker);
    }
}
