/*
 * Base data contract for service responses. Its single Response member holds an Error object, so
 * derived responses carry error details beside their own fields.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace Dorvodor.Registration.Api.Model
{
    [DataContract]
    internal class ApiResponse
    {
        #region Member Variables

        private Error _response;

        #endregion

        #region Public Members

        [DataMember]
        public Error Response { get { return _response; } set { _response = value; } }

        #endregion
    }
}
