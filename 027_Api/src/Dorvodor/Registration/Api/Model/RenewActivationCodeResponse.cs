/*
 * Response contract for an activation-code renewal. It adds the code, a date kept as a string, and
 * a token flag to the inherited Response error member. IsToken is nullable, so a payload without
 * it leaves null rather than false.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace Dorvodor.Registration.Api.Model
{
    [DataContract]
    internal sealed class RenewActivationCodeResponse : ApiResponse
    {
        #region Member Variables

        private string _activationCode;
        private string _activationDt;
        private bool? _isToken;

        #endregion

        #region Public Members

        [DataMember]
        public string ActivationCode { get { return _activationCode; } set { _activationCode = value; } }
        [DataMember]
        public string ActivationDt { get { return _activationDt; } set { _activationDt = value; } }
        [DataMember]
        public bool? IsToken { get { return _isToken; } set { _isToken = value; } }

        #endregion
    }
}
