/*
 * Holds the current user's account and organisation details behind a static Instance. Most
 * properties forward to a UserInfo or an OrgInfo, so those serializable objects hold the data.
 * OrgReference, OrgName, Password and DeviceName are auto-properties stored on User itself,
 * separate from the same-named members in UserInfo, OrgInfo and the _orgReference field.
 */
using Dorvodor.Registration.Api.Model.Serializable;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;

namespace Dorvodor.Registration.Api.Model
{
    public class User
    {
        #region Member Variables
        private static User _userInstance;
        private static readonly object _threadSyncRoot;
        private UserInfo _userInfo;
        private OrgInfo _orgInfo;
        private bool _modified;
        private string _orgReference;

        #endregion Member Variables

        /// <summary>
        /// Returns the static field as is without creating anything, so it yields null until
        /// _userInstance is assigned.
        /// </summary>
        public static User Instance
        {
            get
            {
                return _userInstance;
            }
        }

        #region Properties

        /// <summary>
        /// These properties read and write through _userInfo or _orgInfo, so using any of them
        /// while that object is null throws NullReferenceException.
        /// </summary>
        public string Username { get { return _userInfo.Username; } set { _userInfo.Username = value; } }
        public string FullName { get { return _userInfo.FullName; } set { _userInfo.FullName = value; } }
        public string Email { get { return _userInfo.Email; } set { _userInfo.Email = value; } }
        public string PhoneNumber { get { return _userInfo.PhoneNumber; } set { _userInfo.PhoneNumber = value; } }
        public string CompanyName { get { return _orgInfo.CompanyName; } set { _orgInfo.CompanyName = value; } }
        public string Address { get { return _orgInfo.Address; } set { _orgInfo.Address = value; } }
        public string Address2 { get { return _orgInfo.Address2; } set { _orgInfo.Address2 = value; } }
        public string City { get { return _orgInfo.City; } set { _orgInfo.City = value; } }
        public string Region { get { return _orgInfo.Region; } set { _orgInfo.Region = value; } }
        public string CountryCode { get { return _orgInfo.CountryCode; } set { _orgInfo.CountryCode = value; } }
        public string PostalCode { get { return _orgInfo.PostalCode; } set { _orgInfo.PostalCode = value; } }
        /// <summary>
        /// The private setter means only User itself can change this flag.
        /// </summary>
        public bool Modified { get { return _modified; } private set { _modified = value; } }
        public string OrgReference { get; internal set; }
        public string OrgName { get; set; }
        public string Password { get; set; }
        public string DeviceName { get; set; }
        #endregion Properties
    }
}
