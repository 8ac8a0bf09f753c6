/*
 * Event data carrying one integer playback time, stored readonly, so handlers cannot change it
 * after the event is raised.
 */
using System;

namespace Dorvodor.Hds.Shell.Entities
{
    public class PlaybackTimerEventArgs : EventArgs
    {
        private readonly int currentTime;

        /// <summary>
        /// Gets the current time.
        /// </summary>
        public PlaybackTimerEventArgs(int currentTime) { this.currentTime = currentTime; }

        public int CurrentTime { get { return this.currentTime; } }
    }
}
