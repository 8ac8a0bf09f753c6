/*
 * Holds one observable activity-log record: its type, note, timestamp, log id, attached report and
 * recording file names, and lists of components, module faults and trip data, plus flags that
 * choose which sections are shown. The three-argument constructor fixes the action, component
 * detail and fault description text, and derives from them whether faults and scanned components
 * are available.
 */
using System;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.Models
{
    public class ActivityLogEntry : ObservableObject
    {
        public ActivityLogDisplayType DisplayType { get; set; } = ActivityLogDisplayType.None;
        public string RecordingFileName { get; set; }
        public string FaultListDescription { get; }
        public string ComponentsDetail { get; }
        public string Action { get; }
        public bool IsCurrentSessionActivityLog { get; set; } = false;
        public System.Collections.Generic.List<ComponentModel> Components { get; set; }
        public System.Collections.Generic.List<ComponentModel> ModuleFaults { get; set; }
        public System.Collections.Generic.List<ComponentModel> TripData { get; set; }
        public ActivityLogType ActivityLogType { get; set; }
        public string LogNote { get; set; }
        public DateTime CreationDateTime { get; set; }
        public string LogActivityId { get; set; }
        public bool ShowReport { get; set; }
        public bool ShowComponents { get; set; }
        public bool ShowFaults { get; set; }
        public bool ShowRecording { get; set; }
        public bool ShowTripData { get; set; }
        public string VehicleReportFileName { get; set; }
        public string RecordingDuration { get; set; }

        public bool FaultsAvailable { get; } = false;

        public bool ScannedComponentsAvailable { get; } = false;

        /// <summary>
        /// Leaves Action, ComponentsDetail and FaultListDescription null and both availability
        /// flags false, since those properties have no setter.
        /// </summary>
        public ActivityLogEntry() { }

        public ActivityLogEntry(string action, string componentsDetail, string faultListDescription)
        {
            Action = action;
            ComponentsDetail = componentsDetail;
            FaultListDescription = faultListDescription;
            // Null or empty text counts as absent; e.g. a fault description of "" gives
            // FaultsAvailable false, while "P0300" gives true.
            FaultsAvailable = !string.IsNullOrEmpty(faultListDescription);
            ScannedComponentsAvailable = !string.IsNullOrEmpty(componentsDetail);
        }
    }
}
