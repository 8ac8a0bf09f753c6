/*
 * Reply from the sharing service: an OperationResult and a message, plus the user and domain GUIDs
 * kept as strings rather than parsed Guid values.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
	public class SharingApiResponse
	{
		public OperationResult OperationResult
		{
			get
			{
				return operationResult;
			}
			set
			{
				operationResult = value;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}

		public string UserGuid
		{
			get
			{
				return userGuid;
			}
			set
			{
				userGuid = value;
			}
		}

		public string DomainGuid
		{
			get
			{
				return domainGuid;
			}
			set
			{
				domainGuid = value;
			}
		}

		private OperationResult operationResult;

		private string message;

		private string userGuid;

		private string domainGuid;
	}
}
