/*
 * Models a vehicle fault from one of four protocols and turns its parts into a single search term
 * string. Callers cannot construct it directly; each static factory sets Protocol and only the
 * fields that protocol uses, then calls SetDtcTerm, so DtcTerm is fixed once at creation. Fields
 * the chosen protocol does not use keep their defaults (0, false or null). FaultCode is the only
 * publicly settable property and plays no part in the term.
 */
namespace Renrizo.Sdk.DataServices.RepairConnect.Models
{
    /// <summary>
    /// This object models a RepairConnect fault for one of several supported protocols.
    /// </summary>
    public class RepairConnectFault
    {
        #region Properties
        /// <summary>
        /// This is the FaultCode for RepairConnect.
        /// </summary>
        public string FaultCode { get; set; }

        /// <summary>
        /// This is the Failure Mode Indicator which indicates the type of failure for the component.
        /// </summary>
        public int Fmi { get; private set; }

        /// <summary>
        /// This indicates if the component response is a PID or SID.
        /// </summary>
        public bool IsPid { get; private set; }

        /// <summary>
        /// This is the Message ID associated with J1708 faults.
        /// </summary>
        public int Mid { get; private set; }

        /// <summary>
        /// This is the OEM designation if the fault is an OEM specific fault, and null otherwise.
        /// </summary>
        public string Oem { get; private set; }

        /// <summary>
        /// This is the PID (or SID) number associated with J1708 and OEM Faults.
        /// </summary>
        public int PidOrSid { get; private set; }

        /// <summary>
        /// This is the RepairConnect protocol associated with a fault. The first property of the fault
        /// may need to be checked against the protocol depending on what kind of fault this is.
        /// </summary>
        public RepairConnectProtocols Protocol { get; private set; }

        /// <summary>
        /// This is the Source Address (SA) associated with a J1939 fault.
        /// </summary>
        public int Sa { get; private set; }

        /// <summary>
        /// This is the Suspect Parameter Number for a J1939 fault.
        /// </summary>
        public int Spn { get; private set; }

        /// <summary>
        /// This is the System ID for a Generic OBD2 fault.
        /// </summary>
        public string SystemId { get; private set; }

        /// <summary>
        /// This is the Trouble Code for a Generic OBD2 fault.
        /// </summary>
        public string TroubleCode { get; private set; }

        /// <summary>
        /// This is the full dtc term constructed from the various pieces of this fault if viewed
        /// as coming from RepairConnect. It is in the form dtc-protocol|values.
        /// </summary>
        public string DtcTerm { get; private set; }
        #endregion Properties

        /// <summary>
        /// Private so that the only way to get an instance is through a factory, which keeps
        /// DtcTerm consistent with the protocol fields.
        /// </summary>
        private RepairConnectFault()
        {
        }

        // Builds a Fault with the passed in J1708 parameters
        public static RepairConnectFault GetJ1708Fault(int mid, int pidOrSid, bool isPid, int fmi)
        {
            var result = new RepairConnectFault()
            {
                Protocol = RepairConnectProtocols.J1708,
                Mid = mid,
                PidOrSid = pidOrSid,
                IsPid = isPid,
                Fmi = fmi
            };
            // Must run after the initializer, since SetDtcTerm reads Protocol and the fields just
            // set; for example mid 128, pidOrSid 110, isPid true and fmi 3 give
            // dtc-j1587-pid|128-110-3.
            result.SetDtcTerm();
            return result;
        }

        // Builds a Fault with the passed in J1939 parameters
        public static RepairConnectFault GetJ1939Fault(int sa, int spn, int fmi)
        {
            var result = new RepairConnectFault()
            {
                Protocol = RepairConnectProtocols.J1939,
                Sa = sa,
                Spn = spn,
                Fmi = fmi
            };
            // For example sa 0, spn 190 and fmi 2 yield dtc-j1939|0-190-2.
            result.SetDtcTerm();
            return result;
        }

        // Builds a Fault with the passed in OEM parameters
        public static RepairConnectFault GetOemFault(string oem)
        {
            var result = new RepairConnectFault()
            {
                Protocol = RepairConnectProtocols.OEM,
                Oem = oem
            };
            // A null oem is not rejected; interpolating it gives an empty string, so the term
            // becomes dtc-oem| with nothing after the bar.
            result.SetDtcTerm();
            return result;
        }

        // Builds a Fault with the passed in OBD2 parameters
        public static RepairConnectFault GetObd2Fault(string systemId, string troubleCode)
        {
            var result = new RepairConnectFault()
            {
                Protocol = RepairConnectProtocols.OBD2,
                SystemId = systemId,
                TroubleCode = troubleCode
            };
            // The two strings are joined with no separator, so systemId P and troubleCode 0301
            // give dtc-j2012|P0301.
            result.SetDtcTerm();
            return result;
        }

        /// <summary>
        /// Builds DtcTerm from Protocol and that protocol's fields; because the fields have private
        /// setters, the term cannot fall out of step with them from outside the class.
        /// </summary>
        private void SetDtcTerm()
        {
            switch (Protocol)
            {
                case RepairConnectProtocols.J1708:
                    {
                        // J1708 faults are tagged j1587 in the term, with pid or sid chosen by
                        // IsPid, and the values follow in mid, pid-or-sid, fmi order joined by
                        // hyphens.
                        DtcTerm = $@"dtc-j1587-{(IsPid ? "pid" : "sid")}|{Mid}-{PidOrSid}-{Fmi}";
                    }
                    break;
                case RepairConnectProtocols.J1939:
                    {
                        DtcTerm = $@"dtc-j1939|{Sa}-{Spn}-{Fmi}";
                    }
                    break;
                case RepairConnectProtocols.OEM:
                    {
                        DtcTerm = $@"dtc-oem|{Oem}";
                    }
                    break;
                case RepairConnectProtocols.OBD2:
                    {
                        DtcTerm = $@"dtc-j2012|{SystemId}{TroubleCode}";
                    }
                    break;
                // None of the factories sets a protocol that reaches this branch; any other value
                // leaves an empty term.
                default:
                    {
                        DtcTerm = string.Empty;
                    }
                    break;
            }
        }
    }
}
