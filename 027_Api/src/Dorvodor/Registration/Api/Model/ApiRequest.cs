/*
 * Base data contract for requests to the service. It carries only the access key, and derived
 * requests add their own DataMember properties on top of it.
 */
using Dorvodor.Registration.Api.Model.Serializable;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace Dorvodor.Registration.Api.Model
{
    [DataContract]
    internal class ApiRequest
    {
        #region Member Variables

        private string _accessKey;

        #endregion

        #region Public Members

        /// <summary>
        /// Marked DataMember so a data contract serializer writes it; the private backing field is
        /// not marked and is never written on its own.
        /// </summary>
        [DataMember]
        public string AccessKey { get { return _accessKey; } set { _accessKey = value; } }

        #endregion
    }
}
