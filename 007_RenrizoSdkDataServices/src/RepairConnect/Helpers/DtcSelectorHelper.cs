using Renrizo.Sdk.DataServices.RepairConnect.Models;
using System.Collections.Generic;
using System.Linq;

namespace Renrizo.Sdk.DataServices.RepairConnect.Helpers
{
    /// <summary>
    /// An extension for the DtcSelectorResponse classes to provide easier access to data.
    /// </summary>
    public static class DtcSelectorHelper
    {
        #region Public Functions

        /// <summary>
        /// Determines whether or not the Message Type is for a PID.
        /// </summary>
        /// <param name="messageType">The Message type of response</param>
        /// <returns>A boolean value indicating whether or not the value is for a PID.</returns>
        public static bool IsPid(string messageType)
        {
            return !messageType.IsNullOrBlank() && messageType.Trim().ToUpper().Equals(DtcSelectorMessageTypes.PID.ToString());
        }

        /// <summary>
        /// Determines whether or not the Message Type is for a SID.
        /// </summary>
        /// <param name="messageType">The Message type of response</param>
        /// <returns>A boolean value indicating whether or not the value is for a SID.</returns>
        public static bool IsSid(string messageType)
        {
            return !messageType.IsNullOrBlank() && messageType.Trim().ToUpper().Equals(DtcSelectorMessageTypes.SID.ToString());
        }

        /// <summary>
        /// Returns a list of available protocols by reading the Navigation Actions
        /// </summary>
        /// <param name="response">The DtcSelectorResponse returned from the DTC Selector</param>
        /// <returns>A list of DtcSelectorModel that may be displayed to the user.</returns>
        public static List<DtcSelectorModel> GetDisplayableProtocols(M1DtcSelectorResponse response)
        {
            if (DoDialogModelsExist(response))
            {
                return null;
            }

            try
            {
                // Read all of the actions on the first Navigation (should only be one Navigation)
                // sorting by href which contains the protocol type
                List<DtcSelectorModel> results = new List<DtcSelectorModel>();
                foreach (var action in response.Navigations[0].Actions)
                {
                    if (!action.Name.IsNullOrBlank())
                    {
                        string adjustedName = action.Name.Trim().ToUpper();
                        if (adjustedName.Equals(DtcSelectorProtocols.J1587.ToString()))
                        {
                            adjustedName = RepairConnectProtocols.J1708.ToString(); // RepairConnect does not have a J1587 repairType, but Safety Connect does.
                        }
                        else if (adjustedName.Equals(DtcSelectorProtocols.J2012.ToString()))
                        {
                            adjustedName = RepairConnectProtocols.OBD2.ToString(); // RepairConnect does not have a J2012 repairType, but Safety Connect does.
                        }

                        results.Add(new DtcSelectorModel(action.Href, action.Name, adjustedName));
                    }
                }

                // return the results.
                return results;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a list of available protocol details by reading the Navigation Actions
        /// </summary>
        /// <param name="response">The DtcSelectorResponse returned from the DTC Selector</param>
        /// <returns>A list of DtcSelectorModel that may be displayed to the user.</returns>
        public static List<DtcSelectorModel> GetDisplayableProtocolDetails(M1DtcSelectorResponse response)
        {
            if (DoDialogModelsExist(response))
            {
                return null;
            }

            try
            {
                // read all of the actions on the first Navigation (should only be one Navigation),
                // filtering by Details if we are on the postback of details
                List<DtcSelectorModel> results = new List<DtcSelectorModel>();
                foreach (var action in response.Navigations[0].Actions)
                {
                    results.Add(new DtcSelectorModel(action.Href, action.Name, action.Details != null && action.Details.Length > 1
                        ? string.Join(" - ", action.Details.ToList().Select(x => x.Value).ToArray())
                        : action.Name));
                }

                // return the results.
                return results;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region Private Functions
        private static bool DoDialogModelsExist(M1DtcSelectorResponse o)
        {
            return o == null || o.Navigations == null || o.Navigations.Length == 0
                             || o.Navigations[0] == null || o.Navigations[0].Name.IsNullOrBlank()
                             || o.Navigations[0].Actions == null || o.Navigations[0].Actions.Length == 0;
        }

        internal static bool IsNullOrBlank(this string o) {
            return o == null || o.Trim().Equals(string.Empty);
        }
        #endregion
    }
}
