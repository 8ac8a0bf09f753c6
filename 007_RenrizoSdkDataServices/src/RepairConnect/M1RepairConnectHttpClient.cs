/*
 * Builds authenticated GET requests against the repair service and returns their typed responses.
 * Each data method fills the placeholders of a caller-supplied raw URI template ({source},
 * {target}, {m1VehicleId}) and appends a query string it assembles itself. It then turns the
 * access token into a "Bearer" authorization value and passes the URI and that value to the
 * inherited GetRequest and Execute. The discovery methods only fix the response type for the
 * inherited generic discovery calls. The only instance state is SystemTypeNames, filled once by
 * the constructor and read when diagnostics are requested for a single system.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;

namespace Renrizo.Sdk.DataServices.RepairConnect
{
    /// <summary>
    /// Provides methods for communicating with the Repair endpoints.
    /// </summary>
    public class M1RepairConnectHttpClient : M1HttpClient
    {
        /// <summary>
        /// Maps each supported system to the text sent after "system|" in a terms[] query value.
        /// Only Engine, Transmission and Abs have entries, so looking up any other SystemTypes
        /// value throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<SystemTypes, string> SystemTypeNames;

        /// <summary>
        /// Discovers specified Repair endpoints.
        /// </summary>
        /// <param name="uri">An URI that represents the base service discovery endpoint.</param>
        /// <param name="endpoints">A list of the endpoint ids to discover.</param>
        /// <returns>A response containing the discovery results.</returns>
        public M1Response<M1DiscoveryResponse> DiscoverEndpoints(Uri uri, string[] endpoints)
        {
            // Fixes the generic result type to M1DiscoveryResponse; the request itself is built by
            // the inherited generic overload.
            return DiscoverEndpoints<M1DiscoveryResponse>(uri, endpoints);
        }

        /// <summary>
        /// Discovers specified Repair endpoints.
        /// </summary>
        /// <param name="uri">An URI that represents the base service discovery endpoint.</param>
        /// <param name="endpoints">A list of the endpoint ids to discover.</param>
        /// <param name="callback">An asynchronous request callback.</param>
        /// <returns>This method does not return anything. Upon completion it will make a callback 
        /// to the specified M1HttpClientCallback.</returns>
        public void DiscoverEndpointsAsync(Uri uri, string[] endpoints, 
            M1HttpClientCallback<M1Response<M1DiscoveryResponse>> callback)
        {
            DiscoverEndpointsAsync<M1DiscoveryResponse>(uri, endpoints, callback);
        }

        /// <summary>
        /// Gets the M1 vehicle configuration translation.
        /// </summary>
        /// <param name="rawUri">The raw service uri.</param>
        /// <param name="request">The request parameters.</param>
        /// <param name="accessToken">The access token.</param>
        /// <returns>A response containing the M1 vehicle configuration.</returns>
        public M1Response<M1VehicleConfigResponse> GetVehicleConfigTranslation(string rawUri, M1VehicleConfigRequest request, string accessToken)
        {
            // Values go into the query as given, with invariant formatting; for example
            // ApplicationAccessId "a1", Country "US" and Vin "V123" give
            // application_access_id=a1&country=US&vin=V123.
            var unescaped = string.Format(CultureInfo.InvariantCulture
                , "application_access_id={0}&country={1}&vin={2}"
                , request.ApplicationAccessId
                , request.Country
                , request.Vin);
            // Both placeholders are replaced before the query is appended, so a template
            // .../{source}/{target} with Source X and Target Y becomes
            // .../X/Y?application_access_id=...; a template lacking a placeholder is left
            // unchanged at that spot.
            var uriString = rawUri                .Replace("{source}", request.Source.ToString())
                .Replace("{target}", request.Target.ToString())
                + "?" + unescaped;
            // The Uri constructor throws UriFormatException if the assembled string is not an
            // absolute URI, so the raw template must already carry scheme and host.
            var uri = new Uri(uriString);
            // Every request in this class sends the token the same way: the word Bearer, one
            // space, then the token.
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<M1VehicleConfigResponse>(new M1Response<M1VehicleConfigResponse>
                                                        { Request = GetRequest(uri, HttpMethods.GET, authworization) });
        }

        /// <summary>
        /// Gets the M1 vehicle qualifiers.
        /// </summary>
        /// <param name="rawUri">The raw service uri.</param>
        /// <param name="request">The request parameters.</param>
        /// <param name="accessToken">The access token.</param>
        /// <returns>A response containing the M1 vehicle qualifiers.</returns>
        public M1Response<M1VehicleQualifiersResponse> GetVehicleQualifiers(string rawUri, M1VehicleQualifiersRequest request, string accessToken)
        {
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            // Unlike the other data methods, the query is built by GetUri, which picks the
            // parameters according to which request fields are set.
            return Execute<M1VehicleQualifiersResponse>(new M1Response<M1VehicleQualifiersResponse>
                                                            {
                                                                Request =
                                                                    GetRequest(GetUri(rawUri, request),
                                                                               HttpMethods.GET, authworization)
                                                            });
        }

        /// <summary>
        /// Gets the truck diagnostics by terms.
        /// </summary>
        /// <param name="rawUri">The raw service uri.</param>
        /// <param name="systemType">System type.</param>
        /// <param name="m1VehicleId">The m1 vehicle id.</param>
        /// <param name="accessToken">The access token.</param>
        /// <returns>A response containing truck diagnostics.</returns>
        public M1Response<M1TruckDiagnosticsByTermsResponse> GetTruckDiagnosticsByTermsForSystem(string rawUri,
            SystemTypes systemType, string m1VehicleId, string accessToken)
        {
            // The system term uses the name from SystemTypeNames, so Abs gives
            // terms[]=system|brake system.
            var unescapedSystem = string.Format(CultureInfo.InvariantCulture, "terms[]=system|{0}", SystemTypeNames[systemType]);
            // The types[] value here is always TruckDiagnosticsTypes.WiringDiagram_system;
            // GetTruckDiagnosticsByTerms takes a caller-chosen list instead.
            var unescapedDiagnosticsTypes = string.Format(CultureInfo.InvariantCulture, "types[]={0}", TruckDiagnosticsTypes.WiringDiagram_system);

            // The vehicle id replaces {m1VehicleId} and both parameters follow a single '?', so a
            // template ending in {m1VehicleId} with id 42 and Engine becomes
            // .../42?terms[]=system|engine&types[]=....
            var uriString = rawUri.Replace("{m1VehicleId}", m1VehicleId)
                                  + string.Format("?{0}&{1}", unescapedSystem, unescapedDiagnosticsTypes);
            var uri = new Uri(uriString);
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<M1TruckDiagnosticsByTermsResponse>(new M1Response<M1TruckDiagnosticsByTermsResponse>
                                                                  { Request = GetRequest(uri, HttpMethods.GET, authworization) });
        }

        /// <summary>
        /// Gets the truck diagnostics based on terms with given request object.
        /// </summary>
        /// <param name="rawUri">The raw service uri.</param>
        /// <param name="request">The request.</param>
        /// <param name="accessToken">The access token.</param>
        /// <returns>A response containing truck diagnostics.</returns>
        public M1Response<M1TruckDiagnosticsByTermsResponse> GetTruckDiagnosticsByTerms(string rawUri,
            M1TruckDiagnosticsByTermsRequest request, string accessToken)
        {
            var splitter = new[] { '&' };

            // The component term carries its own trailing '&' so a fault term can follow directly;
            // with no fault that '&' is trimmed off later.
            var unescapedComponent = string.IsNullOrEmpty(request.Component)
                ? string.Empty
                : string.Format(CultureInfo.InvariantCulture, "terms[]=component|{0}&", request.Component);
            // The fault term is added only when Fault is non-null, using its DtcTerm as the whole
            // term text. Component "pump" plus fault term "P0100" gives
            // terms[]=component|pump&terms[]=P0100.
            unescapedComponent += request.Fault == null
                ? string.Empty
                : string.Format(CultureInfo.InvariantCulture, "terms[]={0}", request.Fault.DtcTerm);

            // At least one term and one diagnostics type are required. If neither Component nor
            // Fault is given, or DiagnosticsTypes is null or empty, a plain Exception is thrown
            // before any URI is built.
            if (string.IsNullOrEmpty(unescapedComponent) || request.DiagnosticsTypes == null || !request.DiagnosticsTypes.Any())
            {
                throw new Exception("Invalid terms/types");
            }

            // Each diagnostics type becomes its own types[] pair; types A and B yield
            // types[]=A&types[]=B.
            var unescapedTypes = string.Join("&", request.DiagnosticsTypes.Select(x => string.Format(CultureInfo.InvariantCulture, "types[]={0}", x)).ToArray()).TrimEnd(splitter);
            // System types are optional. They give an empty string when null or empty, otherwise
            // systemTypes[]=... pairs joined by '&'.
            string unescapedSystemTypes = (request.SystemTypes == null || !request.SystemTypes.Any())
                                              ? string.Empty :
                                              string.Join("&", request.SystemTypes.Select(x => string.Format(CultureInfo.InvariantCulture, "systemTypes[]={0}", x)).ToArray()).TrimEnd(splitter);

            // Joining three parts with '&' leaves a trailing '&' when system types are absent, and
            // the final TrimEnd removes it. For example, pump with no fault, types A and B and no
            // system types gives terms[]=component|pump&types[]=A&types[]=B& before trimming.
            var unescapedQueryString = string.Format(CultureInfo.InvariantCulture, "{0}&{1}&{2}", unescapedComponent.TrimEnd(splitter), unescapedTypes, unescapedSystemTypes).TrimEnd(splitter);

            var uriString = rawUri.Replace("{m1VehicleId}", request.M1VehicleId)
                                  + "?" + unescapedQueryString;
            var uri = new Uri(uriString);
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<M1TruckDiagnosticsByTermsResponse>(new M1Response<M1TruckDiagnosticsByTermsResponse>
                                                                  { Request = GetRequest(uri, HttpMethods.GET, authworization) });
        }

        /// <summary>
        /// Gets the truck diagnostics related terms.
        /// </summary>
        /// <param name="rawUri">The raw discovery URI.</param>
        /// <param name="request">The request.</param>
        /// <param name="accessToken">The access token.</param>
        /// <returns>A response containing truck diagnostics.</returns>
        public M1Response<M1TruckDiagnosticsRelatedTermsResponse> GetTruckDiagnosticsRelatedTerms
            (string rawUri, M1TruckDiagnosticsRelatedTermsRequest request, string accessToken)
        {
            var splitter = new[] { '&' };

            // This part starts with its own '&' so it can follow relationship directly; with no
            // system types it is empty and the query ends at relationship. Values e1 and e2 give
            // &systemTypes[]=e1&systemTypes[]=e2.
            string unescapedSystemTypes = (request.SystemTypes == null || !request.SystemTypes.Any())
                                              ? string.Empty :
                                              ("&" + string.Join("&", request.SystemTypes.Select(x => string.Format(CultureInfo.InvariantCulture, "systemTypes[]={0}", x)).ToArray())).TrimEnd(splitter);

            // Fault must be non-null, because its DtcTerm is read without a check. Term P0100 with
            // relationship R and no system types gives term=P0100&relationship=R.
            var unescapedQueryString = string.Format(CultureInfo.InvariantCulture, 
                "term={0}&relationship={1}{2}", request.Fault.DtcTerm, request.Relationship, unescapedSystemTypes);

            var uriString = rawUri.Replace("{m1VehicleId}", request.M1VehicleId)
                                  + "?" + unescapedQueryString;
            var uri = new Uri(uriString);
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<M1TruckDiagnosticsRelatedTermsResponse>(new M1Response<M1TruckDiagnosticsRelatedTermsResponse>
                                                                  {
                                                                      Request = GetRequest(uri, HttpMethods.GET, authworization)
                                                                  });
        }

        /// <summary>
        /// Gets the dtc selector protocols.
        /// </summary>
        /// <param name="rawDiscoveryUri">The raw discovery URI.</param>
        /// <param name="m1VehicleId">The m1 vehicle id.</param>
        /// <param name="accessToken">The access token.</param>
        /// <returns>A response containing the dtc selector names</returns>
        public M1Response<M1DtcSelectorResponse> GetDtcSelectorProtocols(string rawDiscoveryUri, string m1VehicleId,
                                                                          string accessToken)
        {
            // Adds the protocol segment with exactly one slash: a template ending in '/' gets
            // protocol and any other gets /protocol. So .../vehicles/{m1VehicleId} with id 42
            // becomes .../vehicles/42/protocol. The slash test looks at the raw template, not at
            // the string after replacement.
            var uri = new Uri(rawDiscoveryUri.Replace("{m1VehicleId}", m1VehicleId) + (rawDiscoveryUri.EndsWith("/")
                ? "protocol"
                : string.Format(CultureInfo.InvariantCulture, "/{0}", "protocol")));
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<M1DtcSelectorResponse>(new M1Response<M1DtcSelectorResponse>
                                                      { Request = GetRequest(uri, HttpMethods.GET, authworization) });
        }

        /// <summary>
        /// Gets the dtc selector protocol details.
        /// </summary>
        /// <param name="navigationUri">The navigation URI.</param>
        /// <param name="accessToken">The access token.</param>
        /// <returns>A response containing the dtc selector details.</returns>
        public M1Response<M1DtcSelectorResponse> GetDtcSelectorProtocolDetails(Uri navigationUri, string accessToken)
        {
            // The navigation URI is used as given, with no placeholders filled or query added;
            // DtcSelectorModel only keeps such a URI when its href is a well-formed absolute one.
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<M1DtcSelectorResponse>(new M1Response<M1DtcSelectorResponse>
                                                      { Request = GetRequest(navigationUri, HttpMethods.GET, authworization) });
        }

        /// <summary>
        /// Gets an image from a URI.
        /// </summary>
        /// <param name="uri">A URI that points to the location of an embedded resource.</param>
        /// <param name="accessToken">The OAuth token to be used with the request.</param>
        /// <returns>A response object containing the image.</returns>
        public M1Response GetImage(Uri uri, string accessToken)
        {
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<object>(new M1Response<object>
                                       { Request = GetRequest(uri, HttpMethods.GET, authworization) });
        }

        /// <summary>
        /// Gets the Content Reference from the specified URI
        /// </summary>
        /// <param name="uri">A URI that point to the reference.</param>
        /// <param name="accessToken">The OAuth token to be used with the request.</param>
        /// <returns>A response object containing the content reference.</returns>
        public M1Response GetContentReference(Uri uri, string accessToken)
        {
            // This is the only request in the class built with the extra GetRequest arguments 0
            // and false; the other methods use the three-argument form.
            var authworization = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            return Execute<object>(new M1Response<object>
            { Request = GetRequest(uri, HttpMethods.GET, authworization, 0, false) });
        }

        #region Private Methods

        /// <summary>
        /// Builds the query for GetVehicleQualifiers and appends it directly to rawUri, so rawUri
        /// must end where the query begins. productLine=Commercial is always first, and the rest
        /// depends on which request fields are set.
        /// </summary>
        private Uri GetUri(string rawUri, M1VehicleQualifiersRequest request)
        {
            var uriString = "?productLine=Commercial&";

            // A known vehicle id takes precedence, and Country and QualifiersModel are then
            // ignored. Id 42 and qualifier Q give
            // ?productLine=Commercial&m1VehicleId=42&qualifier=Q.
            if (!string.IsNullOrEmpty(request.M1VehicleId))
            {
                uriString += string.Format(CultureInfo.InvariantCulture
                    , "{0}={1}&{2}={3}"
                    , "m1VehicleId"
                    , request.M1VehicleId
                    , "qualifier"
                    , request.Qualifier.ToString());
            }
            else
            {
                // With neither a vehicle id nor a model, the search is by country and qualifier,
                // e.g. ?productLine=Commercial&country=US&qualifier=Q.
                if (request.QualifiersModel == null)
                {
                    uriString += string.Format(CultureInfo.InvariantCulture
                        , "{0}={1}&{2}={3}"
                        , "country"
                        , request.Country.ToString()
                        , "qualifier"
                        , request.Qualifier.ToString());
                }
                else
                {
                    // With a model, no qualifier parameter is sent. The country comes first, and
                    // the text from GetSafeQueryString follows only when it is non-empty, so an
                    // empty result leaves the query ending at country=US.
                    var safeQueryString = GetSafeQueryString(request.QualifiersModel);
                    uriString += string.Format(CultureInfo.InvariantCulture, "{0}={1}", "country", request.Country.ToString())
                        + (string.IsNullOrEmpty(safeQueryString) ? string.Empty : string.Format(CultureInfo.InvariantCulture, "&{0}", safeQueryString));
                }
            }

            // As elsewhere, new Uri throws UriFormatException if rawUri plus the query is not a
            // valid absolute URI.
            return new Uri(rawUri + uriString);
        }

        #endregion Private Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="M1RepairConnectHttpClient"/> class.
        /// </summary>
        public M1RepairConnectHttpClient ()
        {
            // Filled once here and not changed by any shown code, so the set of systems
            // GetTruckDiagnosticsByTermsForSystem accepts is fixed per instance.
            SystemTypeNames = new Dictionary<SystemTypes, string>
            {
                {SystemTypes.Engine, "engine"}, 
                {SystemTypes.Transmission, "transmission system"},
                {SystemTypes.Abs, "brake system"}
            };
        }
    }
}
