using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
	public class GuidForTokenExchangeResult
	{
		public static readonly GuidForTokenExchangeResult TryingToRetrieveSharedVisibilityCode = new GuidForTokenExchangeResult(new Exception("Trying to retrieve the shared visibility code: the vehicle history cloud is not available"));
		public static readonly GuidForTokenExchangeResult VehicleCodeNotFound = new GuidForTokenExchangeResult(new Exception("Vehicle code not found"));
		public static readonly GuidForTokenExchangeResult NoSyncedSessionsAreAvailable = new GuidForTokenExchangeResult(new Exception("No synced sessions are available"));
		public static readonly GuidForTokenExchangeResult Unknown = new GuidForTokenExchangeResult(new Exception("Unknown reply"));

		public GuidForTokenExchangeResult(GuidForTokenExchange data)
		{
			Data = data;
		}

		public GuidForTokenExchange Data { get; }

		public GuidForTokenExchangeResult(Exception exception)
		{
			this.exception = exception;
		}

		public bool IsFailed
		{
			get
			{
				return exception != null;
			}
		}

		public string ErrorMessage
		{
			get
			{
				return exception?.Message;
			}
		}

		private readonly Exception exception;
	}

	/// <summary>
	/// What the cloud gives for an exchange code: the GUID the sessions shared under it are kept by.
	/// </summary>
	public class GuidForTokenExchange
	{
		public Guid Guid { get; set; }
	}

	/// <summary>
	/// Where the token exchange is asked (relative to the vehicle-history service) and the client certificate file it
	/// presents (under the SessionSharingSSLCertificatePath setting).
	/// </summary>
	public static class VehicleHistorySharingConfig
	{
		public const string GetURLForCustomerExchangeGuids = "api/customerexchangeguids";

		public static string PathForEncryptedData() => "SessionSharing.pfx";
	}
}
