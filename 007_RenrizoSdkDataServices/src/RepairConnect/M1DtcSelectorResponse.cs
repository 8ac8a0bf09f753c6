/*
 * Maps the "navigation" array of a fault-code selector JSON reply onto DtcSelectorNavigation
 * entries; the property stays null when the key is absent.
 */
using Renrizo.Sdk.DataServices.RepairConnect.Entities;
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.RepairConnect
{
    public class M1DtcSelectorResponse
    {

        private DtcSelectorNavigation[] m_Navigations;

        [JsonProperty("navigation")]
        public DtcSelectorNavigation[] Navigations
        {
            get { return m_Navigations; }
            set { m_Navigations = value; }
        }

    }
}
