/*
 * Groups one session's activity-log entries with its VIN, session id and creation time.
 */
using System;
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Shell.Models
{
    public class ActivityLogModel : ObservableObject
    {
        public string SessionId { get; set; }
        public DateTime CreationDateTime { get; set; }
        public string Vin { get; set; }
        public ActivityLogEntry[] LogEntries { get; set; }
    }
}
