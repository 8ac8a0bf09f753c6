using System.ComponentModel;
using GalaSoft.MvvmLight;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// This class holds the parameter information and its descriptions
    /// used for parametor grid view.
    /// </summary>
    public class DatapointModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Reference to the Datapoint
        /// </summary>
        private IXvdsDatapoint _datapoint;

        /// <summary>
        /// Reference to the SnapshotParameter
        /// </summary>
        private SnapshotParameterDetail _snapshotParameterDetail;

        /// <summary>
        /// Tracks if the datapoint is read-only (not loggable)
        /// </summary>
        private bool _isReadonly = false;

        /// <summary>
        /// Tracks if the datapoint is loggable
        /// </summary>
        private bool _isRecordable = false;

        /// <summary>
        /// Tracks if the datapoint is selected
        /// </summary>
        private bool _isSelected = false;

        /// <summary>
        /// A variable to hold the notifier).
        /// </summary>
        private PropertyChangedEventHandler _onPropertyChanged;

        /// <summary>
        /// Holds the value for the custom description.
        /// </summary>
        private string _customDescription;

        /// <summary>
        /// Hold the value of the custom value
        /// </summary>
        private string _customValue;

        /// <summary>
        /// Holds the value for the custom UDI
        /// </summary>
        private int _customUdi;

        /// <summary>
        /// Holds the XVDS module object
        /// </summary>
        private IXvdsModule _module;

        /// <summary>
        /// Holds the SnapshotModule object
        /// </summary>
        private SnapshotModule _snapshotModule;

        /// <summary>
        /// Event listener
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Defines the custom description.
        /// </summary>
        public string CustomDescription
        {
            get { return _customDescription; }
            set { _customDescription = value; }
        }

        /// <summary>
        /// Defines the custom value.
        /// </summary>
        public string CustomValue
        {
            get { return _customValue; }
            set { _customValue = value; }
        }

        /// <summary>
        /// Defines the custom UDI.
        /// </summary>
        public int CustomUdi
        {
            get { return _customUdi; }
            set { _customUdi = value; }
        }

        /// <summary>
        /// Defines the datapoint.
        /// </summary>
        public IXvdsDatapoint Datapoint
        {
            get { return _datapoint; }
            set { _datapoint = value; }
        }

        /// <summary>
        /// Defines the snapshot parameter detail.
        /// </summary>
        public SnapshotParameterDetail SnapshotParameterDetail
        {
            get { return _snapshotParameterDetail; }
            set { _snapshotParameterDetail = value; }
        }

        /// <summary>
        /// Defines the datapoint id.
        /// </summary>
        public uint Id { get; }

        /// <summary>
        /// Defines the datapoint value.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Defines the datapoint description.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Defines if the datapoint is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadonly; }
        }

        /// <summary>
        /// Defines the datapoint UDI.
        /// </summary>
        public int Udi { get; }

        /// <summary>
        /// Defines if the datapoint is loggable.
        /// </summary>
        public bool IsRecordable
        {
            get { return _isRecordable; }
            set { _isRecordable = value; }
        }

        /// <summary>
        /// Defines if the datapoint is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// Defines if the datapoint is selected for the graph.
        /// </summary>
        public bool IsSelectedForGraph { get; set; }

        /// <summary>
        /// Defines the ECU id.
        /// </summary>
        public int EcuId { get; }

        /// <summary>
        /// Defines the XVDS module.
        /// </summary>
        public IXvdsModule Module
        {
            get { return _module; }
            set { _module = value; }
        }

        /// <summary>
        /// Defines the snapshot module.
        /// </summary>
        public SnapshotModule SnapshotModule
        {
            get { return _snapshotModule; }
            set { _snapshotModule = value; }
        }
    }
}
