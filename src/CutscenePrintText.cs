/*
 * Global timeline action that types a localized line into the cutscene UI at textSpeed characters
 * per second when triggered, and clears it when the action ends.
 */
using UnityEngine;
using CinemaDirector;
using DependencyInjection;

[CutsceneItem("Text", "Print", CutsceneItemGenre.GlobalItem)]
public class CutscenePrintText : CinemaGlobalAction
{
    [SerializeField] private string _key;
    [SerializeField] private float textSpeed = 20f;

    public override void End()
    {
        CutsceneUI.Instance.ResetText();
    }

    public override void Trigger()
    {
        CutsceneUI.Instance.PrintText(XLocalization.Get(_key), textSpeed);
    }
}
