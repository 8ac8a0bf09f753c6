using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
	public class GuidForTokenExchangeResult
	{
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
}
