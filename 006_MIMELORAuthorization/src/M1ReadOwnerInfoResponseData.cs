using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents Owner information for an authenticated M1 Authorization Instance.
    /// </summary>
    public class M1ReadOwnerInfoResponseData
    {
        /// <summary>
        /// The JSON members map to the attributed properties, not to these fields.
        /// </summary>
        private string _adminSynchId;

        private string _adminSynchIdType;

        private string _elementTypeId;

        private string _elementType;

        private string _name;

        private string _firstName;

        private string _lastName;

        /// <summary>
        /// Gets the OwnerAdminSynchId. If the Owner is an Account, this is always the Account Number.
        /// </summary>
        [JsonProperty("admin_synch_id")]
        public string AdminSynchId
        {
            // For account owners, this holds the account number.
            get;
            set;
        }

        /// <summary>
        /// Gets the OwnerAdminSynchIdType. If the owner is an Account, this is always “1”. 
        /// Listed for reference purposes only.
        /// </summary>
        [JsonProperty("admin_synch_type_id")]
        public string AdminSynchIdType
        {
            // The C# name ends in "IdType", but the JSON member is "admin_synch_type_id". For
            // account owners, the value is "1".
            get;
            set;
        }

        /// <summary>
        /// Gets the type of owner element. Currently only accounts are supported -- "1".
        /// </summary>
        [JsonProperty("element_type_id")]
        public string ElementTypeId
        {
            // Only "1" (account) is described as supported, but other values are accepted as-is.
            get;
            set;
        }

        /// <summary>
        /// Gets a text description for the element type.
        /// </summary>
        [JsonProperty("element_type")]
        public string ElementType
        {
            // The human-readable label matching ElementTypeId.
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the owner. For accounts this can be derived from first & last name.
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            // For accounts, this may be composed from FirstName and LastName.
            get;
            set;
        }

        /// <summary>
        /// Gets the OwnerFirstName which only applies to account owned instances.
        /// </summary>
        [JsonProperty("first_name")]
        public string FirstName
        {
            // Only meaningful for account-owned instances. Otherwise it may be null.
            get;
            set;
        }

        /// <summary>
        /// Gets the OwnerLastName which only applies to account owned instances.
        /// </summary>
        [JsonProperty("last_name")]
        public string LastName { 
            // Only meaningful for account-owned instances. Otherwise it may be null.
            get; set;
        
        }
    }
}
