namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
	public class EmailAddress
	{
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
