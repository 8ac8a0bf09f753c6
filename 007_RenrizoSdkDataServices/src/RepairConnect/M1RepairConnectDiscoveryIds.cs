namespace Renrizo.Sdk.DataServices.RepairConnect
{
    /// <summary>
    /// Provides a list of M1 Repair Connect discovery identifiers (Accept header values) 
    /// that represent resources provided by the M1 Repair Connect Endpoints.
    /// </summary>
    public class M1RepairConnectDiscoveryIds
    {
        /// <summary>
        /// Accept header value for GET request vnd.m1.repair.data.vehicle.m1VehicleId.translation
        /// </summary>
        public const string VehicleConfigTranslator = "vendor/vnd.m1.repair.data.vehicle.m1VehicleId.translation.v2";

        /// <summary>
        /// Accept header value for GET request vnd.m1.repair.data.vehicle.qualifier.navigation
        /// </summary>
        public const string VehicleQualifierNavigation = "vendor/vnd.m1.repair.data.vehicle.qualifier.navigation.v3";

        /// <summary>
        /// Accept header value for GET request vnd.m1.repair.data.truckdiagnostics.terms
        /// </summary>
        public const string TruckDiagnosticByTerms = "vendor/vnd.m1.repair.data.truckdiagnostic.terms.v1";

        /// <summary>
        /// Accept header value for GET request vnd.m1.repair.data.truckdiagnostics.terms.related
        /// </summary>
        public const string TruckDiagnosticRelatedTerms = "vendor/vnd.m1.repair.data.truckdiagnostic.terms.related.v1";

        /// <summary>
        /// Accept header value for GET request vnd.m1.repair.data.truckdiagnostic.dtc.selector
        /// </summary>
        public const string DtcSelector = "vendor/vnd.m1.repair.data.truckdiagnostic.dtc.selector.v1";
    }
}
