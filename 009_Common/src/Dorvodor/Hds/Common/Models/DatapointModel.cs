using System;
using GalaSoft.MvvmLight;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Common.Models
{
    /// <summary>
    /// One datapoint as a list row: its description and its value with units, refreshed from each
    /// received datapoint. Built without a datapoint it is a plain row whose texts the caller sets.
    /// </summary>
    public class DatapointModel : ObservableObject
    {
        private IXvdsDatapoint datapoint;
        private string description;
        private string valueWithUnit;

        public DatapointModel()
        {
        }

        public DatapointModel(IXvdsDatapoint datapoint)
        {
            UpdateDatapoint(datapoint);
        }

        public IXvdsDatapoint Datapoint
        {
            get { return datapoint; }
            private set { Set(ref datapoint, value); }
        }

        /// <summary>
        /// The datapoint's id, or 0 for a row without a datapoint.
        /// </summary>
        public uint Id => datapoint?.Id ?? 0;

        public int Udi => datapoint?.Udi ?? 0;

        public string EnglishValue => datapoint?.EnglishValue;

        public string Description
        {
            get { return description; }
            set { Set(ref description, value); }
        }

        public string ValueWithUnit
        {
            get { return valueWithUnit; }
            set { Set(ref valueWithUnit, value); }
        }

        /// <summary>
        /// Takes the datapoint's latest long description and value with units.
        /// </summary>
        public virtual void UpdateDatapoint(IXvdsDatapoint datapoint)
        {
            Description = datapoint.LongDescription;
            UpdateDatapointValue(datapoint);
        }

        /// <summary>
        /// Takes the datapoint's latest value only, keeping the description.
        /// </summary>
        public void UpdateDatapointValue(IXvdsDatapoint datapoint)
        {
            Datapoint = datapoint;
            ValueWithUnit = datapoint.ValueWithUnit;
            RaisePropertyChanged(nameof(EnglishValue));
        }

        private readonly Action<DatapointModel, bool> recordSelectHandler;
        private bool isSelected;
        private bool isSelectedForGraph;

        /// <summary>
        /// A live row of a module's category; the handler hears each change of its record selection.
        /// </summary>
        public DatapointModel(IXvdsDatapoint datapoint, Action<DatapointModel, bool> recordSelectHandler) : this(datapoint)
        {
            this.recordSelectHandler = recordSelectHandler;
            Module = datapoint.Module;
        }

        /// <summary>
        /// A recorded row of a snapshot's category.
        /// </summary>
        public DatapointModel(SnapshotParameterDetail snapshotParameterDetail, Action<DatapointModel, bool> recordSelectHandler)
        {
            this.recordSelectHandler = recordSelectHandler;
            SnapshotParameterDetail = snapshotParameterDetail;
            SnapshotModule = snapshotParameterDetail.Module;
            Description = snapshotParameterDetail.Description;
        }

        public string CustomDescription { get; set; }

        public string CustomValue { get; set; }

        public int CustomUdi { get; set; }

        public SnapshotParameterDetail SnapshotParameterDetail { get; set; }

        public string Value => datapoint?.Value;

        public bool IsReadOnly => datapoint?.IsReadOnly ?? true;

        public bool IsRecordable { get; set; }

        /// <summary>
        /// Whether the row is selected for recording; each change goes to the record-select handler.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (Set(ref isSelected, value))
                {
                    recordSelectHandler?.Invoke(this, value);
                }
            }
        }

        public bool IsSelectedForGraph
        {
            get { return isSelectedForGraph; }
            set { Set(ref isSelectedForGraph, value); }
        }

        public int EcuId => Module?.EcuId ?? SnapshotModule?.EcuId ?? 0;

        public IXvdsModule Module { get; set; }

        public SnapshotModule SnapshotModule { get; set; }

        public string ModuleShortName => Module?.ShortName ?? SnapshotModule?.ShortName;

        /// <summary>
        /// Rows of one datapoint are equal, so a row made afresh for a datapoint finds the listed one; rows without a
        /// datapoint are equal only to themselves.
        /// </summary>
        public override bool Equals(object obj)
        {
            return datapoint == null ? ReferenceEquals(this, obj) : obj is DatapointModel other && Equals(datapoint, other.datapoint);
        }

        public override int GetHashCode()
        {
            return datapoint == null ? base.GetHashCode() : datapoint.GetHashCode();
        }
    }
}
