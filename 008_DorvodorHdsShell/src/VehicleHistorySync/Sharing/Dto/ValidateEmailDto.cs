/*
 * Request body for confirming an email address: the address, the secret code to check, and the
 * sharing option it goes with.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing.Dto
{
	public class ValidateEmailDto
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

		public string SecretCode
		{
			get
			{
				return secretCode;
			}
			set
			{
				secretCode = value;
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

		private string secretCode;

		private int sharingOption;
	}
}
