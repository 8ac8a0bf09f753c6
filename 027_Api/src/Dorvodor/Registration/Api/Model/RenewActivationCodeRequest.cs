/*
 * Request contract for renewing an activation code. It adds organisation reference, product key,
 * tool id and asset id to the AccessKey inherited from ApiRequest. Both classes are DataContracts,
 * so a data contract serializer writes the inherited member together with these four. Unset values
 * stay null.
 */
using Dorvodor.Registration.Api.Model.Serializable;
using System.Xml.Serialization;
using System.Security;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace Dorvodor.Registration.Api.Model
{
    [DataContract]
    internal sealed class RenewActivationCodeRequest : ApiRequest
    {
        #region Member Variables

        private string _orgReference;
        private string _productKey;
        private string _toolId;
        private string _assetId;

        #endregion

        #region Public Members
        [DataMember]
        public string OrgReference { get { return _orgReference; } set { _orgReference = value; } }
        [DataMember]
        public string ProductKey { get { return _productKey; } set { _productKey = value; } }
        [DataMember]
        public string ToolId { get { return _toolId; } set { _toolId = value; } }
        [DataMember]
        public string AssetId { get { return _assetId; } set { _assetId = value; } }

        #endregion
    }
}
