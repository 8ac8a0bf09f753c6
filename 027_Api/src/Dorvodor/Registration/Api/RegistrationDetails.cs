namespace Dorvodor.Registration.Api
{
    /// <summary>
    /// These are the keys when passing back user/org registration info
    /// </summary>
    public static class RegistrationDetails
    {
        public const string OrgName = "OrgName";
        public const string OrgReference = "OrgReference";
        public const string OrgPhone = "OrgPhone";        
        public const string Address = "Address";
        public const string Email = "Email";
        public const string Address2 = "Address2";
        public const string Username = "Username";
        public const string UserPhone = "UserPhone";
    }
}
