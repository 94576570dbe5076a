using UnityEngine;

namespace CinemaDirector
{
    /// <summary>
    ///     Will take a screenshot when triggered
    /// </summary>
    [CutsceneItem("Utility", "Storyboard", CutsceneItemGenre.GlobalItem)]
    public class StoryboardEvent : CinemaGlobalEvent
    {
        public static int Count = 0;
        public string FolderName = "Storyboard";

        public override void Trigger()
        {
            // Count is static, so numbering continues across all storyboard events, giving each
            // screenshot a new file name.
            Application.CaptureScreenshot(string.Format("Assets\\{0}{1}.png", gameObject.name, Count++));
        }
    }
}
