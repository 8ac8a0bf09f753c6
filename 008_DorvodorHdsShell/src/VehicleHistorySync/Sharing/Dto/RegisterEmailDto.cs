/*
 * Request body for registering an email address together with a numeric sharing option.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing.Dto
{
	public class RegisterEmailDto
	{
		public string Email
		{
			get
			{
				return email;
			}
			set
			{
				email = value;
			}
		}

		public int SharingOption
		{
			get
			{
				return sharingOption;
			}
			set
			{
				sharingOption = value;
			}
		}

		private string email;

		private int sharingOption;
	}
}
