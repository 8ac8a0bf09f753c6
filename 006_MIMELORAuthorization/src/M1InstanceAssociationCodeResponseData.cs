using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents data in an M1 Authorization response to a request to obtain an instance association code.
    /// </summary>
    public class M1InstanceAssociationCodeResponseData
    {
        /// <summary>
        /// The JSON member maps to the property below.
        /// </summary>
        private string _associationCode;

        /// <summary>
        /// Gets an instance association code. 
        /// </summary>
        /// <remarks>
        /// Association Codes make it possible for an Admin to associate an instance for themselves. 
        /// Admin self services that require this code the same way other synchronizers (such as DDA and TD core) do. 
        /// If an Admin does not enter an account number when using a client requiring one, 
        /// it is possible for the client to generate a code and pass it along to the instance.
        /// </remarks>
        [JsonProperty("association_code")]
        public string AssociationCode
        {
            // Lets an Admin associate an instance without entering an account number. The client
            // passes this code along in an association request.
            get;
            set;
        }
    }
}
