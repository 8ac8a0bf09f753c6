/*
 * Holds the state shared by the fuel test's partial files: the datapoint named by the start
 * message, the watched rail pressure id, and the timer, flags and start time that measure the
 * pressure drop.
 */
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Plugin.Ralvomex.ViewModel
{
    public partial class FuelSystemIntegrityViewModel
    {
        private List<IXvdsDatapoint> subscribedDps = new List<IXvdsDatapoint>();
        private List<IXvdsDatapoint> associatedDps = new List<IXvdsDatapoint>();

        private int testID;
        private IXvdsDatapoint testDatapoint;

        private uint railPressureVdsId;
        private System.Threading.Timer elapsedTimeUpdateTimer;
        private bool elapsedTimeCheckStarted = false;
        private bool timerStarted = false;
        private System.TimeSpan elapsedTime;
        private DateTime startTime;
    }
}
