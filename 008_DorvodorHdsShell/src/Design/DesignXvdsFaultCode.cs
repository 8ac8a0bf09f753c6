using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Design
{
    /// <summary>
    /// This class represents a Design time instance of the XVDS fault code.  It is NOT
    /// instantiable outside of the design environment as it serves no functional purpose.
    /// </summary>
    public class DesignXvdsFaultCode : IXvdsFaultCode
    {
        // A list of associated diagnostic datapoints.
        private IList<IXvdsDatapoint> associatedDatapoints;

        // The fault bin number.
        private int binNumber;

        // Determines if we are able to display extended information.
        private bool canDisplayExtendedInfo;

        // Determines if the fault can be cleared.
        private bool canSelfClear;

        // The zero-based index of the component reporting the fault.
        private short componentIndex;

        // The general fault description.
        private string description;

        /// <summary>
        /// No field in this class is ever assigned, since every setter is private and unused. All
        /// members report null, 0 or false.
        /// </summary>
        private string alternateDescription;

        // The raw data associated with the fault.
        private byte[] faultData;

        // The zero-based index of the "FaultGroups" attribute. Reports faults for all ECUs with a
        // group (class) of devices.
        private short faultGroupIndex;

        // A unique fault ID.
        private long faultId;

        // The zero-based index of the fault reported in the "Faults" attribute.
        private short faultIndex;

        // The first occurrence of the fault.
        private FaultCodeAttribute firstOccurrence;

        // The flash code of the fault.
        private FaultCodeAttribute flashCode;

        // The failure mode indicator (FMI).
        private FaultCodeAttribute fmi;

        // A description of the FMI.
        private FaultCodeAttribute fmiDescription;

        // The failure type byte (FTB).
        private FaultCodeAttribute ftb;

        // A description of the FTB.
        private FaultCodeAttribute ftbDescription;

        // The group (class) of devices.
        private FaultCodeAttribute group;

        // This value is only used when fault acknowledgement has been requested from the
        // vehicle. Fault acknowledgement must be requested from the VDS by setting the
        // appropriate attribute.
        private int groupId;

        // The fault ID.
        private FaultCodeAttribute id;

        // The fault ID type.
        private FaultCodeAttribute idType;

        // Determines if the fault is active or pending.
        private bool isActive;

        // Determines if the fault has been fully activated.
        private bool isDefined;

        // Determines if the fault is an event.
        private bool isEvent;

        // Determines if the fault is a PID.
        private bool isPid;

        // An integer-based identifier used to uniquely define the fault.
        private int key;

        // The last occurrence of the fault.
        private FaultCodeAttribute lastOccurrence;

        // The XVDS module associated with the fault code.
        private IXvdsModule module;

        // The fault name.
        private string name;

        // The number of occurrences the fault has been reported.
        private FaultCodeAttribute occurrences;

        // The read access level.
        private int readAccessLevel;

        // A url to Diagnostic Trouble Codes Reference.
        private string referenceUrl;

        // The protocol used by the component reporting the fault.
        private FaultCodeAttribute reportingEcuProtocol;

        // The source address of the component reporting the fault.
        private FaultCodeAttribute reportingEcuSourceAddress;

        // The security level.
        private FaultCodeAttribute securityLevel;

        // Determines if we are able to display an associated parameter.
        private bool showAssociatedParameter;

        // The suspect parameter number.
        private FaultCodeAttribute spn;

        // The fault status.
        private FaultCodeAttribute status;

        // The zero-based index of the fault vehicle.
        private short vehicleIndex;

        // The write access level.
        private int writeAccessLevel;

        #region IXvdsFaultCode Members

        /// <summary>
        /// Gets the associated datapoints.
        /// </summary>
        /// <value>
        /// An IList&lt;IDatapoint&gt; that contains associated 
        /// diagnostic datapoints.
        /// </value>
        public IList<IXvdsDatapoint> AssociatedDatapoints
        {
            // Null rather than an empty list, so callers that enumerate it must handle null.
            get
            {
                return this.associatedDatapoints;
            }
            private set
            {
                this.associatedDatapoints = value;
            }
        }

        /// <summary>
        /// Gets the fault bin number.
        /// </summary>
        /// <value>
        /// An integer value that contains the fault bin number. A zero value
        /// indicates that the outputs of the JBUS algorithm are unknown.
        /// </value>
        public int BinNumber
        {
            // Stays 0. Per the summary, 0 means the bin outputs are unknown.
            get
            {
                return this.binNumber;
            }
            private set
            {
                this.binNumber = value;
            }
        }

        /// <summary>
        /// Gets if the fault has extended information. Call GetFaultCodeExt for additional 
        /// extended information.
        /// </summary>
        /// <value>
        /// A boolean value that indicates if we are able to display extended information for
        /// the fault.
        /// </value>
        public bool CanDisplayExtendedInfo
        {
            // Always false, so previews never offer extended information.
            get
            {
                return this.canDisplayExtendedInfo;
            }
            private set
            {
                this.canDisplayExtendedInfo = value;
            }
        }

        /// <summary>
        /// Gets if the fault can be cleared.
        /// </summary>
        /// <value>
        /// A boolean value that indicates if the fault can be cleared.
        /// </value>
        public bool CanSelfClear
        {
            // Always false, because nothing assigns it.
            get
            {
                return this.canSelfClear;
            }
            private set
            {
                this.canSelfClear = value;
            }
        }

        /// <summary>
        /// Gets the zero-based index of the ECU reporting the fault.
        /// </summary>
        /// <value>
        /// A short value that contains the zero-based index of the component in which the fault is reported.
        /// </value>
        public short ComponentIndex
        {
            // Stays 0, which still points at the first component because the index is zero-based.
            get
            {
                return this.componentIndex;
            }
            private set
            {
                this.componentIndex = value;
            }
        }

        /// <summary>
        /// Gets the fault code description.
        /// </summary>
        /// <value>
        /// A string that contains the general description for the fault. Additional information (such as
        /// the fault definition) may be included at the end of the description.
        /// </value>
        public string Description
        {
            // Null, not empty, since it is never assigned.
            get
            {
                return this.description;
            }
            private set
            {
                this.description = value;
            }
        }

        /// <summary>
        /// Gets the alternate fault code description.
        /// </summary>
        /// <value>
        /// A string that contains the general description for the fault. Additional information (such as
        /// the fault definition) may be included at the end of the description.
        /// </value>
        public string AlternateDescription
        {
            // Null, as nothing assigns it.
            get
            {
                return this.alternateDescription;
            }
            private set
            {
                this.alternateDescription = value;
            }
        }

        /// <summary>
        /// Gets the post active fault data.
        /// </summary>
        /// <value>
        /// A byte[] that contains the post active fault data.
        /// </value>
        /// <remarks>
        /// Supported on GM and Cynono Vehicle Messaging systems only.
        /// </remarks>
        public byte[] FaultData
        {
            // Null rather than an empty array; check before reading its length.
            get
            {
                return this.faultData;
            }
            private set
            {
                this.faultData = value;
            }
        }

        /// <summary>
        /// Gets the zero-based index of the "FaultGroups" attribute. Reports faults for all 
        /// ECUs with a group (class) of devices.
        /// </summary>
        /// <value>
        /// A short value that contains the zero-based index of the "FaultGroups" attribute. Reports faults
        /// for all ECUs with a group (class) of devices.
        /// </value>
        public short FaultGroupIndex
        {
            // Stays 0, the first group, because it is zero-based and never assigned.
            get
            {
                return this.faultGroupIndex;
            }
            private set
            {
                this.faultGroupIndex = value;
            }
        }

        /// <summary>
        /// Gets the fault identifier.
        /// </summary>
        /// <value>
        /// A long that contains a unique fault identifier.
        /// </value>
        public long FaultId
        {
            // Stays 0 for every instance, so it cannot tell faults apart.
            get
            {
                return this.faultId;
            }
            private set
            {
                this.faultId = value;
            }
        }

        /// <summary>
        /// Gets the zero-based index of the fault reported in the "Faults" attribute.
        /// </summary>
        /// <value>
        /// A short value that contains the zero-based index of the fault reported in
        /// the "Faults" attribute.
        /// </value>
        public short FaultIndex
        {
            // Stays 0, the first fault, because it is zero-based and never set.
            get
            {
                return this.faultIndex;
            }
            private set
            {
                this.faultIndex = value;
            }
        }

        /// <summary>
        /// Gets the first occurrence of the fault.
        /// </summary>
        /// <value>
        /// A string that contains the first occurrence of the fault.
        /// </value>
        public FaultCodeAttribute FirstOccurrence
        {
            // Every FaultCodeAttribute property returns that type's default value, because none is
            // ever assigned.
            get
            {
                return this.firstOccurrence;
            }
            private set
            {
                this.firstOccurrence = value;
            }
        }

        /// <summary>
        /// Gets the flash code.
        /// </summary>
        /// <value>
        /// An integer that contains the fault's flash code.
        /// </value>
        public FaultCodeAttribute FlashCode
        {
            // Returns the type's default value; it is never assigned.
            get
            {
                return this.flashCode;
            }
            private set
            {
                this.flashCode = value;
            }
        }

        /// <summary>
        /// Gets the failure mode indicator (FMI).
        /// </summary>
        /// <value>
        /// An integer that contains the fault's FMI.
        /// </value>
        public FaultCodeAttribute Fmi
        {
            // The default value for FaultCodeAttribute, as nothing sets it.
            get
            {
                return this.fmi;
            }
            private set
            {
                this.fmi = value;
            }
        }

        /// <summary>
        /// Gets the FMI description.
        /// </summary>
        /// <value>
        /// A string that contains the fault's FMI description.
        /// </value>
        public FaultCodeAttribute FmiDescription
        {
            // Never assigned, so it returns the type's default.
            get
            {
                return this.fmiDescription;
            }
            private set
            {
                this.fmiDescription = value;
            }
        }

        /// <summary>
        /// Gets the failure type byte (FTB).
        /// </summary>
        /// <value>
        /// An integer that contains the fault's failure type (a multiplexer byte).
        /// </value>
        public FaultCodeAttribute Ftb
        {
            // Returns the type's default value.
            get
            {
                return this.ftb;
            }
            private set
            {
                this.ftb = value;
            }
        }

        /// <summary>
        /// Gets the failure type byte (FTB) description.
        /// </summary>
        /// <value>
        /// A string that contains the fault's failure type description (a multiplexer byte).
        /// </value>
        public FaultCodeAttribute FtbDescription
        {
            // Returns the default value; nothing assigns it.
            get
            {
                return this.ftbDescription;
            }
            private set
            {
                this.ftbDescription = value;
            }
        }

        /// <summary>
        /// Gets the group (class) of devices.
        /// </summary>
        /// <value>
        /// A string that contains the group (class) of devices that
        /// reported the fault. Examples are Engine, Transmission, Aftertreatment, and Vehicle.        
        /// </value>
        public FaultCodeAttribute Group
        {
            // Returns the type's default value rather than a group such as Engine.
            get
            {
                return this.group;
            }
            private set
            {
                this.group = value;
            }
        }

        /// <summary>
        /// Gets the fault group ID.
        /// </summary>
        /// <value>
        /// An integer that contains the fault group ID.
        /// </value>
        public int GroupId
        {
            // Stays 0, because nothing here assigns it.
            get
            {
                return this.groupId;
            }
            private set
            {
                this.groupId = value;
            }
        }

        /// <summary>
        /// Gets the fault identifier.
        /// </summary>
        /// <value>
        /// A string that contains the fault ID.
        /// </value>
        public FaultCodeAttribute Id
        {
            // The type's default value, as it is never set.
            get
            {
                return this.id;
            }
            private set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Gets the fault ID type.
        /// </summary>
        /// <value>
        /// A string that contains the fault ID type. Examples are J1587, J1939, and OBD.
        /// 
        /// If Description, FmiDescription or FtbDescription is empty, the vehicle
        /// protocol did not provide a value AND the HDS SmartLink client could not build
        /// a value.
        /// </value>
        public FaultCodeAttribute IdType
        {
            // Returns the default value; no protocol type is filled in.
            get
            {
                return this.idType;
            }
            private set
            {
                this.idType = value;
            }
        }

        /// <summary>
        /// Gets if the fault is active (confirmed).
        /// </summary>
        /// <value>
        /// A boolean value that indicates if the fault is active or pending.
        /// </value>
        public bool IsActive
        {
            // Always false, so previews show the fault as not active.
            get
            {
                return this.isActive;
            }
            private set
            {
                this.isActive = value;
            }
        }

        /// <summary>
        /// Gets if the fault has been fully activated.
        /// </summary>
        /// <value>
        /// A boolean value that indicates if the fault has been fully activated.
        /// </value>
        /// <remarks>
        /// Supported on GM and Cynono Vehicle Messaging systems.  Indicates that
        /// the fault has been activated three times in a row, or the fault is essential
        /// (engine ECU lost comms with reporting module, vehicle ECU in limp home, etc.)
        /// </remarks>
        public bool IsDefined
        {
            // Always false, because it is never assigned.
            get
            {
                return this.isDefined;
            }
            private set
            {
                this.isDefined = value;
            }
        }

        /// <summary>
        /// Gets if the "Fault" is an event.
        /// </summary>
        /// <value>
        /// A boolean value that indicates if the fault is considered an "event".
        /// </value>
        /// <remarks>
        /// An event is a fault that does not generate a lamp, does not set a pending fault, and
        /// does not fail service tool.  Supported on GM and Cynono Vehicle Messaging systems.
        /// </remarks>
        public bool IsEvent
        {
            // Always false.
            get
            {
                return this.isEvent;
            }
            private set
            {
                this.isEvent = value;
            }
        }

        /// <summary>
        /// Gets if the "Fault" is a PID.
        /// </summary>
        /// <value>
        /// A boolean value that indicates if the fault is PID (Parameter ID).
        /// </value>
        public bool IsPid
        {
            // Always false.
            get
            {
                return this.isPid;
            }
            private set
            {
                this.isPid = value;
            }
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>
        /// An integer-based identifier used to uniquely define a fault.
        /// </value>
        public int Key
        {
            // Stays 0 for every instance, so it does not uniquely identify a preview fault.
            get
            {
                return this.key;
            }
            private set
            {
                this.key = value;
            }
        }

        /// <summary>
        /// Gets the last occurrence of the fault.
        /// </summary>
        /// <value>
        /// A string that contains the last occurrence of the fault. 
        /// Note: This value is the current "CarbMileage" at the time the fault was reported. If 
        /// the fault is "active" the value will be blank.
        /// </value>
        public FaultCodeAttribute LastOccurrence
        {
            // Returns the default value; nothing records an occurrence here.
            get
            {
                return this.lastOccurrence;
            }
            private set
            {
                this.lastOccurrence = value;
            }
        }

        /// <summary>
        /// Gets the module.
        /// </summary>
        /// <value>
        /// The XVDS module associated with the fault.
        /// </value>
        public IXvdsModule Module
        {
            // Null. This differs from the datapoint class only in having a backing field, which is
            // still never assigned.
            get
            {
                return this.module;
            }
            private set
            {
                this.module = value;
            }
        }

        /// <summary>
        /// Gets the fault name.
        /// </summary>
        /// <value>
        /// A string that contains the suspect parameter number and reporting
        /// ECU of the fault.
        /// </value>
        public string Name
        {
            // Null, as nothing assigns it.
            get
            {
                return this.name;
            }
            private set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Gets the number of occurrences.
        /// </summary>
        /// <value>
        /// An integer that contains the number of occurrences the fault has been reported.
        /// </value>
        public FaultCodeAttribute Occurrences
        {
            // Returns the type's default value.
            get
            {
                return this.occurrences;
            }
            private set
            {
                this.occurrences = value;
            }
        }

        /// <summary>
        /// Gets the read access level.
        /// </summary>
        /// <value>
        /// An integer that contains the read access level.
        /// </value>
        public int ReadAccessLevel
        {
            // Both access levels stay 0.
            get
            {
                return this.readAccessLevel;
            }
            private set
            {
                this.readAccessLevel = value;
            }
        }

        /// <summary>
        /// Gets a url to Diagnostic Trouble Codes Reference.
        /// </summary>
        /// <value>
        /// A string that contains the url to an HTML page in the HTMLUI's folder.
        /// </value>
        public string ReferenceUrl
        {
            // Null, as nothing assigns it.
            get
            {
                return this.referenceUrl;
            }
            private set
            {
                this.referenceUrl = value;
            }
        }

        /// <summary>
        /// Gets the protocol used by the component reporting the fault.
        /// </summary>
        /// <value>
        /// A string that contains the protocol used by the component reporting the fault.
        /// </value>
        public FaultCodeAttribute ReportingEcuProtocol
        {
            // Returns the default value; nothing assigns it.
            get
            {
                return this.reportingEcuProtocol;
            }
            private set
            {
                this.reportingEcuProtocol = value;
            }
        }

        /// <summary>
        /// Gets the source address of the component reporting the fault.
        /// </summary>
        /// <value>
        /// A string that contains the source address of the component reporting the fault.
        /// </value>
        /// <remarks>
        /// Not always supported. Please see the supportsExtendedData property.
        /// </remarks>
        public FaultCodeAttribute ReportingEcuSourceAddress
        {
            // Returns the default value; nothing assigns it.
            get
            {
                return this.reportingEcuSourceAddress;
            }
            private set
            {
                this.reportingEcuSourceAddress = value;
            }
        }

        /// <summary>
        /// Gets the security level.
        /// </summary>
        /// <value>
        /// A string that contains the fault's security level.
        /// </value>
        public FaultCodeAttribute SecurityLevel
        {
            // Returns the type's default value.
            get
            {
                return this.securityLevel;
            }
            private set
            {
                this.securityLevel = value;
            }
        }

        /// <summary>
        /// Gets if the fault has an associated parameter. Call "GetAssociatedParameter" method
        /// for additional information.
        /// </summary>
        /// <value>
        /// A boolean value that indicates if we are able to display an associated parameter.
        /// </value>
        public bool ShowAssociatedParameter
        {
            // Always false, so no associated parameter is offered.
            get
            {
                return this.showAssociatedParameter;
            }
            private set
            {
                this.showAssociatedParameter = value;
            }
        }

        /// <summary>
        /// Gets the suspect parameter number (SPN).
        /// </summary>
        /// <value>
        /// An integer that contains the fault's suspect parameter number (SPN).
        /// </value>
        public FaultCodeAttribute Spn
        {
            // Returns the type's default value.
            get
            {
                return this.spn;
            }
            private set
            {
                this.spn = value;
            }
        }

        /// <summary>
        /// Gets the fault status.
        /// </summary>
        /// <value>
        /// A string that contains the status of the fault. Possible values are "Active"
        /// or "Pending".
        /// </value>
        public FaultCodeAttribute Status
        {
            // Returns the type's default value rather than "Active" or "Pending".
            get
            {
                return this.status;
            }
            private set
            {
                this.status = value;
            }
        }

        /// <summary>
        /// Gets the zero-based index of the fault vehicle.
        /// </summary>
        /// <value>
        /// A short value that contains the zero-based index of the vehicle
        /// associated with the fault. You can also use this value from the 
        /// associated parameter's "GetVdsIndex" method.
        /// </value>
        public short VehicleIndex
        {
            // Stays 0, the first vehicle, because it is zero-based.
            get
            {
                return this.vehicleIndex;
            }
            private set
            {
                this.vehicleIndex = value;
            }
        }

        /// <summary>
        /// Gets the write access level.
        /// </summary>
        /// <value>
        /// An integer that contains the write access level.
        /// </value>
        public int WriteAccessLevel
        {
            // Stays 0, because its setter is private and never called.
            get
            {
                return this.writeAccessLevel;
            }
            private set
            {
                this.writeAccessLevel = value;
            }
        }
        #endregion
    }
}
