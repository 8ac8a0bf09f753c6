/*
 * Looks up diagnostic codes in the remote repair-information web services over BasicHttpBinding:
 * J1587 MID, PID, SID and FMI codes, J1939 source address, SPN and FMI codes, OBD-II system ids
 * and trouble codes, and OEM codes. Every public method gets a session ticket from Ticket, creates
 * a new client for its service's endpoint, and hands the reply's validation status and XML to
 * Read, which deserializes the codes. The ticket is cached per instance. An InvalidSession status
 * clears it and raises the static SessionExpired event, so the next call signs in again.
 */
using System;
using System.ServiceModel;
using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using Dorvodor.Xvds;
using Vehicle = Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Vehicle;
using System.Net.Security;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Entities;
using System.Collections.Generic;
using Renrizo.RepairConnect.Sdk.ServiceProxy.AuthenticationService;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1587Service;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtJ1939Service;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtObdiiService;
using Renrizo.RepairConnect.Sdk.ServiceProxy.MtOemService;
using Renrizo.Sdk.DataServices.RepairConnect.Models;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// RepairConnect Service layer for communicating with the RepairConnect SDK
    /// </summary>
    internal class RepairConnectBase : IRepairConnectJ1708, IRepairConnectJ1939, IRepairConnectObd2, IRepairConnectOem
    {
        /// <summary>
        /// Event handler for sessions expiring.
        /// This is static because IRepairConnectService and IRepairConnectFaultService communicate
        /// with disparate RepairConnectBase objects yet share the same session.
        /// </summary>
        private static EventHandler _onSessionExpired;
        /// <summary>
        /// This field tracks the Component for a fault. It is set in FetchComponentFault and GetFaultCode.
        /// </summary>
        private Component _component;
        /// <summary>
        /// This field tracks the FaultCode and RC component for a fault. It is only
        /// used on the FaultViewed call.
        /// </summary>
        private RepairConnectFault _repairConnectFault;
        private string _ssoRedirect;
        private int _revisionNumber;
        private Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Vehicle _vehicle;

        /// <summary>
        /// Supplies the gateway user name and password that Ticket signs in with.
        /// </summary>
        private readonly IM1SettingsService _settings;
        /// <summary>
        /// Null means there is no session. Ticket sets it after a successful sign-in, and Read
        /// clears it on an InvalidSession reply.
        /// </summary>
        private string _sessionTicket;

        public RepairConnectBase(IM1SettingsService settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// The endpoint is the configured base URL resolved against the service name plus ".svc".
        /// With standard Uri resolution, a base URL without a trailing slash loses its last path
        /// segment to the service name.
        /// </summary>
        private EndpointAddress At(string service) => new EndpointAddress(new Uri(new Uri(Settings.Default.RepairConnectServiceUrl), service + ".svc"));

        /// <summary>
        /// Opens a session with the stored gateway credentials when there is none.
        /// </summary>
        private string Ticket()
        {
            // A sign-in happens only when no ticket is cached, so lookups share one session until
            // it expires.
            if (_sessionTicket == null)
            {
                var client = new AuthenticationServiceClient(new BasicHttpBinding(), At("AuthenticationService"));
                var response = client.CreateSession(new CreateSessionRequest { UserName = _settings.SecureGatewayUsername, Password = _settings.SecureGatewayPassword });
                // Any status other than Success throws, so the lookup that needed the ticket fails
                // with that status in its message and no ticket is cached.
                if (response.Status != CreateSessionResponseStatus.Success)
                    throw new InvalidOperationException("RepairConnect sign-in failed: " + response.Status);
                _sessionTicket = response.SessionTicket;
            }
            return _sessionTicket;
        }

        /// <summary>
        /// Reads the reply's codes; an ended session is dropped and reported through SessionExpired.
        /// </summary>
        private List<T> Read<T>(string status, string xmlData, Func<string, List<T>> deserialize)
        {
            // On InvalidSession the ticket is dropped and listeners are told, but this reply's XML
            // is still deserialized and returned as this call's result.
            if (status == "InvalidSession")
            {
                _sessionTicket = null;
                // SessionExpired is static, so its handlers hear of an expiry from any instance,
                // with that instance as the sender.
                SessionExpired?.Invoke(this, EventArgs.Empty);
            }
            // Each service has its own status type; turning it into text lets this one method
            // compare every status by its member name.
            return deserialize(xmlData);
        }

        /// <summary>
        /// A new client is created on every call, and its endpoint comes from At.
        /// </summary>
        private MtJ1587ServiceClient J1587() => new MtJ1587ServiceClient(new BasicHttpBinding(), At("MtJ1587Service"));

        private MtJ1939ServiceClient J1939() => new MtJ1939ServiceClient(new BasicHttpBinding(), At("MtJ1939Service"));

        /// <summary>
        /// The J1587 lookups narrow step by step, as their parameters show: MID code, then PID or
        /// SID code, then FMI code.
        /// </summary>
        public List<MidCode> GetMidCodes(int uniqueVehicleId)
        {
            var r = J1587().GetMidCodes(new GetMidCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtJ1587Helper.DeserializeMidCodes);
        }

        public List<PidCode> GetPidCodes(int uniqueVehicleId, int midCode)
        {
            var r = J1587().GetPidCodes(new GetPidCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId, MidCode = midCode });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtJ1587Helper.DeserializePidCodes);
        }

        public List<SidCode> GetSidCodes(int uniqueVehicleId, int midCode)
        {
            var r = J1587().GetSidCodes(new GetSidCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId, MidCode = midCode });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtJ1587Helper.DeserializeSidCodes);
        }

        /// <summary>
        /// isPid tells whether pidOrSidCode holds a PID code or a SID code.
        /// </summary>
        public List<FmiCode> GetFmiCodes(int uniqueVehicleId, int midCode, int pidOrSidCode, bool isPid)
        {
            var r = J1587().GetFmiCodes(new GetJ1587FmiCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId, MidCode = midCode, PidSidCode = pidOrSidCode, IsPid = isPid });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtJ1587Helper.DeserializeFmiCodes);
        }

        public List<SaCode> GetSourceAddressCodes(int uniqueVehicleId)
        {
            var r = J1939().GetSaCodes(new GetSaCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtJ1939Helper.DeserializeSaCodes);
        }

        /// <summary>
        /// The J1939 lookups narrow the same way: source address code, then SPN code, then FMI
        /// code.
        /// </summary>
        public List<SpnCode> GetSpnCodes(int uniqueVehicleId, int saCode)
        {
            var r = J1939().GetSpnCodes(new GetSpnCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId, SaCode = saCode });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtJ1939Helper.DeserializeSpnCodes);
        }

        public List<FmiCode> GetFmiCodes(int uniqueVehicleId, int saCode, int spnCode)
        {
            var r = J1939().GetFmiCodes(new GetJ1939FmiCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId, SaCode = saCode, SpnCode = spnCode });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtJ1587Helper.DeserializeFmiCodes);
        }

        public List<SystemIdCode> GetSystemIdCodes(int uniqueVehicleId)
        {
            var r = new MtObdiiServiceClient(new BasicHttpBinding(), At("MtObdiiService")).GetSystemIdCodes(new GetSystemIdCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtObd2Helper.DeserializeSystemIdCodes);
        }

        /// <summary>
        /// The system id is passed as text, unlike the integer codes of the other lookups.
        /// </summary>
        public List<TroubleCode> GetTroubleCodes(int uniqueVehicleId, string systemIdCode)
        {
            var r = new MtObdiiServiceClient(new BasicHttpBinding(), At("MtObdiiService")).GetTroubleCodes(new GetTroubleCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId, SystemIdCode = systemIdCode });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtObd2Helper.DeserializeTroubleCodes);
        }

        public List<OemCode> GetOemCodes(int uniqueVehicleId)
        {
            var r = new MtOemServiceClient(new BasicHttpBinding(), At("MtOemService")).GetOemCodes(new GetOemCodesRequest { SessionTicket = Ticket(), UniqueVehicleId = uniqueVehicleId });
            return Read(r.ValidationStatus.ToString(), r.XmlData, MtOemHelper.DeserializeOemCodes);
        }

        /// <summary>
        /// Event called when session has expired and client needs to relogin
        /// </summary>
        public static event EventHandler SessionExpired;
    }
}
