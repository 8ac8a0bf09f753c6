/*
 * Data contract for the error details a response carries: a numeric code, a header and a message.
 * All three are DataMembers, so a data contract serializer reads and writes them under their
 * property names. A missing ErrorCode stays 0, and missing strings stay null.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security;

namespace Dorvodor.Registration.Api.Model
{
    [DataContract]
    internal sealed class Error
    {
        #region Member Variables
        private int _errorCode;
        private string _errorHeader;
        private string _errorMessage;
        #endregion

        #region Public Members
        [DataMember]
        public int ErrorCode { get { return _errorCode; } set { _errorCode = value; } }
        [DataMember]
        public string ErrorHeader { get { return _errorHeader; } set { _errorHeader = value; } }
        [DataMember]
        public string ErrorMessage { get { return _errorMessage; } set { _errorMessage = value; } }
        #endregion
    }
}
