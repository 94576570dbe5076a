// Stand-in for Cinema Director (Unity cutscene plug-in): the arguments and handlers of ShotTrack's
// ShotBegins / ShotEnds events.
using System;

namespace CinemaDirector
{
    public class ShotEventArgs : EventArgs
    {
        public CinemaGlobalAction shot;

        public ShotEventArgs(CinemaGlobalAction shot)
        {
            this.shot = shot;
        }
    }

    public delegate void ShotBeginsEventHandler(object sender, ShotEventArgs e);

    public delegate void ShotEndsEventHandler(object sender, ShotEventArgs e);
}
