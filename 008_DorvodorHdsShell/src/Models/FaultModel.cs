using System;
using System.ComponentModel;
using System.Windows.Media;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.UIElements;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// Description of FaultModel.
    /// </summary>
    public partial class FaultModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Low level reference to an X-VDS Fault Code
        /// </summary>
        private IXvdsFaultCode _faultCode;

        /// <summary>
        /// Low level reference to a snapshot fault.  This is null when there is no snapshot data.
        /// </summary>
        private SnapshotFault _snapshotFault;

        /// <summary>
        /// Defines a variable to track the fault list Flags.
        /// </summary>
        private string _flags;

        /// <summary>
        /// Defines a value to track if the fault is current
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// Defines a value to track the PID of the fault.
        /// </summary>
        private string _pid;

        /// <summary>
        /// Defines a value ti track the FaultState
        /// </summary>
        private bool _faultState;

        /// <summary>
        /// Defines a value to track the description.
        /// </summary>
        private string _description;

        /// <summary>
        /// Defines a value to track the Fmi.
        /// </summary>
        private string _fmi;

        /// <summary>
        /// Defines a value to track the FMI description.
        /// </summary>
        private string _fmiDescription;

        /// <summary>
        /// Defines a value to track the count.
        /// </summary>
        private string _count;

        /// <summary>
        /// Defines a value to track the call status.
        /// </summary>
        private bool _clearFault;

        /// <summary>
        /// Defines a value to track when the component or fault changes.
        /// </summary>
        private PropertyChangedEventHandler _onPropertyChanged;

        /// <summary>
        /// Holds the oem value from the RP1210
        /// </summary>
        private string _oem;

        /// <summary>
        /// Additional data provided by RepairConnect
        /// </summary>
        private FaultCodeDetail _faultCodeDetail;

        /// <summary>
        /// RepairConnect component and fault code
        /// </summary>
        private RepairConnectFault _repairConnectFault;
        /// <summary>
        /// Event listener
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A fault as the module reports it; oem names the manufacturer group it belongs to, if any.
        /// </summary>
        public FaultModel(IXvdsFaultCode faultCode, string oem)
        {
            _faultCode = faultCode;
            _oem = oem;
            Module = faultCode.Module;
            ModuleName = Module?.Name;
            IdType = faultCode.IdType.Value;
            Id = faultCode.Id.Value;
            _fmi = faultCode.Fmi.Value;
            _description = faultCode.Description;
            _fmiDescription = faultCode.FmiDescription.Value;
            _count = faultCode.Occurrences.Value;
            _isActive = faultCode.IsActive;
            IsPid = faultCode.IsPid;
            Name = faultCode.Name;
            Occurrences = faultCode.Occurrences;
            LampStatus = faultCode.Status;
            Identifier = faultCode.FaultId;
            Table = faultCode.Table;
            TableIndex = faultCode.FaultIndex;
            SourceName = Module?.Name;
            ModuleShortName = Module?.ShortName;
            Spn = faultCode.Spn.Value;
            CauseDescription = faultCode.IsDefined ? null : "Undefined Parameter";
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Holds the SAE or J1939 related fault value.
        /// </summary>
        public IXvdsFaultCode FaultCode => _faultCode;

        /// <summary>
        /// Holds the snapshot file related fault value.
        /// </summary>
        public SnapshotFault SnapshotFault => _snapshotFault;

        ///<summary>
        /// Value to track the faultflags as an active fault.
        ///</summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
            }
        }

        ///<summary>
        /// Value to track the fault list pid
        /// This will be specified as a boolean, to eliminate any ambiguity
        ///</summary>
        public bool IsPid
        {
            get { return _pid != null && _pid.ToUpper().Equals(@"PID"); }
            set
            {
                _pid = value ? @"PID" : null;
                
            }
        }

        /// <summary>
        /// Indicates the current state of the fault based INSTRUMENT/FAULT/OFF? 
        /// Instrument - signifies a declared PID (Intermittent Fault that has occurred in the past, but hasn't been confirmed)
        /// Fault - signifies a confirmed fault.
        /// Off - signifies Not Active or trend that does have a count but the count has been exceeded
        /// </summary>
        public string State
        {
            get
            {
                string state = @"OFF";
                // Not active
                if (!IsActive)
                {
                    return state;
                }

                if (IsPid)
                {
                    // When Active and has active and matched signal that the fault is an instrument (intermittent)
                    return @"INSTRUMENT";
                }

                // When Active and not a PID indicate the fault is present
                return @"FAULT";
            }
            set
            {
                _flags = value;
            }
        }

        ///<summary>
        /// Defines the IXvdsModule value that this fault belongs to.
        ///</summary>
        public IXvdsModule Module { get; set; }

        /// <summary>
        /// Holds the Snapshot module object
        /// </summary>
        public SnapshotModule SnapshotModule { get; }

        ///<summary>
        /// Defines the Module Name.
        ///</summary>
        public string ModuleName { get; }

        ///<summary>
        /// Defines the IdType value for this fault.
        ///</summary>
        public string IdType { get; set; }

        ///<summary>
        /// Defines the fault ID for this fault.
        ///</summary>
        public string Id { get; set; }

        ///<summary>
        /// Defines the fault FMI for this fault.
        ///</summary>
        public string Fmi
        {
            get { return _fmi; }
            set
            {
                _fmi = value;
            }
        }

        ///<summary>
        /// Defines the fault oem.
        ///</summary>
        public string Oem => _oem;

        ///<summary>
        /// Defines the fault description for this fault.
        ///</summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
            }
        }

        ///<summary>
        /// Defines the fault description for this fault.
        ///</summary>
        public string FmiDescription
        {
            get { return _fmiDescription; }
            set
            {
                _fmiDescription = value;
            }
        }

        ///<summary>
        /// Defines the count for this fault.
        ///</summary>
        public string Count
        {
            get { return _count; }
            set
            {
                _count = value;
            }
        }

        ///<summary>
        /// Defines if the command has the fault clear flag set.
        ///</summary>
        public bool ClearFault
        {
            get { return _clearFault; }
            set
            {
                _clearFault = value;
                RaisePropertyChanged(@"ClearFault");
            }
        }

        /// <summary>
        /// Indicates if the fault can be self cleared by performing vehicle specific
        /// operations but not receiving any flags to indicate the condition is cleared.
        /// </summary>
        public bool CanSelfClear => FaultCode.CanSelfClear;

        /// <summary>
        /// Determines the color used to highlight the fault item.
        /// </summary>
        public SolidColorBrush NotificationColor
        {
            get
            {
                switch (State)
                {
                    case @"FAULT": return Brushes.Red;
                    case @"INSTRUMENT": return Brushes.Yellow;
                    default: return new SolidColorBrush(UIProperties.ColorScheme.HeaderBackground);
                }
            }
        }

        /// <summary>
        /// Determines the color used to highlight the fault state.
        /// </summary>
        public SolidColorBrush ActiveColor =>
            new SolidColorBrush(IsActive
                ? UIProperties.ColorScheme.ActiveText
                : UIProperties.ColorScheme.InactiveText);

        /// <summary>
        /// Additional data provided by RepairConnect
        /// </summary>
        public FaultCodeDetail FaultCodeDetail
        {
            get { return _faultCodeDetail; }
            set { _faultCodeDetail = value; }
        }

        /// <summary>
        /// RepairConnect component and fault code
        /// </summary>
        public RepairConnectFault RepairConnectFault
        {
            get { return _repairConnectFault; }
            set { _repairConnectFault = value; }
        }

        /// <summary>
        /// A fault read back from the vehicle history; J1939 and J1708 faults get their repair-information fault.
        /// </summary>
        public FaultModel(Dorvodor.Hds.Shell.Models.VehicleHistory.VehicleHistoryFaultModel fault)
        {
            IdType = fault.IdType;
            Id = fault.Id;
            _fmi = fault.Fmi;
            _description = fault.Description;
            _fmiDescription = fault.FmiDescription;
            _count = fault.Count;
            _isActive = fault.IsActive;
            IsPid = fault.IsPid;
            int.TryParse(fault.ReportingEcuSourceAddress, out var sa);
            int.TryParse(fault.Fmi, out var fmi);
            if (int.TryParse(fault.Id, out var id))
            {
                if (fault.ReportingEcuProtocol == @"J1939")
                    _repairConnectFault = RepairConnectFault.GetJ1939Fault(sa, id, fmi);
                else if (fault.ReportingEcuProtocol == @"J1708")
                    _repairConnectFault = RepairConnectFault.GetJ1708Fault(sa, id, fault.IsPid, fmi);
            }
        }

        /// <summary>
        /// The module's fault code this model shows (null for a fault read back from the vehicle history).
        /// </summary>
        public IXvdsFaultCode Fault => _faultCode;

        /// <summary>
        /// The repair-information trouble code of the fault, with its system.
        /// </summary>
        public RepairConnectDiagnosticTroubleCode RepairConnectDiagnosticTroubleCode { get; set; }

        public Renrizo.Sdk.DataServices.SystemTypes SystemType { get; set; }

        public System.Collections.Generic.List<Renrizo.Sdk.DataServices.SystemTypes> SystemIDs { get; set; }

        public bool CanClearIndividually { get; set; }

        public bool CanClearAll { get; set; }

        /// <summary>
        /// The fault's values as the faults screen keeps them up to date from the module's fault code.
        /// </summary>
        public string Name { get; set; }

        public int Occurrences { get; set; }

        public FaultCodeAttribute LampStatus { get; set; }

        public long Identifier { get; set; }

        public IXvdsDataSource Table { get; set; }

        public short TableIndex { get; set; }

        public string SourceName { get; set; }

        public string ModuleShortName { get; set; }

        public string Spn { get; set; }

        /// <summary>
        /// "Undefined Parameter" for a code the module's tables don't define.
        /// </summary>
        public string CauseDescription { get; set; }

        /// <summary>
        /// The text of the alerts raised for this fault.
        /// </summary>
        public string AlertDescription { get; set; }

        /// <summary>
        /// Whether the fault is shown; kept as a flag, so the model loads where WPF does not.
        /// </summary>
        public System.Windows.Visibility Visibility
        {
            get { return _hidden ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible; }
            set { _hidden = value != System.Windows.Visibility.Visible; }
        }

        private bool _hidden;

        public FaultModel Clone() => (FaultModel)MemberwiseClone();
    }
}
