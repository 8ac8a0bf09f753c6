/*
 * Maps a JSON discovery reply, whose "endpoints" array holds name and uri pairs, onto endpoint
 * objects that keep the uri as text and parse it only when asked.
 */
using System;
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices
{
    public class M1DiscoveryResponse
    {

        private M1Endpoint[] m_Endpoints;

        [JsonProperty("endpoints")]
        public M1Endpoint[] Endpoints
        {
            get { return m_Endpoints; }
            set { m_Endpoints = value; }
        }

    }


    public class M1Endpoint
    {
        private string m_Name;
        private string m_Uri;

        [JsonProperty("name")]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Parses RawUri afresh on every read, so a null or malformed uri string surfaces here as
        /// an exception rather than when the JSON is loaded.
        /// </summary>
        public Uri Uri
        {
            get { return new Uri(RawUri); }
        }

        [JsonProperty("uri")]
        public string RawUri
        {
            get { return m_Uri; }
            set { m_Uri = value; }
        }
    }
}
