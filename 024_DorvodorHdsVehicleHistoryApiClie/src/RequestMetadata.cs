/*
 * Holds the values sent as request headers. The token is sent as Bearer authorization and the
 * sharing option always; the domain GUID is sent only when not blank, and the application id only
 * when above zero.
 */
namespace Dorvodor.Hds.VehicleHistoryApi.Client
{
	public class RequestMetadata
	{
		public RequestMetadata(string registrationToken, int sharingOption = -1, string domainGuid = null, int applicationId = 0)
		{
			RegistrationToken = registrationToken;
			SharingOption = sharingOption;
			DomainGuid = domainGuid;
			ApplicationId = applicationId;
		}

		public string RegistrationToken { get; set; }
		public int SharingOption { get; set; }
		public string DomainGuid { get; set; }
		public int ApplicationId { get; set; }
	}
}
