// Stand-in for the StartApp ads plugin for Unity (StartApp.StartAppWrapper): a plain ad service with no
// network. It prints what it is asked ("startapp: ...") and leaves the back button to the game.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd()
        {
            EngineLoop.Log("startapp: load ad");
        }

        /// <summary>True when the plugin handles the back press itself; with no exit ad to show it does not.</summary>
        public static bool onBackPressed(string gameObjectName)
        {
            EngineLoop.Log("startapp: back pressed");
            return false;
        }
    }
}
