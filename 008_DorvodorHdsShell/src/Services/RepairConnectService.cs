/*
 * Client for the RepairConnect repair-information service. It decodes VINs, walks vehicle
 * qualifiers from year down to transmission, finds a fault's components and system, and fetches
 * descriptions, testing steps, specifications, wiring diagrams, images and content references.
 * Every request obtains its token through Token, which discovers the five endpoints on first use
 * and signs in through the auth service when no access token is held. HTML content is wrapped by
 * ApplyCss into a page that links the local RepairConnect.css. Caller-set state (identified
 * vehicle, fault, component and system types) shapes later requests, and Clear resets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;
using Renrizo.Sdk.DataServices.RepairConnect.Helpers;
using Dorvodor.Hds.Shell.Properties;
using Renrizo.Sdk.DataServices.RepairConnect;
using Renrizo.Sdk.DataServices.RepairConnect.Models;

namespace Dorvodor.Hds.Shell.Services
{
    public class RepairConnectService : IRepairConnectService
    {
        #region Attributes
        /// <summary>
        /// {0} receives the stylesheet URI and {1} the body HTML; oncontextmenu returning false
        /// suppresses the right-click menu.
        /// </summary>
        private const string HtmlPageTemplate = "<meta http-equiv='Content-Type' content='text/html; charset=utf-8' /><html><head><link rel='stylesheet' type='text/css' href='{0}'></head><body class='ui-widget-content' oncontextmenu='return false;'>{1}</body></html>";

        private readonly IM1AuthService authService;

        private readonly ILogService logService;

        private readonly M1RepairConnectHttpClient repairConnectHttpClient;

        private readonly string contentPath;

        /// <summary>
        /// Order matters: index 0 to 4 become endpoint1 to endpoint5, namely config translator,
        /// qualifier navigation, diagnostics by terms, related terms and DTC selector.
        /// </summary>
        private readonly string[] contentKeys;

        private M1Endpoint[] endpoints;

        private M1Endpoint endpoint1;

        private M1Endpoint endpoint2;

        private M1Endpoint endpoint3;

        private M1Endpoint endpoint4;

        private M1Endpoint endpoint5;

        private ComponentModel component;

        private RepairConnectFault repairConnectFault;

        private IdentifiedM1Vehicle identifiedM1VehicleDetails;

        private List<SystemTypes> truckDiagnosticsSystemTypes;
        #endregion

        public RepairConnectService(IM1AuthService authService, ILogService logService)
        {
            this.authService = authService;
            this.logService = logService;
            repairConnectHttpClient = new M1RepairConnectHttpClient();
            // The stylesheet is looked for in a Content folder under the application's base
            // directory.
            contentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", "RepairConnect.css");
            contentKeys = new[] { M1RepairConnectDiscoveryIds.VehicleConfigTranslator, M1RepairConnectDiscoveryIds.VehicleQualifierNavigation, M1RepairConnectDiscoveryIds.TruckDiagnosticByTerms, M1RepairConnectDiscoveryIds.TruckDiagnosticRelatedTerms, M1RepairConnectDiscoveryIds.DtcSelector };
        }

        /// <summary>
        /// True once the repair endpoints are discovered and the instance holds an access token.
        /// </summary>
        public bool Connected => endpoints != null && !string.IsNullOrEmpty(authService.AccessToken);

        /// <summary>
        /// Null until a vehicle is identified; requests built meanwhile carry a null vehicle id.
        /// </summary>
        private string M1VehicleId => identifiedM1VehicleDetails?.M1VehicleId;

        /// <summary>
        /// Discovers the endpoints (once) and signs in when there is no access token yet.
        /// </summary>
        private string Token()
        {
            if (endpoints == null)
            {
                // The discovery URL comes from settings; a response without endpoints throws, so
                // nothing is cached and the next request tries again.
                var found = repairConnectHttpClient.DiscoverEndpoints(new Uri(Settings.Default.M1DataServiceUrl), contentKeys).Data?.Endpoints;
                if (found == null)
                    throw new InvalidOperationException("Repair endpoints could not be discovered");
                // Names are matched exactly and the first match wins. A name not found leaves a
                // null entry, and using that endpoint later throws NullReferenceException at
                // RawUri.
                endpoints = contentKeys.Select(k => found.FirstOrDefault(e => e.Name == k)).ToArray();
                endpoint1 = endpoints[0];
                endpoint2 = endpoints[1];
                endpoint3 = endpoints[2];
                endpoint4 = endpoints[3];
                endpoint5 = endpoints[4];
            }
            // A failed sign-in is only logged; the request then proceeds with whatever token the
            // auth service holds, possibly null or empty.
            if (string.IsNullOrEmpty(authService.AccessToken))
            {
                var result = authService.AppAuthenticate();
                if (!result.Success)
                    logService?.WriteLine("M1 sign-in failed: {0}", result.Response?.StatusCode);
            }
            return authService.AccessToken;
        }

        public VehicleConfiguration[] DecodeVin(string vin)
        {
            var token = Token();
            // The country is fixed to US. An empty array, never null, is returned when no
            // configurations come back.
            var response = repairConnectHttpClient.GetVehicleConfigTranslation(endpoint1.RawUri, new M1VehicleConfigRequest(authService.M1NativeAccessId, vin, Countries.US, VehicleConfigSources.vin, VehicleConfigTargets.m1), token);
            return response.Data?.VehicleConfigurations?.Configurations ?? new VehicleConfiguration[0];
        }

        /// <summary>
        /// Qualifiers form a chain: each option's M1VehicleId is the input to the next level, for
        /// example GetYears, then GetMakes(yearId), then GetModels(makeId), and so on down to
        /// transmissions.
        /// </summary>
        public IList<QualifierModel> GetYears() => Qualifiers(new M1VehicleQualifiersRequest(Countries.US, CommercialVehicleQualifiers.year));

        public IList<QualifierModel> GetMakes(string yearM1VehicleId) => Qualifiers(new M1VehicleQualifiersRequest(yearM1VehicleId, CommercialVehicleQualifiers.make));

        public IList<QualifierModel> GetModels(string makeM1VehicleId) => Qualifiers(new M1VehicleQualifiersRequest(makeM1VehicleId, CommercialVehicleQualifiers.model));

        public IList<QualifierModel> GetEngines(string modelM1VehicleId) => Qualifiers(new M1VehicleQualifiersRequest(modelM1VehicleId, CommercialVehicleQualifiers.engineName));

        public IList<QualifierModel> GetBrakes(string engineM1VehicleId) => Qualifiers(new M1VehicleQualifiersRequest(engineM1VehicleId, CommercialVehicleQualifiers.absName));

        public IList<QualifierModel> GetTransmissions(string brakesM1VehicleId) => Qualifiers(new M1VehicleQualifiersRequest(brakesM1VehicleId, CommercialVehicleQualifiers.transmissionName));

        private IList<QualifierModel> Qualifiers(M1VehicleQualifiersRequest request)
        {
            var token = Token();
            var options = repairConnectHttpClient.GetVehicleQualifiers(endpoint2.RawUri, request, token).Data?.VehicleQualifierOptions?.Options;
            // A missing options list yields an empty list; each option becomes a QualifierModel of
            // its value and vehicle id.
            return options == null ? new List<QualifierModel>() : options.Select(o => new QualifierModel(o.Value, o.M1VehicleId)).ToList();
        }

        public string ApplyCss(string bodyHtml)
        {
            return string.Format(HtmlPageTemplate, new Uri(contentPath).AbsoluteUri, bodyHtml);
        }

        public void Clear()
        {
            // Only the per-vehicle selection is reset; discovered endpoints and the auth token
            // stay in place.
            component = null;
            repairConnectFault = null;
            identifiedM1VehicleDetails = null;
            truckDiagnosticsSystemTypes = null;
        }

        public IList<DtcSelectorModel> GetDtcSelectorProtocols(string m1VehicleId)
        {
            var token = Token();
            var response = repairConnectHttpClient.GetDtcSelectorProtocols(endpoint5.RawUri, m1VehicleId, token);
            // An unsuccessful response yields an empty list rather than null.
            return response.WasSuccessful ? DtcSelectorHelper.GetDisplayableProtocols(response.Data) : new List<DtcSelectorModel>();
        }

        public IList<DtcSelectorModel> GetDtcSelectorProtocolDetails(Uri navigationUri)
        {
            var token = Token();
            var response = repairConnectHttpClient.GetDtcSelectorProtocolDetails(navigationUri, token);
            return response.WasSuccessful ? DtcSelectorHelper.GetDisplayableProtocolDetails(response.Data) : new List<DtcSelectorModel>();
        }

        /// <summary>
        /// The fault's primary actionable components first, then its secondary ones.
        /// </summary>
        public IList<ComponentModel> GetComponents(RepairConnectFault fault)
        {
            var token = Token();
            var components = new List<ComponentModel>();
            // One token serves both requests. Primary components come first and are flagged true,
            // secondary ones false; a relationship with no terms adds nothing.
            foreach (var relationship in new[] { TruckDiagnosticsRelationships.primaryActionableComponent, TruckDiagnosticsRelationships.secondaryActionableComponent })
            {
                var request = new M1TruckDiagnosticsRelatedTermsRequest(fault, relationship, truckDiagnosticsSystemTypes, M1VehicleId);
                var terms = repairConnectHttpClient.GetTruckDiagnosticsRelatedTerms(endpoint4.RawUri, request, token).Data?.Data?.Terms?.Terms;
                if (terms != null)
                    components.AddRange(terms.Select(t => new ComponentModel(t.Name, relationship == TruckDiagnosticsRelationships.primaryActionableComponent)));
            }
            return components;
        }

        public string GetDescription(RepairConnectFault fault, out bool noContent)
        {
            // Only Operation content is requested. noContent is true for null or empty content,
            // and the method then returns an empty string rather than null.
            var content = Diagnostics(new M1TruckDiagnosticsByTermsRequest(fault, new List<TruckDiagnosticsTypes> { TruckDiagnosticsTypes.Operation }, M1VehicleId));
            noContent = string.IsNullOrEmpty(content);
            return noContent ? string.Empty : ApplyCss(content);
        }

        /// <summary>
        /// Fault-based testing steps are requested without system types, unlike the component-based
        /// requests below.
        /// </summary>
        public string GetTestingStepsForFault(RepairConnectFault fault) => Content(new M1TruckDiagnosticsByTermsRequest(fault, new List<TruckDiagnosticsTypes> { TruckDiagnosticsTypes.Testing }, M1VehicleId));

        /// <summary>
        /// These component lookups differ only in the diagnostics type; each returns null when
        /// there is no content.
        /// </summary>
        public string GetTestingStepsForComponent(string component) => Content(component, TruckDiagnosticsTypes.Testing);

        public string GetSpecifications(string component) => Content(component, TruckDiagnosticsTypes.Specifications);

        public string GetRemoveAndInstall(string component) => Content(component, TruckDiagnosticsTypes.Repair);

        public string GetLocator(string component) => Content(component, TruckDiagnosticsTypes.Location);

        public string GetConnector(string component) => Content(component, TruckDiagnosticsTypes.Connector);

        public string GetSubcircuitWiringDiagrams(string component) => Content(component, TruckDiagnosticsTypes.WiringDiagram_subcircuit);

        public string GetSystemWiringDiagrams(SystemTypes systemType)
        {
            var token = Token();
            var response = repairConnectHttpClient.GetTruckDiagnosticsByTermsForSystem(endpoint3.RawUri, systemType, M1VehicleId, token);
            // Returns the wrapped page on success and null otherwise.
            return response.WasSuccessful ? ApplyCss(response.Data.Data) : null;
        }

        public byte[] GetImage(ImageEntry imageEntry, out ImageType imageType)
        {
            // Token() runs before the image request as its argument; imageType is set even when
            // the request fails.
            var response = repairConnectHttpClient.GetImage(new Uri(imageEntry.Source), Token());
            imageType = response.GraphicType;
            return response.WasSuccessful ? response.GraphicContent : null;
        }

        public string GetContentReference(Uri uri)
        {
            var response = repairConnectHttpClient.GetContentReference(uri, Token());
            return response.WasSuccessful ? response.Content : null;
        }

        /// <summary>
        /// Component requests also carry the current system types, which may be null.
        /// </summary>
        private string Content(string componentName, TruckDiagnosticsTypes type) => Content(new M1TruckDiagnosticsByTermsRequest(componentName, new List<TruckDiagnosticsTypes> { type }, M1VehicleId) { SystemTypes = truckDiagnosticsSystemTypes });

        private string Content(M1TruckDiagnosticsByTermsRequest request)
        {
            var content = Diagnostics(request);
            return string.IsNullOrEmpty(content) ? null : ApplyCss(content);
        }

        private string Diagnostics(M1TruckDiagnosticsByTermsRequest request)
        {
            var token = Token();
            var response = repairConnectHttpClient.GetTruckDiagnosticsByTerms(endpoint3.RawUri, request, token);
            // A failure is logged with the service's error text, and null is returned.
            if (!response.WasSuccessful)
                logService?.WriteLine("Repair content not available: {0}", response.ErrorData?.Error);
            return response.WasSuccessful ? response.Data.Data : null;
        }

        #region Properties
        public ComponentModel Component
        {
            get
            {
                return component;
            }
            set
            {
                component = value;
            }
        }

        public RepairConnectFault RepairConnectFault
        {
            get
            {
                return repairConnectFault;
            }
            set
            {
                repairConnectFault = value;
            }
        }

        public IdentifiedM1Vehicle IdentifiedM1VehicleDetails
        {
            get
            {
                return identifiedM1VehicleDetails;
            }
            set
            {
                identifiedM1VehicleDetails = value;
            }
        }

        public List<SystemTypes> TruckDiagnosticsSystemTypes
        {
            get
            {
                return truckDiagnosticsSystemTypes;
            }
            set
            {
                truckDiagnosticsSystemTypes = value;
            }
        }
        #endregion

        public bool TryGetFault(string vin, RepairConnectFault fault)
        {
            // A null fault leaves noContent true, which clears the stored fault and returns false.
            // Otherwise the description is fetched only to test for content, and the fault is kept
            // only when some came back.
            bool noContent = true;
            if (fault != null)
                GetDescription(fault, out noContent);
            repairConnectFault = noContent ? null : fault;
            return !noContent;
        }

        /// <summary>
        /// Without configured system types, every SystemTypes value is returned.
        /// </summary>
        public List<SystemTypes> GetSystemIDs() => truckDiagnosticsSystemTypes ?? Enum.GetValues(typeof(SystemTypes)).Cast<SystemTypes>().ToList();

        public Models.RepairConnectDiagnosticTroubleCode GetLookupItemForFault(Dorvodor.Xvds.IXvdsVehicleProtocol protocol, string name, string description)
        {
            // When not connected, no request is made and the result is null.
            var system = Connected ? GetSystemId(null, name, description) : null;
            return system == null ? null : new Models.RepairConnectDiagnosticTroubleCode { Code = name, System = system.Value, Description = description };
        }

        public SystemTypes? GetSystemId(string vin, string name, string description)
        {
            // The system comes from the stored RepairConnectFault; without one the result is null
            // and no request is sent.
            if (repairConnectFault == null)
                return null;
            var request = new M1TruckDiagnosticsRelatedTermsRequest(repairConnectFault, TruckDiagnosticsRelationships.primaryActionableComponent, truckDiagnosticsSystemTypes, M1VehicleId);
            // Takes the first primary actionable component term and reads its system type.
            var term = repairConnectHttpClient.GetTruckDiagnosticsRelatedTerms(endpoint4.RawUri, request, Token()).Data?.Data?.Terms?.Terms?.FirstOrDefault();
            // The parse ignores case; a missing or unrecognized name yields null.
            return Enum.TryParse(term?.SystemType, true, out SystemTypes system) ? system : (SystemTypes?)null;
        }
    }
}
