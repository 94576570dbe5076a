using System;
using UnityEngine;

namespace CinemaDirector
{
    /// <summary>
    /// Carries no data and gives cutscene events a typed EventArgs.
    /// </summary>
    public class CutsceneEventArgs : EventArgs
    {

        public CutsceneEventArgs():base()
        {
        }
    }
}
