/*
 * Wraps an address string and decides once, in the constructor, whether it looks valid.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
	public class EmailAddress
	{
		public EmailAddress(string address)
		{
			this.address = address;
			isValid = address != null && System.Text.RegularExpressions.Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}

		public override string ToString()
		{
			return address;
		}

		public bool IsValid
		{
			get
			{
				return isValid;
			}
		}

		private string address;

		private readonly bool isValid;
	}
}
