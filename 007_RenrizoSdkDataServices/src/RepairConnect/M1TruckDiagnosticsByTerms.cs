/*
 * Defines requests for truck diagnostics looked up by related terms or by terms, together with
 * their JSON replies. Each request fixes its inputs in a constructor and exposes them through
 * privately set properties. Each reply maps the status, responseVersion and data keys. The
 * related-terms reply parses data into a structured object, while the by-terms reply keeps data as
 * a raw string.
 */
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using System.Collections.Generic;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.RepairConnect
{
    public class M1TruckDiagnosticsRelatedTermsRequest
    {
        /// <summary>
        /// Keeps the caller's list reference as given, so later changes to that list show through
        /// and a null list stays null.
        /// </summary>
        public M1TruckDiagnosticsRelatedTermsRequest(RepairConnectFault fault, TruckDiagnosticsRelationships relationship, List<SystemTypes> systemTypes, string m1VehicleId)
        {
            Fault = fault;
            Relationship = relationship;
            SystemTypes = systemTypes;
            M1VehicleId = m1VehicleId;
        }

        /// <summary>
        /// Supplies a new empty list for system types, so SystemTypes is never null after this
        /// constructor.
        /// </summary>
        public M1TruckDiagnosticsRelatedTermsRequest(RepairConnectFault fault, TruckDiagnosticsRelationships relationship, string m1VehicleId)
        {
            Fault = fault;
            Relationship = relationship;
            SystemTypes = new List<SystemTypes>();
            M1VehicleId = m1VehicleId;
        }

        // Properties
        public RepairConnectFault Fault {get; private set;}

        public TruckDiagnosticsRelationships Relationship {get; private set;}

        public List<SystemTypes> SystemTypes {get; private set;}

        public string M1VehicleId {get; private set;}
    }

    public class M1TruckDiagnosticsRelatedTermsResponse
    {
        private string _status;
        
        [JsonProperty("status")]
        public string Status
        {
            get { return _status; }
            set{ _status = value; }
        }

        private string _responseVersion;
        
        [JsonProperty("responseVersion")]
        public string ResponseVersion
        {
            get { return _responseVersion; }
            set{ _responseVersion = value; }
        }

        private TruckDiagnosticsTermsData _data;
        
        /// <summary>
        /// Newtonsoft fills this from the data object; it stays null when the key is missing or
        /// null.
        /// </summary>
        [JsonProperty("data")]
        public TruckDiagnosticsTermsData Data
        {
            get { return _data; }
            set{ _data = value; }
        }
    }

    /// <summary>
    /// A request names a fault, a component or both, and the constructor chosen decides which of
    /// the two is left null.
    /// </summary>
    public class M1TruckDiagnosticsByTermsRequest
    {
        public M1TruckDiagnosticsByTermsRequest(RepairConnectFault fault, List<TruckDiagnosticsTypes> diagnosticsTypes, string m1VehicleId)
        {
            Fault = fault;
            DiagnosticsTypes = diagnosticsTypes;
            M1VehicleId = m1VehicleId;
            // Component is already null by default; the assignment states that a fault-only
            // request carries no component.
            Component = null;
        }

        public M1TruckDiagnosticsByTermsRequest(string component, List<TruckDiagnosticsTypes> diagnosticsTypes, string m1VehicleId)
        {
            Component = component;
            DiagnosticsTypes = diagnosticsTypes;
            M1VehicleId = m1VehicleId;
            Fault = null;
        }

        /// <summary>
        /// Sets both fault and component, but nothing checks that either is non-null, so callers
        /// can still pass null.
        /// </summary>
        public M1TruckDiagnosticsByTermsRequest(RepairConnectFault fault, string component, List<TruckDiagnosticsTypes> diagnosticsTypes, string m1VehicleId)
        {
            Fault = fault;
            Component = component;
            DiagnosticsTypes = diagnosticsTypes;
            M1VehicleId = m1VehicleId;
        }

        // Properties
        public string Component {get; private set;}

        public RepairConnectFault Fault {get; private set;}

        public List<TruckDiagnosticsTypes> DiagnosticsTypes {get; private set;}

        public string M1VehicleId {get; private set;}

        /// <summary>
        /// This is the only publicly settable property, and no constructor sets it, so it is null
        /// until a caller assigns it after construction.
        /// </summary>
        public List<SystemTypes> SystemTypes {get; set;}
    }

    public class M1TruckDiagnosticsByTermsResponse
    {
        private string _status;
        
        [JsonProperty("status")]
        public string Status
        {
            get { return _status; }
            set{ _status = value; }
        }

        private string _responseVersion;
        
        [JsonProperty("responseVersion")]
        public string ResponseVersion
        {
            get { return _responseVersion; }
            set{ _responseVersion = value; }
        }

        private string _data;
        
        /// <summary>
        /// Unlike the related-terms reply, data is read as a string here; a JSON object under this
        /// key would fail to deserialize into it.
        /// </summary>
        [JsonProperty("data")]
        public string Data
        {
            get { return _data; }
            set{ _data = value; }
        }
    }
}
